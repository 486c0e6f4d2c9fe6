/*
 * Expression languages. XPath, at 0, is the only member and the default.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExpressionType
    {
        [EnumMember]
        XPath = 0
    }
}
