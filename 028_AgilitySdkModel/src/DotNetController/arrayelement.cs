/*
 * Describes an arrayelement as a data contract made of a type string and an
 * arrayelementfieldCollection. Each property is marked with DataMember for DataContractSerializer
 * and with XmlAttribute or XmlElement for XmlSerializer. ExtensionData keeps contract elements
 * this class does not declare, so they survive a read and a write. Both conversion methods link
 * the class to the core-model arrayelement, but neither one moves a value: the outgoing conversion
 * builds an empty core instance, and the incoming one leaves this object unchanged.
 */
namespace Agility.Sdk.Model.DotNetController
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.DotNetController;

    /// <summary>
    /// arrayelement.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", 
        "SA1300:ElementMustBeginWithUpperCaseLetter", 
        Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", 
        "CA1704:Correctthespelling", 
        Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", 
        "CA1709:CorrectTheCasing", 
        Justification = "arrayelement is a proper name for us.")]
    [DataContract(Name = "arrayelement", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class arrayelement : IExtensibleDataObject, ICoreModelConvertible<CoreModel.arrayelement>
    {
        /// <summary>
        /// Gets or sets arrayelementfield.
        /// </summary>
        [SuppressMessage("Microsoft.Naming",
            "CA1704:Correctthespelling",
            Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("StyleCop.CSharp.NamingRules",
            "SA1300:ElementMustBeginWithUpperCaseLetter",
            Justification = "it is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming",
            "CA1709:CorrectTheCasing",
            Justification = "arrayelement is a proper name for us.")]
        [XmlElement("arrayelementfield", Form = XmlSchemaForm.Unqualified)]
        [DataMember]
        public arrayelementfieldCollection arrayelementfield { get; set; }

        /// <summary>
        /// Gets or sets type.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules",
            "SA1300:ElementMustBeginWithUpperCaseLetter",
            Justification = "it is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming",
            "CA1704:Correctthespelling",
            Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming",
            "CA1709:CorrectTheCasing",
            Justification = "arrayelement is a proper name for us.")]
        [XmlAttribute]
        [DataMember]
        public string type { get; set; }

        /// <summary>
        /// DataContractSerializer fills this with any incoming elements that match no DataMember
        /// here and writes them out again on serialization, so unknown data survives a deserialize
        /// and reserialize round trip; it is not a DataMember itself.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>CoreModel.arrayelement.</returns>
        public CoreModel.arrayelement ConvertToCoreModel()
        {
            // This is a freshly constructed core instance with its defaults only. Neither type nor
            // the arrayelementfield collection is copied onto it, so a caller reading the result
            // sees none of this object's values.
            var result = new CoreModel.arrayelement();

            // A new object is returned on each call, so changes made to it never reach this
            // instance.
            return result;
        }

        /// <summary>
        /// Convert from Core model.
        /// </summary>
        /// <param name="coreModelObject">CoreModel.arrayelement.</param>
        public void ConvertFromCoreModel(CoreModel.arrayelement coreModelObject)
        {
        }
    }
}
