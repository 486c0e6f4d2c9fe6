using System;
using System.Runtime.Serialization;
using DalsaTix.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents the minimal JobActivity SDK resource data
    /// </summary>
    [DataContract(Name = "JobActivityIdentity2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityIdentity2 : JobActivityIdentity, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityIdentity2" /> class.
        /// </summary>
        public JobActivityIdentity2()
        {
        }

        /// <summary>
        /// Gets or sets the sub node identifier.
        /// </summary>
        /// <value>
        /// The sub node identifier.
        /// </value>
        [DataMember(Name = "SubNodeId", Order = 1, IsRequired = false)]
        public short SubNodeId { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public new DalsaTix.Core.Model.Activities.JobActivityIdentity ConvertToCoreModel()
        {
            // The base builds the core identity first; SubNodeId is then added on top, so the base
            // fields are never overwritten here.
            DalsaTix.Core.Model.Activities.JobActivityIdentity coreModelObject = base.ConvertToCoreModel();
            coreModelObject.SubNodeId = this.SubNodeId;

            return coreModelObject;
        }

        /// <summary>
        /// Loads the contract object from a Core Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityIdentity coreModelObject)
        {
            // Validate
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Convert
            base.ConvertFromCoreModel(coreModelObject);
            // The base conversion runs first and validates again; SubNodeId is the only member
            // this level adds.
            this.SubNodeId = coreModelObject.SubNodeId;
        }
    }
}
