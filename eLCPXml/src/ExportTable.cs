/*
 * A dialog that saves an ObjectListView's columns and rows as tab-separated text. The constructor
 * shows the row and column counts, or disables saving when no table is given. ulozit_Click asks
 * for a file name and calls Export. It reports either success, closing the dialog, or the
 * exception message, leaving the dialog open.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace eLCPXml
{
    /// <summary>
    /// Ulozi viditelne stlpce a riadky tabulky do suboru ako text oddeleny tabulatormi
    /// </summary>
    public class ExportTable : Form
    {
        /// <summary>
        /// Null when there is nothing to export; the save button is then disabled, so Export is
        /// never reached with null.
        /// </summary>
        private ObjectListView olv;

        /// <summary>
        /// A null table (the context menu gives null for a plain ListView) leaves only the message
        /// that there is nothing to export.
        /// </summary>
        public ExportTable(ObjectListView olv_)
        {
            InitializeComponent();

            olv = olv_;
            if (olv == null)
            {
                info.Text = "Nie je čo exportovať.";
                ulozit.Enabled = false;
            }
            else
                info.Text = "Tabuľka má " + olv.Items.Count + " riadkov a " + olv.Columns.Count + " stĺpcov.\nUloží sa ako text oddelený tabulátormi.";
        }

        #region Export

        /// <summary>
        /// Writes a header line of the column texts and one line per row, the visible columns in
        /// display order, as UTF-8 with BOM. Tabs and line breaks inside values become spaces so
        /// they do not break the layout. Items[i] works for virtual lists too.
        /// </summary>
        internal void Export(string path)
        {
            // Sorting by DisplayIndex writes the columns in the order the user sees them, while
            // c.Index still picks the matching subitem.
            ColumnHeader[] cols = olv.Columns.Cast<ColumnHeader>().OrderBy(c => c.DisplayIndex).ToArray();
            using (StreamWriter w = new StreamWriter(path, false, Encoding.UTF8))
            {
                w.WriteLine(string.Join("\t", cols.Select(c => Clean(c.Text))));
                for (int i = 0; i < olv.Items.Count; i++)
                {
                    ListViewItem item = olv.Items[i];
                    // A row with fewer subitems than columns gets empty cells, so every line has
                    // the same number of fields.
                    w.WriteLine(string.Join("\t", cols.Select(c => Clean(c.Index < item.SubItems.Count ? item.SubItems[c.Index].Text : ""))));
                }
            }
        }

        private static string Clean(string s)
        {
            // A null becomes an empty string, and "a\tb" becomes "a b", so one value never spans
            // two fields or lines.
            return (s ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        #endregion

        #region Buttons

        private void ulozit_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog save = new SaveFileDialog())
            {
                save.Filter = "Text oddelený tabulátormi (*.txt)|*.txt|Všetky súbory (*.*)|*.*";
                save.FileName = "eLCP_export.txt";
                // Cancelling the dialog writes nothing and leaves this window open.
                if (save.ShowDialog(this) != DialogResult.OK) return;

                try
                {
                    Export(save.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Pri ukladaní súboru sa vyskytla chyba:\n\n" + ex.Message, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After an error the dialog stays open, so the user can try another file name.
                    return;
                }
                MessageBox.Show(this, "Tabuľka bola uložená do súboru\n\n" + save.FileName, "eLCPXml", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
        }

        private void zavriet_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.info = new System.Windows.Forms.Label();
            this.ulozit = new System.Windows.Forms.Button();
            this.zavriet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // info
            // 
            this.info.Location = new System.Drawing.Point(12, 12);
            this.info.Name = "info";
            this.info.Size = new System.Drawing.Size(320, 40);
            this.info.TabIndex = 0;
            // 
            // ulozit
            // 
            this.ulozit.Location = new System.Drawing.Point(146, 60);
            this.ulozit.Name = "ulozit";
            this.ulozit.Size = new System.Drawing.Size(90, 24);
            this.ulozit.TabIndex = 1;
            this.ulozit.Text = "Uložiť ako...";
            this.ulozit.UseVisualStyleBackColor = true;
            this.ulozit.Click += new System.EventHandler(this.ulozit_Click);
            // 
            // zavriet
            // 
            this.zavriet.Location = new System.Drawing.Point(242, 60);
            this.zavriet.Name = "zavriet";
            this.zavriet.Size = new System.Drawing.Size(90, 24);
            this.zavriet.TabIndex = 2;
            this.zavriet.Text = "Zavrieť";
            this.zavriet.UseVisualStyleBackColor = true;
            this.zavriet.Click += new System.EventHandler(this.zavriet_Click);
            // 
            // ExportTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.zavriet;
            this.ClientSize = new System.Drawing.Size(344, 96);
            this.Controls.Add(this.info);
            this.Controls.Add(this.ulozit);
            this.Controls.Add(this.zavriet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportTable";
            this.ShowInTaskbar = false;
            this.Text = "eLCP - export tabuľky";
            this.ResumeLayout(false);
        }

        #endregion

        #region Generated fields

        private Label info;
        private Button ulozit;
        private Button zavriet;

        #endregion
    }
}
