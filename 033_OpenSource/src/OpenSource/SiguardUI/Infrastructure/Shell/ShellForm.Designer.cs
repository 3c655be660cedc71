namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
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
            this._mainToolBar = new System.Windows.Forms.ToolStrip();
            this._mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this._topWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            this._dockWorkspace = new Siemens.Energy.Siguard.UI.Infrastructure.Library.CABExtension.SiguardDockPanelWorkspace();
            this._axWbocx = new AxWBOCXLib.AxWbocx();
            this.SuspendLayout();
            // 
            // _mainMenuStrip
            // 
            this._mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this._mainMenuStrip.Name = "_mainMenuStrip";
            this._mainMenuStrip.Size = new System.Drawing.Size(1024, 24);
            this._mainMenuStrip.TabIndex = 0;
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
            this._mainStatusStrip.AutoSize = false;
            this._mainStatusStrip.Location = new System.Drawing.Point(0, 746);
            this._mainStatusStrip.Name = "_mainStatusStrip";
            this._mainStatusStrip.Size = new System.Drawing.Size(1024, 22);
            this._mainStatusStrip.TabIndex = 4;
            // 
            // _topWorkspace
            // 
            this._topWorkspace.Dock = System.Windows.Forms.DockStyle.Top;
            this._topWorkspace.Location = new System.Drawing.Point(0, 49);
            this._topWorkspace.Name = "TopWorkspace";
            this._topWorkspace.Size = new System.Drawing.Size(1024, 160);
            this._topWorkspace.TabIndex = 2;
            // 
            // _dockWorkspace
            // 
            this._dockWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dockWorkspace.Location = new System.Drawing.Point(0, 209);
            this._dockWorkspace.Name = "DockWorkspace";
            this._dockWorkspace.Size = new System.Drawing.Size(1024, 537);
            this._dockWorkspace.TabIndex = 3;
            // 
            // _axWbocx
            // 
            this._axWbocx.Name = "_axWbocx";
            this._axWbocx.Visible = false;
            // 
            // ShellForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this._dockWorkspace);
            this.Controls.Add(this._topWorkspace);
            this.Controls.Add(this._mainToolBar);
            this.Controls.Add(this._mainMenuStrip);
            this.Controls.Add(this._mainStatusStrip);
            this.Controls.Add(this._axWbocx);
            this.Icon = Siemens.Energy.Siguard.UI.Infrastructure.Shell.Properties.Resources.AppIcon;
            this.MainMenuStrip = this._mainMenuStrip;
            this.Name = "ShellForm";
            this.Text = "SIGUARD PDP UI";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip _mainMenuStrip;
        private System.Windows.Forms.ToolStrip _mainToolBar;
        private System.Windows.Forms.StatusStrip _mainStatusStrip;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace _topWorkspace;
        private Siemens.Energy.Siguard.UI.Infrastructure.Library.CABExtension.SiguardDockPanelWorkspace _dockWorkspace;
        private AxWBOCXLib.AxWbocx _axWbocx;
    }
}
