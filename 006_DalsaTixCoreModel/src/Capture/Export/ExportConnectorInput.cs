using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using Agility.Common.Validation;

using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using System;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region ExportConnectorInput

    /// <summary>
    /// Defines the basic connector input and behavior
    /// </summary>
    [DataContract]
    [Serializable]
    public class ExportConnectorInput
    {
        /// <summary>
        /// Defines the unique Id of the document to be processed by the connector.
        /// </summary>
        [DataMember]
        public string DocumentId
        {
            // All identities are plain auto-properties with no validation, so a connector must
            // treat null or empty values as possible.
            get;
            set;
        }

        /// <summary>
        /// Defines the id of the document's parent folder.
        /// </summary>
        [DataMember]
        public string FolderId
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the identity of the process associated with the batch.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get;
            set;
        }


        /// <summary>
        /// Defines the identity of the job activity in which thae connector is currently executing.
        /// </summary>
        [DataMember]
        public JobActivityIdentity JobActivityIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// If page image is to be exported instead of document, then pass True
        /// and <see cref="PageRenditionNumber"/>
        /// </summary>
        [DataMember]
        public bool TakePageImageFromRendition { get; set; }

        /// <summary>
        /// If <see cref="TakePageImageFromRendition"/> is set to True, then pass
        /// the rendition number(s) from which to retrieve the page image
        /// </summary>
        [DataMember]
        public short PageRenditionNumber { get; set; }

        /// <summary>
        /// This property informs the connector whether to export in the order source or in the validated order.
        /// </summary>
        [DataMember]
        public ExportOrder ExportOrder { get; set; }

        /// <summary>
        /// This property informs the connector to export the source document or not.
        /// </summary>
        [DataMember]
        public bool ExportSourceDocument { get; set; }

        /// <summary>
        /// This property informs the connector to export the page information or not.
        /// </summary>
        [DataMember]
        public bool ExportPageImage { get; set; }

        /// <summary>
        /// This property helps to mark the batches as completed or not
        /// </summary>
        [DataMember]
        public bool MarkCompleted { get; set; }

        /// <summary>
        /// This property helps to include annotations or not
        /// </summary>
        [DataMember]
        public IncludeAnnotationOption IncludeAnnotations { get; set; }

        /// <summary>
        /// This property informs the system whether to stop or not
        /// </summary>
        [DataMember]
        public bool StopOnError { get; set; }

        /// <summary>
        /// This property informs the system whether to log the errors or stop
        /// </summary>
        [DataMember]
        public ErrorHandling ErrorHandling { get; set; }
    }
    #endregion ExportConnectorInput
}
