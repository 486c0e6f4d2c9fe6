namespace DalsaTix.Core.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// This represents the ImportSourceSettings class.
    /// Returned/consumed by the ImportConnection service.
    /// </summary>
    [XmlInclude(typeof(PassiveImportSourceSettings))]
    [KnownType(typeof(PassiveImportSourceSettings))]
    [XmlInclude(typeof(ActiveImportSourceSettings))]
    [KnownType(typeof(ActiveImportSourceSettings))]
    [DataContract]
    public abstract class ImportSourceSettings
    {
        #region Data Contract Properties

        /// <summary>
        /// Gets/sets the NormalizeImages.
        /// </summary>
        [DataMember]
        public Boolean NormalizeImages { get; set; }

        /// <summary>
        /// Gets/sets the MaxConcurrentPollSize.
        /// </summary>
        [DataMember]
        public Int16 MaxConcurrentPollSize { get; set; }
        #endregion
    }
}
