/*
 * Holds the data for one formula-based signal as plain settable properties: menu ids for editing
 * and saving, the function, the measurement name, the unit, the formula measurement id, parameter
 * and unit lists, and the SignalTable it is linked to. No property checks or transforms its value,
 * and no constructor is declared. A new instance therefore has zero ids and null for every string,
 * list and the Signal reference until a caller assigns them.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    using System.Collections.Generic;
    using SSIManagedLibrary;
    
    public class FormulaSignalTable
    {
        private short _menuEditId;
        private short _subMenuEditId;
        private short _menuSaveId;
        private short _subMenuSaveId;
        private int _funcId;
        private string _measName;
        private int _unitId;
        private string _unitName;
        private long _formMeasId;
        /// <summary>
        /// Neither list is created here, so callers must assign one before adding to it; the getter
        /// hands out the same instance, so changes made through it are seen by every holder of this
        /// object.
        /// </summary>
        private List<ParamData> _paramList;
        private List<int> _unitList;
        private SignalTable _signal;

        public short MenuEditId
        {
            get { return (this._menuEditId); }
            set { _menuEditId = value; }
        }

        public short SubMenuEditId
        {
            get { return (this._subMenuEditId); }
            set { _subMenuEditId = value; }
        }

        public short MenuSaveId
        {
            get { return (this._menuSaveId); }
            set { _menuSaveId = value; }
        }

        public short SubMenuSaveId
        {
            get { return (this._subMenuSaveId); }
            set { _subMenuSaveId = value; }
        }

        public int FuncId
        {
            get { return (this._funcId); }
            set { _funcId = value; }
        }

        public string MeasurementName
        {
            get { return (this._measName); }
            set { _measName = value; }
        }

        public int UnitId
        {
            get { return (this._unitId); }
            set { _unitId = value; }
        }

        public string UnitName
        {
            get { return (this._unitName); }
            set { _unitName = value; }
        }

        public long FormulaMeasurementId
        {
            get { return (this._formMeasId); }
            set { _formMeasId = value; }
        }

        public List<ParamData> ParameterList
        {
            get { return (this._paramList); }
            set { _paramList = value; }
        }

        public List<int> UnitList
        {
            get { return (this._unitList); }
            set { _unitList = value; }
        }

        public SignalTable Signal
        {
            get { return (this._signal); }
            set { _signal = value; }
        }
    }
}
