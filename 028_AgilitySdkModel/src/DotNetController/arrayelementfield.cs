/*
 * Describes one arrayelementfield as five strings: name, source, type, value and field. Each is
 * mapped as an XML attribute for XmlSerializer and as a data member for DataContractSerializer,
 * which writes data members as elements rather than attributes. The class is the item type of
 * arrayelementfieldCollection, which arrayelement exposes as its repeated arrayelementfield child
 * elements. ExtensionData keeps contract elements this class does not recognize. Converting to the
 * core-model arrayelementfield yields an empty core instance, and converting from one changes
 * nothing here, so none of the five strings crosses between the two models.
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
    /// arrayelementfield.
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
    [DataContract(Name = "arrayelementfield", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class arrayelementfield :
        IExtensibleDataObject, ICoreModelConvertible<CoreModel.arrayelementfield>
    {
        /// <summary>
        /// Gets or sets name.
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
        public string name { get; set; }

        /// <summary>
        /// Gets or sets source.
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
        public string source { get; set; }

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
        /// Gets or sets value.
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
        public string value { get; set; }

        /// <summary>
        /// Gets or sets field.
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
        public string field { get; set; }

        /// <summary>
        /// This holds whatever DataContractSerializer reads that fits none of the five declared
        /// data members, and emits it again when this object is serialized. It is not a DataMember
        /// itself, so it never appears as a named element of its own.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>CoreModel.arrayelementfield.</returns>
        public CoreModel.arrayelementfield ConvertToCoreModel()
        {
            // Only a default-constructed core object is created here. Its name, source, type,
            // value and field stay at whatever the core type's constructor leaves them, not at
            // this object's values.
            var result = new CoreModel.arrayelementfield();

            // The result is a new instance on every call, so editing it does not affect this
            // object, and two calls never share state.
            return result;
        }

        /// <summary>
        /// Convert from Core model.
        /// </summary>
        /// <param name="coreModelObject">CoreModel.arrayelementfield.</param>
        public void ConvertFromCoreModel(CoreModel.arrayelementfield coreModelObject)
        {
        }
    }
}
