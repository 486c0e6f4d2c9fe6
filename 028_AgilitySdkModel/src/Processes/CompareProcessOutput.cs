/*
 * Carries the result of comparing two processes across the service contract: per-artefact compare
 * results plus the left and right processes. ConvertToCoreModel builds a new core object, and
 * ConvertFromCoreModel fills this instance. Both hand each nested member to that member's own
 * converter. A null member is skipped in either direction rather than becoming an empty object.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.CompareProcessOutput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CompareProcessOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CompareProcessOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.CompareProcessOutput>
    {
        /// <summary>
        /// Gets or sets the artefacts.
        /// </summary>
        [DataMember(Name = "Artefacts", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Compare.ArtefactCompareResultCollection Artefacts { get; set; }

        /// <summary>
        /// Gets or sets the leftside process.
        /// </summary>
        [DataMember(Name = "LeftsideProcess", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Process LeftsideProcess { get; set; }

        /// <summary>
        /// Gets or sets the rightside process.
        /// </summary>
        [DataMember(Name = "RightsideProcess", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Process RightsideProcess { get; set; }

        /// <summary>
        /// Holds members the serializer reads but this contract doesn't define. Neither conversion
        /// method copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.CompareProcessOutput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.CompareProcessOutput();
            // Artefacts go into a fresh core collection filled by ConvertCollectionToCoreModel;
            // when null, the core property keeps whatever the core constructor gave it.
            if (this.Artefacts != null)
            {
                coreModelObject.Artefacts = new DalsaTix.Core.Model.Compare.ArtefactCompareResultCollection();
                this.Artefacts.ConvertCollectionToCoreModel(coreModelObject.Artefacts);
            }
            // Each process is checked and converted on its own, so a null left side still lets the
            // right side convert.
            if (this.LeftsideProcess != null)
            {
                coreModelObject.LeftsideProcess = this.LeftsideProcess.ConvertToCoreModel();
            }
            if (this.RightsideProcess != null)
            {
                coreModelObject.RightsideProcess = this.RightsideProcess.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.CompareProcessOutput coreModelObject)
        {
            // Rejects a null input before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member leaves the matching property here unassigned, so a value set
            // earlier on this instance is kept, not cleared.
            if (coreModelObject.Artefacts != null)
            {
                this.Artefacts = new Agility.Sdk.Model.Compare.ArtefactCompareResultCollection();
                this.Artefacts.ConvertFromCoreModel(coreModelObject.Artefacts);
            }
            if (coreModelObject.LeftsideProcess != null)
            {
                // A new SDK Process is created for each call, so the result never shares an object
                // with a previous LeftsideProcess.
                this.LeftsideProcess = new Agility.Sdk.Model.Processes.Process();
                this.LeftsideProcess.ConvertFromCoreModel(coreModelObject.LeftsideProcess);
            }
            if (coreModelObject.RightsideProcess != null)
            {
                this.RightsideProcess = new Agility.Sdk.Model.Processes.Process();
                this.RightsideProcess.ConvertFromCoreModel(coreModelObject.RightsideProcess);
            }
        }
    }
}
