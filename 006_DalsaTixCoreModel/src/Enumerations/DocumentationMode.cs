/*
 * Two data-contract values pick the documentation audience, Analyst as 0 and Developer as 1.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum DocumentationMode
    {
        [EnumMember]
        Analyst = 0,
        [EnumMember]
        Developer = 1
    }
}
