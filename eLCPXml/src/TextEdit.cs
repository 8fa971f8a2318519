/*
 * A borderless, semi-transparent pop-up form that edits or shows a block of text in a RichTextBox.
 * Its context menu offers select all, copy, cut, paste and print. A value given to Text before
 * showing is held in _text until Load copies it into the box, and FormClosing copies it back, so
 * Text still returns the edited value after the form closes. The OK button asks CannCloseEvent
 * subscribers before closing with DialogResult.OK, while the cancel button closes as the form's
 * CancelButton. SetToControlPosition places the form just below a control and keeps it inside the
 * screen's working area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using brariDex;
using System.IO;

namespace eLCPXml
{
    public class TextEdit : Form
    {
        /// <summary>
        /// Kind of editor chosen in the constructor. It drives the size and placeholder label
        /// there, the placeholder toggling in box_TextChanged and the vertical offset in
        /// SetToControlPosition.
        /// </summary>
        private Type type;

        public enum Type { Notice = 0, CisCP = 1, SlzCancel = 2 };

        public TextEdit(Type t)
        {
            InitializeComponent();

            // Handlers and kind-specific sizing are applied only at run time, so the designer
            // shows the plain layout.
            if (!DesignMode)
            {
                type = t;
                Load += new EventHandler(TextEdit_Load);
                FormClosing += new System.Windows.Forms.FormClosingEventHandler(TextEdit_FormClosing);
                menu_copy.Click += new EventHandler(menu_copy_Click);
                menu_oznac.Click += new EventHandler(menu_oznac_Click);
                menu_paste.Click += new EventHandler(menu_paste_Click);
                menu_vytlac.Click += new EventHandler(menu_vytlac_Click);
                menu_cut.Click += new EventHandler(menu_cut_Click);

                if (t == Type.CisCP)
                    Size = new Size(200, 450);

                box.TextChanged += new EventHandler(box_TextChanged);

                if(t == Type.SlzCancel)
                {
                    // InitializeComponent wrote the designer caption through the Text override
                    // into _text and the box; clearing it leaves the box empty so the placeholder
                    // label applies.
                    Text = "";
                    Size = new Size(400, 150);
                    SlzCancelLabel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Subscribers return false to keep the form open when OK is clicked. With several
        /// subscribers only the last one's result counts, because invoking a multicast delegate
        /// returns the last return value.
        /// </summary>
        public delegate bool CannCloseDelegate(TextEdit editor);

        public event CannCloseDelegate CannCloseEvent;

        #region Multiline

        public bool Multiline { get { return box.Multiline; } set { box.Multiline = value; } }

        #endregion

        #region ReadOnly

        /// <summary>
        /// Making the box read-only also disables paste and cut, leaving select all, copy and print
        /// available.
        /// </summary>
        public bool ReadOnly { get { return box.ReadOnly; } set { box.ReadOnly = value; menu_paste.Enabled = !value; menu_cut.Enabled = !value; } }

        #endregion
            
        /// <summary>
        /// Backing store for Text while the box is missing or disposed, and the value Load puts
        /// into the box.
        /// </summary>
        private string _text = "";

        /// <summary>
        /// Position in the text across PrintPage calls; null means the next page starts a fresh
        /// pass over the current box text.
        /// </summary>
        private StringReader printReader;

        #region TextEdit_Load

        private void TextEdit_Load(object sender, EventArgs e)
        {
            box.Text = _text;
        }

        #endregion

        #region TextEdit_FormClosing

        private void TextEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the edited text so Text still returns it once the box is disposed.
            _text = box.Text;
        }
        #endregion

        #region box_TextChanged
        private void box_TextChanged(object sender, EventArgs e)
        {
            // Only SlzCancel uses the placeholder label, shown exactly while the box is empty.
            if (type == Type.SlzCancel)
            {
                if (box.Text.Length == 0)
                {
                    SlzCancelLabel.Visible = true;
                    return;
                } 
                else
                    SlzCancelLabel.Visible = false; 
            }
        }

        #endregion

        #region menu_vytlac_

        private void menu_vytlac_Click(object sender, EventArgs e)
        {
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                // Resetting here makes every print job start from the first line, even if an
                // earlier job stopped partway.
                printReader = null;
                printDocument1.Print();
            }
        }

        #endregion

        #region menu_paste_

        private void menu_paste_Click(object sender, EventArgs e)
        {
            box.Paste();
        }

        #endregion

        #region menu_oznac_

        private void menu_oznac_Click(object sender, EventArgs e)
        {
            box.SelectAll();
        }

        #endregion

        #region menu_copy_

        private void menu_copy_Click(object sender, EventArgs e)
        {
            box.Copy();
        }
        #endregion

        #region menu_cut_

        private void menu_cut_Click(object sender, EventArgs e)
        {
            box.Cut();
        }
        #endregion

        #region PrintPageEvent

        /// <summary>
        /// Prints one page per call, continuing from printReader. A MarginBounds height of 900 with
        /// a font height of 15 gives 60 lines per page, drawn at TopMargin plus 0, 15, … 885. A
        /// 130-line text therefore prints on three pages of 60, 60 and 10 lines.
        /// </summary>
        private void PrintPageEvent(object sender, PrintPageEventArgs e)
        {
            if (printReader == null)
                printReader = new StringReader(box.Text);

            float LinesPerPage = 0;
            float YPosition = 0;
            int Count = 0;
            float LeftMargin = e.MarginBounds.Left;
            float TopMargin = e.MarginBounds.Top;
            string Line = null;

            Font PrintFont = this.box.Font;
            SolidBrush PrintBrush = new SolidBrush(Color.Black);

            LinesPerPage = e.MarginBounds.Height / PrintFont.GetHeight(e.Graphics);

            while (Count < LinesPerPage && ((Line = printReader.ReadLine()) != null))
            {
                YPosition = TopMargin + (Count * PrintFont.GetHeight(e.Graphics));
                e.Graphics.DrawString(Line, PrintFont, PrintBrush, LeftMargin, YPosition);
                Count++;
            }

            // A full page stops with its last line still in Line, so more pages follow only when
            // the reader has text left.
            if (Line != null && printReader.Peek() != -1)
                e.HasMorePages = true;
            else
                e.HasMorePages = false;

            // Dropping the reader after the last page lets the next job reread the box from the
            // start.
            if (!e.HasMorePages)
                printReader = null;

            PrintBrush.Dispose();
        }
        #endregion

        #region Text

        /// <summary>
        /// Reads the live box when it exists, otherwise _text. Setting updates both, so a value set
        /// before Load survives until TextEdit_Load copies it in.
        /// </summary>
        public override string Text
        {
            get
            {
                if (box == null || box.IsDisposed)
                    return _text;

                return box.Text;
            }
            set
            {
                _text = value;
                if (box != null && !box.IsDisposed)
                    box.Text = value;
            }
        }
        #endregion

        #region ok_Click

        private void ok_Click(object sender, EventArgs e)
        {
            // No subscribers means no veto; a false result leaves the form open with nothing
            // changed.
            if (CannCloseEvent != null && !CannCloseEvent.Invoke(this))
                return;

            DialogResult = DialogResult.OK;
            _text = box.Text;
            Close();
        }

        #endregion

        #region SetToControlPosition

        internal void SetToControlPosition(Control ctrl)
        {
            Point point = ctrl.PointToScreen(Point.Empty);
            SetToControlPosition(point);
        }

        /// <summary>
        /// Notice forms sit 20 pixels below the point, other kinds 10. The form is then clamped
        /// into the working area: right and bottom edges first, then left and top, so the top-left
        /// corner wins when the form is larger than the area.
        /// </summary>
        internal void SetToControlPosition(Point screenpoint)
        {
            if(type == Type.Notice)
                SetDesktopLocation(screenpoint.X, screenpoint.Y + 20);
            else
                SetDesktopLocation(screenpoint.X, screenpoint.Y + 10);

            var screenArea = Screen.GetWorkingArea(this);
            // With a working area from 0 to 1920, Left 1800 and Width 400, the overflow is 0 +
            // 1920 − 1800 − 400 = −280, so Left becomes 1520. Whenever there is no overflow,
            // Math.Min yields 0 and nothing moves.
            Left += Math.Min(0, screenArea.Left + screenArea.Width - Left - Width);
            // A Left of −50 gives Math.Min(0, −50) = −50, and subtracting it moves the form to 0.
            Left -= Math.Min(0, Left - screenArea.Left);
            Top += Math.Min(0, screenArea.Top + screenArea.Height - Top - Height);
            Top -= Math.Min(0, Top - screenArea.Top);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu; child controls are disposed by the base Form.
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
            this.box = new System.Windows.Forms.RichTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menu_oznac = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_copy = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_cut = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_paste = new System.Windows.Forms.ToolStripMenuItem();
            this.menu_vytlac = new System.Windows.Forms.ToolStripMenuItem();
            this.panel = new System.Windows.Forms.Panel();
            this.SlzCancelLabel = new System.Windows.Forms.Label();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.cancel = new System.Windows.Forms.Button();
            this.ok = new System.Windows.Forms.Button();
            this.contextMenuStrip1.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // box
            // 
            this.box.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.box.ContextMenuStrip = this.contextMenuStrip1;
            this.box.Dock = System.Windows.Forms.DockStyle.Fill;
            this.box.HideSelection = false;
            this.box.Location = new System.Drawing.Point(0, 0);
            this.box.Name = "box";
            this.box.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.box.Size = new System.Drawing.Size(524, 209);
            this.box.TabIndex = 0;
            this.box.Text = "";
            this.box.WordWrap = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu_oznac,
            this.menu_copy,
            this.menu_cut,
            this.menu_paste,
            this.menu_vytlac});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 114);
            // 
            // menu_oznac
            // 
            this.menu_oznac.Name = "menu_oznac";
            this.menu_oznac.Size = new System.Drawing.Size(152, 22);
            this.menu_oznac.Text = "Označiť všetko";
            // 
            // menu_copy
            // 
            this.menu_copy.Name = "menu_copy";
            this.menu_copy.Size = new System.Drawing.Size(152, 22);
            this.menu_copy.Text = "Kopírovať";
            // 
            // menu_cut
            // 
            this.menu_cut.Name = "menu_cut";
            this.menu_cut.Size = new System.Drawing.Size(152, 22);
            this.menu_cut.Text = "Vystrihnúť";
            // 
            // menu_paste
            // 
            this.menu_paste.Name = "menu_paste";
            this.menu_paste.Size = new System.Drawing.Size(152, 22);
            this.menu_paste.Text = "Prilepiť";
            // 
            // menu_vytlac
            // 
            this.menu_vytlac.Name = "menu_vytlac";
            this.menu_vytlac.Size = new System.Drawing.Size(152, 22);
            this.menu_vytlac.Text = "Vytlačiť";
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel.Controls.Add(this.SlzCancelLabel);
            this.panel.Controls.Add(this.box);
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(526, 211);
            this.panel.TabIndex = 1;
            // 
            // SlzCancelLabel
            // 
            this.SlzCancelLabel.AutoSize = true;
            this.SlzCancelLabel.BackColor = System.Drawing.SystemColors.Window;
            this.SlzCancelLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.SlzCancelLabel.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.SlzCancelLabel.Location = new System.Drawing.Point(6, 1);
            this.SlzCancelLabel.Name = "SlzCancelLabel";
            this.SlzCancelLabel.Size = new System.Drawing.Size(157, 13);
            this.SlzCancelLabel.TabIndex = 1;
            this.SlzCancelLabel.Text = "...poznámka k zrušeniu služby...";
            this.SlzCancelLabel.Visible = false;
            // 
            // printDialog1
            // 
            this.printDialog1.Document = this.printDocument1;
            this.printDialog1.UseEXDialog = true;
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintPageEvent);
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Font = new System.Drawing.Font("Wingdings", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.cancel.Image = global::eLCPXml.Properties.Resources.cancel1;
            this.cancel.Location = new System.Drawing.Point(525, 36);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(40, 40);
            this.cancel.TabIndex = 2;
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // ok
            // 
            this.ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ok.Font = new System.Drawing.Font("Wingdings", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.ok.Image = global::eLCPXml.Properties.Resources.ok1;
            this.ok.Location = new System.Drawing.Point(525, -1);
            this.ok.Margin = new System.Windows.Forms.Padding(0);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(40, 40);
            this.ok.TabIndex = 3;
            this.ok.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // TextEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(564, 211);
            this.ControlBox = false;
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.panel);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TextEdit";
            this.Opacity = 0.8D;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TextEdit";
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Generated fields

        private IContainer components;

        private Panel panel;

        private System.Windows.Forms.Button cancel;

        private Button ok;

        private RichTextBox box;

        private ContextMenuStrip contextMenuStrip1;

        private ToolStripMenuItem menu_oznac;
        private ToolStripMenuItem menu_copy;
        private ToolStripMenuItem menu_paste;
        private ToolStripMenuItem menu_vytlac;
        private PrintDialog printDialog1;
        private PrintDocument printDocument1;
        private ToolStripMenuItem menu_cut;
        private Label SlzCancelLabel;

        #endregion


    }
}
