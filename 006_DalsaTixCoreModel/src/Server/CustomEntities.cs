using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Server
{
    #region Report Field
    [DataContract]
    public class ReportField
    {
        public ReportField()
        {
            this.Initialize();
        }

        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrItemsToDisplay is a proper name for us.")]
        [DataMember]
        public ReportFieldEntityCollection arrItemsToDisplay { get; set; }

        [DataMember]
        public int ControlTypeToDisplay { get; set; }
        [DataMember]
        public int MaxLength { get; set; }

        [DataMember]
        public int FieldType { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TableName { get; set; }

        [DataMember]
        public int DataType { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Lookup { get; set; }

        [DataMember]
        public string ID { get; set; }


        [DataMember]
        public string Source { get; set; }

        /// <summary>
        /// Strings start empty rather than null and numbers at zero. The constructor and the
        /// deserializing hook both call this one method, so the two paths share the same defaults.
        /// </summary>
        private void Initialize()
        {
            ID = string.Empty;
            Name = string.Empty;
            TableName = string.Empty;
            DataType = 0;
            DisplayName = string.Empty;
            Lookup = string.Empty;
            FieldType = 0;
            MaxLength = 0;
            ControlTypeToDisplay = 0;
            // Unlike the string members, the item list defaults to null, so a field sent without
            // items arrives with no collection and readers must test for null.
            arrItemsToDisplay = null;
            Source = string.Empty;
        }

        /// <summary>
        /// DataContractSerializer creates the object without running the constructor, so this hook
        /// applies the same defaults before members are read. Any member missing from the message
        /// keeps its default instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }     

        /// <summary>
        /// What a report field shows (FieldType): a core field, custom data or a field of the job,
        /// its activities, milestones, resources, checklists or metadata.
        /// </summary>
        public static class DisplayFieldType
        {
            public const int CoreField = 0;
            public const int CustomField = 1;
            public const int JobData1 = 2;
            public const int JobData2 = 3;
            public const int Activity = 4;
            public const int Milestone = 5;
            public const int Worker = 6;
            public const int ResourceData1 = 7;
            public const int Checklist = 8;
            public const int Metadata = 9;
        }

        /// <summary>
        /// The kind of data of a report field (DataType), as the report generator groups them.
        /// </summary>
        public enum StandardDataType
        {
            Text,
            Narrative,
            Integer,
            Decimal,
            Currency,
            Percentage,
            Date,
            CheckboxList,
            DropDownList,
            SelectList,
            MultiListBox,
            Document,
            User
        }

        /// <summary>
        /// The form in which a report field's value is shown.
        /// </summary>
        public enum DisplayDataType
        {
            String
        }
    }
    #endregion Report Field

    #region Report Field Entity
    [DataContract]
    public class ReportFieldEntity
    {
        public ReportFieldEntity()
        {
            this.Initialize();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ID { get; set; }

        private void Initialize()
        {
            ID = string.Empty;
            Name = string.Empty;
        }

        /// <summary>
        /// Restores an empty ID and Name before reading, as for ReportField, because the serializer
        /// does not run the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }        
    }
    #endregion Report Field Entity

    #region System Settings
    /// <summary>
    /// System Settings Data Contract
    /// </summary>
    [DataContract]
    public class SystemSettings
    {
        public SystemSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the sesssion id created by BAM for a new server session
        /// </summary>
        [DataMember]
        public string BamSessionId { get; set; }


        /// <summary>
        /// Gets or sets the server settings entity
        /// </summary>
        [DataMember]
        public ServerSettingsServerEntity ServerSettings { get; set; }

        /// <summary>
        /// Gets or sets the server id
        /// </summary>
        [DataMember]
        public string ServerId { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Shares Initialize with the constructor, so a deserialized instance starts from
            // whatever defaults Initialize sets.
            this.Initialize();
        }
    }
    #endregion
}
