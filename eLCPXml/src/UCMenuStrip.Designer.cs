using System.Windows.Forms;
namespace eLCPXml
{
	partial class UCMenuStrip
	{
		private System.ComponentModel.IContainer components = null;

		internal ToolStripMenuItem Menu;
		private Panel panel1;
		internal System.Windows.Forms.MenuStrip MenuStrip;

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
            this.MenuStrip = new System.Windows.Forms.MenuStrip();
            this.Menu = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.MenuStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MenuStrip
            // 
            this.MenuStrip.AutoSize = false;
            this.MenuStrip.BackColor = System.Drawing.SystemColors.Window;
            this.MenuStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu});
            this.MenuStrip.Location = new System.Drawing.Point(0, 0);
            this.MenuStrip.Name = "MenuStrip";
            this.MenuStrip.ShowItemToolTips = true;
            this.MenuStrip.Size = new System.Drawing.Size(127, 23);
            this.MenuStrip.TabIndex = 31;
            // 
            // Menu
            // 
            this.Menu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Menu.Image = global::eLCPXml.Properties.Resources.check_box;
            this.Menu.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.Menu.Name = "Menu";
            this.Menu.Size = new System.Drawing.Size(92, 19);
            this.Menu.Text = "  Nazov      ";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.MenuStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(129, 25);
            this.panel1.TabIndex = 32;
            // 
            // UCMenuStrip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UCMenuStrip";
            this.Size = new System.Drawing.Size(129, 25);
            this.MenuStrip.ResumeLayout(false);
            this.MenuStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
