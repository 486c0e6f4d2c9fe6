namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The widget class
    /// </summary>
    [Serializable]
    [DataContract]
    public class RestWidget
    {
        /// <summary>
        /// Gets or sets page number
        /// </summary>
        [XmlElement(ElementName = "pageNumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember(Name = "pageNumber", IsRequired = false)]
        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets top coordinate.
        /// </summary>
        [XmlElement(ElementName = "top", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember(Name = "top", IsRequired = false)]
        public decimal Top { get; set; }

        /// <summary>
        /// Gets or sets bottom coordinate.
        /// </summary>
        [XmlElement(ElementName = "bottom", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember(Name = "bottom", IsRequired = false)]
        public decimal Bottom { get; set; }

        /// <summary>
        /// Gets or sets left coordinate.
        /// </summary>
        [XmlElement(ElementName = "left", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember(Name = "left", IsRequired = false)]
        public decimal Left { get; set; }

        /// <summary>
        /// Gets or sets right coordinate.
        /// </summary>
        [XmlElement(ElementName = "right", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        [DataMember(Name = "right", IsRequired = false)]
        public decimal Right { get; set; }
    }
}
