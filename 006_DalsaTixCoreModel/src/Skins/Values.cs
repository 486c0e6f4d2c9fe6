/*
 * Data-contract holder for a list of strings, serialized for XML as unqualified elements named
 * after the property, value. Its Initialize runs on construction and before deserialization but
 * assigns nothing, so value stays null until it is set or read from input.
 */
namespace DalsaTix.Core.Model.Skins
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [DataContract]
    public class Values
    {
        public Values()
        {
            this.Initialize();
        }

        /// <summary>
        /// With no name given, the XML element name comes from the property, so renaming this
        /// property changes the element name.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "criterion is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "value", Justification = "value is a valid for us")]
        public StringCollection value { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
