/*
 * A WinForms user control for a nullable date-time picker, with a label laid over the picker that
 * shows the formatted value while the picker has no focus. Enter and Leave on the picker switch
 * editing on and off. LeaveEvent redraws the label's text, enabled state and background. The
 * value, nullability and format setters call it directly when not editing, since no Leave will
 * follow. The background turns aquamarine when the current value differs from OriginalValue, which
 * acts as the baseline.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace eLCPXml
{
    public class UCTimerBox : UserControl
    {
        internal DateTimePicker Box;
        /// <summary>
        /// DateTime.MinValue means "no baseline": LeaveEvent then never highlights the label.
        /// </summary>
        internal DateTime? OriginalValue = DateTime.MinValue;
        private bool is_nulable = true;
        // True from the picker's Enter to its Leave, while the label is hidden for editing. The
        // label's own Visible cannot tell this, as it reads false whenever the form is not shown.
        private bool is_editing = false;
        private IContainer components;
        private Label BoxText;

        public UCTimerBox()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                BoxText.MouseDoubleClick += (BoxText_MouseDoubleClick);
            }
        }

        /// <summary>
        /// Alt+Down on the focused picker opens its calendar drop-down, so a double-click on the
        /// covering label behaves like using the picker's arrow.
        /// </summary>
        private void BoxText_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Box.Select();
            SendKeys.Send("%{DOWN}");
        }

        public DateTime? Text1
        {
            get
            {
                if (!Box.Checked)
                    return null;
                // The setter clamps dates below MinimumDateTime up to it, and this maps that
                // minimum back. For example, 1700-01-01 is stored as MinimumDateTime and reads
                // back as DateTime.MinValue.
                return Box.Value == DateTimePicker.MinimumDateTime ? DateTime.MinValue : Box.Value;
            }

            set
            {
                if (!value.HasValue)
                {
                    Box.Checked = false;
                }
                else
                {
                    Box.Checked = true;
                    Box.Value = value.Value < DateTimePicker.MinimumDateTime
                        ? DateTimePicker.MinimumDateTime
                        : value.Value;
                }

                // While editing, the label is hidden and Leave will redraw it later.
                if (!is_editing)
                    LeaveEvent(null, null);
            }
        }

        public DateTime? OriginalText
        {
            get { return OriginalValue; }
            set
            {
                OriginalValue = value;
                // DateTime.MinValue only records the baseline and leaves the picker alone. Null or
                // any other date also becomes the shown value.
                if (!OriginalValue.HasValue || OriginalValue.Value != DateTime.MinValue)
                    Text1 = value;
            }
        }

        public bool IsNulable
        {
            get { return is_nulable; }
            set
            {
                if (is_nulable == value)
                    return;
                is_nulable = value;
                if (value)
                {
                    // The label moves 14 px right and narrows by 14 px to clear the picker's
                    // checkbox. The else branch undoes this.
                    BoxText.Location = new Point(16, 2);
                    BoxText.Size = new Size(BoxText.Size.Width - 14, BoxText.Size.Height);
                    Box.ShowCheckBox = true;
                }
                else
                {
                    BoxText.Location = new Point(2, 2);
                    BoxText.Size = new Size(BoxText.Size.Width + 14, BoxText.Size.Height);
                    // Forcing Checked keeps Text1 from returning null once the control is not
                    // nullable.
                    Box.Checked = true;
                    Box.ShowCheckBox = false;
                    if (!is_editing)
                        LeaveEvent(null, null);
                }
            }
        }

        public bool IsReadOnly
        {
            get { return !Box.Enabled; }
            set { Box.Enabled = !value; }
        }

        public string CustomFormat
        {
            get { return Box.CustomFormat; }
            set
            {
                Box.CustomFormat = value;
                if (!is_editing)
                    LeaveEvent(null, null);
            }
        }

        public bool IsFormatValid
        {
            get { return true; }
        }

        private void LeaveEvent(object sender, EventArgs e)
        {
            is_editing = false;
            // The text is formatted even when unchecked. Disabling the label greys it out instead.
            BoxText.Text = Box.Value.ToString(Box.CustomFormat);
            BoxText.Enabled = Box.Checked;
            BoxText.Visible = true;
            // && binds tighter than ||. Example: a baseline of 2020-01-01 with Text1 null skips
            // the first two tests and is highlighted by the third.
            if (OriginalValue == DateTime.MinValue || OriginalValue == null && Text1 == null)
                BoxText.BackColor = SystemColors.Window;
            else if (Text1.HasValue && (!OriginalValue.HasValue || Text1 != OriginalValue))
                BoxText.BackColor = Color.Aquamarine;
            else if (Text1 == null && OriginalValue.HasValue)
                BoxText.BackColor = Color.Aquamarine;
            else BoxText.BackColor = SystemColors.Window;
        }

        private void EnterEvent(object sender, EventArgs e)
        {
            is_editing = true;
            // Hiding the label uncovers the picker's own text for editing.
            BoxText.Visible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Box = new System.Windows.Forms.DateTimePicker();
            this.BoxText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Box
            // 
            this.Box.Checked = false;
            this.Box.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.Box.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Box.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Box.Location = new System.Drawing.Point(0, 0);
            this.Box.Name = "Box";
            this.Box.ShowCheckBox = true;
            this.Box.Size = new System.Drawing.Size(208, 20);
            this.Box.TabIndex = 0;
            this.Box.Enter += new System.EventHandler(this.EnterEvent);
            this.Box.Leave += new System.EventHandler(this.LeaveEvent);
            // 
            // BoxText
            // 
            this.BoxText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.BoxText.BackColor = System.Drawing.SystemColors.Window;
            this.BoxText.Location = new System.Drawing.Point(16, 2);
            this.BoxText.Margin = new System.Windows.Forms.Padding(0);
            this.BoxText.Name = "BoxText";
            this.BoxText.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.BoxText.Size = new System.Drawing.Size(150, 16);
            this.BoxText.TabIndex = 1;
            this.BoxText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UCTimerBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.BoxText);
            this.Controls.Add(this.Box);
            this.DoubleBuffered = true;
            this.Name = "UCTimerBox";
            this.Size = new System.Drawing.Size(208, 20);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
