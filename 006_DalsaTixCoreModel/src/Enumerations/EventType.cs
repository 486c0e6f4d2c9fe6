/*
 * Form event kinds with explicit values 0 to 16 and DocumentViewer at 19, which leaves 17 and 18
 * unused. DotNetMethod through ElseCondition carry a DescriptionAttribute with a display text.
 * None and DocumentViewer carry none, so a lookup of that attribute finds nothing for them.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EventType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        [Description(".Net Method")]
        DotNetMethod = 1, 
        /// <summary>
        /// These numbers differ from FormActionType's: for example, DBQuery is 2 here and 0 there,
        /// so a cast between the two enums does not keep the meaning.
        /// </summary>
        [EnumMember]
        [Description("DB Query")]
        DBQuery = 2,
        [EnumMember]
        [Description("Redirect")]
        Redirect = 3, 
        [EnumMember]
        [Description("Clear")]
        Clear = 4,
        [EnumMember]
        [Description("Close")]
        Close = 5,
        [EnumMember]
        [Description("Display Rule")]
        DisplayRule = 6, 
        [EnumMember]
        [Description("Same Page")]
        SamePage = 7,
        [EnumMember]
        [Description("Web Service")]
        WebService = 8,
        [EnumMember]
        [Description("Begin Transaction")]
        BeginTransaction = 9,
        [EnumMember]
        [Description("End Transaction")]
        EndTransaction = 10,
        [EnumMember]
        [Description("Clear Selection")]
        ClearSelection = 11,
        [EnumMember]
        [Description("Calculation Rule")]
        CalculationRule = 12,
        [EnumMember]
        [Description("Begin Condition")]
        BeginCondition = 13,
        [EnumMember]
        [Description("End Condition")]
        EndCondition = 14,
        [EnumMember]
        [Description("Business Rule")]
        BusinessRule = 15,
        [EnumMember]
        [Description("Else Condition")]
        ElseCondition = 16,
        [EnumMember]
        DocumentViewer = 19
    }
}
