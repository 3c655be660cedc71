using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxChartViewCallback

    //##ModelId=433BB994035A
    /// <summary>
    /// Callback für die Chart.
    /// </summary>
    public interface IxChartViewCallback
    {
        #region Properties

        //##ModelId=47720F60005D
        
        /// <summary>
        /// Chartname
        /// </summary>
        string ChartViewName
        {
            get;
        }

        
        //##ModelId=433BC400030E
        /// <summary>
        /// Liste mit MeasIds für die Chart 
        /// </summary>
        MeasList ChartViewFavorites
        {
            // Getter only, so the chart side pulls this measurement list. The interface offers no
            // way to push a new one.
            get;
        }
        #endregion
    }

    #endregion
}
