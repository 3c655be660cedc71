using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Presentation.SharedViews;
using Microsoft.Practices.CompositeUI.Utility;

using Siemens.Energy.Siguard.UI.SharedViews;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
}
