namespace DalsaTix.Core.Model.Users
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Widgets;

    /// <summary>
    /// User settings
    /// </summary>
    [DataContract]
    public class UserSettings : IXmlConvertible
    {
        /// <summary>
        /// Settings constructor
        /// </summary>
        public UserSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Desktop info collection
        /// </summary>
        [DataMember]
        public DesktopInfoCollection Desktops { get; set; }

        /// <summary>
        /// Global widgets collection
        /// </summary>
        [DataMember]
        public WidgetInfoCollection GlobalWidgets { get; set; }

        /// <summary>
        /// Custom widget collection
        /// </summary>
        [DataMember]
        public WidgetInfoCollection CustomWidgets { get; set; }

        /// <summary>
        /// Mobile device setting
        /// </summary>
        [DataMember]
        public MobileDeviceSettings MobileDeviceSettings { get; set; }

        /// <summary>
        /// XML conversion is not supported for this type.
        /// </summary>
        /// <param name="xmlData">XML data</param>
        /// <param name="converterFilter">Converter filter</param>
        /// <returns>Never returns.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            // Because both conversions throw, any code that converts through IXmlConvertible fails
            // on this type. It can only travel as a data contract.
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
            // MobileDeviceSettings is not created here. It stays null unless assigned or present
            // in the message.
            this.Desktops = new DesktopInfoCollection();
            this.CustomWidgets = new WidgetInfoCollection();
            this.GlobalWidgets = new WidgetInfoCollection();
        }

        /// <summary>
        /// Initialize any non-serialized fields before deserialization begins.
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor is skipped during DataContract deserialization. This hook runs
            // first, so collections missing from the message are empty rather than null.
            this.Initialize();
        }
    }
}
