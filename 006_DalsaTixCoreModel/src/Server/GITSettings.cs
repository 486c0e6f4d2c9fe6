using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Configuration settings for access to a GIT repository
    /// <see cref="SourceControlSettings"/>
    /// </summary>
    [DataContract]
    public class GITSettings
    {
        /// <summary>
        /// Creates both nested settings objects, so a new instance never returns null for them
        /// until a caller assigns null.
        /// </summary>
        public GITSettings()
        {
            UserSettings = new GITUserSettings();
            TokenSettings = new GITTokenSettings();
        }


        /// <summary>
        /// This member and the ones below carry no DataMember, so under this DataContract they are
        /// not sent over WCF.
        /// </summary>
        public GITTokenSettings TokenSettings { get; set; }

        public GITUserSettings UserSettings { get; set; }

        /// <summary>
        /// URL to GIT repository
        /// </summary>
        public string RepositoryURL { get; set; }

        /// <summary>
        /// Email to be used by the GIT integration - where applicable . availability depends on the GIT platform.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Branch Name
        /// </summary>
        public string Branch { get; set; }

        /// <summary>
        /// Unique Branch ID
        /// </summary>
        public string BranchID { get; set; }

        /// <summary>
        /// No DataMember, so WCF serialization leaves this value out.
        /// </summary>
        public string ResourceName { get; set; }
    }
}
