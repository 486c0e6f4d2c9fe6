using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    /// <summary>
    /// Defines alert export options
    /// </summary>
    [DataContract]
    public class AlertExportOptions
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AlertExportOptions"/> class.
        /// </summary>
        public AlertExportOptions()
        {
            // Initialize sets nothing, so after construction ProcessExportOptions is null and
            // ExportAssociatedProcess is false unless assigned.
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the export options to apply to the associated process when exporting.
        /// </summary>
        /// <value>The process export options.</value>
        [DataMember]
        public ProcessExportOptions ProcessExportOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the associated process should also be exported or not.
        /// </summary>
        /// <value><c>true</c> if [export associated process]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ExportAssociatedProcess { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called when deserializing is in progress
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs because the serializer bypasses the constructor. Any default later placed
            // in Initialize will then also apply to deserialized instances.
            Initialize();
        }

        #endregion
    }
}
