namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold identities of custom service
    /// </summary>
    [DataContract(Name = "CustomServiceIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceIdentity>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomServiceIdentity()
        {
            // 0 is already the default for a double, so Version starts at 0 either way.
            Version = 0;
            // Group is non-null only for identities built in code. A deserialized identity skips
            // this constructor and can have a null Group.
            Group = new CustomServiceGroupIdentity();
        }

        #region Public properties

        /// <summary>
        /// Gets or sets Id property.
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 0)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Name property.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 1)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets Version property.
        /// </summary>
        [DataMember(Name = "Version", IsRequired = false, Order = 2)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets Group property.
        /// </summary>
        [DataMember(Name = "Group", IsRequired = false, Order = 3)]
        public CustomServiceGroupIdentity Group { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceIdentity.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CustomServiceIdentity coreCustomServiceIdentity = new DalsaTix.Core.Model.Activities.CustomServiceIdentity();

            // Id, Name and Version are copied as they are, and Version stays a double on both
            // sides.
            coreCustomServiceIdentity.Id = Id;
            coreCustomServiceIdentity.Name = Name;
            coreCustomServiceIdentity.Version = Version;

            // A null Group is skipped, and the core Group keeps its core constructor value.
            if (Group != null)
            {
                coreCustomServiceIdentity.Group = Group.ConvertToCoreModel();
            }

            return coreCustomServiceIdentity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service identity.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            Version = coreModelObject.Version;
            // Id, Name and Version are always overwritten. Group is replaced only when the core
            // object has one; otherwise the current Group stays.
            if (coreModelObject.Group != null)
            {
                Group = new CustomServiceGroupIdentity();
                Group.ConvertFromCoreModel(coreModelObject.Group);
            }
        }

        #endregion Public methods
    }
}
