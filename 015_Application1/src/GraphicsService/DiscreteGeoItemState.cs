/*
 * Display states of a discrete geo item: no channels, no signal, normal, three limit levels,
 * selected, edited and deleted.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
    public enum DiscreteGeoItemState { eNoChannels, eNoSignal, eNormal, eLimit1, eLimit2, eLimit3, eSelected, eEdited, eDeleted };
}
