namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the sign doc signer
    /// </summary>
    [Serializable]
    [DataContract]
    public class RestSigner
    {
        /// <summary>
        /// Initializes a new instance of the RestSigner class.
        /// </summary>
        public RestSigner()
        {
       }

        /// <summary>
        /// Initializes a new instance of the RestSigner class.
        /// </summary>
        /// <param name="signerName">signer name</param>
        /// <param name="signerEmail">signer email</param>
        /// <param name="signerId">signer id</param>
        /// <param name="role">signer role</param>
        /// <param name="mandatorySigner">indicate whether signer is mandatory</param>
        public RestSigner(string signerName, string signerEmail, string signerId, string role, bool mandatorySigner)
        {
            // The mandatorySigner value is stored as given. RestSigningPackage passes the
            // negation of recipient.Optional into it.
            this.SignerName = signerName;
            this.Email = signerEmail;
            this.SignerId = signerId;
            this.MandatorySigner = mandatorySigner;
            this.Role = role;
        }

        /// <summary>
        /// Gets or sets name of the signer
        /// </summary>
        [XmlElement(ElementName = "name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "name", IsRequired = false, EmitDefaultValue = false)]
        public string SignerName { get; set; }

        /// <summary>
        /// Gets or sets signer email
        /// </summary>
        [XmlElement(ElementName = "email", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "email", IsRequired = false, EmitDefaultValue = false)]
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets signer identifier
        /// </summary>
        [XmlElement(ElementName = "id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "id", IsRequired = false, EmitDefaultValue = false)]
        public string SignerId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether signer is mandatory
        /// </summary>
        public bool MandatorySigner { get; set; }

        /// <summary>
        /// Gets or sets signer role
        /// </summary>
        [XmlElement(ElementName = "role", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "role", IsRequired = false, EmitDefaultValue = false)]
        public string Role { get; set; }

        /// <summary>
        /// Gets or sets Stage i.e., signer serial order
        /// </summary>
        [XmlElement(ElementName = "stage", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [DataMember(Name = "stage", IsRequired = false, EmitDefaultValue = false)]
        public int Stage { get; set; }
    }
}
