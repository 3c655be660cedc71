using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule {

    /// <summary>
    /// The event carries no sender or arguments; a handler has to read ChartViewWidth from the view
    /// itself.
    /// </summary>
    public delegate void SizeChangedEventHandler();

    /// <summary>
    /// Interface of the chart view as seen from the Presenter.
    /// </summary>
    public interface IChartView {
        /// <summary>
        /// Raised when the view size is changed.
        /// </summary>
        event SizeChangedEventHandler OnSizeChangedEvent;

        int ChartViewWidth { get; }
        string ChartViewName { get; }

        MeasList FavoriteSettings { get; set; }
    }

}
