using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The kind of artifact an automation (SPA) package is exported for.
    /// </summary>
    [DataContract]
    public enum AutomationPackageExportType
    {
        [EnumMember]
        Process = 0
    }
}
