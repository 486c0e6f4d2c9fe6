using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// GIT user settings
    /// </summary>
    [DataContract]
    public class GITUserSettings
    {

        /// <summary>
        /// Starts the working folder as empty rather than null.
        /// </summary>
        public GITUserSettings()
        {
            this.GitWorkingFolder = string.Empty;
        }

        /// <summary>
        /// Working folder to be used by GIT
        /// </summary>
        [DataMember]
        public string GitWorkingFolder { get; set; }
    }
}
