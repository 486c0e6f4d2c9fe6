namespace DalsaTix.Common.Xml
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.XPath;
  using ErrorHandling;
  using Agility.Common.Validation;

  /// <summary>
  /// Handles Xml Validations.
  /// </summary>
  public class XmlValidation
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="XmlValidation"/> class.
    /// </summary>
    public XmlValidation()
    {
    }

    public static bool IsXml(string xmlValue)
    {
      if (!string.IsNullOrEmpty(xmlValue) && xmlValue.StartsWith("<", StringComparison.CurrentCulture))
      {
        return true;
      }

      return false;
    }

    public static bool IsValidXml(string xmlValue)
    {
      if (IsXml(xmlValue))
      {
        try
        {
          XmlDocument documennt = new XmlDocument();
          documennt.LoadXml(xmlValue);
          return true;
        }
        catch (XmlException)
        {
        }
      }

      return false;
    }

    /// <summary>
    /// Do a standard schema validation.
    /// </summary>
    /// <param name="xmlDocument">
    /// The xml document to check against a schema.
    /// </param>
    /// <param name="schemaFileName">
    /// The schema file name.
    /// </param>
    public void SchemaValidation(IXPathNavigable xmlDocument, string schemaFileName)
    {
      ArgumentValidator.ValidateForNotNull("xmlDocument", xmlDocument);

      XmlSchemaSet schemas = new XmlSchemaSet();
      if (!string.IsNullOrEmpty(schemaFileName))
      {
        schemas.Add(string.Empty, this.GetXmlDirectory() + schemaFileName);
      }

      // Validate
      try
      {
        xmlDocument.CreateNavigator().CheckValidity(schemas, null);
      }
      catch (Exception exception)
      {
        throw ExceptionHandler.CreateUserException(ErrorCode.SchemaValidationError, null, exception.Message);
      }
    }

    /// <summary>
    /// Gets the xml directory for schema.
    /// </summary>
    /// <returns>
    /// The base directory for xml.
    /// </returns>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need a method")]
    public string GetXmlDirectory()
    {
      // xml is at: Additional Files\Xml\
      string directoryFullName = AppDomain.CurrentDomain.BaseDirectory;
      if (!directoryFullName.EndsWith("\\", StringComparison.CurrentCulture))
      {
        directoryFullName += "\\";
      }

      directoryFullName += @"Additional Files\Xml\";

      return directoryFullName;
    }
  }
}
