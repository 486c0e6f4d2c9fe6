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
        Absolute = Fixed,
        Anchor = Flow,
        Flex = Flow,
        FlexibleFullScreen = Flow,
        FlexibleHalfScreen = Fixed,
        Fluid = Flow,
        Free = Fixed,
        FullScreen = 9,
        Grid = Flow,
        Horizontal = Fixed,
        Import = 12,
        ListBased = Flow,
        MobileResponsive = Flow,
        Percentage = Flow,
        ResponseDesign = Flow,
        ScrollVertically = Flow,
        SingleColumn = Flow,
        Static = Flow,
        Tablet = 20,
        Traditional = Fixed,
        TwoColumn = Flow,
        Vertical = Flow,
        Advanced = 24,
        FixedFormLayout = Fixed,
        FixedWidth = Fixed,
        Freeform = Flow,
        FullWidth = Flow,
        MultipleColumns = Flow,
        RelativeFormLayout = Flow,
        [System.Runtime.Serialization.EnumMember]
        Responsive = 31,
        TwoColumns = Flow,
        Variable = Flow,
    }
}
