/*
 * Merges, reads and writes lists of OAuth server records. AddUniqueData appends incoming servers
 * whose Identity.Id is not already present. ConvertFromXml builds one server per
 * "oauthserverdetails" element and appends it to this collection. ConvertToXml joins each server's
 * own XML under an "oauthservers" root; each server's ConvertToXml blanks its credentials and
 * token fields on the live object first, so the items themselves change.
 */
namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Linq;
  using System.Xml;
  using System.Xml.XPath;
  using System.Runtime.Serialization;
  using Agility.Common.Validation;
  using DalsaTix.Common.Xml;

  /// <summary>
  /// Represents collection of OAuth servers servers.
  /// </summary>
  [CollectionDataContract]
  public class OAuthServerCollection : BaseCollection<OAuthServer>, IXmlConvertible
  {
    /// <summary>
    /// Adds unique OAuth servers to the collection.
    /// </summary>
    /// <param name="oAuthServers">The OAuth servers.</param>
    public void AddUniqueData(OAuthServerCollection oAuthServers)
    {
      ArgumentValidator.ValidateForNotNull("oAuthServers", oAuthServers);
      foreach (OAuthServer oAuthServer in oAuthServers)
      {
        // The check runs against the growing collection, so among incoming duplicates the first
        // wins; two null Ids also count as equal.
        if (!this.Any(item => item.Identity.Id == oAuthServer.Identity.Id))
        {
          Add(oAuthServer);
        }
      }
    }

    public object ConvertFromXml(DalsaTix.Common.Xml.XmlData xmlData, object converterFilter)    
    {
      ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
      var oauthServerNodes = xmlData.XmlNode.Select("oauthserverdetails");
      for (; oauthServerNodes.MoveNext(); )
      {
        var oauthServer = new OAuthServer();
        oauthServer.Identity = new OAuthServerIdentity();
        oauthServer.Category = new Categories.CategoryIdentity();

        // Each child element must exist: SelectSingleNode gives null when it is missing, and
        // reading Value then throws.
        var idXPath = oauthServerNodes.Current.SelectSingleNode("id");
        oauthServer.Identity.Id = idXPath.Value;

        var categoryIdXPath = oauthServerNodes.Current.SelectSingleNode("categoryid");
        oauthServer.Category.Id = categoryIdXPath.Value;

        var nameXPath = oauthServerNodes.Current.SelectSingleNode("name");
        oauthServer.Identity.Name = nameXPath.Value;

        var accessTokenUrlXPath = oauthServerNodes.Current.SelectSingleNode("accesstokenurl");
        oauthServer.Identity.AccessTokenUrl = accessTokenUrlXPath.Value;

        var settingsxPath = oauthServerNodes.Current.SelectSingleNode("settings");
        // Settings were written as element text, so Value yields the unescaped settings XML
        // string.
        var settingsXml = XmlConverter.ConvertInvalidFormattedXmlIfRequired(settingsxPath.Value);
        oauthServer.Settings = (OAuthServerSettings)XmlConverter.ConvertFromXml(settingsXml, typeof(OAuthServerSettings));

        Add(oauthServer);
      }

      // Results go into this collection, not the return value.
      return null;
    }
  
    public DalsaTix.Common.Xml.XmlData ConvertToXml(DalsaTix.Common.Xml.XmlData existingXmlData, object options)
    {
      ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
      var rootnode = existingXmlData.Document.CreateElement("oauthservers");
      rootnode.InnerText = string.Empty;

      foreach (var item in this)
      {
        // Each item call also sets existingXmlData.Xml; its value is read here at once and
        // overwritten after the loop.
        rootnode.InnerXml += item.ConvertToXml(existingXmlData).Xml;
      }
      existingXmlData.Xml = rootnode.OuterXml;
      return existingXmlData;
    }
  }
}
