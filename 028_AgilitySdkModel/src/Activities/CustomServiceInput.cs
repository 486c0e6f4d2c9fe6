/*
 * Carries one named, typed input value for a custom service or custom method, and converts it to
 * and from the core input type. Type is kept as a short on the wire and cast to and from the core
 * SimpleVariableType enum. Value is an untyped object, and the known-type attributes let it carry
 * object[] and object[][] under both DataContractSerializer and XmlSerializer. Assigning Value
 * raises PropertyChanged, so bound listeners see each new input.
 */
namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the inputs provided to custom services/custom method
    /// </summary>
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [DataContract(Name = "CustomServiceInput", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    public class CustomServiceInput : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceInput>
    {
        /// <summary>
        /// Raised only when Value is assigned; Name and Type change without notice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public Properties

        /// <summary>
        /// Name, Type and Value are all marked required, so DataContractSerializer rejects a
        /// message missing any of them.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = true)]
        public string Name { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember(Name = "Type", Order = 2, IsRequired = true)]
        public short Type { get; set; }

        /// <summary>
        /// The backing field lets the setter raise PropertyChanged on every assignment, even when
        /// the new value equals the old one.
        /// </summary>
        private object inputValue;
        [DataMember(Name = "Value", Order = 3, IsRequired = true)]
        public object Value
        {
            get { return inputValue; }
            set { inputValue = value; this.OnPropertyChanged("Value"); }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceInput.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceInput ConvertToCoreModel()
        {
            // The short is cast straight to the enum with no range check, so any number passes
            // through. ConvertFromCoreModel casts back the same way, which returns the original
            // number.
            return new DalsaTix.Core.Model.Activities.CustomServiceInput
            {
                Name = this.Name,
                Type = (DalsaTix.Core.Model.Enumerations.SimpleVariableType)this.Type,
                Value = this.Value
            };
        }

        /// <summary>
        /// Convert model from core.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service input.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceInput coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Type = (short)coreModelObject.Type;
            // Going through the property also raises PropertyChanged for Value during conversion.
            this.Value = coreModelObject.Value;
        }

        private void OnPropertyChanged(string propertyName)
{
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
