using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using System;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the SubJobProperties
    /// </summary>
    [DataContract(Name = "SubJobProperties2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SubJobProperties2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.SubJobProperties>
    {
        /// <summary>
        /// Constructor for SubJobProperties
        /// </summary>
        public SubJobProperties2()
        {
            // The constructor creates every reference member because ConvertToCoreModel
            // dereferences JobIdentity, SubJobIdentity, Process, Variables, History and Roles
            // without null checks. Those members must stay non-null before converting.
            JobIdentity = new JobIdentity();
            SubJobIdentity = new JobIdentity();
            Process = new ProcessIdentity();
            Variables = new JobVariableCollection();
            History = new JobHistoryCollection();
            Roles = new JobRole3Collection();
        }

        /// <summary>
        /// Gets or sets <see cref="JobIdentity"/>
        /// </summary>
        /// <remarks>
        /// Identifies the parent Job and contains a Facility.
        /// </remarks>
        [DataMember(Name = "JobIdentity", Order = 1, IsRequired = false)]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets <see cref="JobIdentity"/>
        /// </summary>
        /// <remarks>
        /// Identifies this subjob and contains a Facility.
        /// </remarks>
        [DataMember(Name = "SubJobIdentity", Order = 2, IsRequired = false)]
        public JobIdentity SubJobIdentity { get; set; }

        /// <summary>
        /// Gets or sets <see cref="ProcessIdentity"/>
        /// </summary>
        /// <remarks>
        /// Identifies the process of this subjob.
        /// </remarks>
        [DataMember(Name = "Process", Order = 3, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets <see cref="JobVariableCollection"/>
        /// </summary>
        /// <remarks>
        /// The variables of this subjob.
        /// </remarks>
        [DataMember(Name = "Variables", Order = 4, IsRequired = false)]
        public JobVariableCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets <see cref="JobHistoryCollection"/>
        /// </summary>
        /// <remarks>
        /// The history of this subjob.
        /// </remarks>
        [DataMember(Name = "History", Order = 5, IsRequired = false)]
        public JobHistoryCollection History { get; set; }

        /// <summary>
        /// Gets or sets <see cref="ProcessType"/>
        /// </summary>
        /// <remarks>
        /// Determines how this subjob behaves: like a Job or a Sub-Process. Jobs running on SQL Server cannot be Sub-Processed.
        /// </remarks>
        [DataMember(Name = "ProcessType", Order = 6, IsRequired = false)]
        public ProcessType ProcessType { get; set; }

        /// <summary>
        /// Gets or sets <see cref="DateTime"/>
        /// </summary>
        /// <remarks>
        /// The moment when this processing is expected to complete.
        /// </remarks>
        [DataMember(Name = "ExpectedFinishDateTime", Order = 7, IsRequired = false)]
        public DateTime ExpectedFinishDateTime { get; set; }

        /// <summary>
        /// Gets or sets Roles
        /// </summary>
        /// <remarks>
        /// Used as parameter input when updating the roles in the subjob
        /// </remarks>    
        [DataMember(Name = "Roles", Order = 8, IsRequired = false)]
        public JobRole3Collection Roles { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Gets or sets <see cref="ExtensionDataObject"/>
        /// </summary>
        /// <remarks>
        /// Not Used.
        /// </remarks>  
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK Model SubJobProperties to Core Model SubJobProperties.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Jobs.SubJobProperties ConvertToCoreModel()
        {
            var subJobProperties = new DalsaTix.Core.Model.Jobs.SubJobProperties();

            // Each identity and the process are converted into a new core object, and the result
            // is assigned to the core properties.
            subJobProperties.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            subJobProperties.SubJobIdentity = this.SubJobIdentity.ConvertToCoreModel();
            subJobProperties.Process = this.Process.ConvertToCoreModel();

            // Variables and history are added to collections that already exist on the new core
            // SubJobProperties. Its constructor must create them, because nothing here assigns
            // them.
            foreach (var variable in Variables.ConvertToCoreModel())
            {
                subJobProperties.Variables.Add(variable);
            }
            foreach (var jobHistory in History.ConvertToCoreModel())
            {
                subJobProperties.History.Add(jobHistory);
            }

            if (this.ProcessType != null)
            {
                subJobProperties.ProcessType = this.ProcessType.ConvertToCoreModel();
            }
            subJobProperties.ExpectedFinishDateTime = this.ExpectedFinishDateTime;

            // Roles is given a new RoleCollection here instead of relying on one from the core
            // constructor, as Variables and History do.
            subJobProperties.Roles = new DalsaTix.Core.Model.Roles.RoleCollection();
            foreach (JobRole3 role in this.Roles)
            {
                DalsaTix.Core.Model.Roles.Role coreRole = new DalsaTix.Core.Model.Roles.Role();
                // The cast keeps the numeric value of the SDK role type. The numbers of the SDK
                // and core RoleType enumerations must stay aligned, or roles arrive with a
                // different type.
                coreRole.RoleType = (DalsaTix.Core.Model.Enumerations.RoleType)role.RoleType.Value;
                coreRole.Identity = role.Identity.ConvertToCoreModel();
                // Associated resources are written into the collection the new core Role already
                // holds. They are not assigned.
                role.AssociatedResources.ConvertCollectionToCoreModel(coreRole.AssociatedResources);
                subJobProperties.Roles.Add(coreRole);
            }

            return subJobProperties;
        }

        /// <summary>
        /// Converts Core Model SubJobProperties to SDK Model SubJobProperties.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.SubJobProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The identities and the process are converted into the instances this object already
            // holds, so those instances must exist (the constructor provides them).
            this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            this.SubJobIdentity.ConvertFromCoreModel(coreModelObject.SubJobIdentity);

            this.Process.ConvertFromCoreModel(coreModelObject.Process);

            // Variables and History are converted only when the core side has entries. On null or
            // empty, the collections already held are kept as they are.
            if (coreModelObject.Variables != null && coreModelObject.Variables.Count > 0)
            {
                this.Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }
            if (coreModelObject.History != null && coreModelObject.History.Count > 0)
            {
                this.History.ConvertFromCoreModel(coreModelObject.History);
            }
            // A new ProcessType is created here because the constructor does not create one.
            this.ProcessType = new Processes.ProcessType();
            this.ProcessType.ConvertFromCoreModel(coreModelObject.ProcessType);
            this.ExpectedFinishDateTime = coreModelObject.ExpectedFinishDateTime;

            // When the core Roles is null, the existing collection is left untouched.
            if (coreModelObject.Roles != null)
            {
                // Roles are appended to the current collection. Converting twice into the same
                // instance lists every role twice.
                foreach (DalsaTix.Core.Model.Roles.Role coreModelRole in coreModelObject.Roles)
                {
                    // JobRole3 must supply Identity and AssociatedResources, which are converted
                    // in place. RoleType is not supplied by it and is created two lines below.
                    JobRole3 role = new JobRole3();
                    role.Identity.ConvertFromCoreModel(coreModelRole.Identity);
                    role.AssociatedResources.ConvertFromCoreModel(coreModelRole.AssociatedResources);
                    role.RoleType = new Roles.RoleType();
                    role.RoleType.ConvertFromCoreModel(coreModelRole.RoleType);
                    Roles.Add(role);
                }
            }
        }

        #endregion
    }
}
