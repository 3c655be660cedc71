namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Shell
{
    partial class ShellForm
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
            this._mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this._fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this._editMenu = new System.Windows.Forms.ToolStripMenuItem();
            this._newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._closeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._activateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._undoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._redoMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mainToolBar = new System.Windows.Forms.ToolStrip();
            this._mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this._mainTabWorkspace = new Microsoft.Practices.CompositeUI.WinForms.TabWorkspace();
            this._validationWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this._mainMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainMenuStrip
            // 
            this._mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._fileMenu,
            this._editMenu});
            this._mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this._mainMenuStrip.Name = "_mainMenuStrip";
            this._mainMenuStrip.Size = new System.Drawing.Size(1024, 24);
            this._mainMenuStrip.TabIndex = 0;
            // 
            // _fileMenu
            // 
            this._fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._newMenuItem,
            this._openMenuItem,
            this._saveMenuItem,
            this._closeMenuItem,
            this._activateMenuItem,
            this._printMenuItem});
            this._fileMenu.Name = "_fileMenu";
            this._fileMenu.Text = "&File";
            this._fileMenu.DropDownOpening += new System.EventHandler(this.OnMenuOpening);
            // 
            // _editMenu
            // 
            this._editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._undoMenuItem,
            this._redoMenuItem});
            this._editMenu.Name = "_editMenu";
            this._editMenu.Text = "&Edit";
            this._editMenu.DropDownOpening += new System.EventHandler(this.OnMenuOpening);
            // 
            // _newMenuItem
            // 
            this._newMenuItem.Name = "_newMenuItem";
            this._newMenuItem.Tag = "Project_New";
            this._newMenuItem.Text = "&New...";
            // 
            // _openMenuItem
            // 
            this._openMenuItem.Name = "_openMenuItem";
            this._openMenuItem.Tag = "Project_Open";
            this._openMenuItem.Text = "&Open...";
            // 
            // _saveMenuItem
            // 
            this._saveMenuItem.Name = "_saveMenuItem";
            this._saveMenuItem.Tag = "Project_Save";
            this._saveMenuItem.Text = "&Save";
            // 
            // _closeMenuItem
            // 
            this._closeMenuItem.Name = "_closeMenuItem";
            this._closeMenuItem.Tag = "Project_Close";
            this._closeMenuItem.Text = "&Close";
            // 
            // _activateMenuItem
            // 
            this._activateMenuItem.Name = "_activateMenuItem";
            this._activateMenuItem.Tag = "Project_Activate";
            this._activateMenuItem.Text = "&Activate";
            // 
            // _printMenuItem
            // 
            this._printMenuItem.Name = "_printMenuItem";
            this._printMenuItem.Tag = "Project_Print";
            this._printMenuItem.Text = "&Print...";
            // 
            // _undoMenuItem
            // 
            this._undoMenuItem.Name = "_undoMenuItem";
            this._undoMenuItem.Tag = "Undo";
            this._undoMenuItem.Text = "&Undo";
            // 
            // _redoMenuItem
            // 
            this._redoMenuItem.Name = "_redoMenuItem";
            this._redoMenuItem.Tag = "Redo";
            this._redoMenuItem.Text = "&Redo";
            // 
            // _mainToolBar
            // 
            this._mainToolBar.Location = new System.Drawing.Point(0, 24);
            this._mainToolBar.Name = "_mainToolBar";
            this._mainToolBar.Size = new System.Drawing.Size(1024, 25);
            this._mainToolBar.TabIndex = 1;
            // 
            // _mainStatusStrip
            // 
            this._mainStatusStrip.Location = new System.Drawing.Point(0, 746);
            this._mainStatusStrip.Name = "_mainStatusStrip";
            this._mainStatusStrip.Size = new System.Drawing.Size(1024, 22);
            this._mainStatusStrip.TabIndex = 4;
            // 
            // _mainTabWorkspace
            // 
            this._mainTabWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTabWorkspace.Location = new System.Drawing.Point(0, 49);
            this._mainTabWorkspace.Name = "MainTabWorkspace";
            this._mainTabWorkspace.Size = new System.Drawing.Size(1024, 547);
            this._mainTabWorkspace.TabIndex = 2;
            // 
            // _validationWorkspace
            // 
            this._validationWorkspace.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._validationWorkspace.Location = new System.Drawing.Point(0, 596);
            this._validationWorkspace.Name = "ValidationWorkspace";
            this._validationWorkspace.Size = new System.Drawing.Size(1024, 150);
            this._validationWorkspace.TabIndex = 3;
            // 
            // ShellForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this._mainTabWorkspace);
            this.Controls.Add(this._validationWorkspace);
            this.Controls.Add(this._mainToolBar);
            this.Controls.Add(this._mainMenuStrip);
            this.Controls.Add(this._mainStatusStrip);
            this.MainMenuStrip = this._mainMenuStrip;
            this.Name = "ShellForm";
            this.Text = "SIGUARD PDP Engineer";
            this._mainMenuStrip.ResumeLayout(false);
            this._mainMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip _mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _fileMenu;
        private System.Windows.Forms.ToolStripMenuItem _editMenu;
        private System.Windows.Forms.ToolStripMenuItem _newMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _openMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _saveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _closeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _activateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _printMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _undoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _redoMenuItem;
        private System.Windows.Forms.ToolStrip _mainToolBar;
        private System.Windows.Forms.StatusStrip _mainStatusStrip;
        private Microsoft.Practices.CompositeUI.WinForms.TabWorkspace _mainTabWorkspace;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace _validationWorkspace;
    }
}
