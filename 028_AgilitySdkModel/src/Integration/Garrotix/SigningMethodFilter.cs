namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using Agility.Sdk.Model.Interfaces;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix SigningMethod Filter
    /// </summary>
    [DataContract(Name = "SigningMethod", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SigningMethodFilter : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.SigningMethodFilter>
    {
        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SigningMethodFilter"/> class.
        /// </summary>
        public SigningMethodFilter()
        {

        }
        #endregion Constructors and Destructor

        #region Public Properties
        /// <summary>
        /// Gets and sets SigningMethodType.
        /// </summary>
        [DataMember(Name = "SigningMethodType", Order = 1, IsRequired = false)]
        public short SigningMethodType { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Converts this SDK model type to a Core Model type.
        /// </summary>
        /// <returns>Core Model</returns>
        public DalsaTix.Core.Model.Integration.Garrotix.SigningMethodFilter ConvertToCoreModel()
        {
            // The SDK carries the signing method as a short so the wire contract stays numeric.
            DalsaTix.Core.Model.Integration.Garrotix.SigningMethodFilter coreModelObject = new DalsaTix.Core.Model.Integration.Garrotix.SigningMethodFilter();
            // A plain cast with no range check: any short becomes an enum value, defined or not.
            // Example: 0 maps to whichever member has value 0, if any.
            coreModelObject.SigningMethodType = (DalsaTix.Core.Model.Enumerations.GarrotixDocumentSigningMethod)this.SigningMethodType;
            return coreModelObject;
        }

        /// <summary>
        /// Converts a Core Model type to an SDK type.
        /// </summary>
        /// <param name="coreModelObject">Core Model</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.SigningMethodFilter coreModelObject)
        {
            // Narrowed back to short. This round-trips only while enum values fit into a short.
            this.SigningMethodType = (short)coreModelObject.SigningMethodType;
        }
        #endregion Public Methods
    }

    /// <summary>
    /// SigningMethod Collection
    /// </summary>
    [CollectionDataContract(Name = "SigningMethodCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SigningMethodCollection : BaseCollection<SigningMethodFilter, DalsaTix.Core.Model.Integration.Garrotix.SigningMethodFilter>
    {

    }
}
