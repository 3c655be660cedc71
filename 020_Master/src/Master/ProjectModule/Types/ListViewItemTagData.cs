namespace Siemens.Energy.Siguard.Engineer.ProjectModule.Types
{
    /// <summary>
    /// The tag of an item of the measurement list: the measurement the modules get when it is dropped.
    /// </summary>
    public class ListViewItemTagData
    {
        private long _measId;
        private int _unitId;

        public long MeasurementId
        {
            get { return _measId; }
            set { _measId = value; }
        }

        public int UnitId
        {
            get { return _unitId; }
            set { _unitId = value; }
        }
    }
}
