using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eLCPXml.Tests
{
    /// <summary>
    /// The program's main window, made once (its code lists load once per process), run from the
    /// folder that holds its data files; modal dialogs are answered so that no test blocks.
    /// </summary>
    public static class App
    {
        static eLCPXmlWindow window;
        public static eLCPXmlWindow Window { get { if (window == null) UI(() => { }); return window; } }

        /// <summary>Runs the action on the window's own thread, which pumps its messages.</summary>
        public static void UI(Action action)
        {
            if (window == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread ui = new Thread(() =>
                {
                    Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(eLCPXmlWindow).Assembly.Location));
                    window = new eLCPXmlWindow();
                    Helper.DLG = window;
                    IntPtr handle = window.Handle;
                    ready.Set();
                    Application.Run();
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                ready.WaitOne();
            }
            Exception error = null;
            window.Invoke((MethodInvoker)(() => { try { action(); } catch (Exception e) { error = e; } }));
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            FieldInfo f = null;
            for (; f == null && t != null; t = t.BaseType)
                f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (T)f.GetValue(o);
        }
        public static T Get<T>(string name) { return Get<T>(Window, name); }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        /// <summary>
        /// Runs the action; every modal dialog that it opens is answered with the given result,
        /// unless the handler, given first, takes it (returns true). Returns the texts of the
        /// dialogs answered.
        /// </summary>
        public static List<string> Answer(DialogResult result, Action action, Func<Form, bool> handler = null)
        {
            List<string> shown = new List<string>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (handler != null && handler(f)) continue;
                    shown.Add(f.Text + ": " + string.Join(" ", f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f))));
                    f.DialogResult = result;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }
    }
}
