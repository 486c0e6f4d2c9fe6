/*
 * Declares the wire-format worker task history settings (a task type and a retention period) and
 * their collection types, and maps them to and from the core model. The core model stores the task
 * type as an enumeration, while this side wraps its numeric code together with display text. Each
 * direction converts between the two forms, and the text is rebuilt only when reading from the
 * core model.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Management
{
    #region ServiceProfileSummaryCollection

    /// <summary>
    /// Contract name for a collection of service profile summaries; its elements pair with the core
    /// summary type.
    /// </summary>
    [CollectionDataContract(Name = "ServiceProfileSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ServiceProfileSummaryCollection : BaseCollection<ServiceProfileSummary, DalsaTix.Core.Model.Management.ServiceProfileSummary>
    {}
    #endregion ServiceProfileSummaryCollection

    #region WorkerTaskHistorySettings

    [DataContract(Name = "WorkerTaskHistorySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskHistorySettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Management.WorkerTaskHistorySettings>
    {
        /// <summary>
        /// This constructor runs only for instances created in code. The serializer skips it, so a
        /// received message that omits TaskType yields a null TaskType, which ConvertToCoreModel
        /// treats as a default task type.
        /// </summary>
        public WorkerTaskHistorySettings()
        {
            this.TaskType = new Server.WorkerTaskType();
        }
        #region Data Members

        /// <summary>
        /// Carries the numeric task type code plus display text; only the code is passed to the
        /// core model.
        /// </summary>
        [DataMember(Name = "TaskType", Order = 0, IsRequired = false)]
        public Server.WorkerTaskType TaskType { get; set; }

        /// <summary>
        /// A long on the wire, so an absent value arrives as 0 and is copied through unchanged.
        /// </summary>
        [DataMember(Name = "RetentionPeriodInSeconds", Order = 1, IsRequired = false)]
        public long RetentionPeriodInSeconds { get; set; }

        #endregion Data Members

        public ExtensionDataObject ExtensionData { get; set; }

        #region Public Methods

        public DalsaTix.Core.Model.Management.WorkerTaskHistorySettings ConvertToCoreModel()
        {
            // A null TaskType is replaced by the code of a freshly constructed WorkerTaskType, and
            // the short code is then cast to the core enumeration.
            DalsaTix.Core.Model.Management.WorkerTaskHistorySettings coreModelObject =
                new DalsaTix.Core.Model.Management.WorkerTaskHistorySettings()
                {
                    TaskType = (WorkerTaskType)(this.TaskType != null ? this.TaskType.TaskType : new Server.WorkerTaskType().TaskType),
                    RetentionPeriodInSeconds = this.RetentionPeriodInSeconds
                };

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.WorkerTaskHistorySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Reuses an existing TaskType instance and allocates one only when it is missing.
            if (this.TaskType == null)
            {
                this.TaskType = new Server.WorkerTaskType();
            }
            this.TaskType.TaskType = (short)coreModelObject.TaskType;
            // The text is regenerated from the enumeration's description on every conversion, so
            // it always matches the numeric code just set.
            this.TaskType.FormattedAsTextValue =
                EnumDescriptor.GetDescription(coreModelObject.TaskType);
            this.RetentionPeriodInSeconds = coreModelObject.RetentionPeriodInSeconds;
        }
        #endregion Public Methods
    }

    /// <summary>
    /// Contract name for a list of history settings; each element converts through the methods
    /// above.
    /// </summary>
    [CollectionDataContract(Name = "WorkerTaskHistorySettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskHistorySettingsCollection : BaseCollection<WorkerTaskHistorySettings, DalsaTix.Core.Model.Management.WorkerTaskHistorySettings>
    {}
    
    #endregion WorkerTaskHistorySettings
}
