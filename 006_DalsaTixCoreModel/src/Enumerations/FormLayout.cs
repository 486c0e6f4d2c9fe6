/*
 * Declares the form layout enum, which arranges controls as either Fixed (0) or Flow (1). Most
 * later names are assigned from one of those two and so carry the same number. Only FullScreen
 * (9), Import (12), Tablet (20), Advanced (24) and Responsive (31) get values of their own, which
 * gives seven distinct values in all.
 */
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
        /// <summary>
        /// Absolute equals Fixed, so a switch over FormLayout can list only one of the two as a
        /// case label.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Absolute = Fixed,
        [System.Runtime.Serialization.EnumMember]
        Anchor = Flow,
        [System.Runtime.Serialization.EnumMember]
        Flex = Flow,
        [System.Runtime.Serialization.EnumMember]
        FlexibleFullScreen = Flow,
        /// <summary>
        /// FlexibleHalfScreen is Fixed (0) while FlexibleFullScreen above is Flow (1), so the two
        /// flexible names do not share a value.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FlexibleHalfScreen = Fixed,
        [System.Runtime.Serialization.EnumMember]
        Fluid = Flow,
        [System.Runtime.Serialization.EnumMember]
        Free = Fixed,
        /// <summary>
        /// FullScreen has its own value 9, so it does not equal FlexibleFullScreen, which is Flow.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FullScreen = 9,
        [System.Runtime.Serialization.EnumMember]
        Grid = Flow,
        /// <summary>
        /// Horizontal maps to Fixed, while Vertical below maps to Flow.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Horizontal = Fixed,
        [System.Runtime.Serialization.EnumMember]
        Import = 12,
        [System.Runtime.Serialization.EnumMember]
        ListBased = Flow,
        [System.Runtime.Serialization.EnumMember]
        MobileResponsive = Flow,
        [System.Runtime.Serialization.EnumMember]
        Percentage = Flow,
        [System.Runtime.Serialization.EnumMember]
        ResponseDesign = Flow,
        [System.Runtime.Serialization.EnumMember]
        ScrollVertically = Flow,
        [System.Runtime.Serialization.EnumMember]
        SingleColumn = Flow,
        [System.Runtime.Serialization.EnumMember]
        Static = Flow,
        [System.Runtime.Serialization.EnumMember]
        Tablet = 20,
        [System.Runtime.Serialization.EnumMember]
        Traditional = Fixed,
        [System.Runtime.Serialization.EnumMember]
        TwoColumn = Flow,
        [System.Runtime.Serialization.EnumMember]
        Vertical = Flow,
        [System.Runtime.Serialization.EnumMember]
        Advanced = 24,
        [System.Runtime.Serialization.EnumMember]
        FixedFormLayout = Fixed,
        [System.Runtime.Serialization.EnumMember]
        FixedWidth = Fixed,
        [System.Runtime.Serialization.EnumMember]
        Freeform = Flow,
        [System.Runtime.Serialization.EnumMember]
        FullWidth = Flow,
        [System.Runtime.Serialization.EnumMember]
        MultipleColumns = Flow,
        [System.Runtime.Serialization.EnumMember]
        RelativeFormLayout = Flow,
        /// <summary>
        /// Responsive is 31, distinct from MobileResponsive and ResponseDesign, which both equal
        /// Flow.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Responsive = 31,
        [System.Runtime.Serialization.EnumMember]
        TwoColumns = Flow,
        [System.Runtime.Serialization.EnumMember]
        Variable = Flow,
    }
}
