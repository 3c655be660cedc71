/*
 * Read-only unit descriptor with an integer Id, a Name and a Unit string. IFunction.UnitType
 * returns one.
 */
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interfaces IUnitType
    public interface IUnitType
    {
        #region Properties

        Int32 Id { get; }
        String Name { get; }
        String Unit { get; }

        #endregion
    }

    #endregion
}
