/*
 * Defines data contract settings for an SMTP import source and for an SMTP server, each
 * convertible to and from its core model counterpart, plus a named collection of voice codecs.
 * Every property setter except ExtensionData stores its value and then raises a change
 * notification. As a result, each assignment, including those made inside ConvertFromCoreModel,
 * reaches PropertyChanged subscribers. SMTPImportSourceSettings passes its new core object through
 * the base ConvertToCoreModel overload before filling in its own fields. SMTPServerSettings
 * implements change notification and extension data itself.
 */
#define CODE_ANALYSIS

using System.Runtime.Serialization;
using System.Xml.Serialization;

using OriginalSdkModelNameSpace = DalsaTix.Core.Model.Capture.Import;

namespace Agility.Sdk.Model.Capture.Import
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP", Justification = "Ok")]
	[DataContract(Name = "SMTPImportSourceSettings", Namespace = "http://services.example/agility/services/sdk")]
	public class SMTPImportSourceSettings : ActiveImportSourceSettings, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSourceSettings>
	{
		private string emailAddress;
		[DataMember(Name = "EmailAddress", Order = 1, IsRequired = false)]
		public string EmailAddress
		{
			get { return emailAddress; }
			// The notification is raised on every assignment, even when the new value equals the
			// old one.
			set { emailAddress = value; OnPropertyChanged("EmailAddress"); }
		}

		private bool treatBodyAsAttachment;

		[DataMember(Name = "TreatBodyAsAttachment", Order = 2, IsRequired = false)]
		public bool TreatBodyAsAttachment
		{
			get { return treatBodyAsAttachment; }
			set { treatBodyAsAttachment = value; OnPropertyChanged("TreatBodyAsAttachment"); }
		}


		private bool prependEmailMetadata;

		[DataMember(Name = "PrependEmailMetadata", Order = 3, IsRequired = false)]
		public bool PrependEmailMetadata
		{
			get { return prependEmailMetadata; }
			set { prependEmailMetadata = value; OnPropertyChanged("PrependEmailMetadata"); }
		}

		public override DalsaTix.Core.Model.Capture.Import.ImportSourceSettings ConvertToCoreModel()
		{
			var sdkImportSourceSettings = new OriginalSdkModelNameSpace.SMTPImportSourceSettings();

			// The base overload receives the new SMTP object, and its result is cast back to the
			// SMTP type, so it must return an object of that type or an InvalidCastException is
			// thrown; the SMTP fields are set only after this call.
			sdkImportSourceSettings = (OriginalSdkModelNameSpace.SMTPImportSourceSettings)base.ConvertToCoreModel(sdkImportSourceSettings);
			sdkImportSourceSettings.EmailAddress = EmailAddress;
			sdkImportSourceSettings.PrependEmailMetadata = PrependEmailMetadata;
			sdkImportSourceSettings.TreatBodyAsAttachment = TreatBodyAsAttachment;
			// NormalizeImages is inherited and is not declared in this class.
			sdkImportSourceSettings.NormalizeImages = NormalizeImages;
			return sdkImportSourceSettings;
		}

		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSourceSettings coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// An argument of any other ImportSourceSettings type makes this cast throw
			// InvalidCastException.
			var importSourceSettings = (OriginalSdkModelNameSpace.SMTPImportSourceSettings)coreModelObject;

			// Only these four values are copied; this method does not call the base class
			// conversion.
			EmailAddress = importSourceSettings.EmailAddress;
			TreatBodyAsAttachment = importSourceSettings.TreatBodyAsAttachment;
			PrependEmailMetadata = importSourceSettings.PrependEmailMetadata;
			NormalizeImages = importSourceSettings.NormalizeImages;
		}
	}

	/// <summary>
	/// Holds settings for an SMTP server endpoint; the port is kept as a string with "25" as its
	/// default, and SSLActive is a short rather than a bool.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SMTP", Justification = "ok")]
	[DataContract(Name = "SMTPServerSettings", Namespace = "http://services.example/agility/services/sdk")]
	public class SMTPServerSettings : System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<OriginalSdkModelNameSpace.SMTPServerSettings>
	{
		public SMTPServerSettings()
		{
			// 25 is the standard SMTP port, but the constructor does not run during data contract
			// deserialization, so an incoming message without SmtpPort leaves it null.
			SmtpPort = "25";
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		private string smtpPort;
		[DataMember]
		public string SmtpPort
		{
			get { return smtpPort; }
			set { smtpPort = value; OnPropertyChanged("SmtpPort"); }
		}

		private string localIP;
		[DataMember]
		public string LocalIP
		{
			get { return localIP; }
			set { localIP = value; OnPropertyChanged("LocalIP"); }
		}

		private short sslActive;
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SSL", Justification = "ok")]
		[DataMember]
		public short SSLActive
		{
			get { return sslActive; }
			set { sslActive = value; OnPropertyChanged("SSLActive"); }
		}

		private string ownComputerName;
		[DataMember]
		public string OwnComputerName
		{
			get { return ownComputerName; }
			set { ownComputerName = value; OnPropertyChanged("OwnComputerName"); }
		}

		/// <summary>
		/// Holds members of incoming data that this contract does not declare, so the serializer
		/// can write them back out; neither conversion below carries them into or out of the core
		/// model.
		/// </summary>
		public ExtensionDataObject ExtensionData
		{
			get; set;
		}

		#region ICoreModelConvertible<OriginalSdkModelNameSpace.SMTPServerSettings> Members

		public OriginalSdkModelNameSpace.SMTPServerSettings ConvertToCoreModel()
		{
			var sdkSmtpServerSettings = new OriginalSdkModelNameSpace.SMTPServerSettings
			{
				SmtpPort = this.SmtpPort,
				LocalIP = this.LocalIP,
				SSLActive = this.SSLActive,
				OwnComputerName = this.OwnComputerName
			};

			return sdkSmtpServerSettings;
		}

		public void ConvertFromCoreModel(OriginalSdkModelNameSpace.SMTPServerSettings coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Each assignment goes through a setter, so this method raises four PropertyChanged
			// events, one per property.
			this.SmtpPort = coreModelObject.SmtpPort;
			this.LocalIP = coreModelObject.LocalIP;
			this.SSLActive = coreModelObject.SSLActive;
			this.OwnComputerName = coreModelObject.OwnComputerName;
		}

		#endregion
		#region INotifyPropertyChanged Members

		public void OnPropertyChanged(string propertyName)
		{
			// The event is raised only when at least one handler is attached; with none, the call
			// does nothing.
			if (PropertyChanged != null)
			{
				System.ComponentModel.PropertyChangedEventArgs ee = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
				PropertyChanged(this, ee);
			}
		}
		#endregion
	}

	/// <summary>
	/// Exposes VoiceCodec items as a named collection contract, with all behavior taken from
	/// BaseCollection, which is typed with the core VoiceCodec as each item's counterpart.
	/// </summary>
	[CollectionDataContract(Name = "VoiceCodecCollection", Namespace = "http://services.example/agility/services/sdk")]
	public class VoiceCodecCollection : BaseCollection<VoiceCodec, OriginalSdkModelNameSpace.VoiceCodec>
	{

	}
}
