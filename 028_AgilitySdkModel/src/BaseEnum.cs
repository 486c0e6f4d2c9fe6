namespace Agility.Sdk.Model
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for all enumeration types.  The Value and FormattedAsText
    /// properties represent the same enumartion from two differeng perspectives.
    /// The Value property is the numeric value of the enumartion itsef.  The
    /// FormattedAsText property returns a human readable string that represents
    /// Value.
    ///
    /// The idea is that the WCF client always puts a BaseEnum value in the message.
    /// On the service size, the value of either field can be used to manae the value.
    /// On the client side, the value of the enum is always frmatted as text.
    ///
    /// This construct allows multiple clients to support both, somehwat looser,
    /// definitition of an enumerated value and multiple languages.  For example,
    /// a Java client would also set FormattedAsText.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "ok")]
    [DataContract(Name = "BaseEnum", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class BaseEnum
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseEnum"/> class.
        /// </summary>
        public BaseEnum()
        {
            // Text defaults to empty rather than null, so a new enum value always carries a
            // string.
            this.FormattedAsText = string.Empty;
        }

        /// <summary>
        /// Gets or sets the value of the enum.
        /// </summary>
        /// <value>
        /// Contains the enum value
        /// </value>
        [DataMember(Order = 1, IsRequired = false)]
        public short Value { get; set; }

        /// <summary>
        /// Gets or sets the value of the enum presented as text
        /// </summary>
        /// <value>
        /// Contains the text represnation of the enum
        /// </value>
        [DataMember(Order = 2, IsRequired = false)]
        public string FormattedAsText { get; set; }
    }
}
