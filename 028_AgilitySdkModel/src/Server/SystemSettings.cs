using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// Top-level container class for holding the many system settings supported by the Dalsatix
	/// </summary>
	[DataContract(Name="SystemSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class SystemSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.SystemSettings>
	{
		/// <summary>
		/// Creating ServerSettings here lets ConvertFromCoreModel fill it in place. The data
		/// contract serializer does not run constructors, so a deserialized instance whose message
		/// omits ServerSettings holds null instead.
		/// </summary>
		public SystemSettings()
		{
			ServerSettings = new ServerSettingsServerEntity();
		}

		#region DataMembers

		/// <summary>
		/// Session ID of the Service Broker
		/// </summary>
		[DataMember(Name="BamSessionId", Order=1, IsRequired=false)]
		public string BamSessionId { get; set; }

		/// <summary>
		/// Configuration settings for this Server
		/// </summary>
		[DataMember(Name="ServerSettings", Order=5, IsRequired=false)]
		public ServerSettingsServerEntity ServerSettings { get; set; }


		#endregion

		/// <summary>
		/// The extension data object for this object
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts to the core model
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Server.SystemSettings ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Server.SystemSettings temp = new DalsaTix.Core.Model.Server.SystemSettings();

			temp.BamSessionId = BamSessionId;
			// A null ServerSettings leaves the core model's own value in place.
			if (ServerSettings != null)
			{
				temp.ServerSettings = ServerSettings.ConvertToCoreModel();
			}

			return temp;
		}

		/// <summary>
		/// Converts from the core model
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.SystemSettings coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			BamSessionId = coreModelObject.BamSessionId;
            // A null core ServerSettings leaves the current instance and its values untouched
            // rather than clearing them.
            if (coreModelObject.ServerSettings != null)
            {
                // This fills the existing object in place, so any other reference to this
                // ServerSettings sees the new values.
                ServerSettings.ConvertFromCoreModel(coreModelObject.ServerSettings);
            }
		}
	}


    /// <summary>
    /// Holds the configuration information about the server's timeframe settings
    /// </summary>
    [DataContract(Name = "TimeframeSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimeframeSettings:IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.TimeframeSettings>
    {
		#region System.ComponentModel.INotifyPropertyChanged Members

		/// <summary>
		/// Only ResourceIdleTime and ResourceIdlePeriod raise this event. The re-offer, cancel and
		/// advance-scan values are plain auto-properties and change without notifying.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region DataMembers


        /// <summary>
        /// Time a document can idle before being re-offered
        /// </summary>
        [DataMember(Name = "ReofferTime", Order = 1, IsRequired=false)]
        public int ReofferTime { get; set; }

        /// <summary>
        /// Timeframe in which the re-offer time applies
        /// </summary>
        [DataMember(Name = "ReofferPeriod", Order = 2, IsRequired=false)]
        public int ReofferPeriod { get; set; }

        /// <summary>
        /// Time a document can idle before being cancelled
        /// </summary>
        [DataMember(Name = "CancelOfferTime", Order = 3, IsRequired=false)]
        public int CancelOfferTime { get; set; }

        /// <summary>
        /// Timeframe in which the cancel offer time applies
        /// </summary>
        [DataMember(Name = "CancelPeriod", Order = 4, IsRequired=false)]
        public int CancelPeriod { get; set; }

        /// <summary>
        /// Time an entity can remain idle before being logged out.
        /// </summary>
        [DataMember(Name = "ResourceIdleTime", Order = 5, IsRequired = false)]
        public int ResourceIdleTime
        {
            get
            {
                return resourceIdleTime;
            }
            // This raises PropertyChanged on every assignment, including one that repeats the
            // current value.
            set
            {
                resourceIdleTime = value;
                OnPropertyChanged("ResourceIdleTime");
            }
        }

        /// <summary>
        /// Writing this backing field directly skips the change notification.
        /// </summary>
        private int resourceIdleTime;

        /// <summary>
        /// Timeframe in which the idle time applies.
        /// </summary>
        [DataMember(Name = "ResourceIdlePeriod", Order = 6, IsRequired = false)]
        public int ResourceIdlePeriod
        {
            get
            {
                return resourceIdlePeriod;
            }
            set
            {
                resourceIdlePeriod = value;
				OnPropertyChanged("ResourceIdlePeriod");
            }
        }

        private int resourceIdlePeriod;

		/// <summary>
		/// Advance scan hours
		/// </summary>
		[DataMember(Name="AdvanceScanHours", Order=7, IsRequired=false)]
		public int AdvanceScanHours { get; set; }

		/// <summary>
		/// Advance scan mins
		/// </summary>
		[DataMember(Name="AdvanceScanMins", Order=8, IsRequired=false)]
		public int AdvanceScanMinutes { get; set; }

		#endregion


		/// <summary>
		/// Gets or sets the extension data object for this object
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts to the core model
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Server.TimeframeSettings ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Server.TimeframeSettings temp = new DalsaTix.Core.Model.Server.TimeframeSettings();

			// Only the resource idle pair is copied. The re-offer, cancel and advance-scan values
			// are not carried to the core model, and ConvertFromCoreModel does not read them back
			// either.
			temp.ResourceIdlePeriod = ResourceIdlePeriod;
			temp.ResourceIdleTime = ResourceIdleTime;
			return temp;
		}

		/// <summary>
		/// Converts from the core model
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.TimeframeSettings coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Each assignment goes through a notifying setter, so listeners receive two events,
			// with ResourceIdlePeriod first.
			ResourceIdlePeriod = coreModelObject.ResourceIdlePeriod;
			ResourceIdleTime = coreModelObject.ResourceIdleTime;
		}

		private void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local keeps a handler removed on another thread, between
			// the null check and the call, from turning the invocation target into null.
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if(propertyChanged != null)
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

    /// <summary>
    /// Holds the configuration information about the server's work allocation settings
    /// </summary>
    [DataContract(Name = "WorkAllocationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationSettings : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.WorkAllocationSettings>
    {
		#region System.ComponentModel.INotifyPropertyChanged Members

		/// <summary>
		/// AssignWorkAllocation, UseBusinessCalendar, SkillLevel and AllocationAlgorithm raise this
		/// event. AutoWorkAllocation, UseRequiredResources and Protocol do not.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region DataMembers

        /// <summary>
        /// Whether to automatically distribute work to eligible queue members
        /// </summary>
        [DataMember(Name = "AutoWorkAllocation", Order = 1, IsRequired=false)]
        public bool AutoWorkAllocation { get; set; }

        /// <summary>
        /// Flag indicating whether to reserve the work that is sent to queue members
        /// </summary>
        [DataMember(Name = "AssignWorkAllocation", Order = 2, IsRequired=false)]
        public bool AssignWorkAllocation
		{
			get
			{
				return m_assignWorkAllocation;
			}
			set
			{
				m_assignWorkAllocation = value;
				OnPropertyChanged("AssignWorkAllocation");
			}
		}

		private bool m_assignWorkAllocation;

        /// <summary>
        /// Flag indicating whether to only send work to queue members with the required abilities
        /// </summary>
        [DataMember(Name = "UseRequiredResources", Order = 3, IsRequired=false)]
        public bool UseRequiredResources { get; set; }

        /// <summary>
        /// Flag indicating whether to work with abilities during specified business calendars
        /// </summary>
        [DataMember(Name = "UseBusinessCalendar", Order = 4, IsRequired=false)]
        public bool UseBusinessCalendar
		{
			get
			{
				return m_useBusinessCalendar;
			}
			set
			{
				m_useBusinessCalendar = value;
				OnPropertyChanged("UseBusinessCalendar");
			}
		}

		private bool m_useBusinessCalendar;

        /// <summary>
        /// Indicated whether skill level should be used when allocationg work items
        /// 0 = Do Not Use Skill Level
        /// 1 = All Docs
        /// 2 = New Docs
        /// 3 = New Docs Priority Increased
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 5, IsRequired = false)]
        public short SkillLevel
        {
            get
            {
                return m_skillLevel;
            }
            set
            {
                m_skillLevel = value;
                OnPropertyChanged("SkillLevel");
            }
        }

        private short m_skillLevel;

        /// <summary>
        /// Indicated which algorithm should be used when allocating work items
        /// 0 = Work Queue
        /// 1 = Resources
        /// </summary>
        [DataMember(Name = "AllocationAlgorithm", Order = 6, IsRequired = false)]
        public short AllocationAlgorithm
        {
            get
            {
                return m_allocationAlgorithm;
            }
            set
            {
                m_allocationAlgorithm = value;
                OnPropertyChanged("AllocationAlgorithm");
            }
        }

        private short m_allocationAlgorithm;

		/// <summary>
        /// Indicates which data protocol is used by the Adaptive Client
        /// </summary>
        [DataMember(Name = "Protocol", Order = 7, IsRequired = false)]
        public short Protocol { get; set; }

		#endregion

		/// <summary>
		/// Gets or sets the extension data object for this object
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts to the core model
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Server.WorkAllocationSettings ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Server.WorkAllocationSettings temp = new DalsaTix.Core.Model.Server.WorkAllocationSettings();

			// Casting a short to an enum performs no range check. An undocumented value such as
			// AllocationAlgorithm 5 reaches the core model as an undefined enum value instead of
			// failing.
			temp.AllocationAlgorithm = (DalsaTix.Core.Model.Enumerations.AllocationAlgorithm)AllocationAlgorithm;
			temp.AssignWorkAllocation = AssignWorkAllocation;
			temp.AutoWorkAllocation = AutoWorkAllocation;
            temp.Protocol = (DalsaTix.Core.Model.Enumerations.AllocationProtocol)Protocol;
            // SkillLevel is documented as 0 to 3, but any short passes through this cast
            // unchanged; for example, 9 becomes (SkillUsage)9.
            temp.SkillLevel = (DalsaTix.Core.Model.Enumerations.SkillUsage)SkillLevel;
			temp.UseBusinessCalendar = UseBusinessCalendar;
			temp.UseRequiredResources = UseRequiredResources;

			return temp;
		}

		/// <summary>
		/// Converts from the core model
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.WorkAllocationSettings coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// The enum-to-short casts keep the numeric value, so a round trip returns the same
			// numbers for values that fit in a short. Assignment order fixes notification order:
			// AllocationAlgorithm, AssignWorkAllocation, SkillLevel, UseBusinessCalendar. The
			// other three values change without events.
			AllocationAlgorithm = (short)coreModelObject.AllocationAlgorithm;
			AssignWorkAllocation = coreModelObject.AssignWorkAllocation;
			AutoWorkAllocation = coreModelObject.AutoWorkAllocation;
            Protocol = (short)coreModelObject.Protocol;
            SkillLevel = (short)coreModelObject.SkillLevel;
			UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
			UseRequiredResources = coreModelObject.UseRequiredResources;
		}

		private void OnPropertyChanged(string propertyName)
		{
			// The local copy keeps the handler list from becoming null between the check and the
			// call.
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if(propertyChanged != null)
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// Holds the configuration information about the server's work queue settings
	/// </summary>
	[DataContract(Name="WorkQueueSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public class WorkQueueSettings : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.WorkQueueSettings>
	{
		#region System.ComponentModel.INotifyPropertyChanged Members

		/// <summary>
		/// All three settings raise this event.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region DataMembers

		/// <summary>
		/// Auto client refresh time
		/// </summary>
		[DataMember(Name="AutoClientRefreshInterval", Order=1, IsRequired=false)]
		public short AutoClientRefreshInterval
		{
			get
			{
				return autoClientRefreshInterval;
			}
			// The short type caps each value at 32767. The setter applies no further range rule
			// and notifies even when the value is unchanged.
			set
			{
				autoClientRefreshInterval = value;
				OnPropertyChanged("AutoClientRefreshInterval");
			}
		}

		private short autoClientRefreshInterval;

		/// <summary>
		/// Session timeout
		/// </summary>
		[DataMember(Name="SessionTimeoutInterval", Order=2, IsRequired=false)]
		public short SessionTimeoutInterval
		{
			get
			{
				return sessionTimeoutInterval;
			}
			set
			{
				sessionTimeoutInterval = value;
				OnPropertyChanged("SessionTimeoutInterval");
			}
		}

		private short sessionTimeoutInterval;

		/// <summary>
		/// Max work queue rows
		/// </summary>
		[DataMember(Name="MaxWorkQueueRows", Order=3, IsRequired=false)]
		public short MaxWorkQueueRows
		{
			get
			{
				return maxWorkQueueRows;
			}
			set
			{
				maxWorkQueueRows = value;
				OnPropertyChanged("MaxWorkQueueRows");
			}
		}

		private short maxWorkQueueRows;

		#endregion

		/// <summary>
		/// Gets or sets the extension data object for this object
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts to the core model
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Server.WorkQueueSettings ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Server.WorkQueueSettings temp = new DalsaTix.Core.Model.Server.WorkQueueSettings();

			temp.AutoClientRefreshInterval = AutoClientRefreshInterval;
			temp.MaxWorkQueueRows = MaxWorkQueueRows;
			temp.SessionTimeoutInterval = SessionTimeoutInterval;

			return temp;
		}

		/// <summary>
		/// Converts from the core model
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.WorkQueueSettings coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This raises three events in this order: AutoClientRefreshInterval, MaxWorkQueueRows,
            // SessionTimeoutInterval.
            AutoClientRefreshInterval = coreModelObject.AutoClientRefreshInterval;
			MaxWorkQueueRows = coreModelObject.MaxWorkQueueRows;
			SessionTimeoutInterval = coreModelObject.SessionTimeoutInterval;
		}

		private void OnPropertyChanged(string propertyName)
		{
			// The local copy keeps the handler list from becoming null between the check and the
			// call.
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if(propertyChanged != null)
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
