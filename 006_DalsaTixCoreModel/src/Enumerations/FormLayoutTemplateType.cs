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
        Advanced = OneColumn,
        None = 7,
        OneByOne = OneColumn,
        ThreeColumnsByThreeRows = TwoColumns,
        ThreeRows = OneColumnCellLayoutA,
        TwoColumnTwoCellsWithAccordion = TwoColumnCellLayoutA,
        TwoRows = OneColumnCellLayoutB,
    }
}
