namespace Agility.Sdk.Model.Capture {
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System;
    using System.IO;
    using System.ServiceModel;

    /// <summary>
    /// The message used for project importing and exporting via Sdk API
    /// </summary>
    [MessageContract]
    public class ProjectData: ICoreModelConvertible<DalsaTix.Core.Model.Capture.ProjectData> {

        /// <summary>
        /// Gets or sets the session identifier associated with this instance.
        /// </summary>
        [MessageHeader]
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets the project definition for the current context.
        /// </summary>
        [MessageHeader]
        public ProjectDefinition ProjectDefinition { get; set; }

        /// <summary>
        /// Gets or sets the status value.
        /// </summary>
        [MessageHeader]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the stream containing the zipped project folder data.
        /// </summary>
        [MessageBodyMember]
        public Stream ProjectFolderZipStream { get; set; }

        /// <summary>
        /// Builds the server model from this message. ProjectDefinition must be set, because it is
        /// dereferenced without a null check. The zip stream is handed over as the same instance,
        /// so the caller and the core model share one stream position.
        /// </summary>
        public DalsaTix.Core.Model.Capture.ProjectData ConvertToCoreModel() {
            return new DalsaTix.Core.Model.Capture.ProjectData {
                ProjectDefinition = this.ProjectDefinition.ConvertToCoreModel(),
                ProjectFolderZipStream = this.ProjectFolderZipStream,
                SessionId = this.SessionId,
                Status = this.Status
            };
        }

        /// <summary>
        /// Fills this message from a server model. A null ProjectDefinition on the core side is
        /// passed on to ProjectDefinition.ConvertFromCoreModel, which rejects it through its own
        /// null validation.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ProjectData coreModelObject) {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A message built by WCF from headers may leave ProjectDefinition null, so one is
            // created before it is filled.
            if (this.ProjectDefinition == null) {
                this.ProjectDefinition = new ProjectDefinition();
            }
            this.ProjectDefinition.ConvertFromCoreModel(coreModelObject.ProjectDefinition);
            this.ProjectFolderZipStream = coreModelObject.ProjectFolderZipStream;
            this.SessionId = coreModelObject.SessionId;
            this.Status = coreModelObject.Status;
        }
    }
}
