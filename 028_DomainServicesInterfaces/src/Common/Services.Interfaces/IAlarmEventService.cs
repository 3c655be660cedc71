/*
 * Contract for an alarm and event service. Clients register an IxEventPresentationCallback per
 * eEventSubscriptionType, report the range and row count they show and whether they are busy, and
 * read the current locator and online state.
 */
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
	public interface IAlarmEventService
	{
		void AddClient(IxEventPresentationCallback callback, eEventSubscriptionType eventSubType);
		void RemoveClient(IxEventPresentationCallback callback, eEventSubscriptionType eventSubType);
		void SetShownRange(IxEventPresentationCallback callback, long top, long bottom, long rows);
		void SetClientBusy(IxEventPresentationCallback callback, bool busy);
		LocatorInformation Locator { get; }
		bool Online { get; }
		void Notification(eEventSubscriptionType eventSubType);
		void NotificationStopped();
	}
}
