/*
 * Holds per-item identifiers for a measurement entry: measurement, function, nose curve and unit
 * ids, a flag for whether it came from favorites, and a row offset. Both constructors start the
 * function and nose curve ids at 0 and the favorites flag at false. They differ only in whether
 * the measurement and unit ids are 0 or taken from the caller.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    public class ListViewItemTagData
    {
        private long _measId;
        private int _funcId;
        private long _ncId;
        private int _unitId;
        private bool _loadedFromFavorites;
        /// <summary>
        /// No constructor assigns this, so it keeps the int default of 0 until RowOffset is set.
        /// </summary>
        private int _rowOffset;

        public long MeasurementId
        {
            get
            {
                return (this._measId);
            }
            set
            {
                _measId = value;
            }
        }

        public int FunctionId
        {
            get
            {
                return (this._funcId);
            }
            set
            {
                _funcId = value;
            }
        }

        public long NoseCurveId
        {
            get
            {
                return (this._ncId);
            }
            set
            {
                _ncId = value;
            }
        }

        public int UnitId
        {
            get
            {
                return (this._unitId);
            }
            set
            {
                _unitId = value;
            }
        }

        public bool LoadedFromFavorites
        {
            get
            {
                return (this._loadedFromFavorites);
            }
            set
            {
                _loadedFromFavorites = value;
            }
        }

        public int RowOffset
        {
            get
            {
                return (this._rowOffset);
            }
            set
            {
                _rowOffset = value;
            }
        }

        public ListViewItemTagData()
        {
            _measId = 0;
            _funcId = 0;
            _ncId = 0;
            _unitId = 0;
            _loadedFromFavorites = false;
        }

        public ListViewItemTagData(long measId, int unitId)
        {
            _measId = measId;
            _funcId = 0;
            _ncId = 0;
            _unitId = unitId;
            _loadedFromFavorites = false;
        }
    }
}
