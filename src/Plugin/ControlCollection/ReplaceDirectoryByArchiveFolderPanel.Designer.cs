namespace qualelia.DBSyncPlugin.Plugin.ControlCollection
{
    partial class ReplaceDirectoryByArchiveFolderPanel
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

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tb_dirOriginal = new System.Windows.Forms.TextBox();
            this.tb_dirReplace = new System.Windows.Forms.TextBox();
            this.btn_BrowsFolderO = new System.Windows.Forms.Button();
            this.btn_BrowsFolderR = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_delete_ctrl = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tb_dirOriginal
            // 
            this.tb_dirOriginal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_dirOriginal.Location = new System.Drawing.Point(80, 3);
            this.tb_dirOriginal.Name = "tb_dirOriginal";
            this.tb_dirOriginal.Size = new System.Drawing.Size(313, 20);
            this.tb_dirOriginal.TabIndex = 0;
            // 
            // tb_dirReplace
            // 
            this.tb_dirReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_dirReplace.Location = new System.Drawing.Point(80, 29);
            this.tb_dirReplace.Name = "tb_dirReplace";
            this.tb_dirReplace.Size = new System.Drawing.Size(313, 20);
            this.tb_dirReplace.TabIndex = 1;
            // 
            // btn_BrowsFolderO
            // 
            this.btn_BrowsFolderO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_BrowsFolderO.Image = global::qualelia.DBSyncPlugin.Properties.Resources.open;
            this.btn_BrowsFolderO.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btn_BrowsFolderO.Location = new System.Drawing.Point(399, 0);
            this.btn_BrowsFolderO.Name = "btn_BrowsFolderO";
            this.btn_BrowsFolderO.Size = new System.Drawing.Size(24, 24);
            this.btn_BrowsFolderO.TabIndex = 11;
            this.btn_BrowsFolderO.UseVisualStyleBackColor = true;
            this.btn_BrowsFolderO.Click += new System.EventHandler(this.btn_AddArchiveFolder_Click);
            // 
            // btn_BrowsFolderR
            // 
            this.btn_BrowsFolderR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_BrowsFolderR.Image = global::qualelia.DBSyncPlugin.Properties.Resources.open;
            this.btn_BrowsFolderR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btn_BrowsFolderR.Location = new System.Drawing.Point(399, 26);
            this.btn_BrowsFolderR.Name = "btn_BrowsFolderR";
            this.btn_BrowsFolderR.Size = new System.Drawing.Size(24, 24);
            this.btn_BrowsFolderR.TabIndex = 12;
            this.btn_BrowsFolderR.UseVisualStyleBackColor = true;
            this.btn_BrowsFolderR.Click += new System.EventHandler(this.btn_BrowsFolderR_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "to be replaced:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "replace by:";
            // 
            // btn_delete_ctrl
            // 
            this.btn_delete_ctrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_delete_ctrl.Image = global::qualelia.DBSyncPlugin.Properties.Resources.Delete_h1;
            this.btn_delete_ctrl.Location = new System.Drawing.Point(431, -1);
            this.btn_delete_ctrl.Name = "btn_delete_ctrl";
            this.btn_delete_ctrl.Size = new System.Drawing.Size(30, 25);
            this.btn_delete_ctrl.TabIndex = 15;
            this.btn_delete_ctrl.UseVisualStyleBackColor = true;
            this.btn_delete_ctrl.Click += new System.EventHandler(this.btn_delete_ctrl_Click);
            // 
            // ReplaceDirectoryByArchiveFolderPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btn_delete_ctrl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_BrowsFolderR);
            this.Controls.Add(this.btn_BrowsFolderO);
            this.Controls.Add(this.tb_dirReplace);
            this.Controls.Add(this.tb_dirOriginal);
            this.Name = "ReplaceDirectoryByArchiveFolderPanel";
            this.Size = new System.Drawing.Size(459, 52);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tb_dirOriginal;
        private System.Windows.Forms.TextBox tb_dirReplace;
        private System.Windows.Forms.Button btn_BrowsFolderO;
        private System.Windows.Forms.Button btn_BrowsFolderR;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_delete_ctrl;
    }
}
