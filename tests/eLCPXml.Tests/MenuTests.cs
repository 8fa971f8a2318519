/*
 * Tests of the tree's context menu and of the help button. The print test lays out two pages that
 * each hold the header and one row, then compares pixel bands between them. The export test writes
 * the tree to a file and checks the file's content. The help test places a script named xdg-open
 * first on PATH; the script records the absolute path it was handed. PATH is restored afterwards
 * even if an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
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
        /// <summary>
        /// Calls the menu's private click handler with event args built from the named item, as a
        /// user's click would.
        /// </summary>
        static void Click(ContentMenu menu, string item)
        {
            App.Call(menu, "strip_ItemClicked", menu.strip, new ToolStripItemClickedEventArgs(App.Get<ToolStripItem>(menu, item)));
        }

        /// <summary>Job 15: the B56 tree's menu prints its rows under the header on every page, and exports them.</summary>
        [Fact]
        public void PrintPreviewAndExportHoldTheTreeRows()
        {
            App.UI(() =>
            {
                WindowTests.SetIssuerAndIssue(ci.typregcp_pocet);
                UCCP b56 = App.Get<UCCP>("uccpb56");
                TreeListView grid = App.Get<TreeListView>(b56, "gridCP");
                // A right mouse-down on the tree goes to the menu's handler before any item is
                // clicked, so the menu acts on this grid.
                App.Call(b56.contentMenu, "olv_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));

                Click(b56.contentMenu, "Print");
                PrintList pl = Application.OpenForms.OfType<PrintList>().Last();
                PrintDocument doc = App.Get<PrintDocument>(pl, "printDocument");
                // Pages of one row each, under the header.
                Bitmap[] pages = { new Bitmap(600, 60), new Bitmap(600, 60) };
                // Line height is the 8-point font's height on the page graphics plus 2 pixels. A
                // page height of 2 * lh + 5 fits the header and one row, so two rows need two
                // pages.
                int lh = (int)new Font("Microsoft Sans Serif", 8F).GetHeight(Graphics.FromImage(pages[0])) + 2;
                // Begin-print runs once before the pages, as the print controller would call it.
                App.Call(doc, "OnBeginPrint", new PrintEventArgs());
                for (int i = 0; i < 2; i++)
                {
                    PrintPageEventArgs e = new PrintPageEventArgs(Graphics.FromImage(pages[i]), new Rectangle(0, 0, 600, 2 * lh + 5), Rectangle.Empty, new PageSettings());
                    App.Call(doc, "OnPrintPage", e);
                    // Only the first page must ask for another page.
                    if (i == 0) Assert.True(e.HasMorePages);
                    // The dialog's row counter moves one row per page, reading 1 and then 2.
                    Assert.Equal(i + 1, App.Get<int>(pl, "row"));
                }
                // Joins the colours of a band lh pixels high and 600 wide, starting at top, into
                // one comparable string.
                Func<Bitmap, int, string> strip = (b, top) => string.Join(",", Enumerable.Range(0, 600 * lh).Select(k => b.GetPixel(k % 600, top + k / 600)));
                // The header band at the top is the same on both pages.
                Assert.Equal(strip(pages[0], 0), strip(pages[1], 0));
                // The band below the header differs, because each page prints a different row.
                Assert.NotEqual(strip(pages[0], lh + 2), strip(pages[1], lh + 2));
                pl.Close();

                Click(b56.contentMenu, "Export");
                ExportTable et = Application.OpenForms.OfType<ExportTable>().Last();
                string path = Path.GetTempFileName();
                et.Export(path);
                // The exported text must hold the issuer's name that SetIssuerAndIssue gave the
                // file.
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
            // Deleted first so a record left by an earlier run cannot satisfy the test.
            File.Delete(opened);
            // The script writes "$PWD/$1", so even a bare file name handed to it is recorded as an
            // absolute path.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$PWD/$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = System.Environment.GetEnvironmentVariable("PATH");
            // Putting the script's folder first makes this xdg-open win the PATH lookup; the colon
            // is the Unix separator.
            System.Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                List<string> shown = null;
                App.UI(() => shown = App.Answer(DialogResult.OK, () => App.Call(App.Window, "help_Click", null, null)));
                // The opener runs as a separate process, so the test polls for up to 50 × 100 ms =
                // 5 seconds.
                for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
                // No dialog means the help click reported no error.
                Assert.Empty(shown);
                string file = File.ReadAllText(opened).Trim();
                Assert.Equal("eLCPXml.pdf", Path.GetFileName(file));
                Assert.True(File.Exists(file));
            }
            finally { System.Environment.SetEnvironmentVariable("PATH", path); }
        }
    }
}
