/*
 * Declares two enumerations: the kinds of geo drag action, and the display states a discrete geo
 * item can show.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Constants
{
    public enum eGeoDragAction
    {
        Copy,
        Create,
        Move,
        GeoProperties
    }
    public enum DiscreteGeoItemState
    {
        eNoChannels,
        eNoSignal,
        eNormal,
        eLimit1,
        eLimit2,
        eLimit3,
        eSelected,
        eEdited,
        eDeleted
    }
 }
