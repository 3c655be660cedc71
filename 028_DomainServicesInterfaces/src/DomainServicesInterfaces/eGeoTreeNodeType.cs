/*
 * Node kinds returned by IxGeoItemModel.NoteType; eInvalid is set apart from the others at 999.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region enum eGeoTreeNodeType

    public enum eGeoTreeNodeType
    {
        eRoot = 0,
        eView = 1,
        eItem = 2,
        eInvalid = 999
    };

    #endregion
}
