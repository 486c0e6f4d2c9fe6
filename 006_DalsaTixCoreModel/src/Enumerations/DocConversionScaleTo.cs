using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes PageSize
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocConversionScaleTo
    {
        ///<summary>PageSize NoScaling</summary>
        [Description("No Scaling")]
        [System.Runtime.Serialization.EnumMember]
        NoScaling = 0,

        ///<summary>PageSize Ledger (11.0" x 17.0")</summary>
        [Description("Ledger (11.0\" x 17.0\")")]
        [System.Runtime.Serialization.EnumMember]
        Inches11X17 = 14,

        ///<summary>PageSize Legal (8.5" x 14")</summary>
        [Description("Legal (8.5\" x 14\")")]
        [System.Runtime.Serialization.EnumMember]
        Inches85X14 = 2,

        ///<summary>PageSize Letter (8.5" x 11")</summary>
        [Description("Letter (8.5\" x 11\")")]
        [System.Runtime.Serialization.EnumMember]
        Inches85X11 = 1,

        ///<summary>PageSize Executive (10.5" x 7.25")</summary>
        [Description("Executive (10.5\" x 7.25\")")]
        [System.Runtime.Serialization.EnumMember]
        Inches105X725 = 24,

        ///<summary>PageSize HalfLetter (5.5" x 8.5")</summary>
        [Description("Half Letter (5.5\" x 8.5\")")]
        [System.Runtime.Serialization.EnumMember]
        HalfLetter = 23,

        ///<summary>PageSize MM297X420 (297mm x 420mm)</summary>
        [Description("A3 (297mm x 420mm)")]
        [System.Runtime.Serialization.EnumMember]
        MM297X420 = 3,

        ///<summary>PageSize MM210X297 (210mm x 297mm)</summary>
        [Description("A4 (210mm x 297mm)")]
        [System.Runtime.Serialization.EnumMember]
        MM210X297 = 4,

        ///<summary>PageSize MM148X210 (148mm x 210mm)</summary>
        [Description("A5 (148mm x 210mm)")]
        [System.Runtime.Serialization.EnumMember]
        MM148X210 = 5,

        ///<summary>PageSize IsoA6(105mm x 148mm)</summary>
        [Description("A6(105mm x 148mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoA6 = 9,

        ///<summary>PageSize IsoB3 (353mm x 500mm)</summary>
        [Description("B3 (353mm x 500mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoB3 = 10,

        /// <summary>PageSizeIsoB4(250mm x 353mm)</summary>
        [Description("B4 (250mm x 353mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoB4 = 11,

        /// <summary>PageSize B5 (176mm x 250mm)</summary>
        [Description("B5 (176mm x 250mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoB5 = 12,

        /// <summary>PageSize B6(125mm x 176mm)</summary>
        [Description("B6 (125mm x 176mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoB6 = 13,

        ///<summary>PageSize JIS B3 (364mm x 515mm)</summary>
        [Description("JIS B3 (364mm x 515mm)")]
        [System.Runtime.Serialization.EnumMember]
        Jisb3 = 15,

        ///<summary>PageSize JIS B4 (257mm x 364mm)</summary>
        [Description("JIS B4 (257mm x 364mm)")]
        [System.Runtime.Serialization.EnumMember]
        Jisb4 = 16,

        ///<summary>PageSize JIS B5 (182mm x 257mm)</summary>
        [Description("JIS B5 (182mm x 257mm)")]
        [System.Runtime.Serialization.EnumMember]
        Jisb5 = 17,

        ///<summary>PageSize JIS B6 (128mm x 182mm) </summary>
        [Description("JIS B6 (128mm x 182mm)")]
        [System.Runtime.Serialization.EnumMember]
        Jisb6 = 18,

        ///<summary>PageSize IsoC3 (324mm x 458mm)</summary>
        [Description("C3 (324mm x 458mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoC3 = 19,

        ///<summary>PageSize IsoC4 (229mm x 324mm)</summary>
        [Description("C4 (229mm x 324mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoC4 = 20,

        ///<summary>PageSize IsoC5 (162mm x 229mm)</summary>
        [Description("C5 (162mm x 229mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoC5 = 21,

        ///<summary>PageSize IsoC6 (114mm x 162mm) </summary>
        [Description("C6 (114mm x 162mm)")]
        [System.Runtime.Serialization.EnumMember]
        IsoC6 = 22,

        ///<summary>PageSize BestMatch</summary>
        [Description("Match best")]
        [System.Runtime.Serialization.EnumMember]
        BestMatch = 6,

        ///<summary>PageSize BestEuroMatch</summary>
        [Description("Match best Euro")]
        [System.Runtime.Serialization.EnumMember]
        BestEuroMatch = 7,

        ///<summary>PageSize BestUsMatch</summary>
        [Description("Match best US")]
        [System.Runtime.Serialization.EnumMember]
        BestUsMatch = 8,
    }
}
