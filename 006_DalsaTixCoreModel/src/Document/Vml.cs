/*
 * Holds shared XName constants for elements in the VML namespace, split across two static classes,
 * for matching or building XML elements with LINQ to XML. Each name is built once at type
 * initialization by combining a namespace object with a local name. VMLShape.Vml and VML.VmlPath
 * hold the same namespace URI, so names from either class sit in one namespace, and because XName
 * instances are atomized, equal names compare equal by reference.
 */
using System.Xml.Linq;

namespace DalsaTix.Core.Model.Document
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "VML",
        Justification = "Porting as it is")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "VMLShape",
        Justification = "Porting as it is")]
    public static class VMLShape
    {
        /// <summary>
        /// This is the namespace for the names below. Static fields initialize in textual order, so
        /// this field must stay above them or they would be built from a null namespace.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "Vml",
            Justification = "Porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Vml",
            Justification = "Porting as it is")]
        public static readonly XNamespace Vml = (XNamespace)"urn:schemas-microsoft-com:vml";

        /// <summary>
        /// Adding a string to an XNamespace yields the atomized XName for that local name, so this
        /// value equals any other XName with the same namespace and name, such as one read from a
        /// parsed document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Porting as it is")]
        public static readonly XName RoundRect = Vml + "roundrect";

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Porting as it is")]
        public static readonly XName Fill = Vml + "fill";

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Porting as it is")]
        public static readonly XName TextBox = Vml + "textbox";

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "Porting as it is")]
        public static readonly XName Rect = Vml + "rect";
    }

    /// <summary>
    /// This is a second holder of VML names with its own copy of the namespace. Shape and ImageData
    /// here are not tied to VMLShape's fields, yet they share its namespace URI.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        MessageId = "VML",
        Justification = "porting as it is")]
    public static class VML
    {
        /// <summary>
        /// This uses the same URI string as VMLShape.Vml. The string conversion goes through
        /// XNamespace.Get, which atomizes namespaces, so both fields refer to one namespace and
        /// names built on either compare equal.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Vml",
            Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "vml",
            Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "porting as it is")]
        public static readonly XNamespace VmlPath = (XNamespace)"urn:schemas-microsoft-com:vml";

        /// <summary>
        /// This is declared after VmlPath for the same initialization-order reason as the names in
        /// VMLShape.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        public static readonly XName Shape = VmlPath + "shape";

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "imagedata",
            Justification = "porting as it is")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "porting as it is")]
        public static readonly XName ImageData = VmlPath + "imagedata";
    }
}
