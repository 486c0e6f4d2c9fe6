/*
 * Install mode: DevelopmentMode is 0 and the default, DeploymentMode is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum InstallType
    {
        [EnumMember]
        DevelopmentMode,
        [EnumMember]
        DeploymentMode
    }
}
