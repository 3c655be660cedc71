/*
 * Defines the calls the presenter makes on the property list view. Four methods each refill one
 * list from a string grid that the presenter builds, and the view also supplies its workspace name
 * and holds the favorite settings the presenter assigns.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule {

	/// <summary>
	/// Interface of the view as seen from the Presenter.
	/// </summary>
    public interface IPropertyListView {

        void UpdateAllMeasurementList(string[,] arr);
        void UpdateSelectedMeasurementList(string[,] arr);
        void UpdateFormulaList(string[,] arr);
        void UpdateNoseCurveList(string[,] arr);

        String WorkspaceName { get; }
        List<LView> FavoriteSettings { get; set; }

        void RegisterView();
        void SetRefPhasorColumn(long id);
    }

}
