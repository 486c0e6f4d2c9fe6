namespace DalsaTix.Core.Model.Server
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a localised string.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    [DataContract]
    public class LocalisedString
    {
        #region Public Properties

        /// <summary>
        /// String identity
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// String Value
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        #endregion
    }


    /// <summary>
    /// Represents the localized string collection.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Valid Data")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    public class LocalisedStringCollection : BaseCollection<LocalisedString>
    {
        #region Constructors
        /// <summary>
        /// Instantiates an empty LocalisedStringCollection.
        /// </summary>
        public LocalisedStringCollection()
        {
            //To be compliant with FxCop rules
        }

        /// <summary>
        /// Instantiates the LocalisedStringCollection with hashtable.
        /// </summary>
        /// <param name="hashtable">hashtable to be converted to collection</param>
        public LocalisedStringCollection(Hashtable hashtable)
        {
            // Throws on a null table; an empty table gives an empty collection.
            ArgumentValidator.ValidateForNotNull("hashtable", hashtable);

            foreach (DictionaryEntry entry in hashtable)
            {
                LocalisedString sid = new LocalisedString();

                // A null key or value leaves Id or Value null rather than skipping the entry.
                if (entry.Key != null)
                {
                    sid.Id = entry.Key.ToString();
                }

                if (entry.Value != null)
                {
                    sid.Value = entry.Value.ToString();
                }

                this.Add(sid);
            }
        }

        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Converts collection to hashtable.
        /// </summary>
        public Hashtable ConvertToHashtable()
        {
            Hashtable hashtable = new Hashtable();

            foreach (LocalisedString localisedString in this)
            {
                // Only the first entry for each Id is kept; later duplicates are dropped. A null
                // Id throws when passed to the hashtable.
                if (!hashtable.Contains(localisedString.Id))
                {
                    hashtable.Add(localisedString.Id, localisedString.Value);
                }
            }

            return hashtable;
        }

        /// <summary>
        /// Find LocalisedString based on Id
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>LocalisedString object based on Id</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
        public LocalisedString FindLocalisedStringBasedOnId(string id)
        {
            return this.Find(delegate(LocalisedString temp)
            {
                // Match ignores case and surrounding spaces, so " Title " finds "title". A null Id
                // on either side throws; returns null when nothing matches.
                return string.Compare(temp.Id.Trim(), id.Trim(), StringComparison.OrdinalIgnoreCase) == 0;
            });
        }
        #endregion
    }
}
