namespace NorvoLix
{
    partial class EvteniaOptionsTab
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvteniaOptionsTab));
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.spamReportContentPanel = new System.Windows.Forms.Panel();
            this.LanguageGroupBox = new NorvoLix.OutlookGroupBox();
            this.LanguageListBox = new System.Windows.Forms.ComboBox();
            this.selectLanguageLabel = new System.Windows.Forms.Label();
            this.aboutsGroupBox = new NorvoLix.OutlookGroupBox();
            this.defaultButtonPanel = new System.Windows.Forms.Panel();
            this.bResetToDefault = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lAbout = new System.Windows.Forms.Label();
            this.reportingGroupBox = new NorvoLix.OutlookGroupBox();
            this.userPrefPanel = new System.Windows.Forms.Panel();
            this.bPickFolder = new System.Windows.Forms.Button();
            this.tbMoveToFolder = new System.Windows.Forms.TextBox();
            this.lbOnSubmission = new System.Windows.Forms.Label();
            this.rbSpamActionMove = new System.Windows.Forms.RadioButton();
            this.rbSpamActionDelete = new System.Windows.Forms.RadioButton();
            this.cbShowAck = new System.Windows.Forms.CheckBox();
            this.cbSaveReport = new System.Windows.Forms.CheckBox();
            this.spamEmailPanel = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tbIsSpamEmailAddress = new System.Windows.Forms.TextBox();
            this.submissionLabel = new System.Windows.Forms.Label();
            this.encryptionGroupBox = new NorvoLix.OutlookGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbAddInetHeader = new System.Windows.Forms.TextBox();
            this.cbSetConfidential = new System.Windows.Forms.CheckBox();
            this.cbAddInetHeader = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.LanguageGroupBox.SuspendLayout();
            this.aboutsGroupBox.SuspendLayout();
            this.defaultButtonPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.reportingGroupBox.SuspendLayout();
            this.userPrefPanel.SuspendLayout();
            this.spamEmailPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.encryptionGroupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // spamReportContentPanel
            // 
            resources.ApplyResources(this.spamReportContentPanel, "spamReportContentPanel");
            this.spamReportContentPanel.Name = "spamReportContentPanel";
            // 
            // LanguageGroupBox
            // 
            resources.ApplyResources(this.LanguageGroupBox, "LanguageGroupBox");
            this.LanguageGroupBox.Controls.Add(this.LanguageListBox);
            this.LanguageGroupBox.Controls.Add(this.selectLanguageLabel);
            this.LanguageGroupBox.IconMargin = new System.Drawing.Size(10, 10);
            this.LanguageGroupBox.Name = "LanguageGroupBox";
            this.LanguageGroupBox.TabStop = false;
            // 
            // LanguageListBox
            // 
            this.LanguageListBox.FormattingEnabled = true;
            this.LanguageListBox.Items.AddRange(new object[] {
            resources.GetString("LanguageListBox.Items"),
            resources.GetString("LanguageListBox.Items1"),
            resources.GetString("LanguageListBox.Items2"),
            resources.GetString("LanguageListBox.Items3"),
            resources.GetString("LanguageListBox.Items4"),
            resources.GetString("LanguageListBox.Items5"),
            resources.GetString("LanguageListBox.Items6"),
            resources.GetString("LanguageListBox.Items7")});
            resources.ApplyResources(this.LanguageListBox, "LanguageListBox");
            this.LanguageListBox.Name = "LanguageListBox";
            this.LanguageListBox.SelectedIndexChanged += new System.EventHandler(this.LanguageListBox_SelectedIndexChanged);
            // 
            // selectLanguageLabel
            // 
            resources.ApplyResources(this.selectLanguageLabel, "selectLanguageLabel");
            this.selectLanguageLabel.Name = "selectLanguageLabel";
            // 
            // aboutsGroupBox
            // 
            this.aboutsGroupBox.Controls.Add(this.defaultButtonPanel);
            this.aboutsGroupBox.Controls.Add(this.panel2);
            resources.ApplyResources(this.aboutsGroupBox, "aboutsGroupBox");
            this.aboutsGroupBox.IconMargin = new System.Drawing.Size(10, 10);
            this.aboutsGroupBox.Image = global::NorvoLix.Properties.Resources.Evtenia;
            this.aboutsGroupBox.Name = "aboutsGroupBox";
            this.aboutsGroupBox.TabStop = false;
            // 
            // defaultButtonPanel
            // 
            this.defaultButtonPanel.Controls.Add(this.bResetToDefault);
            resources.ApplyResources(this.defaultButtonPanel, "defaultButtonPanel");
            this.defaultButtonPanel.Name = "defaultButtonPanel";
            // 
            // bResetToDefault
            // 
            resources.ApplyResources(this.bResetToDefault, "bResetToDefault");
            this.bResetToDefault.Name = "bResetToDefault";
            this.bResetToDefault.UseVisualStyleBackColor = true;
            this.bResetToDefault.Click += new System.EventHandler(this.bResetToDefault_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lAbout);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lAbout
            // 
            resources.ApplyResources(this.lAbout, "lAbout");
            this.lAbout.Name = "lAbout";
            // 
            // reportingGroupBox
            // 
            resources.ApplyResources(this.reportingGroupBox, "reportingGroupBox");
            this.reportingGroupBox.Controls.Add(this.userPrefPanel);
            this.reportingGroupBox.Controls.Add(this.spamEmailPanel);
            this.reportingGroupBox.IconMargin = new System.Drawing.Size(10, 10);
            this.reportingGroupBox.Image = global::NorvoLix.Properties.Resources.spam;
            this.reportingGroupBox.Name = "reportingGroupBox";
            this.reportingGroupBox.TabStop = false;
            // 
            // userPrefPanel
            // 
            this.userPrefPanel.Controls.Add(this.bPickFolder);
            this.userPrefPanel.Controls.Add(this.tbMoveToFolder);
            this.userPrefPanel.Controls.Add(this.lbOnSubmission);
            this.userPrefPanel.Controls.Add(this.rbSpamActionMove);
            this.userPrefPanel.Controls.Add(this.rbSpamActionDelete);
            this.userPrefPanel.Controls.Add(this.cbShowAck);
            this.userPrefPanel.Controls.Add(this.cbSaveReport);
            resources.ApplyResources(this.userPrefPanel, "userPrefPanel");
            this.userPrefPanel.Name = "userPrefPanel";
            // 
            // bPickFolder
            // 
            resources.ApplyResources(this.bPickFolder, "bPickFolder");
            this.bPickFolder.Name = "bPickFolder";
            this.bPickFolder.UseVisualStyleBackColor = true;
            this.bPickFolder.Click += new System.EventHandler(this.bPickFolder_Click);
            // 
            // tbMoveToFolder
            // 
            resources.ApplyResources(this.tbMoveToFolder, "tbMoveToFolder");
            this.tbMoveToFolder.BackColor = System.Drawing.SystemColors.Window;
            this.tbMoveToFolder.Name = "tbMoveToFolder";
            this.tbMoveToFolder.ReadOnly = true;
            this.tbMoveToFolder.TabStop = false;
            // 
            // lbOnSubmission
            // 
            resources.ApplyResources(this.lbOnSubmission, "lbOnSubmission");
            this.lbOnSubmission.Name = "lbOnSubmission";
            // 
            // rbSpamActionMove
            // 
            resources.ApplyResources(this.rbSpamActionMove, "rbSpamActionMove");
            this.rbSpamActionMove.Name = "rbSpamActionMove";
            this.rbSpamActionMove.UseVisualStyleBackColor = true;
            this.rbSpamActionMove.CheckedChanged += new System.EventHandler(this.rbSpamActionMove_CheckedChanged);
            // 
            // rbSpamActionDelete
            // 
            resources.ApplyResources(this.rbSpamActionDelete, "rbSpamActionDelete");
            this.rbSpamActionDelete.Name = "rbSpamActionDelete";
            this.rbSpamActionDelete.UseVisualStyleBackColor = true;
            this.rbSpamActionDelete.CheckedChanged += new System.EventHandler(this.rbSpamActionDelete_CheckedChanged);
            // 
            // cbShowAck
            // 
            resources.ApplyResources(this.cbShowAck, "cbShowAck");
            this.cbShowAck.Name = "cbShowAck";
            this.cbShowAck.CheckedChanged += new System.EventHandler(this.cbShowAck_CheckedChanged);
            // 
            // cbSaveReport
            // 
            resources.ApplyResources(this.cbSaveReport, "cbSaveReport");
            this.cbSaveReport.Name = "cbSaveReport";
            this.cbSaveReport.CheckedChanged += new System.EventHandler(this.cbSaveReport_CheckedChanged);
            // 
            // spamEmailPanel
            // 
            this.spamEmailPanel.Controls.Add(this.panel3);
            this.spamEmailPanel.Controls.Add(this.submissionLabel);
            resources.ApplyResources(this.spamEmailPanel, "spamEmailPanel");
            this.spamEmailPanel.Name = "spamEmailPanel";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tbIsSpamEmailAddress);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // tbIsSpamEmailAddress
            // 
            resources.ApplyResources(this.tbIsSpamEmailAddress, "tbIsSpamEmailAddress");
            this.tbIsSpamEmailAddress.Name = "tbIsSpamEmailAddress";
            this.tbIsSpamEmailAddress.TextChanged += new System.EventHandler(this.tbIsSpamEmailAddress_TextChanged);
            // 
            // submissionLabel
            // 
            resources.ApplyResources(this.submissionLabel, "submissionLabel");
            this.submissionLabel.Name = "submissionLabel";
            // 
            // encryptionGroupBox
            // 
            this.encryptionGroupBox.Controls.Add(this.panel1);
            resources.ApplyResources(this.encryptionGroupBox, "encryptionGroupBox");
            this.encryptionGroupBox.IconMargin = new System.Drawing.Size(10, 10);
            this.encryptionGroupBox.Image = global::NorvoLix.Properties.Resources.encrypt;
            this.encryptionGroupBox.Name = "encryptionGroupBox";
            this.encryptionGroupBox.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbAddInetHeader);
            this.panel1.Controls.Add(this.cbSetConfidential);
            this.panel1.Controls.Add(this.cbAddInetHeader);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tbAddInetHeader
            // 
            resources.ApplyResources(this.tbAddInetHeader, "tbAddInetHeader");
            this.tbAddInetHeader.Name = "tbAddInetHeader";
            this.tbAddInetHeader.TextChanged += new System.EventHandler(this.tbAddInetHeader_TextChanged);
            // 
            // cbSetConfidential
            // 
            resources.ApplyResources(this.cbSetConfidential, "cbSetConfidential");
            this.cbSetConfidential.Name = "cbSetConfidential";
            this.cbSetConfidential.CheckedChanged += new System.EventHandler(this.cbSetConfidential_CheckedChanged);
            // 
            // cbAddInetHeader
            // 
            resources.ApplyResources(this.cbAddInetHeader, "cbAddInetHeader");
            this.cbAddInetHeader.Name = "cbAddInetHeader";
            this.cbAddInetHeader.CheckedChanged += new System.EventHandler(this.cbAddInetHeader_CheckedChanged);
            // 
            // EvteniaOptionsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.LanguageGroupBox);
            this.Controls.Add(this.spamReportContentPanel);
            this.Controls.Add(this.aboutsGroupBox);
            this.Controls.Add(this.reportingGroupBox);
            this.Controls.Add(this.encryptionGroupBox);
            this.Name = "EvteniaOptionsTab";
            this.Load += new System.EventHandler(this.EvteniaOptionsTab_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.LanguageGroupBox.ResumeLayout(false);
            this.aboutsGroupBox.ResumeLayout(false);
            this.defaultButtonPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.reportingGroupBox.ResumeLayout(false);
            this.userPrefPanel.ResumeLayout(false);
            this.userPrefPanel.PerformLayout();
            this.spamEmailPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.encryptionGroupBox.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private OutlookGroupBox encryptionGroupBox;
        private OutlookGroupBox reportingGroupBox;
        private OutlookGroupBox aboutsGroupBox;
        private System.Windows.Forms.TextBox tbAddInetHeader;
        private System.Windows.Forms.CheckBox cbSetConfidential;
        private System.Windows.Forms.CheckBox cbAddInetHeader;
        private System.Windows.Forms.Label lAbout;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Button bResetToDefault;
        private System.Windows.Forms.Panel spamReportContentPanel;
        private System.Windows.Forms.Panel userPrefPanel;
        private System.Windows.Forms.Button bPickFolder;
        private System.Windows.Forms.TextBox tbMoveToFolder;
        private System.Windows.Forms.CheckBox cbShowAck;
        private System.Windows.Forms.CheckBox cbSaveReport;
        private System.Windows.Forms.Panel spamEmailPanel;
        private System.Windows.Forms.TextBox tbIsSpamEmailAddress;
        private System.Windows.Forms.Label submissionLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel defaultButtonPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton rbSpamActionDelete;
        private System.Windows.Forms.RadioButton rbSpamActionMove;
        private System.Windows.Forms.Label lbOnSubmission;
        private OutlookGroupBox LanguageGroupBox;
        private System.Windows.Forms.Label selectLanguageLabel;
        private System.Windows.Forms.ComboBox LanguageListBox;
    }
}
