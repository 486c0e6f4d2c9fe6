/*
 * Constants for generating HTML documents: a CSS block defining four classes, format fragments for
 * inline style declarations, image format and folder names, HTML escape pairs, message size
 * limits, filter operator names, action names and hyperlink merge markers. Each style fragment is
 * a string.Format pattern that takes one value.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    public static class DocumentGenerationConstants
    {
        // Strings with meta characters should be literal strings
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CSS", Justification = "Porting as it is")]
        public const string FontCSS = @"
                p.PtNormal
                    {margin-bottom:10.0pt;
                    font-size:11.0pt;
                    font-family:""Times"";}
                p.PtNospacing
                    {margin-bottom:10.0pt;
                    font-size:11.0pt;
                    font-family:""Times"";}
                h1.PtHeading1
                    {margin-top:24.0pt;
                    font-size:14.0pt;
                    font-family:""Helvetica"";
                    color:blue;}
                h2.PtHeading2
                    {margin-top:10.0pt;
                    font-size:13.0pt;
                    font-family:""Helvetica"";
                    color:blue;}";

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CSS", Justification = "porting as it is")]
        public const string CSSClassPrefix = "CssClassPrefix";

        public const string PageTitle = "Contoso";

        /// <summary>
        /// Format examples: FontFamily with Arial gives font-family:Arial; and FontSize with 12
        /// gives font-size:12px;. Alignment ends without a semicolon, so any declaration joined
        /// after it must supply one.
        /// </summary>
        public const string FontFamily = "font-family:{0};";
        public const string FontSize = "font-size:{0}px;";
        public const string FontColor = "color:{0};";
        public const string Alignment = "text-align:{0}"; 

        // Enums as string constants
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Png", Justification = "porting as it is")]
        public const string Png = "png";
        public const string Jpeg = "jpeg";
        public const string Bmp = "bmp";
        public const string Tiff = "tiff";
        public const string Gif = "gif";

        public const string ImageDirectory = "image";
        public const string ImageFiles = "_files";

        /// <summary>
        /// Entity and raw-character pairs: &amp;lt; and &amp;gt; are the standard escapes for &lt;
        /// and &gt;. SingleQuoteHtml is the right single quotation mark entity, which is a
        /// different character from the apostrophe it is paired with.
        /// </summary>
        public const string LTHtml = "&lt;";
        public const string LTTag = "<";
        public const string GTHtml = "&gt;";
        public const string GTTag = ">";
        public const string SingleQuoteHtml = "&rsquo;";
        public const string SingleQuote = "'";

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS" , Justification = "Porting as it is")]
        public const string CMISAddInId = "C4D19F8FADF94857BE17748E04745A2D";

        /// <summary>
        /// Equal limits of 50,000,000, held as a long and an int; the int value fits because it is
        /// below int.MaxValue (2,147,483,647).
        /// </summary>
        public const long MaxReceivedMsgSize = 50000000;

        public const int MaxBufferSize = 50000000;

        /// <summary>
        /// Operator names compared as text; the negated forms contain a space (NOT EQUAL, NOT
        /// LIKE).
        /// </summary>
        public const string EqualsOperator = "EQUAL";
        public const string NotEqualsOperator = "NOT EQUAL";
        public const string LikeOperator = "LIKE";
        public const string NotLikeOperator = "NOT LIKE";

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CMIS", Justification = "porting as it is")]
        public const string CMISDateType = "datetime";

        public const string ChangeDocumentTypeActionName = "ChangeDocumentTypeAction";
        public const string RotatePagesActionName = "RotatePagesAction";
        public const string InterpolateTableActionName = "CaptureTableInterpolateAction";

        public const string Hyperlink = "Hyperlink";
        /// <summary>
        /// Pipe character separating the parts of a hyperlink value.
        /// </summary>
        public const string HyperlinkSeparator = "|";
        public const string MergeField = "MERGEFIELD";
        public const string HyperlinkMergeDetails = "HyperlinkMergeDetails";
    }
}
