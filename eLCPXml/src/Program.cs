/*
 * Creates the main window, stores it in Helper.DLG, and runs it only if it was not already
 * disposed while it was being constructed.
 */
using System;
using System.Windows.Forms;

namespace eLCPXml
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            eLCPXmlWindow window = new eLCPXmlWindow();
            Helper.DLG = window;
            if (!window.IsDisposed) Application.Run(window);
        }
    }
}
