namespace eLCPXml
{
    partial class ContentMenu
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
            this.strip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.Print = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Expand = new System.Windows.Forms.ToolStripMenuItem();
            this.Collapse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.Export = new System.Windows.Forms.ToolStripMenuItem();
            this.ExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.CollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.strip.SuspendLayout();
            // 
            // strip
            // 
            this.strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Copy,
            this.Print,
            this.toolStripSeparator1,
            this.Collapse,
            this.CollapseAll,
            this.Expand,
            this.ExpandAll,
            this.toolStripSeparator2,
            this.Export});
            this.strip.Name = "strip";
            this.strip.ShowCheckMargin = true;
            this.strip.ShowImageMargin = false;
            this.strip.Size = new System.Drawing.Size(160, 170);
            // 
            // Copy
            // 
            this.Copy.Name = "Copy";
            this.Copy.Size = new System.Drawing.Size(159, 22);
            this.Copy.Text = "Kopírovať";
            // 
            // Print
            // 
            this.Print.Name = "Print";
            this.Print.Size = new System.Drawing.Size(159, 22);
            this.Print.Text = "Vytlačiť";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(156, 6);
            // 
            // Expand
            // 
            this.Expand.Name = "Expand";
            this.Expand.Size = new System.Drawing.Size(159, 22);
            this.Expand.Text = "Rozbaliť vybraté";
            // 
            // Collapse
            // 
            this.Collapse.Name = "Collapse";
            this.Collapse.Size = new System.Drawing.Size(159, 22);
            this.Collapse.Text = "Zbaliť vybraté";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(156, 6);
            // 
            // Export
            // 
            this.Export.Name = "Export";
            this.Export.Size = new System.Drawing.Size(159, 22);
            this.Export.Text = "Exportovať";
            // 
            // ExpandAll
            // 
            this.ExpandAll.Name = "ExpandAll";
            this.ExpandAll.Size = new System.Drawing.Size(159, 22);
            this.ExpandAll.Text = "Rozbaliť všetko";
            // 
            // CollapseAll
            // 
            this.CollapseAll.Name = "CollapseAll";
            this.CollapseAll.Size = new System.Drawing.Size(159, 22);
            this.CollapseAll.Text = "Zbaliť všetko";
            this.strip.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.ContextMenuStrip strip;
        private System.Windows.Forms.ToolStripMenuItem Copy;
        private System.Windows.Forms.ToolStripMenuItem Print;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Expand;
        private System.Windows.Forms.ToolStripMenuItem Collapse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem Export;
        private System.Windows.Forms.ToolStripMenuItem ExpandAll;
        private System.Windows.Forms.ToolStripMenuItem CollapseAll;
    }
}
