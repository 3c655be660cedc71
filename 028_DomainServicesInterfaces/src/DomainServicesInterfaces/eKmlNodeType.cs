/*
 * Four node kinds, Folder to NotUsed, numbered 0 to 3 in declaration order.
 */
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region enum eKmlNodeType

    public enum eKmlNodeType
    {
        Folder = 0,
        Object = 1,
        Property = 2,
        NotUsed = 3
    };

    #endregion
}
