namespace qualelia.DBSyncPlugin.Plugin
{
    partial class PluginControl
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
            this.label1 = new System.Windows.Forms.Label();
            this.tb_name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_provider = new System.Windows.Forms.ComboBox();
            this.chk_namedServer = new System.Windows.Forms.CheckBox();
            this.tb_server = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tb_dbName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_tblName = new System.Windows.Forms.TextBox();
            this.chk_authNT = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tb_user = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_pass = new System.Windows.Forms.TextBox();
            this.chk_deleteInvalid = new System.Windows.Forms.CheckBox();
            this.chk_useDirReplace = new System.Windows.Forms.CheckBox();
            this.replaceDirectoryPanel = new qualelia.DBSyncPlugin.Plugin.ControlCollection.ReplaceDirectoryByArchiveFolderPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_uncLogin = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tb_uncPass = new System.Windows.Forms.TextBox();
            this.btn_testConnection = new System.Windows.Forms.Button();
            this.lbl_testResult = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "name:";
            // 
            // tb_name
            // 
            this.tb_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_name.Location = new System.Drawing.Point(130, 3);
            this.tb_name.Name = "tb_name";
            this.tb_name.Size = new System.Drawing.Size(330, 20);
            this.tb_name.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "provider:";
            // 
            // cb_provider
            // 
            this.cb_provider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_provider.Location = new System.Drawing.Point(130, 29);
            this.cb_provider.Name = "cb_provider";
            this.cb_provider.Size = new System.Drawing.Size(150, 21);
            this.cb_provider.TabIndex = 3;
            // 
            // chk_namedServer
            // 
            this.chk_namedServer.AutoSize = true;
            this.chk_namedServer.Location = new System.Drawing.Point(3, 57);
            this.chk_namedServer.Name = "chk_namedServer";
            this.chk_namedServer.Size = new System.Drawing.Size(120, 17);
            this.chk_namedServer.TabIndex = 4;
            this.chk_namedServer.Text = "named server:";
            this.chk_namedServer.UseVisualStyleBackColor = true;
            // 
            // tb_server
            // 
            this.tb_server.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_server.Location = new System.Drawing.Point(130, 55);
            this.tb_server.Name = "tb_server";
            this.tb_server.Size = new System.Drawing.Size(330, 20);
            this.tb_server.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "database:";
            // 
            // tb_dbName
            // 
            this.tb_dbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_dbName.Location = new System.Drawing.Point(130, 81);
            this.tb_dbName.Name = "tb_dbName";
            this.tb_dbName.Size = new System.Drawing.Size(330, 20);
            this.tb_dbName.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "table:";
            // 
            // tb_tblName
            // 
            this.tb_tblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_tblName.Location = new System.Drawing.Point(130, 107);
            this.tb_tblName.Name = "tb_tblName";
            this.tb_tblName.Size = new System.Drawing.Size(330, 20);
            this.tb_tblName.TabIndex = 9;
            // 
            // chk_authNT
            // 
            this.chk_authNT.AutoSize = true;
            this.chk_authNT.Location = new System.Drawing.Point(130, 133);
            this.chk_authNT.Name = "chk_authNT";
            this.chk_authNT.Size = new System.Drawing.Size(200, 17);
            this.chk_authNT.TabIndex = 10;
            this.chk_authNT.Text = "NT authentication";
            this.chk_authNT.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 162);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "user:";
            // 
            // tb_user
            // 
            this.tb_user.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_user.Location = new System.Drawing.Point(130, 159);
            this.tb_user.Name = "tb_user";
            this.tb_user.Size = new System.Drawing.Size(330, 20);
            this.tb_user.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 188);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "password:";
            // 
            // tb_pass
            // 
            this.tb_pass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_pass.Location = new System.Drawing.Point(130, 185);
            this.tb_pass.Name = "tb_pass";
            this.tb_pass.Size = new System.Drawing.Size(330, 20);
            this.tb_pass.TabIndex = 14;
            this.tb_pass.UseSystemPasswordChar = true;
            // 
            // chk_deleteInvalid
            // 
            this.chk_deleteInvalid.AutoSize = true;
            this.chk_deleteInvalid.Location = new System.Drawing.Point(130, 211);
            this.chk_deleteInvalid.Name = "chk_deleteInvalid";
            this.chk_deleteInvalid.Size = new System.Drawing.Size(200, 17);
            this.chk_deleteInvalid.TabIndex = 15;
            this.chk_deleteInvalid.Text = "delete invalid references";
            this.chk_deleteInvalid.UseVisualStyleBackColor = true;
            // 
            // chk_useDirReplace
            // 
            this.chk_useDirReplace.AutoSize = true;
            this.chk_useDirReplace.Location = new System.Drawing.Point(130, 237);
            this.chk_useDirReplace.Name = "chk_useDirReplace";
            this.chk_useDirReplace.Size = new System.Drawing.Size(200, 17);
            this.chk_useDirReplace.TabIndex = 16;
            this.chk_useDirReplace.Text = "use directory replacement";
            this.chk_useDirReplace.UseVisualStyleBackColor = true;
            // 
            // replaceDirectoryPanel
            // 
            this.replaceDirectoryPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.replaceDirectoryPanel.DirectoryInitial = null;
            this.replaceDirectoryPanel.Location = new System.Drawing.Point(3, 263);
            this.replaceDirectoryPanel.Name = "replaceDirectoryPanel";
            this.replaceDirectoryPanel.Size = new System.Drawing.Size(459, 52);
            this.replaceDirectoryPanel.TabIndex = 17;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 322);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 13);
            this.label7.TabIndex = 18;
            this.label7.Text = "UNC login:";
            // 
            // tb_uncLogin
            // 
            this.tb_uncLogin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_uncLogin.Location = new System.Drawing.Point(130, 319);
            this.tb_uncLogin.Name = "tb_uncLogin";
            this.tb_uncLogin.Size = new System.Drawing.Size(330, 20);
            this.tb_uncLogin.TabIndex = 19;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 348);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(120, 13);
            this.label8.TabIndex = 20;
            this.label8.Text = "UNC password:";
            // 
            // tb_uncPass
            // 
            this.tb_uncPass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_uncPass.Location = new System.Drawing.Point(130, 345);
            this.tb_uncPass.Name = "tb_uncPass";
            this.tb_uncPass.Size = new System.Drawing.Size(330, 20);
            this.tb_uncPass.TabIndex = 21;
            this.tb_uncPass.UseSystemPasswordChar = true;
            // 
            // btn_testConnection
            // 
            this.btn_testConnection.Location = new System.Drawing.Point(3, 371);
            this.btn_testConnection.Name = "btn_testConnection";
            this.btn_testConnection.Size = new System.Drawing.Size(120, 23);
            this.btn_testConnection.TabIndex = 22;
            this.btn_testConnection.Text = "test connection";
            this.btn_testConnection.UseVisualStyleBackColor = true;
            this.btn_testConnection.Click += new System.EventHandler(this.btn_testConnection_Click);
            // 
            // lbl_testResult
            // 
            this.lbl_testResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_testResult.Location = new System.Drawing.Point(130, 371);
            this.lbl_testResult.Name = "lbl_testResult";
            this.lbl_testResult.Size = new System.Drawing.Size(330, 40);
            this.lbl_testResult.TabIndex = 23;
            // 
            // PluginControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_testResult);
            this.Controls.Add(this.btn_testConnection);
            this.Controls.Add(this.tb_uncPass);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tb_uncLogin);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.replaceDirectoryPanel);
            this.Controls.Add(this.chk_useDirReplace);
            this.Controls.Add(this.chk_deleteInvalid);
            this.Controls.Add(this.tb_pass);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tb_user);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.chk_authNT);
            this.Controls.Add(this.tb_tblName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tb_dbName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tb_server);
            this.Controls.Add(this.chk_namedServer);
            this.Controls.Add(this.cb_provider);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tb_name);
            this.Controls.Add(this.label1);
            this.Name = "PluginControl";
            this.Size = new System.Drawing.Size(465, 417);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tb_name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cb_provider;
        private System.Windows.Forms.CheckBox chk_namedServer;
        private System.Windows.Forms.TextBox tb_server;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tb_dbName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tb_tblName;
        private System.Windows.Forms.CheckBox chk_authNT;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tb_user;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tb_pass;
        private System.Windows.Forms.CheckBox chk_deleteInvalid;
        private System.Windows.Forms.CheckBox chk_useDirReplace;
        private qualelia.DBSyncPlugin.Plugin.ControlCollection.ReplaceDirectoryByArchiveFolderPanel replaceDirectoryPanel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tb_uncLogin;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tb_uncPass;
        private System.Windows.Forms.Button btn_testConnection;
        private System.Windows.Forms.Label lbl_testResult;
    }
}
