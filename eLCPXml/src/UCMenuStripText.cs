/*
 * Pairs a drop-down check strip with a label that shows the text of the first checked item.
 * Setting OriginalText checks those items in the strip and refreshes the label, and each later
 * check event from the strip reruns the same refresh. When an original set is present, the label
 * turns aquamarine whenever the checked items differ from it. Double-clicking the label opens the
 * strip's menu, and most public properties pass straight through to the inner strip.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace eLCPXml
{
    public class UCMenuStripText : UserControl
    {
        /// <summary>
        /// Baseline set that check changes are compared against; while it is null, the label is
        /// never highlighted.
        /// </summary>
        private object[] _OriginalValues;

        public UCMenuStripText()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                Box.CheckItemEvent += Box_CheckItemEvent;
                BoxText.MouseDoubleClick += new MouseEventHandler(BoxText_MouseDoubleClick);
            }
        }

        private void BoxText_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Focuses the strip before opening its drop-down, so the menu opens from the strip's
            // own menu.
            Box.MenuStrip.Select();
            Box.Menu.ShowDropDown();
        }

        private void Box_CheckItemEvent(string table, object[] checked_items)
        {
            // Resets the text and color first, so each call starts from a blank label in the
            // default color.
            BoxText.Text = "";
            BoxText.BackColor = SystemColors.Window;

            if (_OriginalValues != null)
            {
                // With a baseline set, having no checked items counts as a change; the label stays
                // highlighted and empty.
                if (checked_items == null)
                {
                    BoxText.BackColor = System.Drawing.Color.Aquamarine;
                    return;
                }

                // Example: baseline {1,2} and checked {1} differ in count and get highlighted;
                // with equal counts, Except catches any baseline item that is no longer checked.
                if (_OriginalValues.Count() != checked_items.Count())
                {
                    BoxText.BackColor = System.Drawing.Color.Aquamarine;
                }
                else if (_OriginalValues.Except(checked_items).Count() != 0)
                {
                    BoxText.BackColor = System.Drawing.Color.Aquamarine;
                }
            }

            // Null or empty selections leave the label blank.
            if (checked_items == null || checked_items.Count()==0)
                return;

            // Only the first checked item is shown; for checked {3,5} the label shows the strip's
            // text for 3.
            BoxText.Text = Box.GetItemText(checked_items[0]);
        }

        public object[] OriginalText
        {
            get
            {
                return _OriginalValues;
            }
            set
            {
                _OriginalValues = value;
                // The checked items are read back from the strip, so the comparison uses what the
                // strip reports as checked rather than the raw value that was passed in.
                Box.SetCheckedItems(_OriginalValues, true, true);
                Box_CheckItemEvent(Box.Table, Box.GetCheckedItems(true, true));
            }
        }
        #region Exports
        public UCMenuStrip.CheckType CheckModel
        {
            get { return Box.CheckModel; }
            set { Box.CheckModel = value; }
        }

        public UCMenuStrip.ValueType ValueModel
        {
            get { return Box.ValueModel; }
            set { Box.ValueModel = value; }
        }

        public string PreferedItem
        {
            get { return Box.PreferedItem; }
            set { Box.PreferedItem = value; }
        }

        public bool SelectAll
        {
            get { return Box.SelectAll; }
            set { Box.SelectAll = value; }
        }

        public bool DeselectAll
        {
            get { return Box.DeselectAll; }
            set { Box.DeselectAll = value; }
        }

        public string Nazov
        {
            get { return Box.Nazov; }
            set { Box.Nazov = value; }
        }

        public string Table
        {
            get { return Box.Table; }
            set { Box.Table = value; }
        }

        public bool IsReadOnly
        {
            get { return Box.IsReadOnly; }
            set { Box.IsReadOnly = value; }
        }

        /// <summary>
        /// Passes the allowed items to the inner strip.
        /// </summary>
        internal void Init(object[] allowed_items)
        {
            Box.Init(allowed_items);
        }
        #endregion

        #region Windows_Forms_Designer

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        internal Label BoxText;
        internal UCMenuStrip Box;

        private void InitializeComponent()
        {
            this.BoxText = new System.Windows.Forms.Label();
            this.Box = new eLCPXml.UCMenuStrip();
            this.SuspendLayout();
            // 
            // BoxText
            // 
            this.BoxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
            this.BoxText.BackColor = System.Drawing.SystemColors.Window;
            this.BoxText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BoxText.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.BoxText.Location = new System.Drawing.Point(0, 0);
            this.BoxText.Margin = new System.Windows.Forms.Padding(0);
            this.BoxText.Name = "BoxText";
            this.BoxText.Size = new System.Drawing.Size(271, 22);
            this.BoxText.TabIndex = 1;
            this.BoxText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Box
            // 
            this.Box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Box.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneOrNone;
            this.Box.DeselectAll = true;
            this.Box.Location = new System.Drawing.Point(270, 0);
            this.Box.Margin = new System.Windows.Forms.Padding(0);
            this.Box.Name = "Box";
            this.Box.Nazov = "";
            this.Box.PreferedItem = "0";
            this.Box.SelectAll = false;
            this.Box.Size = new System.Drawing.Size(41, 22);
            this.Box.TabIndex = 0;
            this.Box.Table = "";
            this.Box.ValueModel = eLCPXml.UCMenuStrip.ValueType.Int;
            // 
            // UCMenuStripText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BoxText);
            this.Controls.Add(this.Box);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCMenuStripText";
            this.Size = new System.Drawing.Size(311, 22);
            this.ResumeLayout(false);

        }

        #endregion Windows_Forms_Designer
    }
}
