namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
	using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

	/// <summary>
	///  Contains information about Text fields.
	/// </summary>
	[Serializable]
    [DataContract]
    public class RestTextField
    {
        /// <summary>
        /// Gets or sets the field name
        /// </summary>
        [XmlElement(ElementName = "id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
                public string FieldId { get; set; }

        /// <summary>
        /// Gets or sets the text value associated with the textbox
        /// </summary>
        [XmlElement(ElementName = "data", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "value", IsRequired = false, EmitDefaultValue = false)]
        public string TextValue { get; set; }

        /// <summary>
        ///  Gets or sets Signer Id
        /// </summary>
        [XmlElement(ElementName = "signerId", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "signerId", IsRequired = false, EmitDefaultValue = false)]
        public string SignerId { get; set; }

        /// <summary>
        /// Gets or sets Widgets which represents text box/check box size and cordinates on the pdf page
        /// </summary>
        [XmlArray("widgets")]
        [DataMember(Name = "widgets", IsRequired = false, EmitDefaultValue = false)]
        public List<RestWidget> Widgets { get; set; }
    }
}
