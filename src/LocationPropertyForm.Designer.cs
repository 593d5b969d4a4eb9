namespace HybridAutomaton
{
    partial class LocationPropertyForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_nameLabel = new System.Windows.Forms.Label();
            this.m_variablesLabel = new System.Windows.Forms.Label();
            this.m_inheritedLabel = new System.Windows.Forms.Label();
            this.m_initLabel = new System.Windows.Forms.Label();
            this.m_flowLabel = new System.Windows.Forms.Label();
            this.m_invariantLabel = new System.Windows.Forms.Label();
            this.m_nameBox = new System.Windows.Forms.TextBox();
            this.m_inheritedBox = new System.Windows.Forms.TextBox();
            this.m_initBox = new System.Windows.Forms.TextBox();
            this.m_flowBox = new System.Windows.Forms.TextBox();
            this.m_invariantBox = new System.Windows.Forms.TextBox();
            this.m_variablesList = new System.Windows.Forms.ListBox();
            this.m_variableBox = new System.Windows.Forms.TextBox();
            this.m_addVariableButton = new System.Windows.Forms.Button();
            this.m_removeVariableButton = new System.Windows.Forms.Button();
            this.m_transitionsLabel = new System.Windows.Forms.Label();
            this.m_transitionsPanel = new System.Windows.Forms.Panel();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_nameLabel
            // 
            this.m_nameLabel.Location = new System.Drawing.Point(12, 15);
            this.m_nameLabel.Name = "m_nameLabel";
            this.m_nameLabel.Size = new System.Drawing.Size(85, 20);
            this.m_nameLabel.Text = "Name:";
            // 
            // m_variablesLabel
            // 
            this.m_variablesLabel.Location = new System.Drawing.Point(12, 45);
            this.m_variablesLabel.Name = "m_variablesLabel";
            this.m_variablesLabel.Size = new System.Drawing.Size(85, 20);
            this.m_variablesLabel.Text = "Variables:";
            // 
            // m_inheritedLabel
            // 
            this.m_inheritedLabel.Location = new System.Drawing.Point(12, 135);
            this.m_inheritedLabel.Name = "m_inheritedLabel";
            this.m_inheritedLabel.Size = new System.Drawing.Size(85, 20);
            this.m_inheritedLabel.Text = "Inherited:";
            // 
            // m_initLabel
            // 
            this.m_initLabel.Location = new System.Drawing.Point(12, 165);
            this.m_initLabel.Name = "m_initLabel";
            this.m_initLabel.Size = new System.Drawing.Size(85, 20);
            this.m_initLabel.Text = "Init:";
            // 
            // m_flowLabel
            // 
            this.m_flowLabel.Location = new System.Drawing.Point(12, 195);
            this.m_flowLabel.Name = "m_flowLabel";
            this.m_flowLabel.Size = new System.Drawing.Size(85, 20);
            this.m_flowLabel.Text = "Flow:";
            // 
            // m_invariantLabel
            // 
            this.m_invariantLabel.Location = new System.Drawing.Point(12, 225);
            this.m_invariantLabel.Name = "m_invariantLabel";
            this.m_invariantLabel.Size = new System.Drawing.Size(85, 20);
            this.m_invariantLabel.Text = "Invariant:";
            // 
            // m_nameBox
            // 
            this.m_nameBox.Location = new System.Drawing.Point(100, 12);
            this.m_nameBox.Name = "m_nameBox";
            this.m_nameBox.TabIndex = 0;
            this.m_nameBox.Size = new System.Drawing.Size(400, 20);
            // 
            // m_inheritedBox
            // 
            this.m_inheritedBox.Location = new System.Drawing.Point(100, 132);
            this.m_inheritedBox.Name = "m_inheritedBox";
            this.m_inheritedBox.Size = new System.Drawing.Size(400, 20);
            this.m_inheritedBox.ReadOnly = true;
            this.m_inheritedBox.TabStop = false;
            // 
            // m_initBox
            // 
            this.m_initBox.Location = new System.Drawing.Point(100, 162);
            this.m_initBox.Name = "m_initBox";
            this.m_initBox.TabIndex = 5;
            this.m_initBox.Size = new System.Drawing.Size(400, 20);
            // 
            // m_flowBox
            // 
            this.m_flowBox.Location = new System.Drawing.Point(100, 192);
            this.m_flowBox.Name = "m_flowBox";
            this.m_flowBox.TabIndex = 6;
            this.m_flowBox.Size = new System.Drawing.Size(400, 20);
            // 
            // m_invariantBox
            // 
            this.m_invariantBox.Location = new System.Drawing.Point(100, 222);
            this.m_invariantBox.Name = "m_invariantBox";
            this.m_invariantBox.TabIndex = 7;
            this.m_invariantBox.Size = new System.Drawing.Size(400, 20);
            // 
            // m_variablesList
            // 
            this.m_variablesList.Location = new System.Drawing.Point(100, 42);
            this.m_variablesList.Name = "m_variablesList";
            this.m_variablesList.TabIndex = 1;
            this.m_variablesList.Size = new System.Drawing.Size(180, 82);
            // 
            // m_variableBox
            // 
            this.m_variableBox.Location = new System.Drawing.Point(290, 42);
            this.m_variableBox.Name = "m_variableBox";
            this.m_variableBox.TabIndex = 2;
            this.m_variableBox.Size = new System.Drawing.Size(120, 20);
            // 
            // m_addVariableButton
            // 
            this.m_addVariableButton.Location = new System.Drawing.Point(420, 40);
            this.m_addVariableButton.Name = "m_addVariableButton";
            this.m_addVariableButton.TabIndex = 3;
            this.m_addVariableButton.Size = new System.Drawing.Size(80, 24);
            this.m_addVariableButton.Text = "Add";
            this.m_addVariableButton.UseVisualStyleBackColor = true;
            this.m_addVariableButton.Click += new System.EventHandler(this.m_addVariableButton_Click);
            // 
            // m_removeVariableButton
            // 
            this.m_removeVariableButton.Location = new System.Drawing.Point(420, 70);
            this.m_removeVariableButton.Name = "m_removeVariableButton";
            this.m_removeVariableButton.TabIndex = 4;
            this.m_removeVariableButton.Size = new System.Drawing.Size(80, 24);
            this.m_removeVariableButton.Text = "Remove";
            this.m_removeVariableButton.UseVisualStyleBackColor = true;
            this.m_removeVariableButton.Click += new System.EventHandler(this.m_removeVariableButton_Click);
            // 
            // m_transitionsLabel
            // 
            this.m_transitionsLabel.Location = new System.Drawing.Point(12, 255);
            this.m_transitionsLabel.Name = "m_transitionsLabel";
            this.m_transitionsLabel.Size = new System.Drawing.Size(488, 20);
            this.m_transitionsLabel.Text = "Outgoing transitions: target, events (comma-separated), guard";
            // 
            // m_transitionsPanel
            // 
            this.m_transitionsPanel.AutoScroll = true;
            this.m_transitionsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_transitionsPanel.Location = new System.Drawing.Point(12, 277);
            this.m_transitionsPanel.Name = "m_transitionsPanel";
            this.m_transitionsPanel.TabIndex = 8;
            this.m_transitionsPanel.Size = new System.Drawing.Size(488, 150);
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point(344, 440);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.TabIndex = 9;
            this.m_okButton.Size = new System.Drawing.Size(75, 26);
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(425, 440);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.TabIndex = 10;
            this.m_cancelButton.Size = new System.Drawing.Size(75, 26);
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // LocationPropertyForm
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(512, 478);
            this.Controls.Add(this.m_nameLabel);
            this.Controls.Add(this.m_variablesLabel);
            this.Controls.Add(this.m_inheritedLabel);
            this.Controls.Add(this.m_initLabel);
            this.Controls.Add(this.m_flowLabel);
            this.Controls.Add(this.m_invariantLabel);
            this.Controls.Add(this.m_nameBox);
            this.Controls.Add(this.m_inheritedBox);
            this.Controls.Add(this.m_initBox);
            this.Controls.Add(this.m_flowBox);
            this.Controls.Add(this.m_invariantBox);
            this.Controls.Add(this.m_variablesList);
            this.Controls.Add(this.m_variableBox);
            this.Controls.Add(this.m_addVariableButton);
            this.Controls.Add(this.m_removeVariableButton);
            this.Controls.Add(this.m_transitionsLabel);
            this.Controls.Add(this.m_transitionsPanel);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocationPropertyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Location";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_nameLabel;
        private System.Windows.Forms.Label m_variablesLabel;
        private System.Windows.Forms.Label m_inheritedLabel;
        private System.Windows.Forms.Label m_initLabel;
        private System.Windows.Forms.Label m_flowLabel;
        private System.Windows.Forms.Label m_invariantLabel;
        private System.Windows.Forms.TextBox m_nameBox;
        private System.Windows.Forms.TextBox m_inheritedBox;
        private System.Windows.Forms.TextBox m_initBox;
        private System.Windows.Forms.TextBox m_flowBox;
        private System.Windows.Forms.TextBox m_invariantBox;
        private System.Windows.Forms.ListBox m_variablesList;
        private System.Windows.Forms.TextBox m_variableBox;
        private System.Windows.Forms.Button m_addVariableButton;
        private System.Windows.Forms.Button m_removeVariableButton;
        private System.Windows.Forms.Label m_transitionsLabel;
        private System.Windows.Forms.Panel m_transitionsPanel;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_cancelButton;
    }
}
