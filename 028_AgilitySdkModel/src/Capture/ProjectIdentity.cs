/*
 * Holds a project's identifier, numeric version and name as an SDK data contract and copies them
 * one for one to and from the core project identity.
 */
namespace Agility.Sdk.Model.Capture {
    using DalsaTix.Core.Model.Capture.Projects;
    using Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// The project identity
    /// </summary>
    [DataContract(Name = "ProjectIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProjectIdentity: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Projects.ProjectIdentity> {
        

        public ProjectIdentity() {
           
        }

        /// <summary>
        /// Gets or sets the project identifier.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the version of the project.
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        public double Version {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name {
            get;
            set;
        }

        /// <summary>
        /// Keeps unrecognised data members across serialization; it is not carried into or out of
        /// the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        
        /// <summary>
        /// Each call builds a new core identity, so later changes to this instance do not reach an
        /// object already returned.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Projects.ProjectIdentity ConvertToCoreModel() {

            return new DalsaTix.Core.Model.Capture.Projects.ProjectIdentity() {

                Id = this.Id,
                Name = this.Name,
                Version = this.Version
            };
        }

        /// <summary>
        /// Rejects a null core object before any field is touched, then overwrites all three
        /// fields, including with null strings from the source.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Projects.ProjectIdentity coreModelObject) {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
        }
    }
}
