/*
 * Data-contract wrapper around a single criterion collection that makes up a skin rule. It is
 * initialised to an empty collection, both on construction and before deserialization, so callers
 * can add to it without a null check.
 */
namespace DalsaTix.Core.Model.Skins
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [DataContract]
    public class SkinRuleEntity
    {
        public SkinRuleEntity()
        {
            this.Initialize();
        }

        /// <summary>
        /// For XML serialization, each item is written as an unqualified element named criterion,
        /// with no namespace prefix; the lowercase property name is kept so that this name matches.
        /// </summary>
        [XmlElement("criterion", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "criterion is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "criterion", Justification = "criterion is a valid for us")]
        public CriterionCollection criterion { get; set; }

        private void Initialize()
        {
            this.criterion = new CriterionCollection();
        }

        /// <summary>
        /// Restores the empty collection before data is read, since the constructor is not run
        /// during data-contract deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
