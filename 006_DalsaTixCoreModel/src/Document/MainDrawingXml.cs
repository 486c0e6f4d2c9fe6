namespace DalsaTix.Core.Model.Document
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Linq;

    /// <summary>
    /// Object model document element.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "A", Justification = "porting as it is")]
    public static class MainDrawingXml
    {
        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Apath", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "a", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "a", Justification = "porting as it is")]
        public static readonly XNamespace Apath = "http://schemas.openxmlformats.org/drawingml/2006/main";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "porting as it is")]
        public static readonly XName Theme = Apath + "theme";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName ThemeElements = Apath + "themeElements";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName ClrScheme = Apath + "clrScheme";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dk", Justification = "Porting as is")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Dk", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Dk1 = Apath + "dk1";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName SysClr = Apath + "sysClr";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName FontScheme = Apath + "fontScheme";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "porting as it is")]
        public static readonly XName MajorFont = Apath + "majorFont";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Latin = Apath + "latin";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public static readonly XName EA = Apath + "ea";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName CS = Apath + "cs";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Font = Apath + "font";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName MinorFont = Apath + "minorFont";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Graphic = Apath + "graphic";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName GraphicData = Apath + "graphicData";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Src", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "src", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName SrcRect = Apath + "srcRect";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Stretch = Apath + "stretch";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName FillRect = Apath + "fillRect";

        /// <summary>
        /// Gets a value for namespace namespace
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Blip = Apath + "blip";
    }
}
