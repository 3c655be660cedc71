/*
 * Hosts the graphics tab as a user control of nested split panels. Their placeholders show the
 * element tree, element types, properties, geo editor and measurement smart parts by name. Object
 * builder injects a new presenter through the Presenter setter, which links it back to the view.
 * OnLoad then tells the presenter the view is ready, and F1 key releases go to the presenter's
 * help. The view reports "Graphics" as its title and disposes the presenter along with itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Domain.Services;
using Siemens.Energy.Siguard.Engineer.GraphicsModule.Constants;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule
{
    [SmartPart]
    public partial class GraphicsView : UserControl,
        IGraphicsView, ISmartPartInfoProvider
    {
        GraphicsViewPresenter _presenter;

        public GraphicsView()
        {
            InitializeComponent();

            this.KeyUp += new KeyEventHandler(onKeyPressed);

            this.SmartPartGraphicProps.SmartPartName = WorkspaceNames.smartPart_ElementProps;
            this.SmartPartGraphicElement.SmartPartName = WorkspaceNames.smartPart_Elements;
            this.SmartPartGraphicElementType.SmartPartName = WorkspaceNames.smartPart_ElementTyes;
            this.SmartPartGraphicGeo.SmartPartName = WorkspaceNames.smartPart_GeoGraphic;

            // This name is not in WorkspaceNames; it must match the name Module gives the root
            // work item's measurement smart part.
            this.smartPartPlaceholder4.SmartPartName = "SmartPart_AvailiableMeasurementsForGraph";
        }

        [CreateNew]
        public GraphicsViewPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Needs the presenter to have been injected before load; the presenter enables the
            // view here.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void onKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                _presenter.HelpRequested();
            }
        }

        public Boolean ViewEnable
        {
            set { this.Enabled = value; }
        }

        #region ISmartPartInfoProvider                                           

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Creates whatever info type the workspace asks for and sets only its title.
            ISmartPartInfo spi = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);

            spi.Title = "Graphics";
            return spi;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
