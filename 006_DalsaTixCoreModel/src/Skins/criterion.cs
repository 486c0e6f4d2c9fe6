/*
 * Describes one comparison: a variable id and type, a comparison operator and the values to
 * compare. It can be used by both XmlSerializer and the data-contract serializer. The lowercase
 * member names are kept as they stand because XmlSerializer uses property names as element names
 * by default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace DalsaTix.Core.Model.Skins
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "criterion", Justification = "criterion is a valid for us")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "criterion is a proper name for us.")]
    [DataContract]
    public class criterion
    {
        public criterion()
        {
            Initialize();
        }


        /// <summary>
        /// Form Unqualified makes XmlSerializer write and expect these elements without a namespace
        /// qualifier, even when the containing type declares a namespace.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "varid is valid for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "varid", Justification = "varid is a valid for us")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public String varid { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "var", Justification = "var is a valid for us")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public Int16 varType { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public String CompareOperator { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "values", Justification = "values is a valid for us")]
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public Values values { get; set; }


        private void Initialize()
        {

        }

        /// <summary>
        /// Runs the empty Initialize before the data-contract serializer fills the members, since
        /// no constructor runs during deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
