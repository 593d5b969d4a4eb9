namespace HybridAutomaton
{
    partial class OutputForm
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
            this.m_codeBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_codeBox
            // 
            this.m_codeBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_codeBox.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.m_codeBox.Multiline = true;
            this.m_codeBox.Name = "m_codeBox";
            this.m_codeBox.ReadOnly = true;
            this.m_codeBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_codeBox.WordWrap = false;
            this.m_codeBox.TabIndex = 0;
            this.m_codeBox.TabStop = false;
            // 
            // OutputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 500);
            this.Controls.Add(this.m_codeBox);
            this.Name = "OutputForm";
            this.Text = "Generated Code";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox m_codeBox;
    }
}
