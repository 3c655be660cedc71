/*
 * Node kinds for the geo item tree; eRoot, eView and eItem take 0 to 2, and eInvalid is set to
 * 999.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public enum eGeoTreeNodeType
    {
        eRoot,
        eView,
        eItem,
        eInvalid = 999
    }
}
