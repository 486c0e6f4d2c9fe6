namespace DalsaTix.Core.Model.Server
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;

    [CollectionDataContract]
    public class LocalisationStringsCollection : BaseCollection<LocalisationStrings>
    {
        /// <summary>
        /// Gets comma separated, bracketed, single-quoted list of Languages for SQL lookup
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public string LanguagesAsString
        {
            get
            {
                // Each language is lower-cased with the invariant culture and single-quoted, so
                // two items "EN" and "fr" give "['en','fr']"; an empty collection gives "[]". A
                // null Language throws here.
                string list = string.Join(",", this.Select(i => string.Format(CultureInfo.InvariantCulture, "'{0}'", i.Language.ToLowerInvariant())));
                return string.Format(CultureInfo.InvariantCulture, "[{0}]", list);
            }
        }

        /// <summary>
        /// Method to get collection of localized strings for a given localization version from localization strings collection
        /// </summary>
        /// <param name="ownerId">Owner id of localization strings</param>
        /// <param name="version">Version of localization strings</param>
        /// <returns>Returns localized string collection</returns>
        public LocalisedStringCollection GetLocalisedStrings(string ownerId, double version)
        {
            // A version of zero means "latest": it is replaced by the highest Version held for
            // this owner. If the owner has no entries the zero is kept and the lookup below finds
            // nothing.
            if (version == 0 && this.Where(x => x.OwnerId == ownerId).Count() > 0)
            {
                 version = this.Where(x => x.OwnerId == ownerId).Max(x => x.Version);
            }
            // Starts empty so callers never get null when no owner and version match.
            LocalisedStringCollection localisedStrings = new LocalisedStringCollection();
            if (this.FirstOrDefault(x => x.OwnerId == ownerId && x.Version == version) != null)
            {
                // Returns the stored collection itself, not a copy, so changes by the caller show
                // in this item.
                localisedStrings = this.FirstOrDefault(x => x.OwnerId == ownerId && x.Version == version).LocalisedStrings;
            }
            return localisedStrings;
        }
    }
}
