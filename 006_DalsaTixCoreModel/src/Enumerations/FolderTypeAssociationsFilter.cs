/*
 * Association filters All 0, Formatters 1, Rules 2 and Forms 3. AssociatedFormattersRules equals
 * All (0); Formatters | Rules would give 3, which is Forms.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum FolderTypeAssociationsFilter 
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Formatters = 1, 
        [EnumMember]
        Rules = 2, 
        [EnumMember]
        Forms = 3,
        [EnumMember]
        AssociatedFormatters = Formatters,
        [EnumMember]
        AssociatedFormattersRules = All,
        [EnumMember]
        AssociatedRules = Rules,
    }
}
