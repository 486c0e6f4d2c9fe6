using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;
using DalsaTix.Core.Model.Interfaces;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Validation
{
    #region Validator and ValidatorCollection

    /// <summary>
    /// Represents individual Transformation Rule definition
    /// </summary>
    [XmlInclude(typeof(BusinessRuleFieldValidator))]
    [KnownType(typeof(BusinessRuleFieldValidator))]

    [XmlInclude(typeof(BusinessRuleDocumentValidator))]
    [KnownType(typeof(BusinessRuleDocumentValidator))]

    [XmlInclude(typeof(DateValidator))]
    [KnownType(typeof(DateValidator))]

    [XmlInclude(typeof(DocumentValidator))]
    [KnownType(typeof(DocumentValidator))]

    [XmlInclude(typeof(FieldValidator))]
    [KnownType(typeof(FieldValidator))]

    [XmlInclude(typeof(FolderValidator))]
    [KnownType(typeof(FolderValidator))]

    [XmlInclude(typeof(RegularExpressionValidator))]
    [KnownType(typeof(RegularExpressionValidator))]

    [XmlInclude(typeof(StandardValidator))]
    [KnownType(typeof(StandardValidator))]

    [DataContract(Name = "Validator", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Validator : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        /// <summary>
        /// Every subtype that may travel where Validator is declared must be listed in both
        /// KnownType (DataContractSerializer) and XmlInclude (XmlSerializer) on this class. An
        /// unlisted subtype cannot be read back.
        /// </summary>
        private ValidatorIdentity identity;

        /// <summary>
        /// Initializes a new instance of the <see cref="Validator"/> class.
        /// </summary>
        public Validator()
        {
            // Set here so code-built instances never hold a null Identity. DataContractSerializer
            // skips constructors, so a deserialized Validator whose message has no Identity
            // element keeps null here.
            Identity = new ValidatorIdentity();
        }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember(Name = "Identity", IsRequired = false, Order = 0)]
        public ValidatorIdentity Identity
        {
            get
            {
                return identity;
            }
            set
            {
                identity = value;
                // Raised on every assignment, even when the same reference is assigned again.
                OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members from newer contract versions that this type does not know, so they
            // survive a read-modify-send round trip. It is deliberately not a DataMember.
            get;
            set;
        }

        /// <summary>
        /// This method only returns null. It should be overriden by all inheritors
        /// </summary>
        /// <returns>Null</returns>
        public virtual DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            return null;
        }

        /// <summary>
        /// Assign value to the Core Model Object
        /// </summary>
        /// <param name="coreValidatorObject">Validator core model</param>
        /// <returns>Core entity</returns>
        public DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel(DalsaTix.Core.Model.Capture.Validation.Validator coreValidatorObject)
        {
            // Only the base part is filled: a derived type creates its own core object, passes it
            // in and sets the rest. Identity must be non-null, or the next line throws
            // NullReferenceException.
            ArgumentValidator.ValidateForNotNull("coreValidatorObject", coreValidatorObject);
            coreValidatorObject.Identity        = Identity.ConvertToCoreModel();
            // The instance passed in is returned, so derived overrides can chain on it.
            return coreValidatorObject;
        }

        /// <summary>
        /// This method assigns the values from core model object into this class.
        /// This is class is same as base class thus derived classes doesnt need to override
        /// </summary>
        /// <param name="coreModelObject">Instance of the core model class.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills the existing Identity instead of assigning a new one. Handlers attached to
            // Identity stay attached, and no Identity PropertyChanged is raised by this class. A
            // null core Identity is rejected inside ValidatorIdentity.ConvertFromCoreModel.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
        }


        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on one delegate, even if the last
            // handler is removed on another thread in between.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
    }

    /// <summary>
    /// The collection contract name and namespace are part of the wire format that clients bind to.
    /// </summary>
    [CollectionDataContract(Name = "ValidatorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidatorCollection : BaseCollection<Validator, DalsaTix.Core.Model.Capture.Validation.Validator>
    {
    }


    #endregion

    #region Validator Identity and ValidatorIdentityCollection


    /// <summary>
    /// Class that represents the identity of an Validator
    /// </summary>
    [DataContract(Name = "ValidatorIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidatorIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>
    {
        #region Private Variables
        private string id;
        private string name;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ValidatorIdentity()
        {
            // Empty strings, not null, apply only to code-built instances. A deserialized identity
            // missing Id or Name keeps null. These assignments raise PropertyChanged before anyone
            // can subscribe.
            Id = string.Empty;
            Name = string.Empty;
        }
        #endregion

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public Properties
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [DataMember(Name = "Id", IsRequired = false, Order = 0)]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", IsRequired = false, Order = 1)]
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
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity> Members

        /// <summary>
        /// Convert to core model object
        /// </summary>
        /// <returns>Core model object</returns>
        public DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity result = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity();

            // Copied as is, so a null Id or Name reaches the core object as null.
            result.Id = Id;
            result.Name = Name;

            return result;
        }

        /// <summary>
        /// Convert from core model object
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each assignment raises its own PropertyChanged, so a listener sees Id first and then
            // Name.
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion
    }

    /// <summary>
    /// Collection that contains the ValidatorIdentity objects
    /// </summary>
    [CollectionDataContract(Name = "ValidatorIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidatorIdentityCollection : BaseCollection<ValidatorIdentity, DalsaTix.Core.Model.Capture.Validation.ValidatorIdentity>
    {
    }

    #endregion
}
