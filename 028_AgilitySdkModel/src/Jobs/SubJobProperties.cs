/*
 * Describes a sub job, with two job identities, its process, variables, history, process type,
 * expected finish time and roles, and converts it to and from the server SubJobProperties. The
 * constructor creates every nested object so both conversions can call into them directly.
 * Converting to the server model builds a fresh server object, adds converted variables and
 * history into it and rebuilds roles one by one. Converting from it fills the existing nested
 * objects in place, skips empty variable and history lists and appends each server role to Roles.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Roles;
using Agility.Sdk.Model.Variables;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;
using ServerModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// SubJobProperties
    /// </summary>
    [DataContract(Name = "SubJobProperties", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SubJobProperties : IExtensibleDataObject, ICoreModelConvertible<ServerCoreModel.SubJobProperties>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SubJobProperties()
        {
            // These instances are what ConvertFromCoreModel fills in place, so if one is set to
            // null beforehand, that call throws a NullReferenceException.
            JobIdentity = new JobIdentity();
            SubJobIdentity = new JobIdentity();
            Process = new ProcessIdentity();
            Variables = new JobVariableCollection();
            History = new JobHistoryCollection();
            ProcessType = new ProcessType();
            Roles = new JobRoleCollection();
        }

        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the JobIdentity
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 1, IsRequired = false)]
        public JobIdentity JobIdentity { get; set; }
        
        /// <summary>
        /// Sets the SubJobIdentity
        /// </summary>
        [DataMember(Name = "SubJobIdentity", Order = 2, IsRequired = false)]
        public JobIdentity SubJobIdentity { get; set; }

        /// <summary>
        /// Sets the Process identity
        /// </summary>
        [DataMember(Name = "Process", Order = 3, IsRequired = false)]
        public ProcessIdentity Process { get; set; }
        
        /// <summary>
        /// Gets/Sets the variables associated with the job
        /// </summary>
        [DataMember(Name = "Variables", Order = 4, IsRequired = false)]
        public JobVariableCollection Variables { get; set; }

        /// <summary>
        /// Gets/Sets the History of the job
        /// </summary>
        [DataMember(Name = "History", Order = 5, IsRequired = false)]
        public JobHistoryCollection History { get; set; }
        
        /// <summary>
        /// Gets/Sets the process type
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 6, IsRequired = false)]
        public ProcessType ProcessType { get; set; }
        
        /// <summary>
        /// Gets/Sets the expected finish time for the sub job
        /// </summary>
        [DataMember(Name = "ExpectedFinishDateTime", Order = 7, IsRequired = false)]
        public DateTime ExpectedFinishDateTime { get; set; }

        /// <summary>
        /// Gets/Sets the sub job roles
        /// </summary>
        [DataMember(Name = "Roles", Order = 8, IsRequired = false)]
        public JobRoleCollection Roles{ get; set; }

        /// <summary>
        /// Gets or sets the extension data bag for this class. 
        /// </summary>
        public ExtensionDataObject ExtensionData 
        {
            get => extensionDataObjectvalue;
            
            set => extensionDataObjectvalue = value;
            
        }

        /// <summary>
        /// Converts to core model
        /// </summary>
        /// <returns></returns>
        public ServerCoreModel.SubJobProperties ConvertToCoreModel()
        {
            var subJobProperties = new ServerCoreModel.SubJobProperties();
            subJobProperties.JobIdentity = JobIdentity.ConvertToCoreModel();
            subJobProperties.SubJobIdentity = SubJobIdentity.ConvertToCoreModel();
            subJobProperties.Process = Process.ConvertToCoreModel();
            // Items are added one at a time into the new server object's own Variables and History
            // collections instead of replacing those collections.
            foreach (var variable in Variables.ConvertToCoreModel())
            {
                subJobProperties.Variables.Add(variable);
            }
            foreach (var history in History.ConvertToCoreModel())
            {
                subJobProperties.History.Add(history);
            }
            subJobProperties.ProcessType = ProcessType.ConvertToCoreModel();
            subJobProperties.ExpectedFinishDateTime = ExpectedFinishDateTime;
            // Roles, in contrast, gets a new RoleCollection, and each SDK role is rebuilt by hand
            // in the same order.
            subJobProperties.Roles = new ServerModel.Roles.RoleCollection();
            foreach (var role in Roles)
            {
                // RoleType is read from the SDK wrapper's Value and cast through int to the server
                // enumeration, so the number is carried over with no check that it names a member.
                var modelRole = new DalsaTix.Core.Model.Roles.Role()
                {
                    RoleType = (ServerModel.Enumerations.RoleType)(int)role.RoleType.Value,
                    Identity = role.Identity.ConvertToCoreModel()
                };
                // Associated resources are converted into the collection owned by the new server
                // role rather than assigned as a separate collection.
                role.AssociatedResources.ConvertCollectionToCoreModel(modelRole.AssociatedResources);
            
                subJobProperties.Roles.Add(modelRole);
            }
            return subJobProperties;
        }

        /// <summary>
        /// Converts the core model to SDK model
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(ServerCoreModel.SubJobProperties coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The three identities are filled on their current instances rather than replaced.
            JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            SubJobIdentity.ConvertFromCoreModel(coreModelObject.SubJobIdentity);
            Process.ConvertFromCoreModel(coreModelObject.Process);
            // Variables and History are converted only when the server list exists and has at
            // least one item; for a null or empty list the SDK collection keeps whatever it
            // already held, such as the empty collection from the constructor.
            if (coreModelObject.Variables != null && coreModelObject.Variables.Count > 0)
            {
                Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }
            if (coreModelObject.History != null && coreModelObject.History.Count > 0)
            {
                History.ConvertFromCoreModel(coreModelObject.History);
            }

            // ProcessType, unlike the identities, is replaced with a new instance before being
            // filled, so earlier values in it are dropped.
            ProcessType = new ProcessType();
            ProcessType.ConvertFromCoreModel(coreModelObject.ProcessType);       
            ExpectedFinishDateTime = coreModelObject.ExpectedFinishDateTime;
            // A null role list is skipped; otherwise each server role becomes a new JobRole
            // appended to Roles, so roles already present stay and a second call adds the same
            // roles again.
            if (coreModelObject.Roles != null)
            {
                foreach (var role in coreModelObject.Roles)
                {
                    var jobRole = new JobRole();
                    jobRole.Identity.ConvertFromCoreModel(role.Identity);
                    jobRole.AssociatedResources.ConvertFromCoreModel(role.AssociatedResources);
                    // RoleType gets a fresh wrapper, which is then filled from the server value
                    // cast to the RoleType enumeration.
                    jobRole.RoleType = new Sdk.Model.Roles.RoleType();
                    jobRole.RoleType.ConvertFromCoreModel(((ServerModel.Enumerations.RoleType) role.RoleType));
                    Roles.Add(jobRole);
                }
            }
        }
    }
}
