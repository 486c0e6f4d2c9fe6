/*
 * Holds the connection settings for one fax import server (host, server type, credential pairs
 * with their storage types and secret strings, polling interval, connector details and connector
 * pool) and maps them to and from the core model's ImportFaxServer. The first ten properties have
 * backing fields whose setters raise PropertyChanged; the later auto-properties raise nothing.
 * ConvertToCoreModel builds a new core object, casting the short-typed storage and connector type
 * fields to core enumerations. ConvertFromCoreModel casts them back to short and rebuilds the
 * nested pool identity and connector collection only when the core side supplies them.
 */
namespace Agility.Sdk.Model.Capture.Import
{
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using Agility.Sdk.Model.Interfaces;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Common.Validation;



	/// <summary>
	/// Defines Import Fax Server Properties
	/// </summary>
	[DataContract(Name = "ImportFaxServer", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ImportFaxServer : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportFaxServer>
	{
		#region INotifyPropertyChanged Members
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Properties/Indexers/Events

		private string host;
		/// <summary>
		/// Gets the Host
		/// </summary>
		[DataMember(Name="Host", Order=1, IsRequired = false)]
		public string Host
		{
			get { return this.host; }
			// Every assignment raises PropertyChanged, even when the new value equals the old one,
			// because the setter does not compare.
			set
			{
				this.host = value;
				this.OnPropertyChanged("Host");
			}
		}

		/// <summary>
		/// Kept as a short; its number is copied to the core model unchanged in both directions.
		/// </summary>
		private short faxServerType;
		/// <summary>
		/// Gets the FaxServerType
		/// </summary>
		[DataMember(Name="FaxServerType", Order=2, IsRequired = false)]
		public short FaxServerType
		{
			get{ return faxServerType; }
			set
			{
				faxServerType = value;
				this.OnPropertyChanged("FaxServerType");
			}
		}

		private string userName;
		/// <summary>
		/// Gets the UserName
		/// </summary>
		[DataMember(Name="UserName", Order=3, IsRequired = false)]
		public string UserName
		{
			get{ return userName; }
			set
			{
				userName = value;
				this.OnPropertyChanged("UserName");
			}
		}

		private string password;
		/// <summary>
		/// Gets the Password
		/// </summary>
		[DataMember(Name="Password", Order=4, IsRequired = false)]
		public string Password
		{
			get{ return password; }
			set
			{
				password = value;
				this.OnPropertyChanged("Password");
			}
		}

		private string windowsUserName;
		/// <summary>
		/// Gets the WindowsUserName
		/// </summary>
		[DataMember(Name="WindowsUserName", Order=5, IsRequired = false)]
		public string WindowsUserName
		{
			get{ return windowsUserName; }
			set
			{
				windowsUserName = value;
				this.OnPropertyChanged("WindowsUserName");
			}
		}

		private string windowsPassword;
		/// <summary>
		/// Gets the WindowsPassword
		/// </summary>
		[DataMember(Name="WindowsPassword", Order=6, IsRequired = false)]
		public string WindowsPassword
		{
			get{ return windowsPassword; }
			set
			{
				windowsPassword = value;
				this.OnPropertyChanged("WindowsPassword");
			}
		}

		private string connectorPassword;
		/// <summary>
		/// Gets the ConnectorPassword
		/// </summary>
		[DataMember(Name="ConnectorPassword", Order=7, IsRequired = false)]
		public string ConnectorPassword
		{
			get{ return connectorPassword; }
			set
			{
				connectorPassword = value;
				this.OnPropertyChanged("ConnectorPassword");
			}
		}

		private string name;
		/// <summary>
		/// Gets the Name
		/// </summary>
		[DataMember(Name="Name", Order=8, IsRequired = false)]
		public string Name
		{
			get{ return name; }
			set
			{
				name = value;
				this.OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Copied as is in both directions; nothing here checks that it is positive, so zero or a
		/// negative count reaches the core model unchanged.
		/// </summary>
		private int pollCycleInSeconds;
		/// <summary>
		/// Gets the PollCycleInSeconds
		/// </summary>
		[DataMember(Name="PollCycleInSeconds", Order=9, IsRequired = false)]
		public int PollCycleInSeconds
		{
			get{ return pollCycleInSeconds; }
			set
			{
				pollCycleInSeconds = value;
				this.OnPropertyChanged("PollCycleInSeconds");
			}
		}

		private string connector;
		/// <summary>
		/// Gets the Connector
		/// </summary>
		[DataMember(Name="Connector", Order=10, IsRequired = false)]
		public string Connector
		{
			get{ return connector; }
			set
			{
				connector = value;
				this.OnPropertyChanged("Connector");
			}
		}

		/// <summary>
		/// Gets the Connection Mode
		/// </summary>
		[DataMember(Name = "ConnectionMode", Order = 11, IsRequired = false)]
        public short ConnectionMode { get; set; }

		/// <summary>
		/// Gets the Connector Type
		/// </summary>
		[DataMember(Name = "ConnectorType", Order = 12, IsRequired = false)]
        public short ConnectorType { get; set; }

		/// <summary>
		/// Converted element by element; a null value here adds nothing to the core object's
		/// collection in ConvertToCoreModel.
		/// </summary>
		[DataMember(Name = "MessageConnectorCollection", Order = 13, IsRequired = false)]
		public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }

		/// <summary>
		/// Gets the MessageConnectorPoolIdentity
		/// </summary>
		[DataMember(Name = "MessageConnectorPoolIdentity", Order = 14, IsRequired = false)]
		public MessageConnectorPoolIdentity MessageConnectorPoolIdentity { get; set; }

        /// <summary>
        /// ConvertToCoreModel casts this number to CredentialStorageType; the cast keeps the
        /// numeric value, so a number with no matching enumeration member still passes through
        /// without error.
        /// </summary>
        [DataMember(Name = "UserNamePasswordCredentialStorageType", Order = 15, IsRequired = false)]
        public short UserNamePasswordCredentialStorageType { get; set; }

        [DataMember(Name = "UserNameSecret", Order = 16, IsRequired = false)]
        public string UserNameSecret { get; set; }

        [DataMember(Name = "PasswordSecret", Order = 17, IsRequired = false)]
        public string PasswordSecret { get; set; }

        /// <summary>
        /// Converted the same way as UserNamePasswordCredentialStorageType, independently of it.
        /// </summary>
        [DataMember(Name = "WindowsCredentialStorageType", Order = 18, IsRequired = false)]
        public short WindowsCredentialStorageType { get; set; }

        [DataMember(Name = "WindowsUserNameSecret", Order = 19, IsRequired = false)]
        public string WindowsUserNameSecret { get; set; }

        [DataMember(Name = "WindowsPasswordSecret", Order = 20, IsRequired = false)]
        public string WindowsPasswordSecret { get; set; }

		#endregion

		#region IExtensibleDataObject Members

		/// <summary>
		/// Holds received data members that this contract does not define, so
		/// DataContractSerializer can write them back out on a round trip.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertible<ImportFaxServer> Members
		public DalsaTix.Core.Model.Capture.Import.ImportFaxServer ConvertToCoreModel()
		{
			// Every call returns a new core object; the plain string and number properties,
			// credentials included, are assigned directly in the lines that follow.
			DalsaTix.Core.Model.Capture.Import.ImportFaxServer coreModelObject = new DalsaTix.Core.Model.Capture.Import.ImportFaxServer();
			coreModelObject.Host = this.Host;
			coreModelObject.FaxServerType = this.FaxServerType;
			coreModelObject.WindowsUserName = this.WindowsUserName;
			coreModelObject.WindowsPassword = this.WindowsPassword;
			coreModelObject.UserName = this.UserName;
			coreModelObject.Password = this.Password;
			coreModelObject.ConnectorPassword = this.ConnectorPassword;
			coreModelObject.Name = this.Name;
			coreModelObject.PollCycleInSeconds = this.PollCycleInSeconds;
			coreModelObject.Connector = this.Connector;
			// ConnectionMode is assigned without a cast, unlike ConnectorType below, which is
			// converted to ImportMessageConnectorType.
			coreModelObject.ConnectionMode = this.ConnectionMode;
			// Casting a short to the enumeration is an unchecked numeric conversion: the value 3
			// becomes the enumeration value 3 whether or not a member has that number.
			coreModelObject.UserNamePasswordCredentialStorageType = (DalsaTix.Core.Model.Enumerations.CredentialStorageType)this.UserNamePasswordCredentialStorageType;
			coreModelObject.UserNameSecret = this.UserNameSecret;
			coreModelObject.PasswordSecret = this.PasswordSecret;
			coreModelObject.WindowsCredentialStorageType = (DalsaTix.Core.Model.Enumerations.CredentialStorageType)this.WindowsCredentialStorageType;
			coreModelObject.WindowsUserNameSecret = this.WindowsUserNameSecret;
			coreModelObject.WindowsPasswordSecret = this.WindowsPasswordSecret;
			coreModelObject.ConnectorType = (DalsaTix.Core.Model.Enumerations.ImportMessageConnectorType)this.ConnectorType;
			// When this is null the core object's property is left unset, so its own default
			// stands.
			if (this.MessageConnectorPoolIdentity != null)
			{
			coreModelObject.MessageConnectorPoolIdentity = this.MessageConnectorPoolIdentity.ConvertToCoreModel();
			}
			if(this.MessageConnectorCollection != null)
			{
				// The collection converts itself first, then each converted connector is added to
				// the collection on the new core object.
				foreach(DalsaTix.Core.Model.Capture.Import.ImportMessageConnector item in this.MessageConnectorCollection.ConvertToCoreModel())
				{
					coreModelObject.MessageConnectorCollection.Add(item);
				}
			}
			return coreModelObject;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportFaxServer coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// model is only a second name for the same argument; later lines use both
			// interchangeably.
			DalsaTix.Core.Model.Capture.Import.ImportFaxServer model = coreModelObject;
			// These ten assignments go through the setters above, so a listener sees ten
			// PropertyChanged events in this order during one conversion.
			this.Host = model.Host;
			this.FaxServerType = model.FaxServerType;
			this.WindowsUserName = model.WindowsUserName;
			this.WindowsPassword = model.WindowsPassword;
			this.UserName = model.UserName;
			this.Password = model.Password;
			this.ConnectorPassword = model.ConnectorPassword;
			this.Connector = model.Connector;
			this.Name = model.Name;
			this.PollCycleInSeconds = model.PollCycleInSeconds;
			// The assignments from here on set auto-properties and raise no events.
			this.ConnectionMode = coreModelObject.ConnectionMode;
			// Enumerations come back as their underlying number cast to short, the inverse of the
			// casts in ConvertToCoreModel.
			this.ConnectorType = (short)coreModelObject.ConnectorType;
			this.UserNamePasswordCredentialStorageType = (short)coreModelObject.UserNamePasswordCredentialStorageType;
			this.UserNameSecret = coreModelObject.UserNameSecret;
			this.PasswordSecret = coreModelObject.PasswordSecret;
			this.WindowsCredentialStorageType = (short)coreModelObject.WindowsCredentialStorageType;
			this.WindowsUserNameSecret = coreModelObject.WindowsUserNameSecret;
			this.WindowsPasswordSecret = coreModelObject.WindowsPasswordSecret;
			// When the core collection is null the current MessageConnectorCollection is kept as
			// it was; otherwise a new collection replaces it, so earlier connectors do not carry
			// over.
			if (coreModelObject.MessageConnectorCollection != null)
			{
				this.MessageConnectorCollection = new ImportMessageConnectorCollection();
				this.MessageConnectorCollection.ConvertFromCoreModel(coreModelObject.MessageConnectorCollection);
			}
			// Same pattern for the pool identity: a fresh object is created and filled only when
			// the core side has one, and an existing value is otherwise left in place.
			if (coreModelObject.MessageConnectorPoolIdentity != null)
			{
			this.MessageConnectorPoolIdentity = new MessageConnectorPoolIdentity();

			this.MessageConnectorPoolIdentity.ConvertFromCoreModel(coreModelObject.MessageConnectorPoolIdentity);
			}
		}
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			// The handler is read into a local once, so a subscriber removed between the null
			// check and the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
				handler(this, e);
			}
		}
		#endregion
	}
}
