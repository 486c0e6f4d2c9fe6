namespace DalsaTix.Core.Upgrade
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The upgrade constants class.
    /// </summary>
    public static class UpgradeFormConstants
    {
        /// <summary>
        /// The default font name
        /// </summary>
        public const string DefaultFontName = "Arial";

        /// <summary>
        /// The default ID used for releasable forms
        /// </summary>
        public const string DefaultId = "AD0B6CF4EAE135E24E766D998478E27E";

        /// <summary>
        /// The Unknown string value
        /// </summary>
        public const string Unknown = "UnKnown";

        /// <summary>
        /// The default style used for form.
        /// </summary>
        public const string DefaultStyle = "Default";

        /// <summary>
        /// The default form width (in pixels) used for the form.
        /// </summary>
        public const double DefaultFormWidth = 1300.0;

        /// <summary>
        /// The default control display label width.
        /// </summary>
        public const double DefaultLabelWidth = 100.0;

        /// <summary>
        /// The default label height used in forms.
        /// </summary>
        public const double DefaultLabelHeight = 22.0;

        /// <summary>
        /// The default color selector color
        /// </summary>
        public const string DefaultColorSelectorColor = "#FF000000";

        /// <summary>
        /// The default form background color.
        /// </summary>
        public const string DefaultFormBackgroundColor = "#FFFFFFFF";

        /// <summary>
        /// The default table cell background color.
        /// </summary>
        public const string DefaultCellBackgroundColor = "Transparent";

        /// <summary>
        /// The default form height
        /// </summary>
        public const double DefaultFormHeight = 680.0;

        /// <summary>
        /// The event language ID.
        /// </summary>
        public const string DefaultEventLanguageId = "Default";

        /// <summary>
        /// Activity URL Type used as a trigger to evaluate url expression.
        /// </summary>
        public const string UrlTypeInternal = "Internal";

        /// <summary>
        /// The default form event language id.
        /// </summary>
        public const string DefaultEventLanguage = "Default";

        /// <summary>
        /// The form custom control default 
        /// </summary>
        public const string FormCustomControl = "formcustomcontrol";

        /// <summary>
        /// The default background color
        /// </summary>
        public const string DefaultBackgroundColor = "#FFFFFFFF";

        /// <summary>
        /// The default file uploadbutton text
        /// </summary>
        public const string FileUploadButtonText = "Browse";

        /// <summary>
        /// The old format default label text
        /// </summary>
        public const string DefaultLabelText = "Label";

        /// <summary>
        /// The row separator
        /// </summary>
        public const char RowSeparator = '¶';

        /// <summary>
        /// The column separator
        /// </summary>
        public const char ColumnSeparator = '§';

        /// <summary>
        /// The start tag
        /// </summary>
        public const string StartTag = "<Start>";

        /// <summary>
        /// The end tag
        /// </summary>
        public const string EndTag = "<End>";

        /// <summary>The execute rest service method name.</summary>
        public const string ExecuteRestServiceMethodName = "ExecuteRestfulWebService";

        /// <summary>The server client proxy class that allows us to call the SDK directly.</summary>
        public const string ServerServiceClass = "TaldeRo.Sdk.ServerService";

        /// <summary>
        /// The SDK API assembly name
        /// </summary>
        public const string SdkApiAssemblyName = "TaldeRo.Sdk.dll";

        /// <summary>
        /// The session id variable
        /// </summary>
        public const string SessionVariableSessionId = "session.SESSION_ID";

        /// <summary>
        /// Session id token.
        /// </summary>
        public const string SessionIdVariable = "SESSION_ID";

        /// <summary>
        /// The form variable prefix
        /// </summary>
        public const string FormVariablePrefix = "formvariable.";

        /// <summary>
        /// The session variable prefix
        /// </summary>
        public const string SessionVariablePrefix = "session.";

        /// <summary>
        /// The blank space unicode
        /// </summary>
        public const string BlankSpaceUnicode = "\\&#160;";

        /// <summary>
        /// Default height and width of Copilot Insights control, unit=pixels
        /// </summary>
        public const int DefaultCopilotInsightChatControlWidth = 450;
        /// <summary>
        /// Default height and width of Copilot Insights control, unit=pixels
        /// </summary>
        public const int DefaultCopilotInsightChatControlHeight = 450;

        /// <summary>
        /// The deserialize SFDL XML method
        /// </summary>
        /// <param name="sfdlXml">
        /// The SFDL XML
        /// </param>
        /// <returns>
        /// returns SFDL entity object
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sfdl", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sfdl", Justification = "This is ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is Ok")]
        public static DalsaTix.Core.Model.DAS.SfdlEntity DeserializeSfdlXml(string sfdlXml)
        {
            // Builds a serializer for the legacy SFDL entity type from an SFDL XML string.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(DalsaTix.Core.Model.DAS.SfdlEntity), new XmlRootAttribute(DalsaTix.Core.Model.XmlTags.SfdlEntityTag));
            XmlTextReader textReader = new XmlTextReader(new StringReader(sfdlXml));
            // Setting XmlResolver to null stops the reader from resolving external entities or
            // DTDs named in the input XML.
            textReader.XmlResolver = null;
            // Malformed XML or a root that does not match the entity type raises
            // InvalidOperationException, and the reader is never disposed.
            return (DalsaTix.Core.Model.DAS.SfdlEntity)xmlSerializer.Deserialize(textReader);
        }

        /// <summary>
        /// Serializes the data object to an XML.
        /// </summary>
        /// <param name="data">
        /// The data value to serialize
        /// </param>
        /// <param name="dataType">
        /// The data type.
        /// </param>
        /// <returns>
        /// The serialized data XML string
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is ok")]
        public static string Serialize(object data, Type dataType)
        {
            // The invariant culture keeps the output independent of the server's regional
            // settings; a StringWriter reports UTF-16, so the XML declaration names that encoding.
            TextWriter textWriter = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture);
            // A new serializer is built on each call, and the type must be public with a
            // parameterless constructor for XmlSerializer to accept it.
            XmlSerializer serializer = new XmlSerializer(dataType);
            serializer.Serialize(textWriter, data);
            // Returns the whole document, declaration included; the writer holds only memory, so
            // leaving it undisposed releases no other resource.
            return textWriter.ToString();
        }

        /// <summary>
        /// Deserializes the XML to a data object.
        /// </summary>
        /// <param name="xmlData">
        /// The XML data.
        /// </param>
        /// <param name="dataType">
        /// The data type used in deserialization.
        /// </param>
        /// <returns>
        /// The data object.
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is ok")]
        public static object Deserialize(string xmlData, Type dataType)
        {
            // Unlike DeserializeSfdlXml, this reads the input through a plain StringReader and
            // leaves the serializer's default XML reader settings in place.
            TextReader textReader = new StringReader(xmlData);
            XmlSerializer serializer = new XmlSerializer(dataType);
            // The caller has to cast the result to dataType; an empty string or a root element
            // that does not match dataType throws InvalidOperationException.
            return serializer.Deserialize(textReader);
        }
    }
}
