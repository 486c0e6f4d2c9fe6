using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Runtime action
    /// </summary>
    [DataContract]
    public class RuntimeAction
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RuntimeAction()
        {
            // A new action carries no activity settings, and its Name and ActionType stay at their
            // language defaults.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the Name of this runtime action
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Gets or sets the action type of this runtime action
        /// </summary>
        [DataMember]
        public CpuServerActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets the runtime activity settings for the image processing activity
        /// </summary>
        [DataMember]
        public ImageProcessingRuntimeActivitySettings ImageProcessingActivitySettings { get; set; }


        /// <summary>
        /// Gets or sets the runtime activity settings for the separation/classification activity data
        /// </summary>
        [DataMember]
        public SeparationClassificationRuntimeActivitySettings SeparationClassificationCaptureActivitySettings { get; set; }

        /// <summary>
        /// Gets or sets the runtime activity settings for the extraction settings
        /// </summary>
        [DataMember]
        public ExtractionActivityRuntimeSettings ExtractionActivitySettings { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // Only these two settings are reset. ExtractionActivitySettings is not touched here,
            // but it is still null on a fresh or deserialized instance, because nothing else
            // assigns it.
            ImageProcessingActivitySettings = null;
            SeparationClassificationCaptureActivitySettings = null;
        }

        /// <summary>
        /// Deserialization callback used to initialize a new instance of the runtime action
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so this runs before members are read. Settings
            // absent from the payload therefore remain null.
            Initialize();
        }
    }
}
