namespace eLCPXml
{
    partial class UCCP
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
            this.components = new System.ComponentModel.Container();
            this.gridCP = new BrightIdeasSoftware.TreeListView();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn4 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn16 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn17 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn5 = new BrightIdeasSoftware.OLVColumn();
            this.ucFilter = new eLCPXml.UCFilter();
            this.contentMenu = new eLCPXml.ContentMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridCP)).BeginInit();
            this.SuspendLayout();
            // 
            // gridCP
            // 
            this.gridCP.AllColumns.Add(this.olvColumn2);
            this.gridCP.AllColumns.Add(this.olvColumn4);
            this.gridCP.AllColumns.Add(this.olvColumn1);
            this.gridCP.AllColumns.Add(this.olvColumn16);
            this.gridCP.AllColumns.Add(this.olvColumn3);
            this.gridCP.AllColumns.Add(this.olvColumn17);
            this.gridCP.AllColumns.Add(this.olvColumn5);
            this.gridCP.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridCP.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.DoubleClick;
            this.gridCP.CellEditEnterChangesRows = true;
            this.gridCP.CellEditTabChangesRows = true;
            this.gridCP.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn2,
            this.olvColumn4,
            this.olvColumn1,
            this.olvColumn16,
            this.olvColumn3,
            this.olvColumn17});
            this.gridCP.Cursor = System.Windows.Forms.Cursors.Default;
            this.gridCP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCP.FullRowSelect = true;
            this.gridCP.GridLines = true;
            this.gridCP.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.gridCP.HideSelection = false;
            this.gridCP.SelectedBackColor = System.Drawing.Color.Black;
            this.gridCP.SelectedForeColor = System.Drawing.Color.White;
            this.gridCP.Location = new System.Drawing.Point(0, 0);
            this.gridCP.MultiSelect = false;
            this.gridCP.Name = "gridCP";
            this.gridCP.OverlayText.Alignment = System.Drawing.ContentAlignment.BottomCenter;
            this.gridCP.OverlayText.BackColor = System.Drawing.Color.Transparent;
            this.gridCP.OverlayText.BorderColor = System.Drawing.Color.Red;
            this.gridCP.OverlayText.BorderWidth = 1F;
            this.gridCP.OverlayText.CornerRounding = 3F;
            this.gridCP.OverlayText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.gridCP.OverlayText.InsetX = 70;
            this.gridCP.OverlayText.Text = "";
            this.gridCP.OverlayText.TextColor = System.Drawing.Color.DarkRed;
            this.gridCP.OwnerDraw = true;
            this.gridCP.ShowGroups = false;
            this.gridCP.ShowImagesOnSubItems = true;
            this.gridCP.Size = new System.Drawing.Size(645, 442);
            this.gridCP.TabIndex = 1;
            this.gridCP.UnfocusedSelectedBackColor = System.Drawing.Color.DimGray;
            this.gridCP.UnfocusedSelectedForeColor = System.Drawing.Color.White;
            this.gridCP.UseCompatibleStateImageBehavior = false;
            this.gridCP.UseCustomSelectionColors = true;
            this.gridCP.UseFiltering = true;
            this.gridCP.UseHotItem = true;
            this.gridCP.UseTranslucentHotItem = true;
            this.gridCP.View = System.Windows.Forms.View.Details;
            this.gridCP.VirtualMode = true;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "subject";
            this.olvColumn2.IsEditable = false;
            this.olvColumn2.Text = "Subjekt";
            this.olvColumn2.Width = 53;
            // 
            // olvColumn4
            // 
            this.olvColumn4.AspectName = "pocet";
            this.olvColumn4.AutoCompleteEditor = false;
            this.olvColumn4.AutoCompleteEditorMode = System.Windows.Forms.AutoCompleteMode.None;
            this.olvColumn4.Text = "Počet/Podiel";
            this.olvColumn4.Width = 76;
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "id";
            this.olvColumn1.Text = "ID";
            this.olvColumn1.Width = 28;
            // 
            // olvColumn16
            // 
            this.olvColumn16.AspectName = "name";
            this.olvColumn16.IsEditable = false;
            this.olvColumn16.Text = "Názov/Meno";
            this.olvColumn16.Width = 76;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "type";
            this.olvColumn3.IsEditable = false;
            this.olvColumn3.Text = "Typ";
            this.olvColumn3.Width = 33;
            // 
            // olvColumn17
            // 
            this.olvColumn17.AspectName = "address";
            this.olvColumn17.IsEditable = false;
            this.olvColumn17.Text = "Adresa";
            this.olvColumn17.Width = 46;
            // 
            // olvColumn5
            // 
            this.olvColumn5.AspectName = "key";
            this.olvColumn5.DisplayIndex = 9;
            this.olvColumn5.IsEditable = false;
            this.olvColumn5.IsVisible = false;
            this.olvColumn5.MaximumWidth = 100;
            this.olvColumn5.Text = "[key]";
            // 
            // ucFilter
            // 
            this.ucFilter.AddLength = 70;
            this.ucFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ucFilter.BackColor = System.Drawing.SystemColors.Window;
            this.ucFilter.Location = new System.Drawing.Point(569, 1);
            this.ucFilter.Name = "ucFilter";
            this.ucFilter.Size = new System.Drawing.Size(50, 18);
            this.ucFilter.TabIndex = 2;
            this.ucFilter.Visible = false;
            // 
            // UCCP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucFilter);
            this.Controls.Add(this.gridCP);
            this.DoubleBuffered = true;
            this.Name = "UCCP";
            this.Size = new System.Drawing.Size(645, 442);
            ((System.ComponentModel.ISupportInitialize)(this.gridCP)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        internal BrightIdeasSoftware.TreeListView gridCP;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private BrightIdeasSoftware.OLVColumn olvColumn4;
        internal ContentMenu contentMenu;
        private BrightIdeasSoftware.OLVColumn olvColumn16;
        private BrightIdeasSoftware.OLVColumn olvColumn17;
        private BrightIdeasSoftware.OLVColumn olvColumn5;
        private UCFilter ucFilter;
    }
}
