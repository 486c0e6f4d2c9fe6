/*
 * Carries the data logged for rolling back a process, namely its identity plus collections of
 * roles, notes, test cases and export connector mappings, and converts it to and from the core
 * model's ProcessRollbackLogData. The constructor creates every member. ConvertToCoreModel
 * converts each non-null member and appends its items to the matching collection of a new core
 * object. ConvertFromCoreModel fills each existing member in place from the core object.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture.Export;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes.Test;
using Agility.Sdk.Model.Roles;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Holds the rollback log data of a process
    /// </summary>
    #region DataContract

    [DataContract(Name = "ProcessRollbackLogData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    #endregion  DataContract

    public class ProcessRollbackLogData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessRollbackLogData>
    {
        public ProcessRollbackLogData()
        {
            // These instances are the targets that ConvertFromCoreModel writes into.
            // DataContractSerializer skips this constructor, so a deserialized object has only the
            // members its payload carried.
            ProcessIdentity = new ProcessIdentity();

            Roles = new RoleCollection();
            ProcessNotes = new ProcessNoteCollection();
            TestCases = new TestCaseCollection();
            ExportConnectorMappings = new ExportConnectorMappingCollection();
        }

        #region DataMembers

        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember(Name = "Roles", Order = 2, IsRequired = false)]
        public RoleCollection Roles { get; set; }

        [DataMember(Name = "ProcessNotes", Order = 3, IsRequired = false)]
        public ProcessNoteCollection ProcessNotes { get; set; }

        /// <summary>
        /// Serialized under the name TestCaseCollection rather than the property name. The explicit
        /// Name keeps the wire name fixed if the property is renamed.
        /// </summary>
        [DataMember(Name = "TestCaseCollection", Order = 4, IsRequired = false)]
        public TestCaseCollection TestCases { get; set; }

        [DataMember(Name = "ExportConnectorMapping", Order = 5, IsRequired = false)]
        public ExportConnectorMappingCollection ExportConnectorMappings { get; set; }
        #endregion DataMembers

        #region IExtensibleDataObject
        /// <summary>
        /// Placeholder for custom data. SOAP and WCF can transfer additional metadata externally
        /// without breaking changes in the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #endregion IExtensibleDataObject

        #region Conversion Methods

        /// <summary>
        /// Converts the transport object into a Core Model Version
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessRollbackLogData ConvertToCoreModel()
        {
            // Each call returns a new core object and leaves this instance unchanged.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessRollbackLogData();
            // ProcessIdentity and the collections below are skipped when null.
            if (ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
            }
            if (ProcessNotes != null)
            {
                // The collection's ConvertToCoreModel yields core items, which are appended one by
                // one to the core object's own ProcessNotes, after anything its constructor put
                // there.
                foreach (
                    var processNote4Convert in
                        ProcessNotes.ConvertToCoreModel())
                {

                    coreModelObject.ProcessNotes.Add(
                        processNote4Convert);
                }
            }
            if (Roles != null)
            {
                // Roles, test cases and connector mappings follow the same append pattern, in that
                // order after the notes.
                foreach (var role in Roles.ConvertToCoreModel()) 
                {
                    coreModelObject.Roles.Add(role);
                }
            }

            if (TestCases != null)
            {
                foreach (var item in TestCases.ConvertToCoreModel())
                {
                    coreModelObject.TestCases.Add(item);
                }
            }
            if (ExportConnectorMappings != null)
            {
                foreach (var item in ExportConnectorMappings.ConvertToCoreModel())
                {
                    coreModelObject.ExportConnectorMappings.Add(item);
                }
            }
            return coreModelObject;
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessRollbackLogData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only the core side is null-checked. Each transport member must already exist, as the
            // constructor ensures, because it is updated in place rather than created here. A null
            // core member leaves the matching transport member unchanged.
            if (coreModelObject.ProcessIdentity != null)
            {
                ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            if (coreModelObject.ProcessNotes != null)
            {
                ProcessNotes.ConvertFromCoreModel(coreModelObject.ProcessNotes);
            }

            if (coreModelObject.Roles != null)
            {
                Roles.ConvertFromCoreModel(coreModelObject.Roles);

            }
            if (coreModelObject.TestCases != null)
            {
                TestCases.ConvertFromCoreModel(coreModelObject.TestCases);
            }
            if (coreModelObject.ExportConnectorMappings != null)
            {
                ExportConnectorMappings.ConvertFromCoreModel(coreModelObject.ExportConnectorMappings);
            }
        }
        #endregion ConversionMethods
    }
}
