namespace HybridAutomaton
{
    partial class RequirementForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_requirementBox = new System.Windows.Forms.TextBox();
            this.m_checkButton = new System.Windows.Forms.Button();
            this.m_resultBox = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_hideResultButton = new System.Windows.Forms.Button();
            this.m_printCombinationsCheckbox = new System.Windows.Forms.CheckBox();
            this.m_printParametersCheckbox = new System.Windows.Forms.CheckBox();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_requirementBox
            // 
            this.m_requirementBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_requirementBox.Location = new System.Drawing.Point(12, 323);
            this.m_requirementBox.Multiline = true;
            this.m_requirementBox.Name = "m_requirementBox";
            this.m_requirementBox.Size = new System.Drawing.Size(299, 101);
            this.m_requirementBox.TabIndex = 1;
            // 
            // m_checkButton
            // 
            this.m_checkButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.m_checkButton.Location = new System.Drawing.Point(131, 430);
            this.m_checkButton.Name = "m_checkButton";
            this.m_checkButton.Size = new System.Drawing.Size(75, 34);
            this.m_checkButton.TabIndex = 2;
            this.m_checkButton.Text = "Check";
            this.m_checkButton.UseVisualStyleBackColor = true;
            this.m_checkButton.Click += new System.EventHandler(this.m_checkButton_Click);
            // 
            // m_resultBox
            // 
            this.m_resultBox.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_resultBox.Location = new System.Drawing.Point(317, 49);
            this.m_resultBox.Multiline = true;
            this.m_resultBox.Name = "m_resultBox";
            this.m_resultBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_resultBox.Size = new System.Drawing.Size(270, 390);
            this.m_resultBox.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.HotTrack = true;
            this.tabControl1.Location = new System.Drawing.Point(12, 27);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(299, 290);
            this.tabControl1.TabIndex = 5;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Hybrid-Requirements|*.har";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Hybrid-Requirements|*.har";
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(599, 24);
            this.menuStrip1.TabIndex = 6;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(111, 22);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 471);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(599, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(42, 17);
            this.toolStripStatusLabel1.Text = "Ready.";
            // 
            // m_hideResultButton
            // 
            this.m_hideResultButton.Location = new System.Drawing.Point(317, 445);
            this.m_hideResultButton.Name = "m_hideResultButton";
            this.m_hideResultButton.Size = new System.Drawing.Size(75, 23);
            this.m_hideResultButton.TabIndex = 8;
            this.m_hideResultButton.Text = "<<<";
            this.m_hideResultButton.UseVisualStyleBackColor = true;
            this.m_hideResultButton.Click += new System.EventHandler(this.m_hideResultButton_Click);
            // 
            // m_printCombinationsCheckbox
            // 
            this.m_printCombinationsCheckbox.AutoSize = true;
            this.m_printCombinationsCheckbox.Checked = true;
            this.m_printCombinationsCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_printCombinationsCheckbox.Location = new System.Drawing.Point(12, 430);
            this.m_printCombinationsCheckbox.Name = "m_printCombinationsCheckbox";
            this.m_printCombinationsCheckbox.Size = new System.Drawing.Size(113, 17);
            this.m_printCombinationsCheckbox.TabIndex = 9;
            this.m_printCombinationsCheckbox.Text = "Print Combinations";
            this.m_printCombinationsCheckbox.UseVisualStyleBackColor = true;
            this.m_printCombinationsCheckbox.CheckedChanged += new System.EventHandler(this.printCheckbox_CheckedChanged);
            // 
            // m_printParametersCheckbox
            // 
            this.m_printParametersCheckbox.AutoSize = true;
            this.m_printParametersCheckbox.Checked = true;
            this.m_printParametersCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_printParametersCheckbox.Location = new System.Drawing.Point(12, 447);
            this.m_printParametersCheckbox.Name = "m_printParametersCheckbox";
            this.m_printParametersCheckbox.Size = new System.Drawing.Size(103, 17);
            this.m_printParametersCheckbox.TabIndex = 10;
            this.m_printParametersCheckbox.Text = "Print Parameters";
            this.m_printParametersCheckbox.UseVisualStyleBackColor = true;
            this.m_printParametersCheckbox.CheckedChanged += new System.EventHandler(this.printCheckbox_CheckedChanged);
            // 
            // RequirementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 493);
            this.Controls.Add(this.m_printParametersCheckbox);
            this.Controls.Add(this.m_printCombinationsCheckbox);
            this.Controls.Add(this.m_hideResultButton);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.m_resultBox);
            this.Controls.Add(this.m_checkButton);
            this.Controls.Add(this.m_requirementBox);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "RequirementForm";
            this.Text = "Verification";
            this.Load += new System.EventHandler(this.RequirementForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RequirementForm_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox m_requirementBox;
        private System.Windows.Forms.Button m_checkButton;
        private System.Windows.Forms.TextBox m_resultBox;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button m_hideResultButton;
        private System.Windows.Forms.CheckBox m_printCombinationsCheckbox;
        private System.Windows.Forms.CheckBox m_printParametersCheckbox;
    }
}
