namespace DalsaTix.Core.Model.Widgets
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Desktop info
    /// </summary>
    [DataContract]
    public class DesktopInfo : IXmlConvertible
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DesktopInfo()
        {
            this.Initialize();
        }

        /// <summary>
        /// Desktop view type
        /// </summary>
        [DataMember]
        public ViewType ViewType { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Widget configuration list
        /// </summary>
        [DataMember]
        public DesktopWidgetCollection DesktopWidgets { get; set; }

        /// <summary>
        /// XML conversion is not supported for this type.
        /// </summary>
        /// <param name="xmlData">XML data</param>
        /// <param name="converterFilter">Converter filter</param>
        /// <returns>Never returns.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// XML conversion is not supported for this type.
        /// </summary>
        /// <param name="existingXmlData">Existing XML data</param>
        /// <param name="options">Converter options</param>
        /// <returns>Never returns.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Initializes the embedded collections.
        /// </summary>
        private void Initialize()
        {
            // Empty strings keep Name and Description non-null when a message omits them.
            // DesktopWidgets is not created and may be null.
            this.Name = string.Empty;
            this.Description = string.Empty;
            // Carousel is the fallback, so a message without ViewType yields Carousel rather than
            // default(ViewType).
            this.ViewType = ViewType.Carousel;
        }

        /// <summary>
        /// Initialize any non-serialized fields before deserialization begins.
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because deserialization skips the constructor.
            // Values present in the payload replace these defaults.
            this.Initialize();
        }
    }
}
