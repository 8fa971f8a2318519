namespace eLCPXml
{
    partial class UCEmt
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCEmt));
            this.uckost_adr_all = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label12 = new System.Windows.Forms.Label();
            this.uczakliman_mena = new eLCPXml.UCMenuStripText();
            this.uczakliman = new eLCPXml.UCTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.ucdphic = new eLCPXml.UCTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.ucdic = new eLCPXml.UCTextBox();
            this.uckost_all = new System.Windows.Forms.CheckBox();
            this.ucsasub = new eLCPXml.UCMenuStripText();
            this.label8 = new System.Windows.Forms.Label();
            this.uctpreos = new eLCPXml.UCMenuStripText();
            this.label_uctpreos = new System.Windows.Forms.Label();
            this.uckost = new eLCPXml.UCMenuStripText();
            this.label7 = new System.Windows.Forms.Label();
            this.ucnotice_emt = new eLCPXml.UCTextBox();
            this.ucnazov = new eLCPXml.UCTextBox();
            this.ucpsc = new eLCPXml.UCTextBox();
            this.uckost_adr = new eLCPXml.UCMenuStripText();
            this.ucico = new eLCPXml.UCTextBox();
            this.uculica = new eLCPXml.UCTextBox();
            this.ucmesto = new eLCPXml.UCTextBox();
            this.is_emitent_selected = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.is_emitent_selected)).BeginInit();
            this.SuspendLayout();
            // 
            // uckost_adr_all
            // 
            this.uckost_adr_all.Appearance = System.Windows.Forms.Appearance.Button;
            this.uckost_adr_all.BackColor = System.Drawing.SystemColors.Control;
            this.uckost_adr_all.Font = new System.Drawing.Font("Wingdings", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.uckost_adr_all.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uckost_adr_all.Location = new System.Drawing.Point(90, 97);
            this.uckost_adr_all.Margin = new System.Windows.Forms.Padding(0);
            this.uckost_adr_all.Name = "uckost_adr_all";
            this.uckost_adr_all.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.uckost_adr_all.Size = new System.Drawing.Size(26, 24);
            this.uckost_adr_all.TabIndex = 8;
            this.uckost_adr_all.Text = "\uF077";
            this.uckost_adr_all.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uckost_adr_all.UseVisualStyleBackColor = false;
            this.uckost_adr_all.CheckedChanged += new System.EventHandler(this.uckost_adr_all_CheckedChanged);
            // 
            // label11
            // 
            this.label11.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label11.Location = new System.Drawing.Point(5, 302);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(85, 13);
            this.label11.TabIndex = 25;
            this.label11.Text = "Poznámka";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label6.Location = new System.Drawing.Point(5, 168);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(85, 13);
            this.label6.TabIndex = 23;
            this.label6.Text = "Sídlo - PSČ";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Location = new System.Drawing.Point(8, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "IČO";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(7, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Názov";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label5.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label5.Location = new System.Drawing.Point(5, 147);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(85, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "Sídlo - mesto";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label3.Location = new System.Drawing.Point(5, 103);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Sídlo - Štát";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label4.Location = new System.Drawing.Point(7, 126);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Sídlo - ulica";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.uczakliman_mena);
            this.panel1.Controls.Add(this.uczakliman);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.ucdphic);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.ucdic);
            this.panel1.Controls.Add(this.uckost_all);
            this.panel1.Controls.Add(this.ucsasub);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.uctpreos);
            this.panel1.Controls.Add(this.label_uctpreos);
            this.panel1.Controls.Add(this.uckost);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.uckost_adr_all);
            this.panel1.Controls.Add(this.ucnotice_emt);
            this.panel1.Controls.Add(this.ucnazov);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.ucpsc);
            this.panel1.Controls.Add(this.uckost_adr);
            this.panel1.Controls.Add(this.ucico);
            this.panel1.Controls.Add(this.uculica);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.ucmesto);
            this.panel1.Controls.Add(this.is_emitent_selected);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.AutoScroll = true;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(336, 325);
            this.panel1.TabIndex = 27;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(4, 4);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 43;
            this.pictureBox1.TabStop = false;
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label12.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label12.Location = new System.Drawing.Point(3, 279);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(87, 13);
            this.label12.TabIndex = 41;
            this.label12.Text = "Zákl.iman.mena";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uczakliman_mena
            // 
            this.uczakliman_mena.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uczakliman_mena.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneJust;
            this.uczakliman_mena.DeselectAll = false;
            this.uczakliman_mena.Enabled = false;
            this.uczakliman_mena.IsReadOnly = false;
            this.uczakliman_mena.Location = new System.Drawing.Point(91, 274);
            this.uczakliman_mena.Margin = new System.Windows.Forms.Padding(0);
            this.uczakliman_mena.Name = "uczakliman_mena";
            this.uczakliman_mena.Nazov = "";
            this.uczakliman_mena.OriginalText = null;
            this.uczakliman_mena.PreferedItem = "EUR";
            this.uczakliman_mena.SelectAll = false;
            this.uczakliman_mena.Size = new System.Drawing.Size(237, 22);
            this.uczakliman_mena.TabIndex = 15;
            this.uczakliman_mena.Table = "";
            this.uczakliman_mena.Tag = "";
            this.uczakliman_mena.ValueModel = eLCPXml.UCMenuStrip.ValueType.String;
            // 
            // uczakliman
            // 
            this.uczakliman.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uczakliman.BoxType = eLCPXml.UCTextBox.SubjectType.money_6;
            this.uczakliman.CausesValidation = false;
            this.uczakliman.Enabled = false;
            this.uczakliman.IsExtendable = false;
            this.uczakliman.IsReadOnly = false;
            this.uczakliman.Location = new System.Drawing.Point(91, 252);
            this.uczakliman.Margin = new System.Windows.Forms.Padding(0);
            this.uczakliman.MaxTextLength = 21;
            this.uczakliman.Name = "uczakliman";
            this.uczakliman.OriginalText = null;
            this.uczakliman.Size = new System.Drawing.Size(237, 20);
            this.uczakliman.TabIndex = 14;
            this.uczakliman.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label13.Location = new System.Drawing.Point(4, 257);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(86, 13);
            this.label13.TabIndex = 40;
            this.label13.Text = "Základn.imanie";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label10.Location = new System.Drawing.Point(8, 236);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(82, 13);
            this.label10.TabIndex = 38;
            this.label10.Text = "IČ DPH";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucdphic
            // 
            this.ucdphic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucdphic.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.ucdphic.CausesValidation = false;
            this.ucdphic.Enabled = false;
            this.ucdphic.IsExtendable = false;
            this.ucdphic.IsReadOnly = false;
            this.ucdphic.Location = new System.Drawing.Point(91, 231);
            this.ucdphic.Margin = new System.Windows.Forms.Padding(0);
            this.ucdphic.MaxTextLength = 32;
            this.ucdphic.Name = "ucdphic";
            this.ucdphic.OriginalText = null;
            this.ucdphic.Size = new System.Drawing.Size(237, 20);
            this.ucdphic.TabIndex = 13;
            this.ucdphic.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label9.Location = new System.Drawing.Point(8, 215);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(82, 13);
            this.label9.TabIndex = 36;
            this.label9.Text = "DIČ";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucdic
            // 
            this.ucdic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucdic.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.ucdic.CausesValidation = false;
            this.ucdic.Enabled = false;
            this.ucdic.IsExtendable = false;
            this.ucdic.IsReadOnly = false;
            this.ucdic.Location = new System.Drawing.Point(91, 210);
            this.ucdic.Margin = new System.Windows.Forms.Padding(0);
            this.ucdic.MaxTextLength = 32;
            this.ucdic.Name = "ucdic";
            this.ucdic.OriginalText = null;
            this.ucdic.Size = new System.Drawing.Size(237, 20);
            this.ucdic.TabIndex = 12;
            this.ucdic.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // uckost_all
            // 
            this.uckost_all.Appearance = System.Windows.Forms.Appearance.Button;
            this.uckost_all.BackColor = System.Drawing.SystemColors.Control;
            this.uckost_all.Font = new System.Drawing.Font("Wingdings", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.uckost_all.ForeColor = System.Drawing.SystemColors.ControlText;
            this.uckost_all.Location = new System.Drawing.Point(90, 74);
            this.uckost_all.Margin = new System.Windows.Forms.Padding(0);
            this.uckost_all.Name = "uckost_all";
            this.uckost_all.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.uckost_all.Size = new System.Drawing.Size(26, 24);
            this.uckost_all.TabIndex = 6;
            this.uckost_all.Text = "\uF077";
            this.uckost_all.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.uckost_all.UseVisualStyleBackColor = false;
            this.uckost_all.CheckedChanged += new System.EventHandler(this.uckost_all_CheckedChanged);
            // 
            // ucsasub
            // 
            this.ucsasub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucsasub.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneJust;
            this.ucsasub.DeselectAll = false;
            this.ucsasub.Enabled = false;
            this.ucsasub.IsReadOnly = true;
            this.ucsasub.Location = new System.Drawing.Point(91, 186);
            this.ucsasub.Margin = new System.Windows.Forms.Padding(0);
            this.ucsasub.Name = "ucsasub";
            this.ucsasub.Nazov = "";
            this.ucsasub.OriginalText = null;
            this.ucsasub.PreferedItem = "11";
            this.ucsasub.SelectAll = false;
            this.ucsasub.Size = new System.Drawing.Size(237, 22);
            this.ucsasub.TabIndex = 4;
            this.ucsasub.Table = "";
            this.ucsasub.ValueModel = eLCPXml.UCMenuStrip.ValueType.Int;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label8.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label8.Location = new System.Drawing.Point(5, 192);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Stav subjektu";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uctpreos
            // 
            this.uctpreos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uctpreos.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneJust;
            this.uctpreos.DeselectAll = false;
            this.uctpreos.IsReadOnly = false;
            this.uctpreos.Location = new System.Drawing.Point(91, 51);
            this.uctpreos.Margin = new System.Windows.Forms.Padding(0);
            this.uctpreos.Name = "uctpreos";
            this.uctpreos.Nazov = "";
            this.uctpreos.OriginalText = null;
            this.uctpreos.PreferedItem = "1";
            this.uctpreos.SelectAll = false;
            this.uctpreos.Size = new System.Drawing.Size(237, 22);
            this.uctpreos.TabIndex = 3;
            this.uctpreos.Table = "";
            this.uctpreos.ValueModel = eLCPXml.UCMenuStrip.ValueType.Int;
            // 
            // label_uctpreos
            // 
            this.label_uctpreos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label_uctpreos.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label_uctpreos.Location = new System.Drawing.Point(5, 56);
            this.label_uctpreos.Name = "label_uctpreos";
            this.label_uctpreos.Size = new System.Drawing.Size(85, 13);
            this.label_uctpreos.TabIndex = 30;
            this.label_uctpreos.Text = "Typ subjektu";
            this.label_uctpreos.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // uckost
            // 
            this.uckost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uckost.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneJust;
            this.uckost.DeselectAll = false;
            this.uckost.IsReadOnly = false;
            this.uckost.Location = new System.Drawing.Point(117, 75);
            this.uckost.Margin = new System.Windows.Forms.Padding(0);
            this.uckost.Name = "uckost";
            this.uckost.Nazov = "";
            this.uckost.OriginalText = null;
            this.uckost.PreferedItem = "703";
            this.uckost.SelectAll = false;
            this.uckost.Size = new System.Drawing.Size(211, 22);
            this.uckost.TabIndex = 5;
            this.uckost.Table = "";
            this.uckost.ValueModel = eLCPXml.UCMenuStrip.ValueType.Int;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label7.Location = new System.Drawing.Point(5, 80);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(85, 13);
            this.label7.TabIndex = 28;
            this.label7.Text = "Štát";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucnotice_emt
            // 
            this.ucnotice_emt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucnotice_emt.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.ucnotice_emt.CausesValidation = false;
            this.ucnotice_emt.Enabled = false;
            this.ucnotice_emt.IsExtendable = true;
            this.ucnotice_emt.IsReadOnly = false;
            this.ucnotice_emt.Location = new System.Drawing.Point(91, 298);
            this.ucnotice_emt.Margin = new System.Windows.Forms.Padding(0);
            this.ucnotice_emt.MaxTextLength = 4000;
            this.ucnotice_emt.Name = "ucnotice_emt";
            this.ucnotice_emt.OriginalText = null;
            this.ucnotice_emt.Size = new System.Drawing.Size(237, 20);
            this.ucnotice_emt.TabIndex = 16;
            this.ucnotice_emt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ucnazov
            // 
            this.ucnazov.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucnazov.BoxType = eLCPXml.UCTextBox.SubjectType.emt_nm;
            this.ucnazov.CausesValidation = false;
            this.ucnazov.IsExtendable = false;
            this.ucnazov.IsReadOnly = false;
            this.ucnazov.Location = new System.Drawing.Point(91, 29);
            this.ucnazov.Margin = new System.Windows.Forms.Padding(0);
            this.ucnazov.MaxTextLength = 512;
            this.ucnazov.Name = "ucnazov";
            this.ucnazov.OriginalText = null;
            this.ucnazov.Size = new System.Drawing.Size(237, 20);
            this.ucnazov.TabIndex = 2;
            this.ucnazov.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ucpsc
            // 
            this.ucpsc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucpsc.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.ucpsc.CausesValidation = false;
            this.ucpsc.IsExtendable = false;
            this.ucpsc.IsReadOnly = false;
            this.ucpsc.Location = new System.Drawing.Point(91, 164);
            this.ucpsc.Margin = new System.Windows.Forms.Padding(0);
            this.ucpsc.MaxTextLength = 32;
            this.ucpsc.Name = "ucpsc";
            this.ucpsc.OriginalText = null;
            this.ucpsc.Size = new System.Drawing.Size(237, 20);
            this.ucpsc.TabIndex = 11;
            this.ucpsc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // uckost_adr
            // 
            this.uckost_adr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uckost_adr.CheckModel = eLCPXml.UCMenuStrip.CheckType.OneJust;
            this.uckost_adr.DeselectAll = false;
            this.uckost_adr.IsReadOnly = false;
            this.uckost_adr.Location = new System.Drawing.Point(117, 98);
            this.uckost_adr.Margin = new System.Windows.Forms.Padding(0);
            this.uckost_adr.Name = "uckost_adr";
            this.uckost_adr.Nazov = "";
            this.uckost_adr.OriginalText = null;
            this.uckost_adr.PreferedItem = "703";
            this.uckost_adr.SelectAll = false;
            this.uckost_adr.Size = new System.Drawing.Size(211, 22);
            this.uckost_adr.TabIndex = 7;
            this.uckost_adr.Table = "";
            this.uckost_adr.ValueModel = eLCPXml.UCMenuStrip.ValueType.Int;
            // 
            // ucico
            // 
            this.ucico.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucico.BoxType = eLCPXml.UCTextBox.SubjectType.emt_id;
            this.ucico.CausesValidation = false;
            this.ucico.IsExtendable = false;
            this.ucico.IsReadOnly = false;
            this.ucico.Location = new System.Drawing.Point(91, 8);
            this.ucico.Margin = new System.Windows.Forms.Padding(0);
            this.ucico.MaxTextLength = 32;
            this.ucico.Name = "ucico";
            this.ucico.OriginalText = null;
            this.ucico.Size = new System.Drawing.Size(237, 20);
            this.ucico.TabIndex = 1;
            this.ucico.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // uculica
            // 
            this.uculica.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uculica.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.uculica.CausesValidation = false;
            this.uculica.IsExtendable = false;
            this.uculica.IsReadOnly = false;
            this.uculica.Location = new System.Drawing.Point(91, 122);
            this.uculica.Margin = new System.Windows.Forms.Padding(0);
            this.uculica.MaxTextLength = 512;
            this.uculica.Name = "uculica";
            this.uculica.OriginalText = null;
            this.uculica.Size = new System.Drawing.Size(237, 20);
            this.uculica.TabIndex = 9;
            this.uculica.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // ucmesto
            // 
            this.ucmesto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucmesto.BoxType = eLCPXml.UCTextBox.SubjectType.text;
            this.ucmesto.CausesValidation = false;
            this.ucmesto.IsExtendable = false;
            this.ucmesto.IsReadOnly = false;
            this.ucmesto.Location = new System.Drawing.Point(91, 143);
            this.ucmesto.Margin = new System.Windows.Forms.Padding(0);
            this.ucmesto.MaxTextLength = 512;
            this.ucmesto.Name = "ucmesto";
            this.ucmesto.OriginalText = null;
            this.ucmesto.Size = new System.Drawing.Size(237, 20);
            this.ucmesto.TabIndex = 10;
            this.ucmesto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // is_emitent_selected
            // 
            this.is_emitent_selected.BackColor = System.Drawing.Color.Transparent;
            this.is_emitent_selected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.is_emitent_selected.ErrorImage = null;
            this.is_emitent_selected.Image = ((System.Drawing.Image)(resources.GetObject("is_emitent_selected.Image")));
            this.is_emitent_selected.InitialImage = null;
            this.is_emitent_selected.Location = new System.Drawing.Point(20, 1);
            this.is_emitent_selected.Margin = new System.Windows.Forms.Padding(0);
            this.is_emitent_selected.Name = "is_emitent_selected";
            this.is_emitent_selected.Padding = new System.Windows.Forms.Padding(2);
            this.is_emitent_selected.Size = new System.Drawing.Size(29, 24);
            this.is_emitent_selected.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.is_emitent_selected.TabIndex = 44;
            this.is_emitent_selected.TabStop = false;
            // 
            // UCEmt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCEmt";
            this.Size = new System.Drawing.Size(336, 325);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.is_emitent_selected)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.CheckBox uckost_adr_all;
        internal UCMenuStripText uczakliman_mena;
        internal UCTextBox uczakliman;
        internal UCTextBox ucdphic;
        internal UCTextBox ucdic;
        internal System.Windows.Forms.CheckBox uckost_all;
        internal UCMenuStripText ucsasub;
        internal UCMenuStripText uctpreos;
        internal UCMenuStripText uckost;
        internal UCTextBox ucnotice_emt;
        internal UCTextBox ucnazov;
        internal UCTextBox ucpsc;
        internal UCMenuStripText uckost_adr;
        internal UCTextBox ucico;
        internal UCTextBox uculica;
        internal UCTextBox ucmesto;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label_uctpreos;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox is_emitent_selected;
    }
}
