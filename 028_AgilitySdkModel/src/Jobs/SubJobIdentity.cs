/*
 * Identifies a sub job together with its parent job, and converts to and from the core
 * JobIdentity. In the core type the parent id sits in Id and the sub job id in SubJobId. Both
 * directions copy the two strings as they are, nulls included.
 */
#region Namespaces

using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Contract Class for  SubJobIdentity
    /// </summary>
    [DataContract(Name = "SubJobIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SubJobIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobIdentity>
    {
        #region Public Properties

        /// <summary>
        /// Initializes a new instance of the SubJobIdentity class.
        /// </summary>
        public SubJobIdentity()
        {
            // Both ids default to empty strings for instances created in code;
            // DataContractSerializer does not run this constructor.
            JobId = string.Empty;
            SubJobId = string.Empty;
        }

        /// <summary>
        /// Parent JobId for the SubJob
        /// </summary>
        [DataMember(Name = "JobId", IsRequired = false, Order = 1)]
        public string JobId
        {
            get;
            set;
        }

        /// <summary>
        /// The Id of the SubJob for the corresponding JobId
        /// </summary>
        [DataMember(Name = "SubJobId", IsRequired = false, Order = 1)]
        public string SubJobId
        {
            // Both members use Order 1, so DataContractSerializer orders them alphabetically and
            // writes JobId before SubJobId.
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Public Proprties
        #region Public Methods

        public DalsaTix.Core.Model.Jobs.JobIdentity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Jobs.JobIdentity jobIdentity = new DalsaTix.Core.Model.Jobs.JobIdentity();
            // JobId maps to the core Id. Values are assigned as read, so a null here gives a null
            // core Id, and a null core Id gives a null JobId.
            jobIdentity.Id = JobId;
            jobIdentity.SubJobId = SubJobId;

            return jobIdentity;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            JobId = coreModelObject.Id;
            SubJobId = coreModelObject.SubJobId;
        }
        #endregion

    }
}
