namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Class holds internal SIGUARD@WORK Detail functionality
    /// </summary>
    public class ParamData
    {
        /// <summary>
        /// Plain holder with no checks. A new instance has MeasID 0, factor 0.0, a null name, and
        /// the ParamType member whose value is 0.
        /// </summary>
        private ParamTypeEnum _paramType;
        private long _paramMeasID;
        private double _paramFactor;
        private string _paramName;

        /// <summary>
        /// Returns actual ParamType of Parameter.
        /// </summary>
        public ParamTypeEnum ParamType
        {
            get
            {
                return _paramType;
            }
            set
            {
                _paramType = value;
            }
        }
        /// <summary>
        /// Returns actual MeasID for Parameter.
        /// </summary>
        public long ParamMeasID
        {
            get
            {
                return _paramMeasID;
            }
            set
            {
                _paramMeasID = value ;
            }
        }
        /// <summary>
        /// Returns actual Factor for Parameter.
        /// </summary>
        public double ParamFactor
        {
            get
            {
                return _paramFactor;
            }
            set
            {
                _paramFactor = value ;
            }
        }
        /// <summary>
        /// Returns actual ParamName for Parameter.
        /// </summary>
        public string ParamName
        {
            get
            {
                return _paramName;
            }
            set
            {
                _paramName = value ;
            }
        }

    }
}
