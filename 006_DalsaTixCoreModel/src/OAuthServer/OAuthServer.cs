namespace DalsaTix.Core.Model.OAuthServer
{
  using System;
  using DalsaTix.Common.Xml;
  using System.Xml;
  using System.Runtime.Serialization;
  using Agility.Common.Validation;
  using DalsaTix.Core.Model.Resources;
  using DalsaTix.Core.Model.Users;

  /// <summary>
  /// Represents the OAuth server.
  /// </summary>
  [DataContract]
  public class OAuthServer
  {
    /// <summary>
    /// Every reference member starts non-null so ConvertToXml can read Identity, Category, Settings
    /// and AccessTokenInfo without checks.
    /// </summary>
    public OAuthServer()
    {
      this.Identity = new OAuthServerIdentity();
      this.Category = new Categories.CategoryIdentity();
      this.Settings = new OAuthServerSettings();
      this.AccessTokenInfo = new AccessTokenInfo();
    }

    /// <summary>
    /// Gets or sets the identity.
    /// </summary>
    /// <value>The identity.</value>
    [DataMember]
    public OAuthServerIdentity Identity { get; set; }

    /// <summary>
    /// Gets or sets the category.
    /// </summary>
    /// <value>The category.</value>
    [DataMember]
    public Categories.CategoryIdentity Category { get; set; }

    /// <summary>
    /// Gets or sets the settings.
    /// </summary>
    /// <value>The settings.</value>
    [DataMember]
    public OAuthServerSettings Settings { get; set; }

    /// <summary>
    /// Gets or sets the AuthorizationCode.
    /// </summary>
    /// <value>The authorization code.</value>
    [DataMember]
    public string AuthorizationCode { get; set; }

    /// <summary>
    /// Gets or sets the code verifier.
    /// </summary>
    /// <value>The code verifier.</value>
    [DataMember]
    public string CodeVerifier { get; set; }

    /// <summary>
    /// Gets or sets the last modified date.
    /// </summary>
    /// <value>The last modified date.</value>
    [DataMember]
    public DateTime LastModifiedDate { get; set; }

    /// <summary>
    /// Gets or sets the access token information.
    /// </summary>
    /// <value>The access token information.</value>
    [DataMember]
    public AccessTokenInfo AccessTokenInfo { get; set; }

    public XmlData ConvertToXml(XmlData xmlData)
    {
      ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
      // Each server becomes one "oauthserverdetails" element; OAuthServerCollection.ConvertFromXml
      // reads back these same element names.
      var node = xmlData.Document.CreateElement("oauthserverdetails");

      var idNode = xmlData.Document.CreateElement("id");
      idNode.InnerText = Identity.Id;
      node.AppendChild(idNode);

      var categoryIdNode = xmlData.Document.CreateElement("categoryid");
      categoryIdNode.InnerText = Category.Id;
      node.AppendChild(categoryIdNode);

      var nameNode = xmlData.Document.CreateElement("name");
      nameNode.InnerText = Identity.Name;
      node.AppendChild(nameNode);

      var accessTokenUrlNode = xmlData.Document.CreateElement("accesstokenurl");
      accessTokenUrlNode.InnerText = Identity.AccessTokenUrl;
      node.AppendChild(accessTokenUrlNode);

      var settingsNode = xmlData.Document.CreateElement("settings");
      // Credentials and token state are blanked on this instance itself, not on a copy, so after
      // export the in-memory server no longer holds them.
      Settings.ClientId = string.Empty;
      Settings.ClientSecret = string.Empty;
      Settings.ResourceOwnerName = string.Empty;
      Settings.ResourceOwnerPassword = string.Empty;
      // Also throws if AssertionSettings is null, since it is dereferenced here without a check.
      Settings.AssertionSettings.TokenExpiryDurationInMin = 0;
      // These token fields are cleared, but AccessTokenInfo is never written into the XML; only
      // Settings goes into the output.
      this.AccessTokenInfo.AccessToken = null;
      this.AccessTokenInfo.RefreshToken = null;
      this.AccessTokenInfo.RefreshTokenExpiry = null;
      this.AccessTokenInfo.AccessTokenExpiry = null;
      this.AccessTokenInfo.IsServerEnabled = false;
      // Settings are stored as escaped text inside the element rather than as child nodes, which
      // is why import runs them through ConvertInvalidFormattedXmlIfRequired.
      settingsNode.InnerText = XmlConverter.ConvertToXml(Settings);
      node.AppendChild(settingsNode);

      // The result replaces xmlData.Xml; the element is created from the document but never
      // appended to it.
      xmlData.Xml = node.OuterXml;
      return xmlData;
    }
  }
}
