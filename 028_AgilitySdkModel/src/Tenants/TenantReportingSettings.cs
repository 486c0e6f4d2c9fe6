/*
 * Carries a tenant's reporting schedule and tuning values and maps them to and from the core
 * model. These are a daily run window, purge and retention periods, a command timeout, batch sizes
 * and staging options. The constructor gives every nested TimeOfDay and TimePeriod an instance and
 * sets numeric defaults, which ConvertToCoreModel relies on for the run window and purge interval.
 * Conversion from the core model fills the run window and purge interval in place, but replaces
 * the two retention periods with new objects.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ServerModel = DalsaTix.Core.Model.Tenants;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantReportingSettings")]
    public class TenantReportingSettings : IExtensibleDataObject, ICoreModelConvertible<ServerModel.TenantReportingSettings>
    {
        #region Constructor
        /// <summary>
        /// Each nested time value starts as a new instance, so the unchecked conversions of
        /// RunDailyFrom, RunDailyTo and PurgeInterval have an object to call.
        /// </summary>
        public TenantReportingSettings()
        {
            RunDailyFrom = new TimeOfDay();
            RunDailyTo = new TimeOfDay();
            PurgeInterval = new TimePeriod();
            DocumentRetentionTime = new TimePeriod();
            MessageRetentionTime = new TimePeriod();
            Disabled = false;
            // Default command timeout is 600 seconds, which is ten minutes.
            DatabaseCmdTimeoutSec = 600;

            // Batch sizes default to 10000; these properties are Int16, so any value must stay
            // within -32768 to 32767.
            ETLBatchSize = 10000;
            WSABatchSize = 10000;

            MaxMQ2StagingIterationsNum = 100;

            DropIndexesOnMq2Staging = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Orders run from 3 to 13 in declaration order, so WSABatchSize (10) is written before
        /// ETLBatchSize (13), even though the constructor sets ETL first.
        /// </summary>
        [DataMember(Name = "RunDailyFrom", IsRequired = false, Order = 3)]
        public TimeOfDay RunDailyFrom { get; set; }

        [DataMember(Name = "RunDailyTo", IsRequired = false, Order = 4)]
        public TimeOfDay RunDailyTo { get; set; }

        [DataMember(Name = "PurgeInterval", IsRequired = false, Order = 5)]
        public TimePeriod PurgeInterval { get; set; }

        [DataMember(Name = "DocumentRetentionTime", IsRequired = false, Order = 6)]
        public TimePeriod DocumentRetentionTime { get; set; }

        [DataMember(Name = "Disabled", IsRequired = false, Order = 7)]
        public Boolean Disabled { get; set; }

        [DataMember(Name = "MessageRetentionTime", IsRequired = false, Order = 8)]
        public TimePeriod MessageRetentionTime { get; set; }

        [DataMember(Name = "DatabaseCmdTimeoutSec", IsRequired = false, Order = 9)]
        public Int16 DatabaseCmdTimeoutSec { get; set; }

        [DataMember(Name = "WSABatchSize", IsRequired = false, Order = 10)]
        public Int16 WSABatchSize { get; set; }

        [DataMember(Name = "MaxMQ2StagingIterationsNum", IsRequired = false, Order = 11)]
        public Int16 MaxMQ2StagingIterationsNum { get; set; }

        [DataMember(Name = "DropIndexesOnMq2Staging", IsRequired = false, Order = 12)]
        public Boolean DropIndexesOnMq2Staging { get; set; }

        [DataMember(Name = "ETLBatchSize", IsRequired = false, Order = 13)]
        public Int16 ETLBatchSize { get; set; }
        #endregion

        #region IExtensibleDataObject implementation
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible Implementation
        public ServerModel.TenantReportingSettings ConvertToCoreModel()
        {
            ServerModel.TenantReportingSettings reportingSettings = new ServerModel.TenantReportingSettings();
            // RunDailyFrom, RunDailyTo and PurgeInterval are converted without a null check, so
            // they depend on the instances the constructor created.
            reportingSettings.RunDailyFrom = RunDailyFrom.ConvertToCoreModel();
            reportingSettings.RunDailyTo = RunDailyTo.ConvertToCoreModel();
            reportingSettings.PurgeInterval = PurgeInterval.ConvertToCoreModel();

            reportingSettings.Disabled = Disabled;
            reportingSettings.DatabaseCmdTimeoutSec = DatabaseCmdTimeoutSec;

            reportingSettings.WSABatchSize = WSABatchSize;
            reportingSettings.MaxMQ2StagingIterationsNum = MaxMQ2StagingIterationsNum;
            reportingSettings.DropIndexesOnMq2Staging = DropIndexesOnMq2Staging;
            reportingSettings.ETLBatchSize = ETLBatchSize;

            // The two retention periods are optional: a null value leaves the matching core
            // property unassigned by this method.
            if (DocumentRetentionTime != null)
            {
                reportingSettings.DocumentRetentionTime = DocumentRetentionTime.ConvertToCoreModel();
            }
            if (MessageRetentionTime != null)
            {
                reportingSettings.MessageRetentionTime = MessageRetentionTime.ConvertToCoreModel();
            }
            return reportingSettings;

        }
        public void ConvertFromCoreModel(ServerModel.TenantReportingSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null run-window or purge value from the core object leaves the local instance
            // untouched; a present value is copied into that existing instance.
            if (coreModelObject.RunDailyFrom != null)
            {
                RunDailyFrom.ConvertFromCoreModel(coreModelObject.RunDailyFrom);
            }
            if (coreModelObject.RunDailyTo != null)
            {
                RunDailyTo.ConvertFromCoreModel(coreModelObject.RunDailyTo);
            }
            if (coreModelObject.PurgeInterval != null)
            {
                PurgeInterval.ConvertFromCoreModel(coreModelObject.PurgeInterval);
            }
            if (coreModelObject.DocumentRetentionTime != null)
            {
                // A fresh TimePeriod is created before filling, so this works even if the property
                // was set to null earlier.
                DocumentRetentionTime = new TimePeriod();
                DocumentRetentionTime.ConvertFromCoreModel(coreModelObject.DocumentRetentionTime);
            }
            if (coreModelObject.MessageRetentionTime != null)
            {
                MessageRetentionTime = new TimePeriod();
                MessageRetentionTime.ConvertFromCoreModel(coreModelObject.MessageRetentionTime);
            }
            // Plain values are copied last and overwrite the constructor defaults, even when the
            // core value is zero or false.
            Disabled = coreModelObject.Disabled;
            DatabaseCmdTimeoutSec = coreModelObject.DatabaseCmdTimeoutSec;
            WSABatchSize = coreModelObject.WSABatchSize;
            MaxMQ2StagingIterationsNum = coreModelObject.MaxMQ2StagingIterationsNum;
            ETLBatchSize = coreModelObject.ETLBatchSize;
            DropIndexesOnMq2Staging = coreModelObject.DropIndexesOnMq2Staging;
        }
        #endregion
    } 
}
