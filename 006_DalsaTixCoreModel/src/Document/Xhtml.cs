namespace DalsaTix.Core.Model.Document
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Linq;

    /// <summary>
    /// Xhtml constants.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public static class Xhtml
    {
        /// <summary>
        /// Contains the xhtml namespace document.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "xhtml", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public static readonly XNamespace XhtmlTag = "http://www.w3.org/1999/xhtml";

        /// <summary>
        /// Contains the html tag element.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "html", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Html = Xhtml.XhtmlTag + "html";

        /// <summary>
        /// Contains the head tag element.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Head = Xhtml.XhtmlTag + "head";

        /// <summary>
        /// Contains the title tag.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Title = Xhtml.XhtmlTag + "title";

        /// <summary>
        /// Contains the body tag.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Body = Xhtml.XhtmlTag + "body";

        /// <summary>
        /// Contains the paragraph tag.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "P", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "p", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName P = Xhtml.XhtmlTag + "p";

        /// <summary>
        /// Contains the header h1 tag.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName H1 = Xhtml.XhtmlTag + "h1";

        /// <summary>
        /// Contains the header h2 tag.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName H2 = Xhtml.XhtmlTag + "h2";

        /// <summary>
        /// tag for link.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "A", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName A = Xhtml.XhtmlTag + "a";

        /// <summary>
        /// tag for bold.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "B", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "b", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName B = Xhtml.XhtmlTag + "b";

        /// <summary>
        /// tag for italic.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "I", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "i", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName I = Xhtml.XhtmlTag + "i";

        /// <summary>
        /// tag for underline.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "U", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "u", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName U = Xhtml.XhtmlTag + "u";

        /// <summary>
        /// tag for sz
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sz", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName SZ = Xhtml.XhtmlTag + "sz";

        /// <summary>
        /// tag for table.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Table = Xhtml.XhtmlTag + "table";

        /// <summary>
        /// tag for tr.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "tr", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName TR = Xhtml.XhtmlTag + "tr";

        /// <summary>
        /// tag for td
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName TD = Xhtml.XhtmlTag + "td";

        /// <summary>
        /// tag for meta.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Meta = Xhtml.XhtmlTag + "meta";

        /// <summary>
        /// Tag for style.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Style = Xhtml.XhtmlTag + "style";

        /// <summary>
        /// tag for block.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "br", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "br", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName BR = Xhtml.XhtmlTag + "br";

        /// <summary>
        /// Tag for image.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Img", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "img", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Img = Xhtml.XhtmlTag + "img";

        /// <summary>
        /// Tag for span
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "porting as it is")]
        public static readonly XName Span = Xhtml.XhtmlTag + "span";
    }
}
