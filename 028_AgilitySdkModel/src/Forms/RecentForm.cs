namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RecentForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RecentForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentForm : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.RecentForm>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the form type.
        /// </summary>
        [DataMember(Name = "FormType", Order = 2, IsRequired = false)]
        public int FormType { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.RecentForm ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.RecentForm();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.FormType = (DalsaTix.Core.Model.Enumerations.FormType)this.FormType;
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.RecentForm coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.FormType = (int)coreModelObject.FormType;
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
        }
    }
}
