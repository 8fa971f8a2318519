namespace eLCPXml
{
  partial class UCMjt
  {
    private System.ComponentModel.IContainer components = null;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCMjt));
      this.label_ucnazov = new System.Windows.Forms.Label();
      this.is_majitel_selected = new System.Windows.Forms.PictureBox();
      this.label_adr_mesto = new System.Windows.Forms.Label();
      this.label_adr_kost = new System.Windows.Forms.Label();
      this.label_adr_psc = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label_poz = new System.Windows.Forms.Label();
      this.uckost_adr_all = new System.Windows.Forms.CheckBox();
      this.label7 = new System.Windows.Forms.Label();
      this.label_uctpreos = new System.Windows.Forms.Label();
      this.label_stav_sub = new System.Windows.Forms.Label();
      this.uckost_all = new System.Windows.Forms.CheckBox();
      this.label9 = new System.Windows.Forms.Label();
      this.label_btitle = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.label_ucico = new System.Windows.Forms.Label();
      this.label_atitle = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.do_lab = new System.Windows.Forms.Label();
      this.ucdo = new UCTimerBox();
      this.od_lab = new System.Windows.Forms.Label();
      this.ucod = new UCTimerBox();
      this.ucetitle = new UCTextBox();
      this.ucbtitle = new UCTextBox();
      this.ucfname = new UCTextBox();
      this.ucsasub = new UCMenuStripText();
      this.uctpreos = new UCMenuStripText();
      this.uckost = new UCMenuStripText();
      this.ucnotice = new UCTextBox();
      this.ucnazov = new UCTextBox();
      this.ucpsc = new UCTextBox();
      this.uckost_adr = new UCMenuStripText();
      this.ucico = new UCTextBox();
      this.uculica = new UCTextBox();
      this.ucmesto = new UCTextBox();
      ((System.ComponentModel.ISupportInitialize)(this.is_majitel_selected)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label_ucnazov
      // 
      this.label_ucnazov.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label_ucnazov.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label_ucnazov.Location = new System.Drawing.Point(4, 33);
      this.label_ucnazov.Name = "label_ucnazov";
      this.label_ucnazov.Size = new System.Drawing.Size(91, 13);
      this.label_ucnazov.TabIndex = 15;
      this.label_ucnazov.Text = "Názov/Priezvisko";
      this.label_ucnazov.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // is_majitel_selected
      // 
      this.is_majitel_selected.BackColor = System.Drawing.Color.Transparent;
      this.is_majitel_selected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.is_majitel_selected.ErrorImage = null;
      this.is_majitel_selected.Image = global::eLCPXml.Properties.Resources.DocSave;
      this.is_majitel_selected.InitialImage = null;
      this.is_majitel_selected.Location = new System.Drawing.Point(20, 1);
      this.is_majitel_selected.Margin = new System.Windows.Forms.Padding(0);
      this.is_majitel_selected.Name = "is_majitel_selected";
      this.is_majitel_selected.Padding = new System.Windows.Forms.Padding(2);
      this.is_majitel_selected.Size = new System.Drawing.Size(29, 24);
      this.is_majitel_selected.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.is_majitel_selected.TabIndex = 44;
      this.is_majitel_selected.TabStop = false;
      // 
      // label_adr_mesto
      // 
      this.label_adr_mesto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label_adr_mesto.ForeColor = System.Drawing.Color.ForestGreen;
      this.label_adr_mesto.Location = new System.Drawing.Point(10, 188);
      this.label_adr_mesto.Name = "label_adr_mesto";
      this.label_adr_mesto.Size = new System.Drawing.Size(85, 13);
      this.label_adr_mesto.TabIndex = 21;
      this.label_adr_mesto.Text = "Sídlo - mesto";
      this.label_adr_mesto.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_adr_kost
      // 
      this.label_adr_kost.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label_adr_kost.ForeColor = System.Drawing.Color.ForestGreen;
      this.label_adr_kost.Location = new System.Drawing.Point(10, 145);
      this.label_adr_kost.Name = "label_adr_kost";
      this.label_adr_kost.Size = new System.Drawing.Size(85, 13);
      this.label_adr_kost.TabIndex = 16;
      this.label_adr_kost.Text = "Sídlo - štát";
      this.label_adr_kost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_adr_psc
      // 
      this.label_adr_psc.ForeColor = System.Drawing.Color.ForestGreen;
      this.label_adr_psc.Location = new System.Drawing.Point(10, 209);
      this.label_adr_psc.Name = "label_adr_psc";
      this.label_adr_psc.Size = new System.Drawing.Size(85, 13);
      this.label_adr_psc.TabIndex = 23;
      this.label_adr_psc.Text = "Sídlo - PSČ";
      this.label_adr_psc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label4
      // 
      this.label4.ForeColor = System.Drawing.Color.ForestGreen;
      this.label4.Location = new System.Drawing.Point(12, 167);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(83, 13);
      this.label4.TabIndex = 19;
      this.label4.Text = "Sídlo - ulica";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_poz
      // 
      this.label_poz.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label_poz.Location = new System.Drawing.Point(10, 232);
      this.label_poz.Name = "label_poz";
      this.label_poz.Size = new System.Drawing.Size(85, 13);
      this.label_poz.TabIndex = 25;
      this.label_poz.Text = "Poznámka";
      this.label_poz.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // uckost_adr_all
      // 
      this.uckost_adr_all.Appearance = System.Windows.Forms.Appearance.Button;
      this.uckost_adr_all.BackColor = System.Drawing.SystemColors.Control;
      this.uckost_adr_all.Font = new System.Drawing.Font("Wingdings", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
      this.uckost_adr_all.ForeColor = System.Drawing.SystemColors.ControlText;
      this.uckost_adr_all.Location = new System.Drawing.Point(95, 139);
      this.uckost_adr_all.Margin = new System.Windows.Forms.Padding(0);
      this.uckost_adr_all.Name = "uckost_adr_all";
      this.uckost_adr_all.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
      this.uckost_adr_all.Size = new System.Drawing.Size(26, 24);
      this.uckost_adr_all.TabIndex = 10;
      this.uckost_adr_all.Text = "\uF077";
      this.uckost_adr_all.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.uckost_adr_all.UseVisualStyleBackColor = false;
      this.uckost_adr_all.CheckedChanged += new System.EventHandler(this.uckost_adr_all_CheckedChanged);
      // 
      // label7
      // 
      this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label7.Location = new System.Drawing.Point(10, 79);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(85, 13);
      this.label7.TabIndex = 28;
      this.label7.Text = "Štát";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_uctpreos
      // 
      this.label_uctpreos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label_uctpreos.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label_uctpreos.Location = new System.Drawing.Point(10, 55);
      this.label_uctpreos.Name = "label_uctpreos";
      this.label_uctpreos.Size = new System.Drawing.Size(85, 13);
      this.label_uctpreos.TabIndex = 30;
      this.label_uctpreos.Text = "Typ subjektu";
      this.label_uctpreos.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_stav_sub
      // 
      this.label_stav_sub.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label_stav_sub.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label_stav_sub.Location = new System.Drawing.Point(10, 254);
      this.label_stav_sub.Name = "label_stav_sub";
      this.label_stav_sub.Size = new System.Drawing.Size(85, 13);
      this.label_stav_sub.TabIndex = 32;
      this.label_stav_sub.Text = "Stav subjektu";
      this.label_stav_sub.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // uckost_all
      // 
      this.uckost_all.Appearance = System.Windows.Forms.Appearance.Button;
      this.uckost_all.BackColor = System.Drawing.SystemColors.Control;
      this.uckost_all.Font = new System.Drawing.Font("Wingdings", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
      this.uckost_all.ForeColor = System.Drawing.SystemColors.ControlText;
      this.uckost_all.Location = new System.Drawing.Point(95, 73);
      this.uckost_all.Margin = new System.Windows.Forms.Padding(0);
      this.uckost_all.Name = "uckost_all";
      this.uckost_all.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
      this.uckost_all.Size = new System.Drawing.Size(26, 24);
      this.uckost_all.TabIndex = 8;
      this.uckost_all.Text = "\uF077";
      this.uckost_all.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.uckost_all.UseVisualStyleBackColor = false;
      this.uckost_all.CheckedChanged += new System.EventHandler(this.uckost_all_CheckedChanged);
      // 
      // label9
      // 
      this.label9.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label9.Location = new System.Drawing.Point(13, 103);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(82, 13);
      this.label9.TabIndex = 36;
      this.label9.Text = "Meno";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_btitle
      // 
      this.label_btitle.ForeColor = System.Drawing.Color.ForestGreen;
      this.label_btitle.Location = new System.Drawing.Point(13, 124);
      this.label_btitle.Name = "label_btitle";
      this.label_btitle.Size = new System.Drawing.Size(82, 13);
      this.label_btitle.TabIndex = 38;
      this.label_btitle.Text = "Titul  pred";
      this.label_btitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
      // label_ucico
      // 
      this.label_ucico.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label_ucico.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.label_ucico.Location = new System.Drawing.Point(44, 13);
      this.label_ucico.Name = "label_ucico";
      this.label_ucico.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.label_ucico.Size = new System.Drawing.Size(52, 13);
      this.label_ucico.TabIndex = 14;
      this.label_ucico.Text = "ičo/rč/dn";
      this.label_ucico.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label_atitle
      // 
      this.label_atitle.ForeColor = System.Drawing.Color.ForestGreen;
      this.label_atitle.Location = new System.Drawing.Point(242, 123);
      this.label_atitle.Name = "label_atitle";
      this.label_atitle.Size = new System.Drawing.Size(20, 13);
      this.label_atitle.TabIndex = 46;
      this.label_atitle.Text = "po";
      this.label_atitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.do_lab);
      this.panel1.Controls.Add(this.ucdo);
      this.panel1.Controls.Add(this.od_lab);
      this.panel1.Controls.Add(this.ucod);
      this.panel1.Controls.Add(this.label_atitle);
      this.panel1.Controls.Add(this.ucetitle);
      this.panel1.Controls.Add(this.label_ucico);
      this.panel1.Controls.Add(this.pictureBox1);
      this.panel1.Controls.Add(this.label_btitle);
      this.panel1.Controls.Add(this.ucbtitle);
      this.panel1.Controls.Add(this.label9);
      this.panel1.Controls.Add(this.ucfname);
      this.panel1.Controls.Add(this.uckost_all);
      this.panel1.Controls.Add(this.ucsasub);
      this.panel1.Controls.Add(this.label_stav_sub);
      this.panel1.Controls.Add(this.uctpreos);
      this.panel1.Controls.Add(this.label_uctpreos);
      this.panel1.Controls.Add(this.uckost);
      this.panel1.Controls.Add(this.label7);
      this.panel1.Controls.Add(this.uckost_adr_all);
      this.panel1.Controls.Add(this.ucnotice);
      this.panel1.Controls.Add(this.ucnazov);
      this.panel1.Controls.Add(this.label_poz);
      this.panel1.Controls.Add(this.label4);
      this.panel1.Controls.Add(this.ucpsc);
      this.panel1.Controls.Add(this.uckost_adr);
      this.panel1.Controls.Add(this.ucico);
      this.panel1.Controls.Add(this.uculica);
      this.panel1.Controls.Add(this.label_adr_psc);
      this.panel1.Controls.Add(this.label_adr_kost);
      this.panel1.Controls.Add(this.label_adr_mesto);
      this.panel1.Controls.Add(this.ucmesto);
      this.panel1.Controls.Add(this.is_majitel_selected);
      this.panel1.Controls.Add(this.label_ucnazov);
      this.panel1.AutoScroll = true;
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(329, 345);
      this.panel1.TabIndex = 28;
      // 
      // do_lab
      // 
      this.do_lab.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.do_lab.Location = new System.Drawing.Point(36, 299);
      this.do_lab.Name = "do_lab";
      this.do_lab.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.do_lab.Size = new System.Drawing.Size(55, 13);
      this.do_lab.TabIndex = 57;
      this.do_lab.Text = "Platné do";
      this.do_lab.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // ucdo
      // 
      this.ucdo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucdo.BackColor = System.Drawing.SystemColors.Window;
      this.ucdo.CustomFormat = "dd.MM.yyyy HH:mm:ss";
      this.ucdo.Enabled = false;
      this.ucdo.ForeColor = System.Drawing.SystemColors.WindowText;
      this.ucdo.IsNulable = true;
      this.ucdo.IsReadOnly = true;
      this.ucdo.Location = new System.Drawing.Point(92, 296);
      this.ucdo.Name = "ucdo";
      this.ucdo.OriginalText = new System.DateTime(((long)(0)));
      this.ucdo.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.ucdo.Size = new System.Drawing.Size(230, 20);
      this.ucdo.TabIndex = 56;
      this.ucdo.Text1 = null;
      // 
      // od_lab
      // 
      this.od_lab.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
      this.od_lab.Location = new System.Drawing.Point(36, 278);
      this.od_lab.Name = "od_lab";
      this.od_lab.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.od_lab.Size = new System.Drawing.Size(55, 13);
      this.od_lab.TabIndex = 55;
      this.od_lab.Text = "Platné od";
      this.od_lab.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // ucod
      // 
      this.ucod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucod.BackColor = System.Drawing.SystemColors.Window;
      this.ucod.CustomFormat = "dd.MM.yyyy HH:mm:ss";
      this.ucod.Enabled = false;
      this.ucod.ForeColor = System.Drawing.SystemColors.WindowText;
      this.ucod.IsNulable = true;
      this.ucod.IsReadOnly = true;
      this.ucod.Location = new System.Drawing.Point(92, 275);
      this.ucod.Name = "ucod";
      this.ucod.OriginalText = new System.DateTime(((long)(0)));
      this.ucod.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.ucod.Size = new System.Drawing.Size(230, 20);
      this.ucod.TabIndex = 54;
      this.ucod.Text1 = null;
      // 
      // ucetitle
      // 
      this.ucetitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucetitle.BoxType = UCTextBox.SubjectType.text;
      this.ucetitle.CausesValidation = false;
      this.ucetitle.IsExtendable = false;
      this.ucetitle.IsReadOnly = false;
      this.ucetitle.Location = new System.Drawing.Point(264, 119);
      this.ucetitle.Margin = new System.Windows.Forms.Padding(0);
      this.ucetitle.MaxTextLength = 128;
      this.ucetitle.Name = "ucetitle";
      this.ucetitle.OriginalText = null;
      this.ucetitle.Size = new System.Drawing.Size(58, 20);
      this.ucetitle.TabIndex = 4;
      this.ucetitle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ucbtitle
      // 
      this.ucbtitle.BoxType = UCTextBox.SubjectType.text;
      this.ucbtitle.CausesValidation = false;
      this.ucbtitle.IsExtendable = false;
      this.ucbtitle.IsReadOnly = false;
      this.ucbtitle.Location = new System.Drawing.Point(96, 119);
      this.ucbtitle.Margin = new System.Windows.Forms.Padding(0);
      this.ucbtitle.MaxTextLength = 128;
      this.ucbtitle.Name = "ucbtitle";
      this.ucbtitle.OriginalText = null;
      this.ucbtitle.Size = new System.Drawing.Size(135, 20);
      this.ucbtitle.TabIndex = 3;
      this.ucbtitle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ucfname
      // 
      this.ucfname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucfname.BoxType = UCTextBox.SubjectType.text;
      this.ucfname.CausesValidation = false;
      this.ucfname.IsExtendable = false;
      this.ucfname.IsReadOnly = false;
      this.ucfname.Location = new System.Drawing.Point(96, 98);
      this.ucfname.Margin = new System.Windows.Forms.Padding(0);
      this.ucfname.MaxTextLength = 128;
      this.ucfname.Name = "ucfname";
      this.ucfname.OriginalText = null;
      this.ucfname.Size = new System.Drawing.Size(226, 20);
      this.ucfname.TabIndex = 2;
      this.ucfname.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ucsasub
      // 
      this.ucsasub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucsasub.CheckModel = UCMenuStrip.CheckType.OneJust;
      this.ucsasub.DeselectAll = false;
      this.ucsasub.Enabled = false;
      this.ucsasub.IsReadOnly = true;
      this.ucsasub.Location = new System.Drawing.Point(96, 249);
      this.ucsasub.Margin = new System.Windows.Forms.Padding(0);
      this.ucsasub.Name = "ucsasub";
      this.ucsasub.Nazov = "";
      this.ucsasub.OriginalText = null;
      this.ucsasub.PreferedItem = "1";
      this.ucsasub.SelectAll = false;
      this.ucsasub.Size = new System.Drawing.Size(226, 22);
      this.ucsasub.TabIndex = 6;
      this.ucsasub.Table = "";
      this.ucsasub.ValueModel = UCMenuStrip.ValueType.Int;
      // 
      // uctpreos
      // 
      this.uctpreos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.uctpreos.CheckModel = UCMenuStrip.CheckType.OneJust;
      this.uctpreos.DeselectAll = false;
      this.uctpreos.IsReadOnly = false;
      this.uctpreos.Location = new System.Drawing.Point(96, 50);
      this.uctpreos.Margin = new System.Windows.Forms.Padding(0);
      this.uctpreos.Name = "uctpreos";
      this.uctpreos.Nazov = "";
      this.uctpreos.OriginalText = null;
      this.uctpreos.PreferedItem = "3";
      this.uctpreos.SelectAll = false;
      this.uctpreos.Size = new System.Drawing.Size(226, 22);
      this.uctpreos.TabIndex = 5;
      this.uctpreos.Table = "";
      this.uctpreos.ValueModel = UCMenuStrip.ValueType.Int;
      // 
      // uckost
      // 
      this.uckost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.uckost.CheckModel = UCMenuStrip.CheckType.OneJust;
      this.uckost.DeselectAll = false;
      this.uckost.IsReadOnly = false;
      this.uckost.Location = new System.Drawing.Point(122, 74);
      this.uckost.Margin = new System.Windows.Forms.Padding(0);
      this.uckost.Name = "uckost";
      this.uckost.Nazov = "";
      this.uckost.OriginalText = null;
      this.uckost.PreferedItem = "703";
      this.uckost.SelectAll = false;
      this.uckost.Size = new System.Drawing.Size(200, 22);
      this.uckost.TabIndex = 7;
      this.uckost.Table = "";
      this.uckost.ValueModel = UCMenuStrip.ValueType.Int;
      // 
      // ucnotice
      // 
      this.ucnotice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucnotice.BoxType = UCTextBox.SubjectType.text;
      this.ucnotice.CausesValidation = false;
      this.ucnotice.Enabled = false;
      this.ucnotice.IsExtendable = true;
      this.ucnotice.IsReadOnly = false;
      this.ucnotice.Location = new System.Drawing.Point(96, 227);
      this.ucnotice.Margin = new System.Windows.Forms.Padding(0);
      this.ucnotice.MaxTextLength = 4000;
      this.ucnotice.Name = "ucnotice";
      this.ucnotice.OriginalText = null;
      this.ucnotice.Size = new System.Drawing.Size(226, 20);
      this.ucnotice.TabIndex = 14;
      this.ucnotice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ucnazov
      // 
      this.ucnazov.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucnazov.BoxType = UCTextBox.SubjectType.emt_nm;
      this.ucnazov.CausesValidation = false;
      this.ucnazov.IsExtendable = false;
      this.ucnazov.IsReadOnly = false;
      this.ucnazov.Location = new System.Drawing.Point(96, 29);
      this.ucnazov.Margin = new System.Windows.Forms.Padding(0);
      this.ucnazov.MaxTextLength = 512;
      this.ucnazov.Name = "ucnazov";
      this.ucnazov.OriginalText = null;
      this.ucnazov.Size = new System.Drawing.Size(226, 20);
      this.ucnazov.TabIndex = 1;
      this.ucnazov.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ucpsc
      // 
      this.ucpsc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucpsc.BoxType = UCTextBox.SubjectType.text;
      this.ucpsc.CausesValidation = false;
      this.ucpsc.IsExtendable = false;
      this.ucpsc.IsReadOnly = false;
      this.ucpsc.Location = new System.Drawing.Point(96, 205);
      this.ucpsc.Margin = new System.Windows.Forms.Padding(0);
      this.ucpsc.MaxTextLength = 32;
      this.ucpsc.Name = "ucpsc";
      this.ucpsc.OriginalText = null;
      this.ucpsc.Size = new System.Drawing.Size(226, 20);
      this.ucpsc.TabIndex = 13;
      this.ucpsc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // uckost_adr
      // 
      this.uckost_adr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.uckost_adr.CheckModel = UCMenuStrip.CheckType.OneOrNone;
      this.uckost_adr.DeselectAll = true;
      this.uckost_adr.IsReadOnly = false;
      this.uckost_adr.Location = new System.Drawing.Point(122, 140);
      this.uckost_adr.Margin = new System.Windows.Forms.Padding(0);
      this.uckost_adr.Name = "uckost_adr";
      this.uckost_adr.Nazov = "";
      this.uckost_adr.OriginalText = null;
      this.uckost_adr.PreferedItem = "703";
      this.uckost_adr.SelectAll = false;
      this.uckost_adr.Size = new System.Drawing.Size(200, 22);
      this.uckost_adr.TabIndex = 9;
      this.uckost_adr.Table = "";
      this.uckost_adr.ValueModel = UCMenuStrip.ValueType.Int;
      // 
      // ucico
      // 
      this.ucico.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucico.BoxType = UCTextBox.SubjectType.emt_id;
      this.ucico.CausesValidation = false;
      this.ucico.IsExtendable = false;
      this.ucico.IsReadOnly = false;
      this.ucico.Location = new System.Drawing.Point(96, 8);
      this.ucico.Margin = new System.Windows.Forms.Padding(0);
      this.ucico.MaxTextLength = 32;
      this.ucico.Name = "ucico";
      this.ucico.OriginalText = null;
      this.ucico.Size = new System.Drawing.Size(226, 20);
      this.ucico.TabIndex = 0;
      this.ucico.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // uculica
      // 
      this.uculica.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.uculica.BoxType = UCTextBox.SubjectType.text;
      this.uculica.CausesValidation = false;
      this.uculica.IsExtendable = false;
      this.uculica.IsReadOnly = false;
      this.uculica.Location = new System.Drawing.Point(96, 163);
      this.uculica.Margin = new System.Windows.Forms.Padding(0);
      this.uculica.MaxTextLength = 512;
      this.uculica.Name = "uculica";
      this.uculica.OriginalText = null;
      this.uculica.Size = new System.Drawing.Size(226, 20);
      this.uculica.TabIndex = 11;
      this.uculica.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // ucmesto
      // 
      this.ucmesto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.ucmesto.BoxType = UCTextBox.SubjectType.text;
      this.ucmesto.CausesValidation = false;
      this.ucmesto.IsExtendable = false;
      this.ucmesto.IsReadOnly = false;
      this.ucmesto.Location = new System.Drawing.Point(96, 184);
      this.ucmesto.Margin = new System.Windows.Forms.Padding(0);
      this.ucmesto.MaxTextLength = 512;
      this.ucmesto.Name = "ucmesto";
      this.ucmesto.OriginalText = null;
      this.ucmesto.Size = new System.Drawing.Size(226, 20);
      this.ucmesto.TabIndex = 12;
      this.ucmesto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // UCMjt
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Name = "UCMjt";
      this.Size = new System.Drawing.Size(329, 345);
      ((System.ComponentModel.ISupportInitialize)(this.is_majitel_selected)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.PictureBox is_majitel_selected;
    internal UCTextBox ucmesto;
    internal UCTextBox uculica;
    internal UCTextBox ucico;
    internal UCMenuStripText uckost_adr;
    internal UCTextBox ucpsc;
    private System.Windows.Forms.Label label4;
    internal UCTextBox ucnazov;
    internal UCTextBox ucnotice;
    internal System.Windows.Forms.CheckBox uckost_adr_all;
    private System.Windows.Forms.Label label7;
    internal UCMenuStripText uckost;
    private System.Windows.Forms.Label label_uctpreos;
    internal UCMenuStripText uctpreos;
    internal UCMenuStripText ucsasub;
    internal System.Windows.Forms.CheckBox uckost_all;
    internal UCTextBox ucfname;
    private System.Windows.Forms.Label label9;
    internal UCTextBox ucbtitle;
    private System.Windows.Forms.PictureBox pictureBox1;
    internal UCTextBox ucetitle;
    private System.Windows.Forms.Panel panel1;
    internal System.Windows.Forms.Label label_stav_sub;
    internal System.Windows.Forms.Label label_adr_kost;
    internal System.Windows.Forms.Label label_adr_mesto;
    internal System.Windows.Forms.Label label_ucico;
    internal System.Windows.Forms.Label label_ucnazov;
    internal System.Windows.Forms.Label label_btitle;
    internal System.Windows.Forms.Label label_atitle;
    internal System.Windows.Forms.Label label_adr_psc;
    internal System.Windows.Forms.Label label_poz;
    private System.Windows.Forms.Label do_lab;
    private UCTimerBox ucdo;
    private System.Windows.Forms.Label od_lab;
    internal UCTimerBox ucod;
  }
}
