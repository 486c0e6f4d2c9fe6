namespace DalsaTix.Common.Xml
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Xml;
  using System.Xml.Serialization;
  using Agility.Common.Validation;
  using DalsaTix.Common.ErrorHandling;
  using DalsaTix.Integration.Common.Xml;

  /// <summary>
  /// Handles conversion between objects and XML.
  /// </summary>
  public static class XmlConverter
  {
    /// <summary>
    /// Converts an object to XML.
    /// </summary>
    /// <param name="objectData">
    /// The object data.
    /// </param>
    /// <returns>
    /// XML data.
    /// </returns>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "objectData is the best word for this parameter")]
    public static string ConvertToXml(this object objectData)
    {
      TextWriter writer = null;
      if (objectData == null)
      {
        return string.Empty;
      }

      using (writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
      {
        XmlSerializer xmlSerializer = new XmlSerializer(objectData.GetType());
        xmlSerializer.Serialize(writer, objectData);
        return writer.ToString();
      }
    }

    /// <summary>
    /// Converts an object to XML of UTF8 encoding format.
    /// </summary>
    /// <param name="objectData">
    /// The object data.
    /// </param>
    /// <returns>
    /// XML data.
    /// </returns>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "UTF", Justification = "ok")]
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "objectData is the best word for this parameter")]
    public static string ConvertToUTF8Xml(object objectData)
    {
      Utf8StringWriter writer = null;
      if (objectData == null)
      {
        return string.Empty;
      }

      using (writer = new Utf8StringWriter())
      {
        XmlSerializer xmlSerializer = new XmlSerializer(objectData.GetType());
        xmlSerializer.Serialize(writer, objectData);
        return writer.ToString();
      }
    }

    /// <summary>
    /// Convert an object to XML.
    /// </summary>
    /// <param name="objectData">
    /// The object data.
    /// </param>
    /// <param name="existingXmlData">
    /// Reference to existing XmlData object if available. If not pass null.
    /// </param>
    /// <param name="options">
    /// Any converter specific options, can be null.
    /// </param>
    /// <returns>
    /// XmlData object.
    /// </returns>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "objectData is the best word for this parameter")]
    public static XmlData ConvertToXml(IXmlConvertible objectData, XmlData existingXmlData, object options)
    {
      if (objectData == null)
      {
        return null;
      }

      return objectData.ConvertToXml(existingXmlData, options);
    }

    /// <summary>
    /// Convert string XML to type.
    /// </summary>
    /// <param name="xmlData">The XML data.</param>
    /// <param name="dataType">Type of the data.</param>
    /// <returns>Object of type.</returns>
    public static object ConvertFromXml(string xmlData, Type dataType)
    {
      TextReader reader = null;
      try
      {
        reader = new StringReader(xmlData);
        XmlSerializer baseSerializer = new XmlSerializer(dataType);
        XmlReaderSettings readerSettings = new XmlReaderSettings { IgnoreWhitespace = false };
        object retValue = baseSerializer.Deserialize(XmlReader.Create(reader, readerSettings));
        return retValue;
      }
      finally
      {
        reader.Dispose();
      }
    }

    /// <summary>
    /// Convert XML to Object.
    /// </summary>
    /// <typeparam name="T">Type of data.</typeparam>
    /// <param name="xmlData">The XML data.</param>
    /// <returns>Instance of Type.</returns>
    public static T ConvertFromXml<T>(string xmlData)
    {
      TextReader reader = null;
      try
      {
        reader = new StringReader(xmlData);
        XmlSerializer baseSerializer = new XmlSerializer(typeof(T));
        XmlReaderSettings readerSettings = new XmlReaderSettings { IgnoreWhitespace = false };
        XmlReader xmlReader = XmlReader.Create(reader, readerSettings);
        return (T)baseSerializer.Deserialize(xmlReader);
      }
      finally
      {
        reader.Dispose();
      }
    }

    /// <summary>
    /// Convert XML to an object.
    /// </summary>
    /// <param name="xmlData">
    /// The xml data.
    /// </param>
    /// <param name="objectData">
    /// The object data.
    /// </param>
    /// <param name="converterFilter">
    /// Any converter-specific filter data.
    /// </param>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "objectData is the best word for this parameter")]
    public static void ConvertFromXml(XmlData xmlData, IXmlConvertible objectData, object converterFilter)
    {
      if (objectData == null)
      {
        return;
      }

      objectData.ConvertFromXml(xmlData, converterFilter);
    }

    /// <summary>
    /// Fills the object from the xml data without a converter filter.
    /// </summary>
    public static void ConvertFromXml(XmlData xmlData, IXmlConvertible objectData)
    {
      ConvertFromXml(xmlData, objectData, null);
    }

    /// <summary>
    /// Formats a string with special characters (&lt;, &gt;, &amp;, &apos;, &quot;).
    /// </summary>
    /// <param name="xml">The xml.</param>
    /// <param name="convertToPlaintext">if set to <c>true</c> convert to plaintext.</param>
    public static void FormatSpecialCharacters(StringBuilder xml, bool convertToPlaintext)
    {
      ArgumentValidator.ValidateForNotNull("xml", xml);

      if (convertToPlaintext)
      {
        xml.Replace("&", "&amp;");
        xml.Replace("<", "&lt;");
        xml.Replace(">", "&gt;");
        xml.Replace("\"", "&quot;");
        xml.Replace("'", "&apos;");
        xml.Replace("§", " ");
        xml.Replace("¶P", " ");
        xml.Replace("¶C", " ");
        xml.Replace("¶", " ");
      }
      else
      {
        xml.Replace("&lt;", "<");
        xml.Replace("&gt;", ">");
        xml.Replace("&quot;", "\"");
        xml.Replace("&apos;", "'");
        xml.Replace("&amp;", "&");
      }
    }

    /// <summary>
    /// Formats a string with special characters (&lt;, &gt;, &amp;, &apos;, &quot;).
    /// </summary>
    /// <param name="xml">The xml.</param>
    /// <returns>
    /// XML formatted data.
    /// </returns>
    public static string FormatSpecialCharacters(string xml)
    {
      ArgumentValidator.ValidateForNotNull("xml", xml);

      StringBuilder me = new StringBuilder(xml);
      FormatSpecialCharacters(me, true);
      return me.ToString();
    }

    /// <summary>
    /// Remove unsupported special characters from string (remove NUL X'00', SO X'0E' -&gt; US X'1F' and DEL X'7F').
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Xml compliant data.</returns>
    public static string RemoveUnsupportedSpecialCharactersInXml(string data)
    {
      ArgumentValidator.ValidateForNotNull("inputString", data);

      string pattern = RegExLib.RemoveUnsupportedSpecialCharactersInXml;
      return Regex.Replace(data, pattern, string.Empty, RegexOptions.Compiled);
    }

    /// <summary>
    /// Converts invalid formatted xml but returns the xml that does not have the start node as "&lt;".
    /// </summary>
    /// <param name="xml">
    /// The xml string.
    /// </param>
    /// <returns>
    /// The formatted string converting "&lt;".
    /// </returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Param Mappings xml can't be empty")]
    public static string ConvertInvalidFormattedXmlIfRequired(string xml)
    {
      if (xml.IndexOf("&lt;", StringComparison.OrdinalIgnoreCase) == 0)
      {
        StringBuilder me = new StringBuilder(xml);
        FormatSpecialCharacters(me, false);

        return me.ToString();
      }

      return xml;
    }

    /// <summary>
    /// Formats a specified xml string with special characters ('&lt;', '&gt;', '&amp;', '&apos;', '&quot;').
    /// </summary>
    /// <param name="xml">
    /// A string specifying the Xml tags that has to be prefixed with special characters.
    /// </param>
    /// <returns>
    /// A string containing the formatted Xml tags.
    /// </returns>
    public static string FormatSpecialCharactersInXml(string xml)
    {
      StringBuilder me = new StringBuilder(xml);
      FormatSpecialCharacters(me, true);
      return me.ToString();
    }

    /// <summary>
    /// Convert an object to XML.
    /// </summary>
    /// <param name="objectData">
    /// The object data.
    /// </param>
    /// <param name="overrides">
    /// Attribute overrides.
    /// </param>
    /// <returns>
    /// XML output.
    /// </returns>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "objectData is the best word for this parameter")]
    public static string ConvertToXml(object objectData, XmlAttributeOverrides overrides)
    {
      TextWriter writer = null;
      if (objectData == null)
      {
        return string.Empty;
      }

      using (writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
      {
        XmlSerializer baseSerializer = new XmlSerializer(objectData.GetType(), overrides);
        baseSerializer.Serialize(writer, objectData);
        return writer.ToString();
      }
    }

    /// <summary>
    /// The To XML.
    /// </summary>
    /// <param name="objectData">
    /// The argData.
    /// </param>
    /// <returns>
    /// The string.
    /// </returns>
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "As designed")]
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "objectData is the best word for this parameter")]
    public static string ToXML(object objectData)
    {
      XmlWriterSettings xmlSettings = new XmlWriterSettings();
      xmlSettings.Indent = false;
      xmlSettings.OmitXmlDeclaration = true;

      XmlSerializerNamespaces xmlNameSpace = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

      if (objectData == null)
      {
        return string.Empty;
      }

      StringBuilder sb = new StringBuilder();
      using (XmlWriter writer = XmlWriter.Create(sb, xmlSettings))
      {
        XmlSerializer xmlSerializer = new XmlSerializer(objectData.GetType());
        xmlSerializer.Serialize(writer, objectData, xmlNameSpace);
        return sb.ToString();
      }
    }

    /// <summary>
    /// ConvertParametersToXml by Removing Schema Definition from Root node
    /// </summary>
    /// <param name="parameters"></param>
    /// <param name="xmlNode"></param>
    /// <returns></returns>
    public static string ConvertParametersToXml(object parameters, string xmlNode)
    {
      var xmlString = ConvertToXml(parameters);
      var xmlNodes = XmlHelper.GetXmlDocument(xmlString, null).SelectSingleNode(xmlNode);
      var xmlNamespace = xmlNodes.Attributes["xmlns:xsd"];
      var xmlNameSpace1 = xmlNodes.Attributes["xmlns:xsi"];
      xmlNodes.Attributes.Remove(xmlNamespace);
      xmlNodes.Attributes.Remove(xmlNameSpace1);
      return xmlNodes.OuterXml.ToString();
    }
  }
}
