/*
 * A print preview of a list. SetList copies the headers, column widths and cell texts, and the
 * PrintDocument events draw them page by page. BeginPrint resets the row and page counters.
 * PrintPage draws the header and as many rows as fit, and asks for another page while rows remain.
 * EndPrint limits the page chooser to the pages counted. The preview and the print button drive
 * the same PrintDocument, so each run starts again from the first row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace eLCPXml
{
    /// <summary>
    /// Nahlad tlace zoznamu: hlavicky stlpcov a riadky ako text, na tolko stran, kolko treba
    /// </summary>
    public class PrintList : Form
    {
        /// <summary>
        /// headers, widths and each entry of rows are parallel arrays: index i always refers to the
        /// same column.
        /// </summary>
        private string[] headers = new string[0];
        private float[] widths = new float[0];
        private List<string[]> rows = new List<string[]>();
        // Next row to print and pages printed so far; both restart with every print job,
        // including the one the preview runs.
        private int row;
        private int pages;

        public PrintList()
        {
            InitializeComponent();
        }

        #region SetList

        /// <summary>
        /// Copies the visible columns (in display order) and all rows of the list, so later
        /// changes of the list do not change the preview. Items[i] works for virtual lists too.
        /// </summary>
        internal void SetList(ListView lv)
        {
            // Columns of width zero are left out, so hidden columns neither print nor take up
            // space.
            ColumnHeader[] cols = lv.Columns.Cast<ColumnHeader>().Where(c => c.Width > 0).OrderBy(c => c.DisplayIndex).ToArray();
            headers = cols.Select(c => c.Text ?? "").ToArray();
            widths = cols.Select(c => (float)c.Width).ToArray();
            rows = new List<string[]>();
            for (int i = 0; i < lv.Items.Count; i++)
            {
                ListViewItem item = lv.Items[i];
                // A missing subitem or null text becomes an empty string, so DrawRow always gets
                // one cell per width.
                rows.Add(cols.Select(c => c.Index < item.SubItems.Count ? item.SubItems[c.Index].Text ?? "" : "").ToArray());
            }
            // Makes the preview control run the print job again, so the newly copied list is
            // shown.
            printPreviewControl.InvalidatePreview();
        }

        #endregion

        #region Print events

        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            row = 0;
            pages = 0;
        }

        /// <summary>
        /// Every page repeats the header. Columns keep the list's widths, shrunk together when
        /// they are wider than the page; texts longer than their column end with an ellipsis.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle m = e.MarginBounds;
            float total = widths.Sum();
            // The scale only ever shrinks: a total of 1500 on a margin 1000 wide gives about
            // 0.667, and a narrower total keeps 1.
            float scale = total > m.Width ? m.Width / total : 1;

            using (Font font = new Font("Microsoft Sans Serif", 8F))
            using (Font bold = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold))
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter })
            {
                // One text line plus 2 units of spacing between rows.
                float lh = font.GetHeight(e.Graphics) + 2;
                float y = m.Top;

                DrawRow(e.Graphics, headers, bold, sf, m.Left, y, lh, scale);
                y += lh;
                // The rule under the header spans the scaled width of all columns; the following 2
                // units keep the first row off it.
                e.Graphics.DrawLine(Pens.Black, m.Left, y, m.Left + total * scale, y);
                y += 2;

                // Stops at the last row, or when the next row would cross the bottom margin; the
                // header is drawn even on a page with no rows.
                while (row < rows.Count && y + lh <= m.Bottom)
                {
                    DrawRow(e.Graphics, rows[row], font, sf, m.Left, y, lh, scale);
                    y += lh;
                    row++;
                }
            }

            pages++;
            // An empty list prints a single page that holds only the header.
            e.HasMorePages = row < rows.Count;
        }

        private void DrawRow(Graphics g, string[] cells, Font font, StringFormat sf, float x, float y, float lh, float scale)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                float w = widths[i] * scale;
                // Each cell is clipped to its column width minus 2, leaving a gap between
                // neighbouring texts.
                g.DrawString(cells[i], font, Brushes.Black, new RectangleF(x, y, w - 2, lh), sf);
                x += w;
            }
        }

        /// <summary>
        /// After the preview is built the page chooser is limited to the pages there are.
        /// </summary>
        private void printDocument_EndPrint(object sender, PrintEventArgs e)
        {
            // Math.Max keeps the maximum from dropping below the chooser's Minimum of 1.
            strana.Maximum = Math.Max(1, pages);
        }

        #endregion

        #region Buttons

        private void strana_ValueChanged(object sender, EventArgs e)
        {
            // The chooser counts pages from 1, while StartPage counts from 0.
            printPreviewControl.StartPage = (int)strana.Value - 1;
        }

        private void vytlacit_Click(object sender, EventArgs e)
        {
            // printDialog.Document is printDocument, so the printer chosen here is used, and
            // BeginPrint resets the counters so printing starts from the first row.
            if (printDialog.ShowDialog(this) == DialogResult.OK)
                printDocument.Print();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.printPreviewControl = new System.Windows.Forms.PrintPreviewControl();
            this.panel = new System.Windows.Forms.Panel();
            this.vytlacit = new System.Windows.Forms.Button();
            this.label_strana = new System.Windows.Forms.Label();
            this.strana = new System.Windows.Forms.NumericUpDown();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.strana)).BeginInit();
            this.SuspendLayout();
            // 
            // printDocument
            // 
            this.printDocument.DocumentName = "eLCPXml";
            this.printDocument.DefaultPageSettings.Landscape = true;
            this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            this.printDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_EndPrint);
            // 
            // printDialog
            // 
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printPreviewControl.Document = this.printDocument;
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.TabIndex = 0;
            // 
            // panel
            // 
            this.panel.Controls.Add(this.vytlacit);
            this.panel.Controls.Add(this.label_strana);
            this.panel.Controls.Add(this.strana);
            this.panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(784, 32);
            this.panel.TabIndex = 1;
            // 
            // vytlacit
            // 
            this.vytlacit.Location = new System.Drawing.Point(4, 4);
            this.vytlacit.Name = "vytlacit";
            this.vytlacit.Size = new System.Drawing.Size(90, 24);
            this.vytlacit.TabIndex = 0;
            this.vytlacit.Text = "Vytlačiť...";
            this.vytlacit.UseVisualStyleBackColor = true;
            this.vytlacit.Click += new System.EventHandler(this.vytlacit_Click);
            // 
            // label_strana
            // 
            this.label_strana.Location = new System.Drawing.Point(110, 9);
            this.label_strana.Name = "label_strana";
            this.label_strana.Size = new System.Drawing.Size(45, 13);
            this.label_strana.Text = "Strana";
            this.label_strana.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // strana
            // 
            this.strana.Location = new System.Drawing.Point(160, 6);
            this.strana.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.strana.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.strana.Name = "strana";
            this.strana.Size = new System.Drawing.Size(60, 20);
            this.strana.TabIndex = 1;
            this.strana.ValueChanged += new System.EventHandler(this.strana_ValueChanged);
            // 
            // PrintList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.printPreviewControl);
            this.Controls.Add(this.panel);
            this.Name = "PrintList";
            this.Text = "eLCP - tlač zoznamu";
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.strana)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Generated fields

        private IContainer components;

        internal PrintPreviewControl printPreviewControl;
        private PrintDocument printDocument;
        private PrintDialog printDialog;
        private Panel panel;
        private Button vytlacit;
        private Label label_strana;
        private NumericUpDown strana;

        #endregion
    }
}
