/*
 * Defines the data-contract types that carry server configuration between service and clients.
 * These cover form or URL targets, node colours, security questions, cache and licence settings,
 * worker-task schedules, and localisation export and import results. Most are plain property bags
 * for the DataContractSerializer, which does not run constructors. Defaults set in a constructor
 * therefore hold only for objects built in code, unless an OnDeserializing callback sets them
 * again. JobThreadPoolConfig is different: it keeps its values in the configuration-element
 * property bag and also implements IXmlSerializable, so XmlSerializer can round-trip it.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Common;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Configuration;

namespace DalsaTix.Core.Model.Server
{
	#region MappedForm

	/// <summary>
	/// Holds a target that is either a form identity or a plain URL. The constructor sets an empty,
	/// non-populating, version 0.0 form and an empty URL, so a newly built instance resolves to the
	/// empty URL.
	/// </summary>
	[DataContract]
	public class MappedForm
	{
		public MappedForm()
		{
			TargetForm = new FormIdentity() { Id = String.Empty, Name = String.Empty, AutomaticallyPopulate = false, Version = 0.0 };
			TargetUrl = String.Empty;
		}

		[DataMember]
		public FormIdentity TargetForm
		{
			get;
			set;
		}

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "needed")]
		public string TargetUrl
		{
			get;
			set;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "needed")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
		public string GetTargetFormOrUrl()
		{
			// The null test matters because a deserialized instance skips the constructor and may
			// arrive without TargetForm. A form whose name is null or empty also falls back to
			// TargetUrl, which may itself be empty.
			if (TargetForm == null || String.IsNullOrEmpty(TargetForm.Name))
			{
				return TargetUrl;
			}
			else
			{
				// A named form wins over any URL and is returned with the .form suffix. For
				// example, Name "Invoice" gives "Invoice.form" even when TargetUrl is set.
				return TargetForm.Name + ".form";
			}
		}
	}

	#endregion MappedForm

	#region LogonStateForm

	/// <summary>
	/// Has the same shape, defaults and form-before-URL resolution as MappedForm, but is a separate
	/// data contract.
	/// </summary>
	[DataContract]
	public class LogonStateForm
	{
		public LogonStateForm()
		{
			TargetForm = new FormIdentity() { Id = String.Empty, Name = String.Empty, AutomaticallyPopulate = false, Version = 0.0 };
			TargetUrl = String.Empty;
		}

		[DataMember]
		public FormIdentity TargetForm
		{
			get;
			set;
		}

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "needed")]
		public string TargetUrl
		{
			get;
			set;
		}

		public string GetTargetFormOrUrl()
		{
			if (TargetForm == null || String.IsNullOrEmpty(TargetForm.Name))
			{
				return TargetUrl;
			}
			else
			{
				return TargetForm.Name + ".form";
			}
		}
	}

	#endregion LogonStateForm

	#region MultiFactorAuthenticationSettingsWithGroup

	[DataContract]
	public class MultiFactorAuthenticationSettingsWithGroup : MultiFactorAuthenticationSettings
	{
		public MultiFactorAuthenticationSettingsWithGroup() : base() 
		{
			Initialize();
		}

		[DataMember]
		public ResourceIdentity GroupIdentity { get; set; }

		private void Initialize()
		{
			GroupIdentity = new ResourceIdentity();
		}

		/// <summary>
		/// DataContractSerializer bypasses the constructor, so this callback recreates the empty
		/// GroupIdentity before members are read. A GroupIdentity in the payload replaces it;
		/// without one, the property still ends up non-null.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}

	#endregion

	#region NodeColor

	[DataContract]
	public class NodeColor
	{
		[DataMember]
		public NodeColorGroup NodeColorGroup { get; set; }

		[DataMember]
		public string Color { get; set; }
	}

	#endregion NodeColor

	#region NodeColorCollection

	/// <summary>
	/// This empty subclass gives the generic collection its own named collection contract, and the
	/// other collection types below follow the same pattern.
	/// </summary>
	[CollectionDataContract]
	public class NodeColorCollection : BaseCollection<NodeColor>
	{
	}

	#endregion NodeColorCollection

	#region SecurityQuestion

	[DataContract]
	public class SecurityQuestion
	{
		[DataMember]
		public string SecurityQuestionId { get; set; }

		[DataMember]
		public int QuestionNumber { get; set; }

		[DataMember]
		public string Question { get; set; }
	}

	#endregion SecurityQuestion

	#region SecurityQuestionCollection

	[CollectionDataContract]
	public class SecurityQuestionCollection : BaseCollection<SecurityQuestion>
	{
	}

	#endregion SecurityQuestionCollection

	#region ServerCacheSettings

	[DataContract]
	public class ServerCacheSettings
	{
		[DataMember]
		public string HostName { get; set; }

		[DataMember]
		public int Port { get; set; }

		[DataMember]
		public CacheType CacheType { get; set; }

		[DataMember]
		public string CacheName { get; set; }
	}

	#endregion ServerCacheSettings

	#region ServerSettings2

	[DataContract]
	public class ServerSettings2
	{
		/// <summary>
		/// Only ServerSettings gets a default here. Both licence servers and both licence sets stay
		/// null until they are assigned. A deserialized instance can also have a null
		/// ServerSettings if the payload omits it.
		/// </summary>
		public ServerSettings2()
		{
			ServerSettings = new ServerSettings();
		}

		[DataMember]
		public ServerSettings ServerSettings { get; set; }

		[DataMember]
		public LicenseServer PrimaryLicenseServer { get; set; }

		[DataMember]
		public LicenseServer BackupLicenseServer { get; set; }

		[DataMember]
		public ProductLicenses PrimaryProductLicenses { get; set; }

		[DataMember]
		public ProductLicenses BackupProductLicenses { get; set; }
	}

	#endregion ServerSettings2

	#region SystemExportOptions

	[DataContract]
	public class SystemExportOptions
	{
		[DataMember]
		public bool IncludeNoteTypes { get; set; }

		[DataMember]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKeys", Justification = "ok")]
		public bool IncludeHotKeys { get; set; }

		[DataMember]
		public bool IncludePageRenditions { get; set; }

		[DataMember]
		public bool IncludeNodeColors { get; set; }

		[DataMember]
		public bool IncludeReportingTags { get; set; }

		[DataMember]
		public bool IncludeErrorCodes { get; set; }
	}

	#endregion SystemExportOptions

	#region WorkerTaskIdentityCollection

	[CollectionDataContract]
	public class WorkerTaskIdentityCollection : BaseCollection<WorkerTaskIdentity>
	{
	}

	#endregion WorkerTaskIdentityCollection

	#region WorkerTaskSummary

	/// <summary>
	/// The nullable dates let a summary describe a task with no due date, start date or operating
	/// window. The TimeSpan members read as zero when they are not set.
	/// </summary>
	[DataContract]
	public class WorkerTaskSummary
	{
		[DataMember]
		public WorkerTaskIdentity Identity
		{
			get;
			set;
		}

		[DataMember]
		public bool Active
		{
			get;
			set;
		}

		[DataMember]
		public DateTime? DueDateTime
		{
			get;
			set;
		}

		[DataMember]
		public DateTime? StartDateTime
		{
			get;
			set;
		}

		[DataMember]
		public TimeSpan IntervalPeriod
		{
			get;
			set;
		}

		[DataMember]
		public bool InMemory
		{
			get;
			set;
		}

		[DataMember]
		public DateTime? OperatingStartTime
		{
			get;
			set;
		}

		[DataMember]
		public DateTime? OperatingEndTime
		{
			get;
			set;
		}

		[DataMember]
		public TimeSpan TimeoutInterval
		{
			get;
			set;
		}

		[DataMember]
		public WorkerTaskType TaskType
		{
			get;
			set;
		}
	}

	[CollectionDataContract]
	public class WorkerTaskSummaryCollection : BaseCollection<WorkerTaskSummary>
	{
	}

	#endregion WorkerTaskSummary
	
	#region SystemTaskSettings

	/// <summary>
	/// Here, unlike in WorkerTaskSummary, DueDateTime is not nullable and reads as
	/// DateTime.MinValue until assigned. The empty Identity from the constructor exists only for
	/// instances created in code.
	/// </summary>
	[DataContract]
	public class SystemTaskSettings
	{
		public SystemTaskSettings()
		{
			Identity = new WorkerTaskIdentity();			
		}

		[DataMember]
		public WorkerTaskIdentity Identity
		{
			get;
			set;
		}

		[DataMember]
		public TimeSpan IntervalPeriod
		{
			get;
			set;
		}

		[DataMember]
		public DateTime? StartDateTime
		{
			get;
			set;
		}

		[DataMember]
		public bool Active
		{
			get;
			set;
		}

		[DataMember]
		public DateTime DueDateTime
		{
			get;
			set;
		}
	}

	#endregion SystemTaskSettings

	#region RegularExpressionIdentity

	[Serializable]
	[DataContract]
	public class RegularExpressionIdentity
	{
		[DataMember]
		public string Id
		{
			get;
			set;
		}

		[DataMember]
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Formats with the invariant culture so the text does not depend on the thread's locale.
		/// For example, Id "7" and Name "Digits" give "Id:7, Name:Digits", and a null value prints
		/// as nothing.
		/// </summary>
		public override string ToString()
		{
			return String.Format(System.Globalization.CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
		}
	}

	#endregion

	#region JobThreadPoolConfig

	/// <summary>
	/// Each value lives in the ConfigurationElement indexer under its attribute name. The same
	/// object can therefore be read from a configuration section and, through the IXmlSerializable
	/// members, by XmlSerializer.
	/// </summary>
	public class JobThreadPoolConfig : ConfigurationElement, IXmlSerializable
	{
		public JobThreadPoolConfig() { }

		/// <summary>
		/// Sets Id and Size through the indexer; WorkerTasks is not set by this constructor.
		/// </summary>
		public JobThreadPoolConfig(string id, int size)
		{
			this.Id = id;
			this.Size = size;
		}

		/// <summary>
		/// IsKey makes Id the value that identifies this element when it sits in a keyed
		/// configuration collection.
		/// </summary>
		[ConfigurationProperty("Id", IsKey = true, IsRequired = true)]
		public string Id
		{
			get { return ((string)(base["Id"])); }
			set { base["Id"] = value; }
		}

		[ConfigurationProperty("Size", IsRequired = true)]
		public int Size
		{
			// The getter casts the stored object straight to int, so the value in the indexer has
			// to be an int for this read to succeed.
			get { return ((int)(base["Size"])); }
			set { base["Size"] = value; }
		}

		[ConfigurationProperty("WorkerTasks", IsRequired = true)]
		public string WorkerTasks
		{
			get { return ((string)(base["WorkerTasks"])); }
			set { base["WorkerTasks"] = value; }
		}

		
		/// <summary>
		/// Returning null is the usual IXmlSerializable answer; the XML shape is decided by ReadXml
		/// and WriteXml.
		/// </summary>
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// Passing false reads all properties from the reader's current element into the
			// indexer, not just the collection key properties.
			base.DeserializeElement(reader, false);
		}

		public void WriteXml(XmlWriter writer)
		{
			// Passing false writes every property rather than only the key, which matches ReadXml
			// so a written element reads back with the same values.
			this.SerializeElement(writer, false);
		}
	}
	#endregion

	#region LocalisationIdentityCollection

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	[CollectionDataContract]
	public class LocalisationIdentityCollection : BaseCollection<LocalisationIdentity>
	{
	}

	#endregion LocalisationIdentityCollection

	#region ExportedLocalisationStrings

	/// <summary>
	/// Carries one exported set of localisation strings as XML text, together with an associated
	/// file name.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	[DataContract]
	public class ExportedLocalisationStrings
	{
		[DataMember]
		public string Xml
		{
			get;
			set;
		}

		[DataMember]
		public string FileName
		{
			get;
			set;
		}
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	public class ExportedLocalisationStringsCollection : BaseCollection<ExportedLocalisationStrings>
	{
	}

	#endregion ExportedLocalisationStrings

	#region LocalisationStringsImportError

	/// <summary>
	/// Describes one failure from a localisation import: the error text and the Name it refers to.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	[DataContract]
	public class LocalisationStringsImportError
	{
		public LocalisationStringsImportError()
		{
		}

		[DataMember]
		public string Error
		{
			get;
			set;
		}

		[DataMember]
		public string Name
		{
			get;
			set;
		}
	}

	#endregion LocalisationStringsImportError

	#region LocalisationStringsImportErrorCollection 	

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
	[CollectionDataContract]
	public class LocalisationStringsImportErrorCollection : BaseCollection<LocalisationStringsImportError>
	{
	}

	#endregion LocalisationStringsImportErrorCollection
}
