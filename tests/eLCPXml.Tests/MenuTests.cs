using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using brariDex;
using Xunit;

namespace eLCPXml.Tests
{
    public class MenuTests
    {
        static void Click(ContentMenu menu, string item)
        {
            App.Call(menu, "strip_ItemClicked", menu.strip, new ToolStripItemClickedEventArgs(App.Get<ToolStripItem>(menu, item)));
        }

        /// <summary>Job 15: the B56 tree's menu previews its rows for print and exports them.</summary>
        [Fact]
        public void PrintPreviewAndExportHoldTheTreeRows()
        {
            App.UI(() =>
            {
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                UCCP b56 = App.Get<UCCP>("uccpb56");
                TreeListView grid = App.Get<TreeListView>(b56, "gridCP");
                App.Call(b56.contentMenu, "olv_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));

                Click(b56.contentMenu, "Print");
                PrintList pl = Application.OpenForms.OfType<PrintList>().Last();
                Assert.Contains(App.Get<List<string[]>>(pl, "rows"), r => r.Contains("Emitent a.s."));
                pl.Close();

                Click(b56.contentMenu, "Export");
                ExportTable et = Application.OpenForms.OfType<ExportTable>().Last();
                string path = Path.GetTempFileName();
                et.Export(path);
                Assert.Contains("Emitent a.s.", File.ReadAllText(path));
                et.Close();
            });
        }

        /// <summary>Job 17: the help button hands eLCPXml.pdf to the desktop's opener.</summary>
        [Fact]
        public void HelpOpensThePdf()
        {
            string bin = Path.Combine(Path.GetTempPath(), "elcp-opener");
            string opened = Path.Combine(bin, "opened.txt");
            Directory.CreateDirectory(bin);
            File.Delete(opened);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$PWD/$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = System.Environment.GetEnvironmentVariable("PATH");
            System.Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                List<string> shown = null;
                App.UI(() => shown = App.Answer(DialogResult.OK, () => App.Call(App.Window, "help_Click", null, null)));
                for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                Assert.Empty(shown);
                string file = File.ReadAllText(opened).Trim();
                Assert.Equal("eLCPXml.pdf", Path.GetFileName(file));
                Assert.True(File.Exists(file));
            }
            finally { System.Environment.SetEnvironmentVariable("PATH", path); }
        }
    }
}
