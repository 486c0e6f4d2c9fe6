/*
 * Serializable holder for one collection of string mappings. Both construction and the
 * deserializing hook run an empty initializer, so stringmapping stays null until it is set or read
 * from data. The suppressions accept the lower-case type and member names, which become the
 * serialized names.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Navigation
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is valid for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "This is a valid for us")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "This is a proper name for us.")]
    [DataContract]
    public class localisedstringmappings
    {
        #region Constructors

        private void Initialize()
        {
        }
        public localisedstringmappings() { Initialize(); }
        #endregion Constructors

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is valid for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "This is a valid for us")]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "This is a proper name for us.")]
        [XmlElement(Form= System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember]
        public StringMappingEntityCollection stringmapping { get; set; }
    }
}
