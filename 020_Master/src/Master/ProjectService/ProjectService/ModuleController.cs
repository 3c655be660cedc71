/*
 * Module controller whose Run override and private setup methods for services, menus, tool strip
 * and views are all empty, so its own code adds nothing when the module runs.
 */
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.Utility;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;


namespace Siemens.Energy.Siguard.Engineer.ProjectService
{
    public class ModuleController : WorkItemController
    {

        public override void Run()
        {

        }

        private void AddServices()
        {
        }

        private void ExtendMenu()
        {
            
        }

        private void ExtendToolStrip()
        {

        }

        private void AddViews()
        {
            
        }
    }
}
