/*
 * Filter box for an ObjectListView: a "..filter.." label sits over an empty text box, and typing
 * hides it and widens the control leftward. Each text change is passed with the assigned grid to
 * Helper.GridFilter_TextChanged, and clearing the box shrinks the control back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace eLCPXml
{
    public class UCFilter : UserControl
    {
        int add_length = 70;
        /// <summary>
        /// True while collapsed, so the control is widened only once, on the change from empty to
        /// non-empty text.
        /// </summary>
        bool was_zero_text = true;
        ObjectListView grid;
        private IContainer components = null;
        private Label label;
        internal TextBox textBox;
        internal ObjectListView Grid { set { grid = value; } get { return grid; } }
        /// <summary>
        /// Shrinking uses the current value, so the control only returns to its first X if this
        /// stays unchanged while text is present.
        /// </summary>
        public int AddLength { get { return add_length; } set { add_length = value; } }

        public UCFilter()
        {
            InitializeComponent();

            // The label covers the text box, so clicking it passes focus on.
            label.Click += new EventHandler(label_Click);
        }

        void label_Click(object sender, EventArgs e) { textBox.Focus(); }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (textBox.Text.Length == 0)
            {
                label.Visible = true;
                this.Size = new System.Drawing.Size(50, 18);
                // The X shift undoes the one made on widening, keeping the right edge fixed: with
                // add_length 70, the width goes from 120 back to 50 and X moves 70 to the right.
                this.Location = new Point(this.Location.X + add_length, this.Location.Y);
                textBox.BackColor = SystemColors.Window;
                was_zero_text = true;
            }
            else if (was_zero_text)
            {
                was_zero_text = false;
                this.Size = new System.Drawing.Size(50 + add_length, 18);
                textBox.BackColor = Color.AntiqueWhite;
                this.Location = new Point(this.Location.X - add_length, this.Location.Y);
                label.Visible = false;
            }

            // With no grid assigned, only the resizing happens.
            if (grid != null) Helper.GridFilter_TextChanged(grid, textBox.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textBox.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(50, 18);
            this.textBox.TabIndex = 0;
            this.textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // label
            // 
            this.label.BackColor = System.Drawing.SystemColors.Window;
            this.label.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label.Location = new System.Drawing.Point(7, 3);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(32, 12);
            this.label.TabIndex = 1;
            this.label.Text = "..filter..";
            // 
            // UCFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox);
            this.Name = "UCFilter";
            this.Size = new System.Drawing.Size(50, 18);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
