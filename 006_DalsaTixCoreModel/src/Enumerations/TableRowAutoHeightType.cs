/*
 * Row auto-height settings numbered 0 to 2 by position. Each Description holds a word that differs
 * from the member name: None is 'inherit', Multiline 'enable' and Singleline 'disable'.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TableRowAutoHeightType
    {
        //Multiline,Singleline,None
        [EnumMember]
        [System.ComponentModel.Description("inherit")]
        None,
        [EnumMember]
        [System.ComponentModel.Description("enable")]
        Multiline,
        [EnumMember]
        [System.ComponentModel.Description("disable")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Singleline", Justification = "ok")]
        Singleline
    }
}
