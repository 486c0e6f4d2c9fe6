/*
 * Builds a lookup from license ID to LicenseInfo out of the document type infos. Key 0 is seeded
 * with an empty name, so that entry is present even when no info uses it.
 */
using Galtarix.Cascade.DocTypeLocator;
using Galtarix.Locator.DocType.Models;
using System.Collections.Generic;

namespace Galtarix.Locator.DocType.Extensions
{
  public static class Extensions
  {
    public static Dictionary<int, LicenseInfo> CreateLicenseInfos(
      this CscDocumentTypeInfos infos)
    {
      Dictionary<int, LicenseInfo> dictionary = new Dictionary<int, LicenseInfo>()
      {
        {
          0,
          new LicenseInfo(0, "")
        }
      };
      foreach (ICscDocumentTypeInfo enumerable in infos.ToEnumerable())
      {
        // Only the first info seen for a license ID supplies its name; later infos with the same
        // ID are skipped instead of making Add throw.
        if (!dictionary.ContainsKey(enumerable.LicenseId))
          dictionary.Add(enumerable.LicenseId, new LicenseInfo(enumerable.LicenseId, enumerable.LicenseName));
      }
      return dictionary;
    }
  }
}
