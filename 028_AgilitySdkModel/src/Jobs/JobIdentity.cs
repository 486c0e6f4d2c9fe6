using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

using CoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Represents a unique job by its identity value.
    /// </summary>
    [DataContract(Name="JobIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobIdentity>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobIdentity()
        {
            // Starts as an empty string, not null, so serialized identities and conversions always
            // carry a non-null Id unless a caller sets null.
            Id = String.Empty;
        }

        /// <summary>
        /// The string value of the job identity.
        /// </summary>
        [DataMember(Name="Id", Order=1, IsRequired=false)]
        public String Id { get; set; }
        
        /// <summary>
        /// The extension data for this object as required by .NET 4.0
        /// extensible data objects.
        /// </summary>        
        public ExtensionDataObject ExtensionData{ get; set; }

        /// <summary>
        /// Convert to the Core Model representation.
        /// </summary>
        /// <returns>Converted JobIdentity instance.</returns>
        public CoreModel.JobIdentity ConvertToCoreModel()
        {
            // A new core identity is created on each call, so changing it later does not affect
            // this object.
            CoreModel.JobIdentity coreJobIdentity = new DalsaTix.Core.Model.Jobs.JobIdentity();
            // Copied as is. No trimming or format check happens here.
            coreJobIdentity.Id = Id;

            return coreJobIdentity;
        }

        /// <summary>
        /// Converts a <see cref="CoreModel.JobIdentity"/> instance into its WCF/SDK
        /// model representation.
        /// </summary>
        /// <param name="coreModelObject">A <see cref="CoreModel.JobIdentity"/> instance to convert.</param>
        public void ConvertFromCoreModel(CoreModel.JobIdentity coreModelObject)
        {
            // Rejected when null with the label "Job Identity". The Id is assigned only after
            // validation passes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("Job Identity", coreModelObject);
            // Copied as is. A null core Id makes this Id null, which replaces the empty-string
            // default.
            Id = coreModelObject.Id;
        }
    }
}
