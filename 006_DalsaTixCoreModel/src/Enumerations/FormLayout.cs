namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the type of layout to use for arranging the controls on a form.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormLayout
    {
        /// <summary>
        /// Fixed layout.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Fixed,
        /// <summary>
        /// Flow layout.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Flow,
        Absolute = 2,
        Anchor = 3,
        Flex = 4,
        FlexibleFullScreen = 5,
        FlexibleHalfScreen = 6,
        Fluid = 7,
        Free = 8,
        FullScreen = 9,
        Grid = 10,
        Horizontal = 11,
        Import = 12,
        ListBased = 13,
        MobileResponsive = 14,
        Percentage = 15,
        ResponseDesign = 16,
        ScrollVertically = 17,
        SingleColumn = 18,
        Static = 19,
        Tablet = 20,
        Traditional = 21,
        TwoColumn = 22,
        Vertical = 23,
        Advanced = 24,
        FixedFormLayout = 25,
        FixedWidth = 26,
        Freeform = 27,
        FullWidth = 28,
        MultipleColumns = 29,
        RelativeFormLayout = 30,
        [System.Runtime.Serialization.EnumMember]
        Responsive = 31,
        TwoColumns = 32,
        Variable = 33,
    }
}
