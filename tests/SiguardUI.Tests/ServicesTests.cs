using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;

namespace SiguardUI.Tests
{
    /// <summary>The UI's domain services (004 module, 023-030) as the UI start joins them, on the PDP simulator.</summary>
    public class ServicesTests
    {
        [Fact]
        public void StartRegistersTheServicesOnTheSimulatedPdp()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    WorkItem root = ui.App.RootWorkItem;
                    Assert.IsType<TimeService>(root.Services.Get<ITimeService>());
                    Assert.IsType<ConfigurationService>(root.Services.Get<IConfigurationService>());
                    Assert.IsType<PSSService>(root.Services.Get<IPSSService>());
                    Assert.IsType<GeoService>(root.Services.Get<IGEService>());
                    Assert.IsType<ChartService>(root.Services.Get<IChartService>());
                    Assert.IsType<AlarmEventService>(root.Services.Get<IAlarmEventService>());
                    Assert.IsType<LimitService>(root.Services.Get<ILimitService>());
                    IDPService dp = root.Services.Get<IDPService>();
                    Assert.Equal(new[] { "CtsChartProvider", "PSSProvider", "GeoChannelProvider" }, dp.ChannelDataProvider);
                    Assert.Equal(9, dp.AllChannelIds.Count());
                });
            }
        }
    }
}
