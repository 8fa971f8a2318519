namespace eLCPXml
{
    partial class UCEms
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.ucisin = new eLCPXml.UCTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.uctypregcp = new eLCPXml.UCMenuStripText();
            this.label3 = new System.Windows.Forms.Label();
            this.ucpocet = new eLCPXml.UCTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.uchcp_lot = new eLCPXml.UCTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ucmnhd = new eLCPXml.UCTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ucmnhd_mena = new eLCPXml.UCMenuStripText();
            this.label7 = new System.Windows.Forms.Label();
            this.ucnotice_ems = new eLCPXml.UCTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.ucisin);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.uctypregcp);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.ucpocet);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.uchcp_lot);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.ucmnhd);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.ucmnhd_mena);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.ucnotice_ems);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(562, 144);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(5, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "ISIN";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucisin
            // 
            this.ucisin.BoxType = eLCPXml.UCTextBox.SubjectType.ems_id;
            this.ucisin.CausesValidation = false;
            this.ucisin.IsExtendable = false;
            this.ucisin.IsReadOnly = false;
            this.ucisin.Location = new System.Drawing.Point(91, 8);
            this.ucisin.Margin = new System.Windows.Forms.Padding(0);
            this.ucisin.MaxTextLength = 12;
            this.ucisin.Name = "ucisin";
            this.ucisin.OriginalText = null;
            this.ucisin.Size = new System.Drawing.Size(180, 20);
            this.ucisin.TabIndex = 1;
            this.ucisin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Location = new System.Drawing.Point(5, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Typ registrácie";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uctypregcp
            // 
            this.uctypregcp.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneOrNone;
            this.uctypregcp.DeselectAll = false;
            this.uctypregcp.IsReadOnly = false;
            this.uctypregcp.Location = new System.Drawing.Point(91, 29);
            this.uctypregcp.Margin = new System.Windows.Forms.Padding(0);
            this.uctypregcp.Name = "uctypregcp";
            this.uctypregcp.Nazov = "";
            this.uctypregcp.OriginalText = null;
            this.uctypregcp.PreferedItem = "0";
            this.uctypregcp.SelectAll = false;
            this.uctypregcp.Size = new System.Drawing.Size(180, 22);
            this.uctypregcp.TabIndex = 2;
            this.uctypregcp.Table = "";
            this.uctypregcp.ValueModel = eLCPXml.UCMenuStrip.ValueType.Int;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label3.Location = new System.Drawing.Point(5, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Počet CP";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucpocet
            // 
            this.ucpocet.BoxType = eLCPXml.UCTextBox.SubjectType.bigint;
            this.ucpocet.CausesValidation = false;
            this.ucpocet.IsExtendable = false;
            this.ucpocet.IsReadOnly = false;
            this.ucpocet.Location = new System.Drawing.Point(91, 52);
            this.ucpocet.Margin = new System.Windows.Forms.Padding(0);
            this.ucpocet.MaxTextLength = 19;
            this.ucpocet.Name = "ucpocet";
            this.ucpocet.OriginalText = null;
            this.ucpocet.Size = new System.Drawing.Size(180, 20);
            this.ucpocet.TabIndex = 3;
            this.ucpocet.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label4.Location = new System.Drawing.Point(5, 78);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Lot";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uchcp_lot
            // 
            this.uchcp_lot.BoxType = eLCPXml.UCTextBox.SubjectType.int_;
            this.uchcp_lot.CausesValidation = false;
            this.uchcp_lot.IsExtendable = false;
            this.uchcp_lot.IsReadOnly = false;
            this.uchcp_lot.Location = new System.Drawing.Point(91, 73);
            this.uchcp_lot.Margin = new System.Windows.Forms.Padding(0);
            this.uchcp_lot.MaxTextLength = 10;
            this.uchcp_lot.Name = "uchcp_lot";
            this.uchcp_lot.OriginalText = null;
            this.uchcp_lot.Size = new System.Drawing.Size(180, 20);
            this.uchcp_lot.TabIndex = 4;
            this.uchcp_lot.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label5.Location = new System.Drawing.Point(275, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Menovitá hodnota";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucmnhd
            // 
            this.ucmnhd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucmnhd.BoxType = eLCPXml.UCTextBox.SubjectType.money_6;
            this.ucmnhd.CausesValidation = false;
            this.ucmnhd.IsExtendable = false;
            this.ucmnhd.IsReadOnly = false;
            this.ucmnhd.Location = new System.Drawing.Point(371, 8);
            this.ucmnhd.Margin = new System.Windows.Forms.Padding(0);
            this.ucmnhd.MaxTextLength = 21;
            this.ucmnhd.Name = "ucmnhd";
            this.ucmnhd.OriginalText = null;
            this.ucmnhd.Size = new System.Drawing.Size(183, 20);
            this.ucmnhd.TabIndex = 5;
            this.ucmnhd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label6.Location = new System.Drawing.Point(275, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(95, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Mena";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucmnhd_mena
            // 
            this.ucmnhd_mena.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucmnhd_mena.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneJust;
            this.ucmnhd_mena.DeselectAll = false;
            this.ucmnhd_mena.IsReadOnly = false;
            this.ucmnhd_mena.Location = new System.Drawing.Point(371, 29);
            this.ucmnhd_mena.Margin = new System.Windows.Forms.Padding(0);
            this.ucmnhd_mena.Name = "ucmnhd_mena";
            this.ucmnhd_mena.Nazov = "";
            this.ucmnhd_mena.OriginalText = null;
            this.ucmnhd_mena.PreferedItem = "EUR";
            this.ucmnhd_mena.SelectAll = false;
            this.ucmnhd_mena.Size = new System.Drawing.Size(183, 22);
            this.ucmnhd_mena.TabIndex = 6;
            this.ucmnhd_mena.Table = "";
            this.ucmnhd_mena.ValueModel = eLCPXml.UCMenuStrip.ValueType.String;
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label7.Location = new System.Drawing.Point(275, 57);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(95, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Poznámka";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucnotice_ems
            // 
            this.ucnotice_ems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucnotice_ems.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.ucnotice_ems.CausesValidation = false;
            this.ucnotice_ems.IsExtendable = true;
            this.ucnotice_ems.IsReadOnly = false;
            this.ucnotice_ems.Location = new System.Drawing.Point(371, 52);
            this.ucnotice_ems.Margin = new System.Windows.Forms.Padding(0);
            this.ucnotice_ems.MaxTextLength = 4000;
            this.ucnotice_ems.Name = "ucnotice_ems";
            this.ucnotice_ems.OriginalText = null;
            this.ucnotice_ems.Size = new System.Drawing.Size(183, 20);
            this.ucnotice_ems.TabIndex = 7;
            this.ucnotice_ems.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // UCEms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCEms";
            this.Size = new System.Drawing.Size(562, 144);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal UCTextBox ucisin;
        internal UCMenuStripText uctypregcp;
        internal UCTextBox ucpocet;
        internal UCTextBox uchcp_lot;
        internal UCTextBox ucmnhd;
        internal UCMenuStripText ucmnhd_mena;
        internal UCTextBox ucnotice_ems;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel1;
    }
}
