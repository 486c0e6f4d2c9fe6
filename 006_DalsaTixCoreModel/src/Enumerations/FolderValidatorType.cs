/*
 * Folder validator kinds CheckForDocuments 0 and BusinessRule 1, where Standard is another name
 * for CheckForDocuments.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FolderValidatorType
    {
        [EnumMember]
        CheckForDocuments = 0, 
        [EnumMember]
        BusinessRule = 1,
        [EnumMember]
        Standard = CheckForDocuments,
    }
}
