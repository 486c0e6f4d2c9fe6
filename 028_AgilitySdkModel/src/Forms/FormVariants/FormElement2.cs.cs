/*
 * Holds a form element's id, name and numeric control type as a data contract, and converts it to
 * and from the core model element. The setters raise PropertyChanged on every assignment.
 * ConvertFromCoreModel writes through those setters, so it raises one notification per field. The
 * control type travels as a short and is cast to the core FormControlType and back. Members not in
 * the contract are kept in ExtensionData for round-tripping.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Value Type for form element
    /// </summary>
    [DataContract(Name = "FormElement2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormElement2 : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormVariants.FormElement2>
    {
        /// <summary>
        /// Filled by the serializer with members this contract doesn't declare, so they are written
        /// back out unchanged.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string id;
        private string name;
        /// <summary>
        /// Kept as a raw number rather than the core enumeration; the conversion methods cast
        /// between the two.
        /// </summary>
        private short controlType;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = true)]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                // Raised on every assignment, even when the new value equals the current one.
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// ControlType
        /// </summary>
        [DataMember(Name = "ControlType", Order = 3, IsRequired = true)]
        public short ControlType
        {
            get
            {
                return controlType;
            }
            set
            {
                controlType = value;
                OnPropertyChanged("ControlType");
            }
        }

        /// <summary>
        /// Converts this object into an equivalent core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Forms.FormVariants.FormElement2 ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.FormVariants.FormElement2 coreModel = new DalsaTix.Core.Model.Forms.FormVariants.FormElement2();
            coreModel.Id = Id;
            coreModel.Name = Name;
            // A plain numeric cast with no range check: a short that matches no named
            // FormControlType member still converts to an unnamed enum value.
            coreModel.ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)ControlType;
            return coreModel;
        }


        /// <summary>
        /// Converts a core model object into it's model class equivalent.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormVariants.FormElement2 coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // Each assignment goes through its setter, so listeners get three notifications in
            // turn: Id, Name, then ControlType.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            // Reverses the cast in ConvertToCoreModel, so a number that round-trips through both
            // methods comes back the same.
            this.ControlType = (short)coreModelObject.ControlType;
        }


        /// <summary>
        /// Raises PropertyChanged
        /// </summary>
        /// <param name="propertyName">Name of property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a handler that unsubscribes between the null check and the call
            // cannot make the invocation fail.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
