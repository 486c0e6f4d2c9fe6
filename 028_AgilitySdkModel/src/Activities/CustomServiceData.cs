namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold data of custom service
    /// </summary>
    [DataContract(Name = "CustomServiceData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceData>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomServiceData()
        {
            // These defaults apply only to objects built in code, because deserialization skips
            // this constructor.
            Owner = string.Empty;
            Inputs = new ParameterDetailsCollection();
            Outputs = new ParameterDetailsCollection();
        }

        #region Public properties

        /// <summary>
        /// Gets or sets Owner property.
        /// </summary>
        [DataMember(Name = "Owner", Order = 0, IsRequired = false)]
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets Inputs property.
        /// </summary>
        [DataMember(Name = "Inputs", Order = 1, IsRequired = false)]
        public ParameterDetailsCollection Inputs { get; set; }

        /// <summary>
        /// Gets or sets Outputs property.
        /// </summary>
        [DataMember(Name = "Outputs", Order = 2, IsRequired = false)]
        public ParameterDetailsCollection Outputs { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceData.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceData ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CustomServiceData coreCustomServiceData = new DalsaTix.Core.Model.Activities.CustomServiceData();

            // Owner is copied as it is and may be null on a deserialized object.
            coreCustomServiceData.Owner = Owner;

            // AddRange appends to the core collections. Each call starts from a new core object,
            // so items are added once.
            if (Inputs != null)
            {
                coreCustomServiceData.Inputs.AddRange(Inputs.ConvertToCoreModel());
            }

            if (Outputs != null)
            {
                coreCustomServiceData.Outputs.AddRange(Outputs.ConvertToCoreModel());
            }

            return coreCustomServiceData;
        }

        /// <summary>
        /// Convert model from core.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service data.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceData coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Owner = coreModelObject.Owner;

            // Each collection is replaced by a new one rather than refilled, so existing items are
            // dropped. A null core collection leaves the current one untouched.
            if (coreModelObject.Inputs != null)
            {
                Inputs = new ParameterDetailsCollection();
                Inputs.ConvertFromCoreModel(coreModelObject.Inputs);
            }

            if (coreModelObject.Outputs != null)
            {
                Outputs = new ParameterDetailsCollection();
                Outputs.ConvertFromCoreModel(coreModelObject.Outputs);
            }
        }

        #endregion Public methods
    }
}
