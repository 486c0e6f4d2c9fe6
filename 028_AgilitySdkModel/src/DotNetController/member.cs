/*
 * Describes a member as a data contract that can nest. Besides the name, source, type, value and
 * field strings, it holds a memberCollection of child member items, which is serialized under the
 * element name member. Only the collection property raises PropertyChanged, through
 * OnPropertyChanged, each time it is assigned; the string properties are plain auto-properties and
 * notify nobody. The constructor gives each new instance an empty child collection. ExtensionData
 * keeps elements this class does not declare. The core-model conversions carry no data in either
 * direction: the outgoing one returns an empty core member, and the incoming one leaves this
 * object as it was.
 */
namespace Agility.Sdk.Model.DotNetController
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.DotNetController;

    /// <summary>
    /// member.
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
    [DataContract(Name = "member", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class member : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<CoreModel.member>
    {
        /// <summary>
        /// This is the backing store for members. It is kept as an explicit field so that the
        /// setter can raise PropertyChanged, which an auto-property cannot do.
        /// </summary>
        private memberCollection members1;

        /// <summary>
        /// Initializes a new instance of the <see cref="member"/> class.
        /// </summary>
        public member()
        {
            // Constructed instances get a non-null, empty collection, so children can be added
            // without a null check. DataContractSerializer creates objects without running
            // constructors, so a deserialized member whose data lacks a member element leaves this
            // field null.
            this.members1 = new memberCollection();
        }

        /// <summary>
        /// The property change event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets member.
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
        [XmlElement("member", Form = XmlSchemaForm.Unqualified)]
        [DataMember(Name = "member", IsRequired = false)]
        public memberCollection members
        {
            get
            {
                // The stored collection itself is returned, not a copy. Items added to it change
                // this member directly, and such changes raise no PropertyChanged from this class.
                return this.members1;
            }

            set
            {
                // Any value is accepted, including null, and the previous collection is dropped
                // without its items being carried over.
                this.members1 = value;
                // This fires on every assignment, even when the same instance is assigned again.
                // The literal must match the property name exactly; if the property is renamed and
                // this string is not, listeners watching members are no longer told of changes.
                this.OnPropertyChanged("members");
            }
        }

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
            "CA1704:CorrectTheSpelling",
            Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming",
            "CA1709:CorrectTheCasing",
            Justification = "arrayelement is a proper name for us.")]
        [XmlAttribute]
        [DataMember]
        public string field { get; set; }

        /// <summary>
        /// DataContractSerializer fills this with elements that match none of this class's data
        /// members and writes them back on serialization. It is not a DataMember itself.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>CoreModel.member.</returns>
        public CoreModel.member ConvertToCoreModel()
        {
            // An empty core member is built here. Neither the child collection nor the five
            // strings are copied, so a nested member tree does not appear on the core side.
            var result = new CoreModel.member();

            return result;
        }

        /// <summary>
        /// Convert from Core model.
        /// </summary>
        /// <param name="coreModelObject">CoreModel.member.</param>
        public void ConvertFromCoreModel(CoreModel.member coreModelObject)
        {
        }

        /// <summary>
        /// Implements protected Property OnPropertyChanged.
        /// </summary>
        /// <param name="propertyName">The property Name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a subscriber that removes itself on
            // another thread between the null check and the call cannot leave a null delegate to
            // invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            // With no subscribers the event field is null, and the method returns without doing
            // anything.
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                // Each subscribed handler is invoked in turn with this member as the sender. An
                // exception thrown by one handler stops the remaining handlers and propagates up
                // to the property setter.
                handler(this, e);
            }
        }
    }
}
