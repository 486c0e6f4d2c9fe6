using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the <see cref="JobDocumentIdentity"/>.
    /// </summary>
    [DataContract(Name = "JobDocumentIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobDocumentIdentity>
    {
        /// <summary>
        /// Constructor for the class <see cref="JobDocumentIdentity"/>
        /// </summary>
        public JobDocumentIdentity()
        {
            // JobIdentity is created so that ConvertFromCoreModel can fill it in place.
            this.JobIdentity = new JobIdentity();
            this.DocumentSetDocTypeIdentity = new Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeIdentity();
        }

        /// <summary>
        /// Gets or sets <see cref="DocumentId"/>
        /// </summary>
        /// <remarks>
        /// Primary Key
        /// </remarks>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets <see cref="JobIdentity"/>
        /// </summary>
        /// <remarks>
        /// Parent job's concrete identity.
        /// </remarks>
        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the id of this instance of the document in the job.
        /// </summary>
        [DataMember(Name = "InstanceId", Order = 3, IsRequired = false)]
        public string InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the document set document type of this document.
        /// </summary>
        [DataMember(Name = "DocumentSetDocTypeIdentity", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeIdentity DocumentSetDocTypeIdentity { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Gets or sets <see cref="ExtensionDataObject"/>
        /// </summary>
        /// <remarks>
        /// Not Used.
        /// </remarks>  
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK Model JobDocumentIdentity to Core Model JobDocumentIdentity.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Jobs.JobDocumentIdentity ConvertToCoreModel()
        {
            var jobDocumentIdentity = new DalsaTix.Core.Model.Jobs.JobDocumentIdentity();

            // DocumentId is copied unchanged, null included.
            jobDocumentIdentity.DocumentId = this.DocumentId;
            if (this.JobIdentity != null)
            {
                // Only the Id of the converted job identity is carried over, and the rest of that
                // conversion result is discarded. The core object's own JobIdentity must already
                // exist, since only its Id is assigned.
                jobDocumentIdentity.JobIdentity.Id = this.JobIdentity.ConvertToCoreModel().Id;
            }

            jobDocumentIdentity.InstanceId = this.InstanceId;
            if (this.DocumentSetDocTypeIdentity != null)
            {
                jobDocumentIdentity.DocumentSetDocTypeIdentity = this.DocumentSetDocTypeIdentity.ConvertToCoreModel();
            }

            return jobDocumentIdentity;
        }
        /// <summary>
        /// Converts Core Model JobDocumentIdentity to SDK Model JobDocumentIdentity.
        /// </summary>
        /// <param name="coreJobDocumentIdentity"></param>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Needed", MessageId = "0#")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobDocumentIdentity coreJobDocumentIdentity)
        {
            ArgumentValidator.ValidateForNotNull("coreJobDocumentIdentity", coreJobDocumentIdentity);

            this.DocumentId = coreJobDocumentIdentity.DocumentId;
            // A null core identity leaves the current JobIdentity in place. Otherwise the whole
            // identity is converted, not just its Id.
            if (coreJobDocumentIdentity.JobIdentity != null)
            {
                this.JobIdentity.ConvertFromCoreModel(coreJobDocumentIdentity.JobIdentity);
            }

            this.InstanceId = coreJobDocumentIdentity.InstanceId;
            if (coreJobDocumentIdentity.DocumentSetDocTypeIdentity != null)
            {
                this.DocumentSetDocTypeIdentity = new Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeIdentity();
                this.DocumentSetDocTypeIdentity.ConvertFromCoreModel(coreJobDocumentIdentity.DocumentSetDocTypeIdentity);
            }
        }
        #endregion
    }
}
