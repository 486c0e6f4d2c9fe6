using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The perceptive document location.
    /// </summary>
    [DataContract]
    public enum PerceptiveDocumentLocation
    {
        /// <summary>
        /// The drawer.
        /// </summary>
        [EnumMember]
        Drawer,

        /// <summary>
        /// The folder.
        /// </summary>
        [EnumMember]
        Folder,    
        [EnumMember]
        NamedDrawer
    } 
}
