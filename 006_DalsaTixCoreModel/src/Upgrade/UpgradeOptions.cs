/*
 * Carries the choices for an upgrade run: the installed version and directory, whether to import a
 * workspace package, and flags for associated files and multitenant deployment.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Upgrade
{
    [DataContract]
    public class UpgradeOptions
    {
        [DataMember]
        public bool AssociatedFile { get; set; }
        [DataMember]
        public string InstalledVersion { get; set; }
        [DataMember]
        public string InstallDirectory { get; set; }
        [DataMember]
        public bool ImportWorkspacePackage { get; set; }
        [DataMember]
        public bool IsMultitenantDeployment { get; set; }
    }
}
