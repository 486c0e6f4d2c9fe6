/*
 * Three tests round-trip a small data contract, Note, through SerializationHelper's data contract
 * XML, JSON and XmlSerializer paths. They also check that the data contract reader refuses a DTD,
 * and how the JSON helpers treat null and broken input.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Xunit;

namespace Tests.ThinClientDocumentServicesCommon
{
    /// <summary>
    /// The serialization the thin client's document services (055) store their session and page
    /// records with (056).
    /// </summary>
    public class SerializationHelperTests
    {
        [Fact]
        public void DataContractXmlReadsBackWhatItWroteAndRefusesADocumentWithADtd()
        {
            // The written XML is reused below as the base for the DTD case.
            var xml = SerializationHelper.SerializeDataContractObject(new Note { Text = "page 1" });

            Assert.Equal("page 1", SerializationHelper.DeSerializeDataContractObject<Note>(xml).Text);
            // A DOCTYPE declaring an entity is put in front, and the text is swapped for a
            // reference to that entity.
            var withEntity = "<!DOCTYPE Note [<!ENTITY x \"injected\">]>" + xml.Replace("page 1", "&x;");
            // The read must fail with a SerializationException whose inner exception is an
            // XmlException, so the entity is never expanded.
            Assert.IsType<XmlException>(Assert.Throws<SerializationException>(() => SerializationHelper.DeSerializeFromXml(withEntity, typeof(Note))).InnerException);
        }

        [Fact]
        public void JsonReadsBackWhatItWroteAndItsSafeReadGivesNullForBadJson()
        {
            // ToJson is called as an extension method on the object.
            var json = new Note { Text = "page 1" }.ToJson();

            Assert.Equal("page 1", SerializationHelper.FromJson<Note>(json).Text);
            // A null object serializes to the JSON literal null.
            Assert.Equal("null", ((Note)null).ToJson());
            // Truncated JSON makes FromJsonSafe give null instead of throwing.
            Assert.Null(SerializationHelper.FromJsonSafe<Note>("{\"Text\":"));
            // Unlike the read, ToJsonSafe throws ArgumentNullException when given null.
            Assert.Throws<System.ArgumentNullException>(() => SerializationHelper.ToJsonSafe<Note>(null));
        }

        [Fact]
        public void XmlSerializerReadsBackWhatItWrote()
        {
            // The XmlSerializer path writes a string and reads it back through an XmlReader.
            var xml = SerializationHelper.ToXML(new Note { Text = "page 1" });

            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                Assert.Equal("page 1", SerializationHelper.FromXML<Note>(reader).Text);
            }
        }

        /// <summary>
        /// The data contract attributes are what the data contract and JSON paths serialize. The
        /// class is public, which XmlSerializer requires.
        /// </summary>
        [DataContract]
        public class Note
        {
            [DataMember]
            public string Text { get; set; }
        }
    }
}
