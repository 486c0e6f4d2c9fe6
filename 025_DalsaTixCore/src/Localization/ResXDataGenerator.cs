/*
 * Converts localised string collections to and from the text form that LocalisationHelper produces
 * and reads, with one static method for each direction. Export validates the collection and turns
 * it into a hashtable first. Import passes the XML straight through and wraps the result in a new
 * collection.
 */
namespace DalsaTix.Core.Localization
{
  using Agility.Common.Validation;
  using DalsaTix.Common.Utilities;
  using DalsaTix.Core.Model.Server;
  using DalsaTix.Integration.Common.Utilities;

  /// <summary>
  /// Generates the authored strings resx file during an export and wraps the call to LocalisationHelper
  /// during an import.
  /// </summary>
  public static class ResXDataGenerator
  {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localised", Justification = "Valid Data")]
    public static string GenerateFormResXData(LocalisedStringCollection localisedStringCollection)
    {
      // Validation runs first, so a null collection is rejected before ConvertToHashtable is
      // called on it.
      ArgumentValidator.ValidateForNotNull("localisedStringCollection", localisedStringCollection);
      return LocalisationHelper.GenerateLocalisedStrings(localisedStringCollection.ConvertToHashtable());
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    public static LocalisedStringCollection GetLocalisedStringsFromXml(string xml)
    {
      // Nothing is checked on xml here, so null or malformed input is left to
      // LocalisationHelper.PopulateLocalizedStrings.
      return new LocalisedStringCollection(LocalisationHelper.PopulateLocalizedStrings(xml));
    }
  }
}
