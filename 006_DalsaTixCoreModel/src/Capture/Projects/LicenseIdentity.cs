namespace DalsaTix.Core.Model.Capture.Projects
{
  using System;
  using System.Globalization;
  using System.Runtime.Serialization;
  using Agility.Common.Validation;
  using DalsaTix.Common.Xml;

  /// <summary>
  /// Represents a reference to a license.
  /// </summary>
  [DataContract(Name = "LicenseIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class LicenseIdentity
  {
    #region Constructor, Destructor

    /// <summary>
    /// Initializes a new instance of the LicenseIdentity class.
    /// </summary>
    public LicenseIdentity()
    {
      this.Initialize();
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Represents the database ID number of the license.
    /// </summary>
    [DataMember(Name = "Id", Order = 1, IsRequired = true)]
    public int Id { get; set; }
    /// <summary>
    /// Represents the name of the license.
    /// </summary>
    [DataMember(Name = "Name", Order = 2, IsRequired = true)]
    public string Name { get; set; }
    
    #endregion

    #region Public Methods

    /// <summary>
    /// Converts the class to xml.
    /// </summary>
    /// <param name="xmlData"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    public XmlData ConvertToXml(XmlData xmlData, object options)
    {
      // Both arguments must be non-null.
      ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
      ArgumentValidator.ValidateForNotNull("options", options);

      // The element is created by xmlData.Document but never appended to it, so the document tree
      // is unchanged and only the markup string is kept.
      System.Xml.XmlElement licenseIdentity = xmlData.Document.CreateElement("licenseidentity");
      
      System.Xml.XmlElement licenseId = xmlData.Document.CreateElement("id");
      // Invariant culture keeps culture formatting out of the number. For example, Id 42 and Name
      // "Main" give <licenseidentity><id>42</id><name>Main</name></licenseidentity>.
      licenseId.InnerText = Convert.ToString(this.Id, CultureInfo.InvariantCulture);
      licenseIdentity.AppendChild(licenseId);

      System.Xml.XmlElement licenseName = xmlData.Document.CreateElement("name");
      licenseName.InnerText = Convert.ToString(this.Name, CultureInfo.InvariantCulture);
      licenseIdentity.AppendChild(licenseName);

      // This replaces any earlier Xml value, and the same xmlData object is returned.
      xmlData.Xml = licenseIdentity.OuterXml;
      return xmlData;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Initialize properties.
    /// </summary>
    private void Initialize()
    {
      this.Name = string.Empty;
      this.Id = 0;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Hanle on deserializing event.
    /// </summary>
    /// <param name="context"></param>
    [OnDeserializing]
    void OnDeserializing(StreamingContext context)
    {
      // Id and Name are IsRequired, so a payload missing either one fails to deserialize. These
      // defaults mainly shape new instances.
      this.Initialize();
    }

    #endregion
  }
}
