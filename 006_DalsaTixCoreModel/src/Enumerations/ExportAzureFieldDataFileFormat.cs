/*
 * Layouts for exported field data, with explicit values Merged 0, Separate 1, Json 2 and Xml 3.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
     [DataContract]
    public enum ExportAzureFieldDataFileFormat 
    {
        [EnumMember]
        Merged  = 0,
        [EnumMember]
        Separate = 1,
        [EnumMember]
        Json = 2,
        [EnumMember]
        Xml = 3
    }
}
