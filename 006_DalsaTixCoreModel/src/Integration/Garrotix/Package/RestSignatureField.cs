namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    ///  Contains information about signature fields
    /// </summary>
    [Serializable]
    [DataContract]
    public class RestSignatureField
    {
        /// <summary>
        /// Initializes a new instance of the RestSignatureField class.
        /// </summary>
        public RestSignatureField()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestSignatureField class.
        /// </summary>
        /// <param name="fieldName">Field name</param>
        /// <param name="mandatorySigner">Is mandatory</param>
        public RestSignatureField(
            string fieldName, bool mandatorySigner)
        {
            // SignerId is set equal to the field name, so the signature field links to the signer
            // with that id. FieldId is left null, and with EmitDefaultValue false it is then
            // omitted from the output. MandatorySigner is serialized as "required", and a false
            // value is also omitted.
            this.FieldName = fieldName;
            this.MandatorySigner = mandatorySigner;
            this.SignerId = fieldName;
        }

        /// <summary>
        /// Gets or sets the field name
        /// </summary>
        [XmlElement(ElementName = "id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
        public string FieldId { get; set; }

        /// <summary>
        /// Gets or sets field name
        /// </summary>
        [XmlElement(ElementName = "name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "name", IsRequired = false, EmitDefaultValue = false)]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets signer id
        /// </summary>
        [XmlElement(ElementName = "signerId", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "signerId", IsRequired = false, EmitDefaultValue = false)]
        public string SignerId { get; set; }

        /// <summary>
        /// Gets or sets field display name
        /// </summary>
        [XmlElement(ElementName = "alternateName", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "alternateName", IsRequired = false, EmitDefaultValue = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether field is read only
        /// </summary>
        [XmlElement(ElementName = "readOnly", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "readOnly", IsRequired = false, EmitDefaultValue = false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether signer is mandatory
        /// </summary>
        [XmlElement(ElementName = "required", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "required", IsRequired = false, EmitDefaultValue = false)]
        public bool MandatorySigner { get; set; }

        /// <summary>
        /// Gets or sets Stage i.e., signer serial order
        /// </summary>
        [XmlElement(ElementName = "stage", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "stage", IsRequired = false, EmitDefaultValue = false)]
        public int Stage { get; set; }

        /// <summary>
        /// Gets or sets Widgets which represents text box/check box size and cordinates on the pdf page
        /// </summary>
        [XmlArray("widgets")]
        [DataMember(Name = "widgets", IsRequired = false, EmitDefaultValue = false)]
        public List<RestWidget> Widgets { get; set; }

        /// <summary>
        /// Gets or sets Signing mode options
        /// </summary>
        [XmlArray("signingModeOptions")]
        [DataMember(Name = "signingModeOptions", IsRequired = false, EmitDefaultValue = false)]
        public List<string> SigningModes { get; set; }
    }
}
