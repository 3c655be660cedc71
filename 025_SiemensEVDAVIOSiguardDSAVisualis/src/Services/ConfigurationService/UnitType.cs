/*
 * Describes a unit type for IUnitType with an id, a name and a unit string, each a plain
 * read/write property over a protected internal field.
 */
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class UnitType : IUnitType
    {
        protected internal int _id;
        protected internal string _name;
        protected internal string _unit;

        #region IUnitType Members

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Unit is stored apart from Name, and neither setter checks for null or empty text, so
        /// either may be blank.
        /// </summary>
        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }

        #endregion
    }
}
