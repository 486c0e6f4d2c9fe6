namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    /// <summary>
    ///  Contains information about Check Box fields.
    /// </summary>
    [Serializable]
    [SuppressMessage(
        "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Checkbox", Justification = "required for serialization")]
    [DataContract]
    public class RestCheckboxField
    {
        /// <summary>
        /// Gets or sets the field name
        /// </summary>
        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
        public string FieldId { get; set; }

        /// <summary>
        /// Gets or sets the state of the check box.
        /// </summary>
        [XmlElement(ElementName = "state", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "checked", IsRequired = false, EmitDefaultValue = false)]
        public bool FieldState { get; set; }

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
