namespace HybridAutomaton
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            this.paintAreaContex = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_revertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_undoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_redoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.automatonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_editLocationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewCLPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.requirementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsEMFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_exportDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_importDialog = new System.Windows.Forms.OpenFileDialog();
            this.openSpecificFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.backendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_hierarchicalButton = new System.Windows.Forms.ToolStripMenuItem();
            this.m_flatButton = new System.Windows.Forms.ToolStripMenuItem();
            this.pathToSWIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pathToHyTechToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paintArea = new PaintArea();
            this.paintAreaContex.SuspendLayout();
            this.m_mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // paintAreaContex
            // 
            this.paintAreaContex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newLocationToolStripMenuItem});
            this.paintAreaContex.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.paintAreaContex.Name = "paintAreaContex";
            this.paintAreaContex.ShowImageMargin = false;
            this.paintAreaContex.Size = new System.Drawing.Size(121, 26);
            this.paintAreaContex.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.paintAreaContex_ItemClicked);
            this.paintAreaContex.Opening += new System.ComponentModel.CancelEventHandler(this.paintAreaContex_Opening);
            // 
            // newLocationToolStripMenuItem
            // 
            this.newLocationToolStripMenuItem.Name = "newLocationToolStripMenuItem";
            this.newLocationToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            this.newLocationToolStripMenuItem.Text = "new location";
            // 
            // m_openFileDialog
            // 
            this.m_openFileDialog.FileName = "openFileDialog1";
            this.m_openFileDialog.Filter = "Hybrid-Automata|*.ha";
            this.m_openFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.m_openFileDialog_FileOk);
            // 
            // m_saveFileDialog
            // 
            this.m_saveFileDialog.Filter = "Hybrid-Automata|*.ha";
            this.m_saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.m_saveFileDialog_FileOk);
            // 
            // m_mainMenu
            // 
            this.m_mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.automatonToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.m_mainMenu.Location = new System.Drawing.Point(0, 0);
            this.m_mainMenu.Name = "m_mainMenu";
            this.m_mainMenu.Size = new System.Drawing.Size(790, 24);
            this.m_mainMenu.TabIndex = 5;
            this.m_mainMenu.Text = "menuStrip1";
            this.m_mainMenu.MenuActivate += new System.EventHandler(this.m_mainMenu_MenuActivate);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_newMenuItem,
            this.m_openMenuItem,
            this.m_revertMenuItem,
            this.m_saveAsMenuItem,
            this.m_saveMenuItem,
            this.toolStripSeparator1,
            this.m_exitMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // m_newMenuItem
            // 
            this.m_newMenuItem.Name = "m_newMenuItem";
            this.m_newMenuItem.Size = new System.Drawing.Size(152, 22);
            this.m_newMenuItem.Text = "&New";
            this.m_newMenuItem.Click += new System.EventHandler(this.FileMenuClick);
            // 
            // m_openMenuItem
            // 
            this.m_openMenuItem.Name = "m_openMenuItem";
            this.m_openMenuItem.Size = new System.Drawing.Size(152, 22);
            this.m_openMenuItem.Text = "&Open";
            this.m_openMenuItem.Click += new System.EventHandler(this.FileMenuClick);
            // 
            // m_revertMenuItem
            // 
            this.m_revertMenuItem.Name = "m_revertMenuItem";
            this.m_revertMenuItem.Size = new System.Drawing.Size(152, 22);
            this.m_revertMenuItem.Text = "Revert";
            this.m_revertMenuItem.Click += new System.EventHandler(this.FileMenuClick);
            // 
            // m_saveAsMenuItem
            // 
            this.m_saveAsMenuItem.Name = "m_saveAsMenuItem";
            this.m_saveAsMenuItem.Size = new System.Drawing.Size(152, 22);
            this.m_saveAsMenuItem.Text = "Save &as...";
            this.m_saveAsMenuItem.Click += new System.EventHandler(this.FileMenuClick);
            // 
            // m_saveMenuItem
            // 
            this.m_saveMenuItem.Name = "m_saveMenuItem";
            this.m_saveMenuItem.Size = new System.Drawing.Size(152, 22);
            this.m_saveMenuItem.Text = "&Save";
            this.m_saveMenuItem.Click += new System.EventHandler(this.FileMenuClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // m_exitMenuItem
            // 
            this.m_exitMenuItem.Name = "m_exitMenuItem";
            this.m_exitMenuItem.Size = new System.Drawing.Size(152, 22);
            this.m_exitMenuItem.Text = "Exit";
            this.m_exitMenuItem.Click += new System.EventHandler(this.FileMenuClick);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_undoMenuItem,
            this.m_redoMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // m_undoMenuItem
            // 
            this.m_undoMenuItem.Name = "m_undoMenuItem";
            this.m_undoMenuItem.ShortcutKeyDisplayString = "";
            this.m_undoMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.m_undoMenuItem.Size = new System.Drawing.Size(151, 22);
            this.m_undoMenuItem.Text = "&Undo";
            this.m_undoMenuItem.Click += new System.EventHandler(this.m_undoMenuItem_Click);
            // 
            // m_redoMenuItem
            // 
            this.m_redoMenuItem.Name = "m_redoMenuItem";
            this.m_redoMenuItem.ShortcutKeyDisplayString = "";
            this.m_redoMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.m_redoMenuItem.Size = new System.Drawing.Size(151, 22);
            this.m_redoMenuItem.Text = "&Redo";
            this.m_redoMenuItem.Click += new System.EventHandler(this.redoToolStripMenuItem_Click);
            // 
            // automatonToolStripMenuItem
            // 
            this.automatonToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_editLocationMenuItem,
            this.viewCLPToolStripMenuItem,
            this.requirementToolStripMenuItem,
            this.toolStripSeparator2,
            this.backendToolStripMenuItem});
            this.automatonToolStripMenuItem.Name = "automatonToolStripMenuItem";
            this.automatonToolStripMenuItem.Size = new System.Drawing.Size(72, 20);
            this.automatonToolStripMenuItem.Text = "&Automaton";
            // 
            // m_editLocationMenuItem
            // 
            this.m_editLocationMenuItem.Name = "m_editLocationMenuItem";
            this.m_editLocationMenuItem.Size = new System.Drawing.Size(189, 22);
            this.m_editLocationMenuItem.Text = "Edit &Location...";
            this.m_editLocationMenuItem.Click += new System.EventHandler(this.editLocationToolStripMenuItem_Click);
            // 
            // viewCLPToolStripMenuItem
            // 
            this.viewCLPToolStripMenuItem.Name = "viewCLPToolStripMenuItem";
            this.viewCLPToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.viewCLPToolStripMenuItem.Text = "&View Generated Code";
            this.viewCLPToolStripMenuItem.Click += new System.EventHandler(this.viewCLPToolStripMenuItem_Click);
            // 
            // requirementToolStripMenuItem
            // 
            this.requirementToolStripMenuItem.Name = "requirementToolStripMenuItem";
            this.requirementToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.requirementToolStripMenuItem.Text = "&Verify...";
            this.requirementToolStripMenuItem.Click += new System.EventHandler(this.requirementToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(186, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pathToHyTechToolStripMenuItem,
            this.pathToSWIToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.optionsToolStripMenuItem.Text = "&Options";
            // 
            // saveAsEMFToolStripMenuItem
            // 
            this.saveAsEMFToolStripMenuItem.Name = "saveAsEMFToolStripMenuItem";
            this.saveAsEMFToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveAsEMFToolStripMenuItem.Text = "Save as EMF";
            // 
            // m_exportDialog
            // 
            this.m_exportDialog.Filter = "Hybrid-Locations|*.hal";
            this.m_exportDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.m_exportDialog_FileOk);
            // 
            // m_importDialog
            // 
            this.m_importDialog.FileName = "openFileDialog1";
            this.m_importDialog.Filter = "Hybrid-Locations|*.hal";
            this.m_importDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.m_importDialog_FileOk);
            // 
            // openSpecificFileDialog
            // 
            this.openSpecificFileDialog.AddExtension = false;
            this.openSpecificFileDialog.FileName = "openFileDialog1";
            // 
            // backendToolStripMenuItem
            // 
            this.backendToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_hierarchicalButton,
            this.m_flatButton});
            this.backendToolStripMenuItem.Name = "backendToolStripMenuItem";
            this.backendToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.backendToolStripMenuItem.Text = "&Backend";
            // 
            // m_hierarchicalButton
            // 
            this.m_hierarchicalButton.Checked = true;
            this.m_hierarchicalButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_hierarchicalButton.Name = "m_hierarchicalButton";
            this.m_hierarchicalButton.Size = new System.Drawing.Size(164, 22);
            this.m_hierarchicalButton.Text = "CLP (Swi-Prolog)";
            this.m_hierarchicalButton.Click += new System.EventHandler(this.m_hierarchicalButton_Click);
            // 
            // m_flatButton
            // 
            this.m_flatButton.Name = "m_flatButton";
            this.m_flatButton.Size = new System.Drawing.Size(164, 22);
            this.m_flatButton.Text = "HyTech";
            this.m_flatButton.Click += new System.EventHandler(this.m_flatButton_Click);
            // 
            // pathToSWIToolStripMenuItem
            // 
            this.pathToSWIToolStripMenuItem.Name = "pathToSWIToolStripMenuItem";
            this.pathToSWIToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.pathToSWIToolStripMenuItem.Text = "Path to SWI";
            this.pathToSWIToolStripMenuItem.Click += new System.EventHandler(this.pathToSWIToolStripMenuItem_Click);
            // 
            // pathToHyTechToolStripMenuItem
            // 
            this.pathToHyTechToolStripMenuItem.Name = "pathToHyTechToolStripMenuItem";
            this.pathToHyTechToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.pathToHyTechToolStripMenuItem.Text = "Path to HyTech";
            this.pathToHyTechToolStripMenuItem.Click += new System.EventHandler(this.pathToHyTechToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.aboutToolStripMenuItem.Text = "A&bout";
            // 
            // paintArea
            // 
            this.paintArea.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.paintArea.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.paintArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.paintArea.ContextMenuStrip = this.paintAreaContex;
            this.paintArea.Location = new System.Drawing.Point(19, 34);
            this.paintArea.Margin = new System.Windows.Forms.Padding(10);
            this.paintArea.Name = "paintArea";
            this.paintArea.Size = new System.Drawing.Size(752, 270);
            this.paintArea.TabIndex = 4;
            this.paintArea.DoubleClick += new System.EventHandler(this.paintArea_DoubleClick);
            this.paintArea.MouseMove += new System.Windows.Forms.MouseEventHandler(this.paintarea_MouseMove);
            this.paintArea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.paintarea_MouseDown);
            this.paintArea.MouseUp += new System.Windows.Forms.MouseEventHandler(this.paintarea_MouseUp);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 323);
            this.Controls.Add(this.m_mainMenu);
            this.Controls.Add(this.paintArea);
            this.MainMenuStrip = this.m_mainMenu;
            this.Name = "MainForm";
            this.Text = "HieroMate";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.paintAreaContex.ResumeLayout(false);
            this.m_mainMenu.ResumeLayout(false);
            this.m_mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip paintAreaContex;
        private System.Windows.Forms.ToolStripMenuItem newLocationToolStripMenuItem;
        private PaintArea paintArea;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        private System.Windows.Forms.MenuStrip m_mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_newMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_saveAsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_exitMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem m_revertMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_undoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem automatonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_redoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_editLocationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewCLPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem requirementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsEMFToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.SaveFileDialog m_exportDialog;
        private System.Windows.Forms.OpenFileDialog m_importDialog;
        private System.Windows.Forms.OpenFileDialog openSpecificFileDialog;
        private System.Windows.Forms.ToolStripMenuItem backendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_hierarchicalButton;
        private System.Windows.Forms.ToolStripMenuItem m_flatButton;
        private System.Windows.Forms.ToolStripMenuItem pathToHyTechToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pathToSWIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    }
}
