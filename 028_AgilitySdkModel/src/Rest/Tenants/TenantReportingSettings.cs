/*
 * Holds a tenant's reporting schedule, purge and retention periods, and database batch tuning
 * values for the REST contract, and maps them to and from the core TenantReportingSettings. The
 * constructor creates the nested time objects and sets the numeric defaults. Both conversion
 * methods depend on these nested objects existing: ConvertToCoreModel calls into them directly,
 * and ConvertFromCoreModel fills them in place.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Rest.Tenants
{
	[DataContract(Name = "TenantReportingSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TenantReportingSettings : ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantReportingSettings>
	{
		/// <summary>
		/// The nested objects must exist before either conversion runs. If a caller sets one of
		/// them to null, ConvertToCoreModel fails when it dereferences it.
		/// </summary>
		public TenantReportingSettings()
		{
			RunDailyFrom = new TimeOfDaySettings();
			RunDailyTo = new TimeOfDaySettings();
			DocumentRetentionTime = new TimePeriod();
			MessageRetentionTime = new TimePeriod();
		    // 600 seconds is a ten-minute command timeout. The batch sizes of 10000 fit within
		    // short's maximum of 32767, which caps every tuning value here.
		    DatabaseCmdTimeoutSec = 600;
		    ETLBatchSize = 10000;
            WSABatchSize = 10000;
		    MaxMQ2StagingIterationsNum = 100;
            DropIndexesOnMq2Staging = false;
		}

		/// <summary>
		/// Required is a DataAnnotations validation rule. IsRequired = false still lets the
		/// serializer accept a payload that omits the member.
		/// </summary>
		[Required]
		[DataMember(Name = "RunDailyFrom", Order = 0, IsRequired = false)]
		public TimeOfDaySettings RunDailyFrom { get; set; }
		
		[Required]
		[DataMember(Name = "RunDailyTo", Order = 1, IsRequired = false)]
		public TimeOfDaySettings RunDailyTo { get; set; }

		[Required]
		[DataMember(Name = "PurgeIntervalInhours", Order = 2, IsRequired = false)]
		public short PurgeIntervalInhours { get; set; }

		[DataMember(Name = "DocumentRetentionTime", Order = 3, IsRequired = false)]
		public TimePeriod DocumentRetentionTime { get; set; }

		[DataMember(Name = "MessageRetentionTime", Order = 4, IsRequired = false)]
		public TimePeriod MessageRetentionTime { get; set; }

		[DataMember(Name = "Disabled", Order = 5, IsRequired = false)]
		public bool Disabled { get; set; }

		[DataMember(Name = "DatabaseCmdTimeoutSec", Order = 6, IsRequired = false)]
		public short DatabaseCmdTimeoutSec { get; set; }

        [DataMember(Name = "WSABatchSize", Order = 7, IsRequired = false)]
        public short WSABatchSize { get; set; }

        [DataMember(Name = "MaxMQ2StagingIterationsNum", Order = 8, IsRequired = false)]
        public short MaxMQ2StagingIterationsNum { get; set; }

        [DataMember(Name = "DropIndexesOnMq2Staging", Order = 9, IsRequired = false)]
        public bool DropIndexesOnMq2Staging { get; set; }

        [DataMember(Name = "ETLBatchSize", Order = 10, IsRequired = false)]
        public short ETLBatchSize { get; set; }

		public DalsaTix.Core.Model.Tenants.TenantReportingSettings ConvertToCoreModel()
		{
            // PurgeInterval = { Hours = ... } is a nested object initializer. It sets Hours on the
            // PurgeInterval instance the core constructor created instead of assigning a new
            // object.
            return new DalsaTix.Core.Model.Tenants.TenantReportingSettings
            {
                RunDailyFrom = RunDailyFrom.ConvertToCoreModel(),
                RunDailyTo = RunDailyTo.ConvertToCoreModel(),
                PurgeInterval =
                {
                    Hours = PurgeIntervalInhours
                },
                DocumentRetentionTime = DocumentRetentionTime.ConvertToCoreModel(),
                MessageRetentionTime = MessageRetentionTime.ConvertToCoreModel(),
                Disabled = Disabled,
                DatabaseCmdTimeoutSec = DatabaseCmdTimeoutSec,
                WSABatchSize = WSABatchSize,
                MaxMQ2StagingIterationsNum = MaxMQ2StagingIterationsNum,
                DropIndexesOnMq2Staging = DropIndexesOnMq2Staging,
                ETLBatchSize = ETLBatchSize
            };
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantReportingSettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// The nested objects are updated in place, so a null on the core side leaves the
			// constructor defaults or earlier values untouched.
			if (coreModelObject.RunDailyFrom != null)
			{
				this.RunDailyFrom.ConvertFromCoreModel(coreModelObject.RunDailyFrom);
			}

			if (coreModelObject.RunDailyTo != null)
			{
				this.RunDailyTo.ConvertFromCoreModel(coreModelObject.RunDailyTo);
			}

			if (coreModelObject.PurgeInterval != null)
			{
				// Hours is narrowed to short, so only values from -32768 to 32767 round-trip
				// unchanged.
				this.PurgeIntervalInhours = (short)coreModelObject.PurgeInterval.Hours;
			}

			if (coreModelObject.DocumentRetentionTime != null)
			{
				this.DocumentRetentionTime.ConvertFromCoreModel(coreModelObject.DocumentRetentionTime);
			}

			if (coreModelObject.MessageRetentionTime != null)
			{
				this.MessageRetentionTime.ConvertFromCoreModel(coreModelObject.MessageRetentionTime);
			}

		    // The scalar values are copied unconditionally, unlike the nested objects above.
		    this.Disabled = coreModelObject.Disabled;
		    this.DatabaseCmdTimeoutSec = coreModelObject.DatabaseCmdTimeoutSec;
		    this.WSABatchSize = coreModelObject.WSABatchSize;
		    this.MaxMQ2StagingIterationsNum = coreModelObject.MaxMQ2StagingIterationsNum;
		    this.ETLBatchSize = coreModelObject.ETLBatchSize;
            this.DropIndexesOnMq2Staging = coreModelObject.DropIndexesOnMq2Staging;
		}
	}
}
