namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents a layout used for forms layout.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormLayoutTemplateType
    {
        /// <summary>
        /// One column.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OneColumn = 0,
        /// <summary>
        /// Two columns.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TwoColumns = 1,
        /// <summary>
        /// Three columns.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ThreeColumns = 2,
        /// <summary>
        /// One column Cell layout A.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OneColumnCellLayoutA = 3,
        /// <summary>
        /// One column Cell layout B.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OneColumnCellLayoutB = 4,
        /// <summary>
        /// Two columns Cell layout A.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TwoColumnCellLayoutA = 5,
        [System.Runtime.Serialization.EnumMember]
        Advanced = OneColumn,
        [System.Runtime.Serialization.EnumMember]
        None = 7,
        [System.Runtime.Serialization.EnumMember]
        OneByOne = OneColumn,
        [System.Runtime.Serialization.EnumMember]
        ThreeColumnsByThreeRows = TwoColumns,
        [System.Runtime.Serialization.EnumMember]
        ThreeRows = OneColumnCellLayoutA,
        [System.Runtime.Serialization.EnumMember]
        TwoColumnTwoCellsWithAccordion = TwoColumnCellLayoutA,
        [System.Runtime.Serialization.EnumMember]
        TwoRows = OneColumnCellLayoutB,
    }
}
