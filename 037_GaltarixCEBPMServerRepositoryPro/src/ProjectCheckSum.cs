/*
 * Builds the seed string for a project checksum from the project element. The seed joins, in this
 * order: class names sorted by numeric id, the description without its line breaks, the read and
 * write password attributes ("0" when missing), the AzureAI API key when it is non-empty, and, for
 * major versions above 4, each protlic's protid and prothsh values. The concatenated string is
 * returned as is.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
  class ProjectCheckSum
  {
    internal static string BuildFor(XElement projectElement)
    {
      var checkSumSeed = string.Empty;

      // take all classes names (ordered by the id attribute)
      foreach (var classElement in projectElement.Descendants("class").Select(a => new { a, id = (int?)a.Attribute("id") })
        .Where(a => a.id.HasValue)
        .OrderBy(a => a.id)
        .Select(a => a.a))
      {
        // Classes without an id attribute are skipped, nested classes are included, and an id that
        // is not an integer makes the cast throw.
        checkSumSeed += classElement.Attribute("name").Value;
      }

      var attribute = projectElement.Attribute("desc");
      if (attribute != null)
      {
        // remove line feed line
        var val = attribute.Value;
        // Only " \n" and "\r\n" are stripped, so "a\r\nb" becomes "ab" while a lone "\n" stays.
        val = val.Replace(" \n", string.Empty);
        val = val.Replace("\r\n", string.Empty);
        checkSumSeed += val;
      }

      attribute = projectElement.Attribute("readpw");
      if (attribute != null)
      {
        checkSumSeed += attribute.Value;
      }
      else
      {
        checkSumSeed += "0";
      }

      attribute = projectElement.Attribute("writepw");
      if (attribute != null)
      {
        checkSumSeed += attribute.Value;
      }
      else
      {
        checkSumSeed += "0";
      }

      var serviceEndpoints = projectElement.Element("ServiceEndpoints");
      if (serviceEndpoints != null)
      {
        serviceEndpoints = serviceEndpoints.Element("AzureAI");
        if (serviceEndpoints != null)
        {
          serviceEndpoints = serviceEndpoints.Element("ApiKey");
          if (serviceEndpoints != null && !string.IsNullOrEmpty(serviceEndpoints.Value))
          {
            checkSumSeed += serviceEndpoints.Value;
          }
        }
      }

      attribute = projectElement.Attribute("version");
      // The major version is the text before the first dot, so "5.1" gives 5. A version without a
      // dot makes Substring throw.
      var projectMajorVersion =
        Convert.ToInt32(attribute.Value.Substring(0, attribute.Value.IndexOf(".", StringComparison.Ordinal)));
      if (projectMajorVersion > 4)
      {
        // protlic elements are appended in document order.
        foreach (var protlic in projectElement.Descendants("protlic").Select(a => a))
        {
          checkSumSeed += protlic.Attribute("protid").Value;
          checkSumSeed += protlic.Attribute("prothsh").Value;
        }
      }

      return checkSumSeed;
    }
  }
}
