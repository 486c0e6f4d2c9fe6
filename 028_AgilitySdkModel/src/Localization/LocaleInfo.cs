namespace Agility.Sdk.Model.Localization
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The date and time formats of a language.
    /// </summary>
    [DataContract(Name = "LocaleInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LocaleInfo : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the short date format.
        /// </summary>
        [DataMember(Name = "ShortDateFormat", Order = 1, IsRequired = false)]
        public string ShortDateFormat { get; set; }

        /// <summary>
        /// Gets or sets the short date and time format.
        /// </summary>
        [DataMember(Name = "ShortDateTimeFormat", Order = 2, IsRequired = false)]
        public string ShortDateTimeFormat { get; set; }

        /// <summary>
        /// Gets or sets the long date format.
        /// </summary>
        [DataMember(Name = "LongDateFormat", Order = 3, IsRequired = false)]
        public string LongDateFormat { get; set; }

        /// <summary>
        /// Gets or sets the time format.
        /// </summary>
        [DataMember(Name = "TimeFormat", Order = 4, IsRequired = false)]
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets the time format without seconds.
        /// </summary>
        [DataMember(Name = "TimeFormatWithoutSeconds", Order = 5, IsRequired = false)]
        public string TimeFormatWithoutSeconds { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
