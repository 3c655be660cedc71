namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Class holds internal commandhandle SIGUARD@WORK Detail functionality
    /// </summary>
    public class CommandInfo
    {
        /// <summary>
        /// Public fields with no logic. All start at zero or null.
        /// </summary>
        public long handle;
        public string name;
        public IxSsiCommandClient client;
        public long Started;
        public long Returned;
        public long ErrorCode;
    }
}
