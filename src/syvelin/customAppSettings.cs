/*
 * Holds one application profile as plain get/set string properties with no logic. The profile
 * covers a name, server address, port, credentials and a set of display and behaviour options.
 */
using syvelin;

namespace syvelin
{
    #region cCustomAppSettings
    class customAppSettings
    {
        #region Fields

        private string _name = string.Empty;
        private string _ip = string.Empty;
        /// <summary>
        /// The port is kept as text; nothing here parses or range-checks it.
        /// </summary>
        private string _port = string.Empty;
        private string _user = string.Empty;
        /// <summary>
        /// The password is held as given, in a plain string.
        /// </summary>
        private string _password = string.Empty;
        /// <summary>
        /// Every option from here down is stored as raw text defaulting to empty, including those
        /// that read like on/off switches. This class does no conversion, so code that reads these
        /// options has to parse the strings itself.
        /// </summary>
        private string _forcescreenalwayson = string.Empty;
        private string _logoutwheninbackground = string.Empty;
        private string _useeffect = string.Empty;
        private string _powerconsumption = string.Empty;
        private string _displaysize = string.Empty;
        private string _arabic = string.Empty;
        private string _useAutoResolveIP = string.Empty;
        #endregion

        #region PUBLIC
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        public string port
        {
            get { return _port; }
            set { _port = value; }
        }
        public string user
        {
            get { return _user; }
            set { _user = value; }
        }
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        /// <summary>
        /// The property names use mixed case while the backing fields are all lowercase; each
        /// property reads and writes only its own field.
        /// </summary>
        public string forceScreenAlwayson
        {
            get { return _forcescreenalwayson; }
            set { _forcescreenalwayson = value; }
        }
        public string logoutWhenInBackground
        {
            get { return _logoutwheninbackground; }
            set { _logoutwheninbackground = value; }
        }
        public string useEffect
        {
            get { return _useeffect; }
            set { _useeffect = value; }
        }
        public string powerConsumption
        {
            get { return _powerconsumption; }
            set { _powerconsumption = value; }
        }
        public string displaySize
        {
            get { return _displaysize; }
            set { _displaysize = value; }
        }
        public string arabic
        {
            get { return _arabic; }
            set { _arabic = value; }
        }
        public string useAutoResolveIP
        {
            get { return _useAutoResolveIP; }
            set { _useAutoResolveIP = value; }
        }
        #endregion
    }
    #endregion
}
