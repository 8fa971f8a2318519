namespace eLCPXml {
	partial class eLCPXmlWindow {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(eLCPXmlWindow));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.help = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.label9 = new System.Windows.Forms.Label();
			this.comboBox_depozit = new System.Windows.Forms.ComboBox();
			this.EmtEmsZmenit = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.ucEms = new UCEms();
			this.ucEmt = new UCEmt();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.label3 = new System.Windows.Forms.Label();
			this.VymazMjt = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Mjt_Chng = new System.Windows.Forms.CheckBox();
			this.Mjt_New = new System.Windows.Forms.CheckBox();
			this.MjtPridat = new System.Windows.Forms.Button();
			this.ucMjt = new UCMjt();
			this.gridMjt = new BrightIdeasSoftware.ObjectListView();
			this.olvColumn35 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn25 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn26 = new BrightIdeasSoftware.OLVColumn();
			this.Meno = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn27 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn28 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn29 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn30 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn31 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn32 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn33 = new BrightIdeasSoftware.OLVColumn();
			this.olvColumn34 = new BrightIdeasSoftware.OLVColumn();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.f16_bckdate = new System.Windows.Forms.Label();
			this.f16_date = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.FilterIsinLabet = new System.Windows.Forms.Label();
			this.FilterIsin = new System.Windows.Forms.ComboBox();
			this.Nahrat_f16 = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.uccpf16 = new UCCP();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.edit_cp_b56 = new System.Windows.Forms.Button();
			this.xml_load_b56 = new System.Windows.Forms.Button();
			this.xml_save_b56 = new System.Windows.Forms.Button();
			this.uccpb56 = new UCCP();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.splitContainer4 = new System.Windows.Forms.SplitContainer();
			this.edit_cp_b34old = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.uccpb34old = new UCCP();
			this.edit_cp_b34new = new System.Windows.Forms.Button();
			this.xml_load_b34 = new System.Windows.Forms.Button();
			this.xml_save_b34 = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.uccpb34new = new UCCP();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.b03_del_prevod = new System.Windows.Forms.Button();
			this.b03_new_prevod = new System.Windows.Forms.Button();
			this.b03_load = new System.Windows.Forms.Button();
			this.b03_save = new System.Windows.Forms.Button();
			this.tabControl2 = new System.Windows.Forms.TabControl();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.ucB03uc1 = new UCB03uc();
			this.contentMenu_mjt = new ContentMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMjt)).BeginInit();
			this.tabPage6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
			this.splitContainer4.Panel1.SuspendLayout();
			this.splitContainer4.Panel2.SuspendLayout();
			this.splitContainer4.SuspendLayout();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.tabPage8.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "old");
			this.imageList1.Images.SetKeyName(1, "new");
			// 
			// splitContainer
			// 
			this.splitContainer.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer.Panel1.Controls.Add(this.help);
			this.splitContainer.Panel1.Controls.Add(this.tabControl1);
			this.splitContainer.Panel1MinSize = 460;
			this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer.Panel2.Controls.Add(this.tabControl);
			this.splitContainer.Panel2MinSize = 350;
			this.splitContainer.Size = new System.Drawing.Size(1252, 813);
			this.splitContainer.SplitterDistance = 605;
			this.splitContainer.TabIndex = 1;
			// 
			// help
			// 
			this.help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.help.BackColor = System.Drawing.Color.FloralWhite;
			this.help.Image = ((System.Drawing.Image)(resources.GetObject("help.Image")));
			this.help.Location = new System.Drawing.Point(570, -1);
			this.help.Name = "help";
			this.help.Size = new System.Drawing.Size(34, 21);
			this.help.TabIndex = 24;
			this.help.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.help.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.help.UseVisualStyleBackColor = false;
			this.help.Click += new System.EventHandler(this.help_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage6);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(605, 813);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPage4
			// 
			this.tabPage4.BackColor = System.Drawing.Color.FloralWhite;
			this.tabPage4.Controls.Add(this.label9);
			this.tabPage4.Controls.Add(this.comboBox_depozit);
			this.tabPage4.Controls.Add(this.EmtEmsZmenit);
			this.tabPage4.Controls.Add(this.label2);
			this.tabPage4.Controls.Add(this.label1);
			this.tabPage4.Controls.Add(this.ucEms);
			this.tabPage4.Controls.Add(this.ucEmt);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(597, 787);
			this.tabPage4.TabIndex = 0;
			this.tabPage4.Text = "Emitent / Emisia";
			// 
			// label9
			// 
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label9.AutoSize = true;
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label9.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.label9.Location = new System.Drawing.Point(9, 764);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(128, 15);
			this.label9.TabIndex = 6;
			this.label9.Text = "Dopĺňanie núl pre IČO";
			// 
			// comboBox_depozit
			// 
			this.comboBox_depozit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox_depozit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_depozit.Enabled = false;
			this.comboBox_depozit.FormattingEnabled = true;
			this.comboBox_depozit.Items.AddRange(new object[] {
			"IČO -  8 miestne",
			"IČO -  8 miestne"});
			this.comboBox_depozit.Location = new System.Drawing.Point(143, 761);
			this.comboBox_depozit.Name = "comboBox_depozit";
			this.comboBox_depozit.Size = new System.Drawing.Size(448, 21);
			this.comboBox_depozit.TabIndex = 5;
			this.comboBox_depozit.SelectedIndexChanged += new System.EventHandler(this.comboBox_depozit_SelectedIndexChanged);
			// 
			// EmtEmsZmenit
			// 
			this.EmtEmsZmenit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.EmtEmsZmenit.Location = new System.Drawing.Point(420, 445);
			this.EmtEmsZmenit.Name = "EmtEmsZmenit";
			this.EmtEmsZmenit.Size = new System.Drawing.Size(150, 23);
			this.EmtEmsZmenit.TabIndex = 4;
			this.EmtEmsZmenit.Text = "Nastaviť";
			this.EmtEmsZmenit.UseVisualStyleBackColor = true;
			this.EmtEmsZmenit.Click += new System.EventHandler(this.EmtEmsZmenit_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label2.Location = new System.Drawing.Point(173, 230);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 15);
			this.label2.TabIndex = 3;
			this.label2.Text = "Emisia";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new System.Drawing.Point(173, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 15);
			this.label1.TabIndex = 2;
			this.label1.Text = "Emitent";
			// 
			// ucEms
			// 
			this.ucEms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ucEms.BackColor = System.Drawing.Color.FloralWhite;
			this.ucEms.IsEurSkkVisible = false;
			this.ucEms.IsReadOnly = false;
			this.ucEms.Location = new System.Drawing.Point(18, 248);
			this.ucEms.Name = "ucEms";
			this.ucEms.Size = new System.Drawing.Size(562, 144);
			this.ucEms.TabIndex = 1;
			// 
			// ucEmt
			// 
			this.ucEmt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ucEmt.BackColor = System.Drawing.Color.FloralWhite;
			this.ucEmt.IsReadOnly = false;
			this.ucEmt.Location = new System.Drawing.Point(18, 27);
			this.ucEmt.Margin = new System.Windows.Forms.Padding(0);
			this.ucEmt.Name = "ucEmt";
			this.ucEmt.Size = new System.Drawing.Size(562, 186);
			this.ucEmt.TabIndex = 0;
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.splitContainer1);
			this.tabPage5.Location = new System.Drawing.Point(4, 22);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new System.Drawing.Size(597, 787);
			this.tabPage5.TabIndex = 1;
			this.tabPage5.Text = "pridať/zmeniť Akcionára";
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.BackColor = System.Drawing.Color.FloralWhite;
			this.splitContainer1.Panel1.Controls.Add(this.label3);
			this.splitContainer1.Panel1.Controls.Add(this.VymazMjt);
			this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
			this.splitContainer1.Panel1.Controls.Add(this.ucMjt);
			this.splitContainer1.Panel1MinSize = 200;
			this.splitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer1.Panel2.Controls.Add(this.gridMjt);
			this.splitContainer1.Panel2MinSize = 200;
			this.splitContainer1.Size = new System.Drawing.Size(591, 781);
			this.splitContainer1.SplitterDistance = 340;
			this.splitContainer1.SplitterWidth = 3;
			this.splitContainer1.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label3.Location = new System.Drawing.Point(169, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 15);
			this.label3.TabIndex = 18;
			this.label3.Text = "Akcionár";
			// 
			// VymazMjt
			// 
			this.VymazMjt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.VymazMjt.ForeColor = System.Drawing.Color.RoyalBlue;
			this.VymazMjt.Image = ((System.Drawing.Image)(resources.GetObject("VymazMjt.Image")));
			this.VymazMjt.Location = new System.Drawing.Point(414, 257);
			this.VymazMjt.Name = "VymazMjt";
			this.VymazMjt.Size = new System.Drawing.Size(158, 24);
			this.VymazMjt.TabIndex = 17;
			this.VymazMjt.Text = "Vyčistiť údaje akcionára";
			this.VymazMjt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.VymazMjt.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.VymazMjt.UseVisualStyleBackColor = true;
			this.VymazMjt.Click += new System.EventHandler(this.VymazMjt_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.Mjt_Chng);
			this.groupBox1.Controls.Add(this.Mjt_New);
			this.groupBox1.Controls.Add(this.MjtPridat);
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.groupBox1.Location = new System.Drawing.Point(-2, 287);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(596, 55);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Vybratí akcionári";
			// 
			// Mjt_Chng
			// 
			this.Mjt_Chng.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Mjt_Chng.AutoSize = true;
			this.Mjt_Chng.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Mjt_Chng.ForeColor = System.Drawing.Color.Green;
			this.Mjt_Chng.Location = new System.Drawing.Point(340, 33);
			this.Mjt_Chng.Name = "Mjt_Chng";
			this.Mjt_Chng.Size = new System.Drawing.Size(250, 17);
			this.Mjt_Chng.TabIndex = 11;
			this.Mjt_Chng.Text = "vykonať zmenu nekľúčových údajov akcionára";
			this.Mjt_Chng.UseVisualStyleBackColor = true;
			this.Mjt_Chng.CheckedChanged += new System.EventHandler(this.Mjt_Chng_CheckedChanged);
			// 
			// Mjt_New
			// 
			this.Mjt_New.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Mjt_New.AutoSize = true;
			this.Mjt_New.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Mjt_New.ForeColor = System.Drawing.Color.Red;
			this.Mjt_New.Location = new System.Drawing.Point(425, 13);
			this.Mjt_New.Name = "Mjt_New";
			this.Mjt_New.Size = new System.Drawing.Size(165, 17);
			this.Mjt_New.TabIndex = 10;
			this.Mjt_New.Text = "registrovať nového akcionára";
			this.Mjt_New.UseVisualStyleBackColor = true;
			this.Mjt_New.CheckedChanged += new System.EventHandler(this.Mjt_New_CheckedChanged);
			// 
			// MjtPridat
			// 
			this.MjtPridat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.MjtPridat.ForeColor = System.Drawing.SystemColors.ControlText;
			this.MjtPridat.Location = new System.Drawing.Point(17, 20);
			this.MjtPridat.Name = "MjtPridat";
			this.MjtPridat.Size = new System.Drawing.Size(175, 23);
			this.MjtPridat.TabIndex = 7;
			this.MjtPridat.Text = "Pridať akcionára";
			this.MjtPridat.UseVisualStyleBackColor = true;
			this.MjtPridat.Click += new System.EventHandler(this.MjtPridat_Click);
			// 
			// ucMjt
			// 
			this.ucMjt.AllowEditOd = false;
			this.ucMjt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ucMjt.IsReadOnly = false;
			this.ucMjt.Location = new System.Drawing.Point(14, 23);
			this.ucMjt.Name = "ucMjt";
			this.ucMjt.Size = new System.Drawing.Size(566, 227);
			this.ucMjt.TabIndex = 0;
			// 
			// gridMjt
			// 
			this.gridMjt.AllColumns.Add(this.olvColumn35);
			this.gridMjt.AllColumns.Add(this.olvColumn25);
			this.gridMjt.AllColumns.Add(this.olvColumn26);
			this.gridMjt.AllColumns.Add(this.Meno);
			this.gridMjt.AllColumns.Add(this.olvColumn27);
			this.gridMjt.AllColumns.Add(this.olvColumn28);
			this.gridMjt.AllColumns.Add(this.olvColumn29);
			this.gridMjt.AllColumns.Add(this.olvColumn30);
			this.gridMjt.AllColumns.Add(this.olvColumn31);
			this.gridMjt.AllColumns.Add(this.olvColumn32);
			this.gridMjt.AllColumns.Add(this.olvColumn33);
			this.gridMjt.AllColumns.Add(this.olvColumn34);
			this.gridMjt.BackColor = System.Drawing.Color.LightYellow;
			this.gridMjt.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.gridMjt.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.olvColumn35,
			this.olvColumn25,
			this.olvColumn26,
			this.Meno,
			this.olvColumn27,
			this.olvColumn28,
			this.olvColumn29,
			this.olvColumn30,
			this.olvColumn31,
			this.olvColumn32,
			this.olvColumn33,
			this.olvColumn34});
			this.gridMjt.Cursor = System.Windows.Forms.Cursors.Default;
			this.gridMjt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridMjt.FullRowSelect = true;
			this.gridMjt.GridLines = true;
			this.gridMjt.HasCollapsibleGroups = false;
			this.gridMjt.HideSelection = false;
			this.gridMjt.HighlightBackgroundColor = System.Drawing.Color.Black;
			this.gridMjt.HighlightForegroundColor = System.Drawing.Color.White;
			this.gridMjt.IsSimpleDragSource = true;
			this.gridMjt.Location = new System.Drawing.Point(0, 0);
			this.gridMjt.MultiSelect = false;
			this.gridMjt.Name = "gridMjt";
			this.gridMjt.SelectedBackColor = System.Drawing.Color.Black;
			this.gridMjt.SelectedForeColor = System.Drawing.Color.White;
			this.gridMjt.ShowFilterMenuOnRightClick = false;
			this.gridMjt.ShowGroups = false;
			this.gridMjt.Size = new System.Drawing.Size(591, 438);
			this.gridMjt.SmallImageList = this.imageList1;
			this.gridMjt.TabIndex = 0;
			this.gridMjt.UnfocusedSelectedBackColor = System.Drawing.Color.DimGray;
			this.gridMjt.UnfocusedSelectedForeColor = System.Drawing.Color.White;
			this.gridMjt.UseCompatibleStateImageBehavior = false;
			this.gridMjt.UseHotItem = true;
			this.gridMjt.UseTranslucentHotItem = true;
			this.gridMjt.View = System.Windows.Forms.View.Details;
			// 
			// olvColumn35
			// 
			this.olvColumn35.AspectName = "reg";
			this.olvColumn35.Text = "Registrácia";
			this.olvColumn35.Width = 66;
			// 
			// olvColumn25
			// 
			this.olvColumn25.AspectName = "ds_ident";
			this.olvColumn25.Text = "IČO/RČ/DN";
			this.olvColumn25.Width = 74;
			// 
			// olvColumn26
			// 
			this.olvColumn26.AspectName = "name";
			this.olvColumn26.Text = "Názov/Priezvisko";
			this.olvColumn26.Width = 103;
			// 
			// Meno
			// 
			this.Meno.AspectName = "fname";
			this.Meno.Text = "Meno";
			// 
			// olvColumn27
			// 
			this.olvColumn27.AspectName = "btitle";
			this.olvColumn27.Text = "Titul+";
			this.olvColumn27.Width = 51;
			// 
			// olvColumn28
			// 
			this.olvColumn28.AspectName = "etitle";
			this.olvColumn28.Text = "+Titul";
			this.olvColumn28.Width = 51;
			// 
			// olvColumn29
			// 
			this.olvColumn29.AspectName = "tpreos";
			this.olvColumn29.Text = "Typ";
			// 
			// olvColumn30
			// 
			this.olvColumn30.AspectName = "kost";
			this.olvColumn30.Text = "Štát";
			// 
			// olvColumn31
			// 
			this.olvColumn31.AspectName = "adr_ms";
			this.olvColumn31.Text = "Sídlo - mesto";
			this.olvColumn31.Width = 85;
			// 
			// olvColumn32
			// 
			this.olvColumn32.AspectName = "adr_ul";
			this.olvColumn32.Text = "Sídlo - ulica";
			// 
			// olvColumn33
			// 
			this.olvColumn33.AspectName = "adr_psc";
			this.olvColumn33.Text = "Sídlo - PSČ";
			// 
			// olvColumn34
			// 
			this.olvColumn34.AspectName = "adr_kost";
			this.olvColumn34.Text = "Sídlo - štát";
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.splitContainer3);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Margin = new System.Windows.Forms.Padding(0);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Size = new System.Drawing.Size(597, 787);
			this.tabPage6.TabIndex = 2;
			this.tabPage6.Text = "F16 - Zoznam akcionárov";
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// splitContainer3
			// 
			this.splitContainer3.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer3.IsSplitterFixed = true;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer3.Panel1.BackColor = System.Drawing.Color.FloralWhite;
			this.splitContainer3.Panel1.Controls.Add(this.f16_bckdate);
			this.splitContainer3.Panel1.Controls.Add(this.f16_date);
			this.splitContainer3.Panel1.Controls.Add(this.label6);
			this.splitContainer3.Panel1.Controls.Add(this.label5);
			this.splitContainer3.Panel1.Controls.Add(this.FilterIsinLabet);
			this.splitContainer3.Panel1.Controls.Add(this.FilterIsin);
			this.splitContainer3.Panel1.Controls.Add(this.Nahrat_f16);
			this.splitContainer3.Panel1.Controls.Add(this.label4);
			this.splitContainer3.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer3.Panel2.Controls.Add(this.uccpf16);
			this.splitContainer3.Panel2MinSize = 200;
			this.splitContainer3.Size = new System.Drawing.Size(597, 787);
			this.splitContainer3.SplitterDistance = 56;
			this.splitContainer3.SplitterWidth = 3;
			this.splitContainer3.TabIndex = 1;
			// 
			// f16_bckdate
			// 
			this.f16_bckdate.AutoSize = true;
			this.f16_bckdate.Location = new System.Drawing.Point(265, 30);
			this.f16_bckdate.Name = "f16_bckdate";
			this.f16_bckdate.Size = new System.Drawing.Size(49, 13);
			this.f16_bckdate.TabIndex = 55;
			this.f16_bckdate.Text = "              ";
			// 
			// f16_date
			// 
			this.f16_date.AutoSize = true;
			this.f16_date.Location = new System.Drawing.Point(265, 8);
			this.f16_date.Name = "f16_date";
			this.f16_date.Size = new System.Drawing.Size(46, 13);
			this.f16_date.TabIndex = 54;
			this.f16_date.Text = "             ";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label6.Location = new System.Drawing.Point(153, 30);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(109, 13);
			this.label6.TabIndex = 53;
			this.label6.Text = "Spätný výpis ku dňu :";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label5.Location = new System.Drawing.Point(146, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(116, 13);
			this.label5.TabIndex = 52;
			this.label5.Text = "Služba vykonaná dňa :";
			// 
			// FilterIsinLabet
			// 
			this.FilterIsinLabet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.FilterIsinLabet.AutoSize = true;
			this.FilterIsinLabet.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.FilterIsinLabet.ForeColor = System.Drawing.SystemColors.Highlight;
			this.FilterIsinLabet.Location = new System.Drawing.Point(485, 10);
			this.FilterIsinLabet.Name = "FilterIsinLabet";
			this.FilterIsinLabet.Size = new System.Drawing.Size(55, 12);
			this.FilterIsinLabet.TabIndex = 51;
			this.FilterIsinLabet.Text = "Filter emisie";
			// 
			// FilterIsin
			// 
			this.FilterIsin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.FilterIsin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FilterIsin.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.FilterIsin.ForeColor = System.Drawing.Color.Blue;
			this.FilterIsin.FormattingEnabled = true;
			this.FilterIsin.Items.AddRange(new object[] {
			"-- VŠETKY --"});
			this.FilterIsin.Location = new System.Drawing.Point(487, 25);
			this.FilterIsin.Name = "FilterIsin";
			this.FilterIsin.Size = new System.Drawing.Size(92, 20);
			this.FilterIsin.TabIndex = 50;
			this.FilterIsin.SelectedIndexChanged += new System.EventHandler(this.FilterIsin_SelectedIndexChanged);
			// 
			// Nahrat_f16
			// 
			this.Nahrat_f16.Location = new System.Drawing.Point(12, 25);
			this.Nahrat_f16.Name = "Nahrat_f16";
			this.Nahrat_f16.Size = new System.Drawing.Size(128, 23);
			this.Nahrat_f16.TabIndex = 5;
			this.Nahrat_f16.Text = "Nahrať";
			this.Nahrat_f16.UseVisualStyleBackColor = true;
			this.Nahrat_f16.Click += new System.EventHandler(this.Nahrat_f16_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label4.Location = new System.Drawing.Point(12, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(128, 13);
			this.label4.TabIndex = 3;
			this.label4.Text = "F16 - Zoznam akcionárov";
			// 
			// uccpf16
			// 
			this.uccpf16.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uccpf16.IsChngKeyIgnored = false;
			this.uccpf16.IsCPCisReadOnly = true;
			this.uccpf16.IsCPPocReadOnly = true;
			this.uccpf16.IsDD_OWNCP_moving = true;
			this.uccpf16.IsDDSource = true;
			this.uccpf16.IsDDTarget = false;
			this.uccpf16.IsEQOwnRecalculated = false;
			this.uccpf16.IsNocpAllowed = false;
			this.uccpf16.IsOneOwnership = false;
			this.uccpf16.IsOnlyOriginOwn = false;
			this.uccpf16.IsReadolny = true;
			this.uccpf16.Location = new System.Drawing.Point(0, 0);
			this.uccpf16.Name = "uccpf16";
			this.uccpf16.ShowFilter = true;
			this.uccpf16.Size = new System.Drawing.Size(597, 728);
			this.uccpf16.TabIndex = 0;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Margin = new System.Windows.Forms.Padding(0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(643, 813);
			this.tabControl.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.edit_cp_b56);
			this.tabPage1.Controls.Add(this.xml_load_b56);
			this.tabPage1.Controls.Add(this.xml_save_b56);
			this.tabPage1.Controls.Add(this.uccpb56);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(635, 787);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "B56 - Registrácia CP / Upisovanie";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// edit_cp_b56
			// 
			this.edit_cp_b56.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.edit_cp_b56.BackColor = System.Drawing.SystemColors.Window;
			this.edit_cp_b56.Image = ((System.Drawing.Image)(resources.GetObject("edit_cp_b56.Image")));
			this.edit_cp_b56.Location = new System.Drawing.Point(568, 693);
			this.edit_cp_b56.Name = "edit_cp_b56";
			this.edit_cp_b56.Size = new System.Drawing.Size(46, 23);
			this.edit_cp_b56.TabIndex = 23;
			this.edit_cp_b56.Text = "cp";
			this.edit_cp_b56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.edit_cp_b56.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.edit_cp_b56.UseVisualStyleBackColor = false;
			this.edit_cp_b56.Visible = false;
			this.edit_cp_b56.Click += new System.EventHandler(this.edit_cp_b56_Click);
			// 
			// xml_load_b56
			// 
			this.xml_load_b56.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.xml_load_b56.BackColor = System.Drawing.SystemColors.Window;
			this.xml_load_b56.Image = ((System.Drawing.Image)(resources.GetObject("xml_load_b56.Image")));
			this.xml_load_b56.Location = new System.Drawing.Point(568, 738);
			this.xml_load_b56.Name = "xml_load_b56";
			this.xml_load_b56.Size = new System.Drawing.Size(46, 23);
			this.xml_load_b56.TabIndex = 22;
			this.xml_load_b56.Text = "xml";
			this.xml_load_b56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.xml_load_b56.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.xml_load_b56.UseVisualStyleBackColor = false;
			this.xml_load_b56.Click += new System.EventHandler(this.xml_load_b56_Click);
			// 
			// xml_save_b56
			// 
			this.xml_save_b56.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.xml_save_b56.BackColor = System.Drawing.SystemColors.Window;
			this.xml_save_b56.Image = ((System.Drawing.Image)(resources.GetObject("xml_save_b56.Image")));
			this.xml_save_b56.Location = new System.Drawing.Point(568, 716);
			this.xml_save_b56.Name = "xml_save_b56";
			this.xml_save_b56.Size = new System.Drawing.Size(46, 23);
			this.xml_save_b56.TabIndex = 21;
			this.xml_save_b56.Text = "xml";
			this.xml_save_b56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.xml_save_b56.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.xml_save_b56.UseVisualStyleBackColor = false;
			this.xml_save_b56.Click += new System.EventHandler(this.xml_save_b56_Click);
			// 
			// uccpb56
			// 
			this.uccpb56.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uccpb56.IsChngKeyIgnored = true;
			this.uccpb56.IsCPCisReadOnly = false;
			this.uccpb56.IsCPPocReadOnly = true;
			this.uccpb56.IsDD_OWNCP_moving = false;
			this.uccpb56.IsDDSource = true;
			this.uccpb56.IsDDTarget = true;
			this.uccpb56.IsEQOwnRecalculated = false;
			this.uccpb56.IsNocpAllowed = false;
			this.uccpb56.IsOneOwnership = false;
			this.uccpb56.IsOnlyOriginOwn = false;
			this.uccpb56.IsReadolny = false;
			this.uccpb56.Location = new System.Drawing.Point(3, 3);
			this.uccpb56.Name = "uccpb56";
			this.uccpb56.ShowFilter = true;
			this.uccpb56.Size = new System.Drawing.Size(629, 781);
			this.uccpb56.TabIndex = 0;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.splitContainer4);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(635, 787);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "B34 - Zmeny v registrácii CP / Iné";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// splitContainer4
			// 
			this.splitContainer4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer4.Location = new System.Drawing.Point(3, 3);
			this.splitContainer4.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer4.Name = "splitContainer4";
			this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer4.Panel1.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer4.Panel1.Controls.Add(this.edit_cp_b34old);
			this.splitContainer4.Panel1.Controls.Add(this.label7);
			this.splitContainer4.Panel1.Controls.Add(this.uccpb34old);
			this.splitContainer4.Panel1MinSize = 50;
			this.splitContainer4.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer4.Panel2.Controls.Add(this.edit_cp_b34new);
			this.splitContainer4.Panel2.Controls.Add(this.xml_load_b34);
			this.splitContainer4.Panel2.Controls.Add(this.xml_save_b34);
			this.splitContainer4.Panel2.Controls.Add(this.label8);
			this.splitContainer4.Panel2.Controls.Add(this.uccpb34new);
			this.splitContainer4.Panel2MinSize = 50;
			this.splitContainer4.Size = new System.Drawing.Size(629, 781);
			this.splitContainer4.SplitterDistance = 342;
			this.splitContainer4.TabIndex = 0;
			// 
			// edit_cp_b34old
			// 
			this.edit_cp_b34old.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.edit_cp_b34old.BackColor = System.Drawing.SystemColors.Window;
			this.edit_cp_b34old.Image = ((System.Drawing.Image)(resources.GetObject("edit_cp_b34old.Image")));
			this.edit_cp_b34old.Location = new System.Drawing.Point(565, 302);
			this.edit_cp_b34old.Name = "edit_cp_b34old";
			this.edit_cp_b34old.Size = new System.Drawing.Size(46, 23);
			this.edit_cp_b34old.TabIndex = 27;
			this.edit_cp_b34old.Text = "cp";
			this.edit_cp_b34old.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.edit_cp_b34old.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.edit_cp_b34old.UseVisualStyleBackColor = false;
			this.edit_cp_b34old.Visible = false;
			this.edit_cp_b34old.Click += new System.EventHandler(this.edit_cp_b34old_Click);
			// 
			// label7
			// 
			this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label7.AutoSize = true;
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.label7.Location = new System.Drawing.Point(3, 309);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(66, 13);
			this.label7.TabIndex = 2;
			this.label7.Text = "pôvodné CP";
			// 
			// uccpb34old
			// 
			this.uccpb34old.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uccpb34old.IsChngKeyIgnored = true;
			this.uccpb34old.IsCPCisReadOnly = false;
			this.uccpb34old.IsCPPocReadOnly = true;
			this.uccpb34old.IsDD_OWNCP_moving = true;
			this.uccpb34old.IsDDSource = true;
			this.uccpb34old.IsDDTarget = true;
			this.uccpb34old.IsEQOwnRecalculated = false;
			this.uccpb34old.IsNocpAllowed = false;
			this.uccpb34old.IsOneOwnership = false;
			this.uccpb34old.IsOnlyOriginOwn = false;
			this.uccpb34old.IsReadolny = false;
			this.uccpb34old.Location = new System.Drawing.Point(0, 0);
			this.uccpb34old.Name = "uccpb34old";
			this.uccpb34old.ShowFilter = true;
			this.uccpb34old.Size = new System.Drawing.Size(629, 342);
			this.uccpb34old.TabIndex = 1;
			// 
			// edit_cp_b34new
			// 
			this.edit_cp_b34new.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.edit_cp_b34new.BackColor = System.Drawing.SystemColors.Window;
			this.edit_cp_b34new.Image = ((System.Drawing.Image)(resources.GetObject("edit_cp_b34new.Image")));
			this.edit_cp_b34new.Location = new System.Drawing.Point(565, 344);
			this.edit_cp_b34new.Name = "edit_cp_b34new";
			this.edit_cp_b34new.Size = new System.Drawing.Size(46, 23);
			this.edit_cp_b34new.TabIndex = 26;
			this.edit_cp_b34new.Text = "cp";
			this.edit_cp_b34new.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.edit_cp_b34new.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.edit_cp_b34new.UseVisualStyleBackColor = false;
			this.edit_cp_b34new.Visible = false;
			this.edit_cp_b34new.Click += new System.EventHandler(this.edit_cp_b34new_Click);
			// 
			// xml_load_b34
			// 
			this.xml_load_b34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.xml_load_b34.BackColor = System.Drawing.SystemColors.Window;
			this.xml_load_b34.Image = ((System.Drawing.Image)(resources.GetObject("xml_load_b34.Image")));
			this.xml_load_b34.Location = new System.Drawing.Point(565, 389);
			this.xml_load_b34.Name = "xml_load_b34";
			this.xml_load_b34.Size = new System.Drawing.Size(46, 23);
			this.xml_load_b34.TabIndex = 25;
			this.xml_load_b34.Text = "xml";
			this.xml_load_b34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.xml_load_b34.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.xml_load_b34.UseVisualStyleBackColor = false;
			this.xml_load_b34.Click += new System.EventHandler(this.xml_load_b34_Click);
			// 
			// xml_save_b34
			// 
			this.xml_save_b34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.xml_save_b34.BackColor = System.Drawing.SystemColors.Window;
			this.xml_save_b34.Image = ((System.Drawing.Image)(resources.GetObject("xml_save_b34.Image")));
			this.xml_save_b34.Location = new System.Drawing.Point(565, 367);
			this.xml_save_b34.Name = "xml_save_b34";
			this.xml_save_b34.Size = new System.Drawing.Size(46, 23);
			this.xml_save_b34.TabIndex = 24;
			this.xml_save_b34.Text = "xml";
			this.xml_save_b34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.xml_save_b34.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.xml_save_b34.UseVisualStyleBackColor = false;
			this.xml_save_b34.Click += new System.EventHandler(this.xml_save_b34_Click);
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label8.AutoSize = true;
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.label8.Location = new System.Drawing.Point(3, 402);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(67, 13);
			this.label8.TabIndex = 3;
			this.label8.Text = "zmenené CP";
			// 
			// uccpb34new
			// 
			this.uccpb34new.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uccpb34new.IsChngKeyIgnored = true;
			this.uccpb34new.IsCPCisReadOnly = false;
			this.uccpb34new.IsCPPocReadOnly = true;
			this.uccpb34new.IsDD_OWNCP_moving = true;
			this.uccpb34new.IsDDSource = true;
			this.uccpb34new.IsDDTarget = true;
			this.uccpb34new.IsEQOwnRecalculated = false;
			this.uccpb34new.IsNocpAllowed = true;
			this.uccpb34new.IsOneOwnership = false;
			this.uccpb34new.IsOnlyOriginOwn = false;
			this.uccpb34new.IsReadolny = false;
			this.uccpb34new.Location = new System.Drawing.Point(0, 0);
			this.uccpb34new.Name = "uccpb34new";
			this.uccpb34new.ShowFilter = true;
			this.uccpb34new.Size = new System.Drawing.Size(629, 435);
			this.uccpb34new.TabIndex = 1;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.splitContainer2);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(635, 787);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "B03 - Zmeny v registrácii CP / Prevody";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// splitContainer2
			// 
			this.splitContainer2.BackColor = System.Drawing.SystemColors.Control;
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer2.Panel1.BackColor = System.Drawing.Color.FloralWhite;
			this.splitContainer2.Panel1.Controls.Add(this.b03_del_prevod);
			this.splitContainer2.Panel1.Controls.Add(this.b03_new_prevod);
			this.splitContainer2.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.splitContainer2.Panel2.Controls.Add(this.b03_load);
			this.splitContainer2.Panel2.Controls.Add(this.b03_save);
			this.splitContainer2.Panel2.Controls.Add(this.tabControl2);
			this.splitContainer2.Size = new System.Drawing.Size(635, 787);
			this.splitContainer2.SplitterDistance = 35;
			this.splitContainer2.TabIndex = 0;
			// 
			// b03_del_prevod
			// 
			this.b03_del_prevod.Location = new System.Drawing.Point(201, 5);
			this.b03_del_prevod.Name = "b03_del_prevod";
			this.b03_del_prevod.Size = new System.Drawing.Size(133, 23);
			this.b03_del_prevod.TabIndex = 1;
			this.b03_del_prevod.Text = "Vymazať vybratý prevod";
			this.b03_del_prevod.UseVisualStyleBackColor = true;
			this.b03_del_prevod.Click += new System.EventHandler(this.b03_del_prevod_Click);
			// 
			// b03_new_prevod
			// 
			this.b03_new_prevod.Location = new System.Drawing.Point(18, 6);
			this.b03_new_prevod.Name = "b03_new_prevod";
			this.b03_new_prevod.Size = new System.Drawing.Size(133, 23);
			this.b03_new_prevod.TabIndex = 0;
			this.b03_new_prevod.Text = "Pridať nový prevod";
			this.b03_new_prevod.UseVisualStyleBackColor = true;
			this.b03_new_prevod.Click += new System.EventHandler(this.b03_new_prevod_Click);
			// 
			// b03_load
			// 
			this.b03_load.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.b03_load.BackColor = System.Drawing.SystemColors.Window;
			this.b03_load.Image = ((System.Drawing.Image)(resources.GetObject("b03_load.Image")));
			this.b03_load.Location = new System.Drawing.Point(568, 698);
			this.b03_load.Name = "b03_load";
			this.b03_load.Size = new System.Drawing.Size(46, 23);
			this.b03_load.TabIndex = 27;
			this.b03_load.Text = "xml";
			this.b03_load.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.b03_load.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.b03_load.UseVisualStyleBackColor = false;
			this.b03_load.Click += new System.EventHandler(this.b03_load_Click);
			// 
			// b03_save
			// 
			this.b03_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.b03_save.BackColor = System.Drawing.SystemColors.Window;
			this.b03_save.Image = ((System.Drawing.Image)(resources.GetObject("b03_save.Image")));
			this.b03_save.Location = new System.Drawing.Point(568, 676);
			this.b03_save.Name = "b03_save";
			this.b03_save.Size = new System.Drawing.Size(46, 23);
			this.b03_save.TabIndex = 26;
			this.b03_save.Text = "xml";
			this.b03_save.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.b03_save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.b03_save.UseVisualStyleBackColor = false;
			this.b03_save.Click += new System.EventHandler(this.b03_save_Click);
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.tabPage8);
			this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl2.ItemSize = new System.Drawing.Size(1, 18);
			this.tabControl2.Location = new System.Drawing.Point(0, 0);
			this.tabControl2.Margin = new System.Windows.Forms.Padding(0);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.Padding = new System.Drawing.Point(2, 3);
			this.tabControl2.SelectedIndex = 0;
			this.tabControl2.Size = new System.Drawing.Size(635, 748);
			this.tabControl2.TabIndex = 0;
			// 
			// tabPage8
			// 
			this.tabPage8.Controls.Add(this.ucB03uc1);
			this.tabPage8.Location = new System.Drawing.Point(4, 22);
			this.tabPage8.Margin = new System.Windows.Forms.Padding(0);
			this.tabPage8.Name = "tabPage8";
			this.tabPage8.Size = new System.Drawing.Size(627, 722);
			this.tabPage8.TabIndex = 1;
			this.tabPage8.Text = "1";
			this.tabPage8.UseVisualStyleBackColor = true;
			// 
			// ucB03uc1
			// 
			this.ucB03uc1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucB03uc1.Location = new System.Drawing.Point(0, 0);
			this.ucB03uc1.Name = "ucB03uc1";
			this.ucB03uc1.Size = new System.Drawing.Size(627, 722);
			this.ucB03uc1.TabIndex = 0;
			// 
			// eLCPXmlWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1252, 813);
			this.Controls.Add(this.splitContainer);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(900, 700);
			this.Name = "eLCPXmlWindow";
			this.Text = "PELNENIX - Tvorba vstupných súborov pre služiby registráce zoznamu listinných cenných papierov ";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMjt)).EndInit();
			this.tabPage6.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel1.PerformLayout();
			this.splitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.splitContainer4.Panel1.ResumeLayout(false);
			this.splitContainer4.Panel1.PerformLayout();
			this.splitContainer4.Panel2.ResumeLayout(false);
			this.splitContainer4.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
			this.splitContainer4.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.tabControl2.ResumeLayout(false);
			this.tabPage8.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private UCEms ucEms;
		private UCEmt ucEmt;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private UCMjt ucMjt;
		private System.Windows.Forms.Button EmtEmsZmenit;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.Button Nahrat_f16;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label FilterIsinLabet;
		private System.Windows.Forms.ComboBox FilterIsin;
		private UCCP uccpf16;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label f16_bckdate;
		private System.Windows.Forms.Label f16_date;
		private System.Windows.Forms.Label label6;
		private UCCP uccpb56;
		private System.Windows.Forms.Button xml_load_b56;
		private System.Windows.Forms.Button xml_save_b56;
		private System.Windows.Forms.Button MjtPridat;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button edit_cp_b56;
		private System.Windows.Forms.SplitContainer splitContainer4;
		private UCCP uccpb34old;
		private UCCP uccpb34new;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button edit_cp_b34new;
		private System.Windows.Forms.Button xml_load_b34;
		private System.Windows.Forms.Button xml_save_b34;
		private System.Windows.Forms.Button edit_cp_b34old;
		private System.Windows.Forms.Button VymazMjt;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Button b03_del_prevod;
		private System.Windows.Forms.Button b03_new_prevod;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage8;
		private BrightIdeasSoftware.ObjectListView gridMjt;
		private BrightIdeasSoftware.OLVColumn olvColumn25;
		private BrightIdeasSoftware.OLVColumn olvColumn26;
		private BrightIdeasSoftware.OLVColumn Meno;
		private BrightIdeasSoftware.OLVColumn olvColumn27;
		private BrightIdeasSoftware.OLVColumn olvColumn28;
		private BrightIdeasSoftware.OLVColumn olvColumn29;
		private BrightIdeasSoftware.OLVColumn olvColumn30;
		private BrightIdeasSoftware.OLVColumn olvColumn31;
		private BrightIdeasSoftware.OLVColumn olvColumn32;
		private BrightIdeasSoftware.OLVColumn olvColumn33;
		private BrightIdeasSoftware.OLVColumn olvColumn34;
		private BrightIdeasSoftware.OLVColumn olvColumn35;
		private System.Windows.Forms.CheckBox Mjt_Chng;
		private System.Windows.Forms.CheckBox Mjt_New;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button b03_load;
		private System.Windows.Forms.Button b03_save;
		private UCB03uc ucB03uc1;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox comboBox_depozit;
		private ContentMenu contentMenu_mjt;
		private System.Windows.Forms.Button help;
	}
}
