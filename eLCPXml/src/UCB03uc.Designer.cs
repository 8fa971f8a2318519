namespace eLCPXml
{
    partial class UCB03uc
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCB03uc));
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.edit_cp_b03old = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.uccpb03old = new eLCPXml.UCCP();
            this.edit_cp_b03new = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.uccpb03new = new eLCPXml.UCCP();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer4
            // 
            this.splitContainer4.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer4.Panel1.Controls.Add(this.edit_cp_b03old);
            this.splitContainer4.Panel1.Controls.Add(this.label7);
            this.splitContainer4.Panel1.Controls.Add(this.uccpb03old);
            this.splitContainer4.Panel1MinSize = 50;
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.splitContainer4.Panel2.Controls.Add(this.edit_cp_b03new);
            this.splitContainer4.Panel2.Controls.Add(this.label8);
            this.splitContainer4.Panel2.Controls.Add(this.uccpb03new);
            this.splitContainer4.Panel2MinSize = 50;
            this.splitContainer4.Size = new System.Drawing.Size(615, 763);
            this.splitContainer4.SplitterDistance = 334;
            this.splitContainer4.TabIndex = 1;
            // 
            // edit_cp_b03old
            // 
            this.edit_cp_b03old.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.edit_cp_b03old.BackColor = System.Drawing.SystemColors.Window;
            this.edit_cp_b03old.Image = ((System.Drawing.Image)(resources.GetObject("edit_cp_b03old.Image")));
            this.edit_cp_b03old.Location = new System.Drawing.Point(551, 294);
            this.edit_cp_b03old.Name = "edit_cp_b03old";
            this.edit_cp_b03old.Size = new System.Drawing.Size(46, 23);
            this.edit_cp_b03old.TabIndex = 27;
            this.edit_cp_b03old.Text = "cp";
            this.edit_cp_b03old.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.edit_cp_b03old.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.edit_cp_b03old.UseVisualStyleBackColor = false;
            this.edit_cp_b03old.Visible = false;
            this.edit_cp_b03old.Click += new System.EventHandler(this.edit_cp_b03old_Click);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label7.Location = new System.Drawing.Point(3, 301);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(66, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "pôvodné CP";
            // 
            // uccpb03old
            // 
            this.uccpb03old.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uccpb03old.IsChngKeyIgnored = true;
            this.uccpb03old.IsCPCisReadOnly = false;
            this.uccpb03old.IsCPPocReadOnly = true;
            this.uccpb03old.IsDD_OWNCP_moving = true;
            this.uccpb03old.IsDDSource = true;
            this.uccpb03old.IsDDTarget = true;
            this.uccpb03old.IsEQOwnRecalculated = false;
            this.uccpb03old.IsNocpAllowed = false;
            this.uccpb03old.IsOneOwnership = true;
            this.uccpb03old.IsOnlyOriginOwn = false;
            this.uccpb03old.IsReadolny = false;
            this.uccpb03old.Location = new System.Drawing.Point(0, 0);
            this.uccpb03old.Name = "uccpb03old";
            this.uccpb03old.ShowFilter = true;
            this.uccpb03old.Size = new System.Drawing.Size(615, 334);
            this.uccpb03old.TabIndex = 1;
            // 
            // edit_cp_b03new
            // 
            this.edit_cp_b03new.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.edit_cp_b03new.BackColor = System.Drawing.SystemColors.Window;
            this.edit_cp_b03new.Image = ((System.Drawing.Image)(resources.GetObject("edit_cp_b03new.Image")));
            this.edit_cp_b03new.Location = new System.Drawing.Point(552, 335);
            this.edit_cp_b03new.Name = "edit_cp_b03new";
            this.edit_cp_b03new.Size = new System.Drawing.Size(46, 23);
            this.edit_cp_b03new.TabIndex = 26;
            this.edit_cp_b03new.Text = "cp";
            this.edit_cp_b03new.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.edit_cp_b03new.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.edit_cp_b03new.UseVisualStyleBackColor = false;
            this.edit_cp_b03new.Visible = false;
            this.edit_cp_b03new.Click += new System.EventHandler(this.edit_cp_b03new_Click);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label8.Location = new System.Drawing.Point(3, 392);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "nové CP";
            // 
            // uccpb03new
            // 
            this.uccpb03new.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uccpb03new.IsChngKeyIgnored = true;
            this.uccpb03new.IsCPCisReadOnly = false;
            this.uccpb03new.IsCPPocReadOnly = true;
            this.uccpb03new.IsDD_OWNCP_moving = true;
            this.uccpb03new.IsDDSource = true;
            this.uccpb03new.IsDDTarget = true;
            this.uccpb03new.IsEQOwnRecalculated = true;
            this.uccpb03new.IsNocpAllowed = false;
            this.uccpb03new.IsOneOwnership = false;
            this.uccpb03new.IsOnlyOriginOwn = false;
            this.uccpb03new.IsReadolny = false;
            this.uccpb03new.Location = new System.Drawing.Point(0, 0);
            this.uccpb03new.Name = "uccpb03new";
            this.uccpb03new.ShowFilter = true;
            this.uccpb03new.Size = new System.Drawing.Size(615, 425);
            this.uccpb03new.TabIndex = 1;
            // 
            // UCB03uc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer4);
            this.Name = "UCB03uc";
            this.Size = new System.Drawing.Size(615, 763);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel1.PerformLayout();
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        internal UCCP uccpb03old;
        internal UCCP uccpb03new;
        internal System.Windows.Forms.Button edit_cp_b03old;
        internal System.Windows.Forms.Button edit_cp_b03new;
    }
}
