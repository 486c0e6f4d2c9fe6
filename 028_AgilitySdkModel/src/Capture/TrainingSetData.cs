namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.TrainingSetData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TrainingSetData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TrainingSetData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.TrainingSetData>
    {
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the project identity.
        /// </summary>
        [DataMember(Name = "ProjectIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ProjectIdentity ProjectIdentity { get; set; }

        /// <summary>
        /// Gets or sets the training set zip.
        /// </summary>
        [DataMember(Name = "TrainingSetZip", Order = 3, IsRequired = false)]
        public System.IO.Stream TrainingSetZip { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.TrainingSetData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.TrainingSetData();
            coreModelObject.SessionId = this.SessionId;
            if (this.ProjectIdentity != null)
            {
                coreModelObject.ProjectIdentity = this.ProjectIdentity.ConvertToCoreModel();
            }
            coreModelObject.TrainingSetZip = this.TrainingSetZip;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.TrainingSetData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SessionId = coreModelObject.SessionId;
            if (coreModelObject.ProjectIdentity != null)
            {
                this.ProjectIdentity = new Agility.Sdk.Model.Capture.ProjectIdentity();
                this.ProjectIdentity.ConvertFromCoreModel(coreModelObject.ProjectIdentity);
            }
            this.TrainingSetZip = coreModelObject.TrainingSetZip;
        }
    }
}
