using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Validations;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using Galtarix.TaldeRo.Common;

namespace DalsaTix.Core.Model.Server
{
	/// <summary>
	/// Language Data class
	/// </summary>
	[DataContract]
	public class Language
	{
		/// <summary>
		/// Language Data Constructor
		/// </summary>
		public Language()
		{
			Initialize();
		}

		/// <summary>
		/// Culture Name
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Whether the culture is a neutral culture
		/// </summary>
		[DataMember]
		public bool IsNeutral { get; set; }

		private void Initialize()
		{
		}

		/// <summary>
		/// Initialize Language
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Kept so Language follows the same pattern as the other contracts; Initialize
			// currently sets nothing.
			Initialize();
		}
	}

	/// <summary>
	/// Report Identity
	/// </summary>
	[DataContract]
	public class ReportIdentity
	{
		private string id;
		private string name;
		private double version;
		private bool automaticallyPopulate;

		/// <summary>
		/// Report Identity Constructor
		/// </summary>
		public ReportIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Report Id
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ReportIdentity", Justification = "This is required for logging")]
		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		/// <summary>
		/// Automatically Populate
		/// </summary>
		public bool AutomaticallyPopulate
		{
			get
			{
				return automaticallyPopulate;
			}
			set
			{
				automaticallyPopulate = value;
			}
		}

		/// <summary>
		/// Report Name
		/// </summary>
		[DataMember]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Report Version
		/// </summary>
		[DataMember]
		public double Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}

		/// <summary>
		/// Shared by the constructor and OnDeserializing so both paths start from the same state:
		/// empty id and name, version 0.
		/// </summary>
		private void Initialize()
		{
			id = string.Empty;
			name = string.Empty;
			version = 0;
			// Not serialized, so every deserialized copy comes back with true from this line,
			// whatever the saved instance held.
			automaticallyPopulate = true;
		}

		/// <summary>
		/// Initialize Report Identity
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer does not call the constructor, so defaults are set here
			// before member values are read. Members absent from the payload keep these defaults.
			Initialize();
		}
		/// <summary>
		/// Serialize Report Identity
		/// </summary>
		/// <param name="context"></param>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			// Runs just before the instance is written out and changes this live object, so after
			// a save AutomaticallyPopulate reads false here. The flag has no DataMember and is
			// never in the payload.
			automaticallyPopulate = false;
		}
	}

	/// <summary>
	/// Loop Statement Output Variable Class
	/// </summary>
	[DataContract]
	public class LoopOutput
	{
		private int updatedIndex;
		private bool rowFound;
		private ComplexVarColumnMappingCollection variableMappings;

		/// <summary>
		/// Loop Statement Output Variable Class
		/// </summary>
		public LoopOutput()
		{
			Initialize();
		}

		/// <summary>
		/// Loop Statement Updated Record Index
		/// </summary>
		[DataMember]
		public int UpdatedIndex
		{
			get
			{
				return updatedIndex;
			}
			set
			{
				updatedIndex = value;
			}
		}

		/// <summary>
		/// Qualifing Loop Statement Row Found
		/// </summary>
		[DataMember]
		public bool RowFound
		{
			get
			{
				return rowFound;
			}
			set
			{
				rowFound = value;
			}
		}

		/// <summary>
		/// Variable Column Mappings
		/// </summary>
		[DataMember]
		public ComplexVarColumnMappingCollection VariableMappings
		{
			get
			{
				return variableMappings;
			}
			set
			{
				variableMappings = value;
			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public virtual void Dispose()
		{
		}

		private void Initialize()
		{
			// Starts empty so callers can add mappings without a null check.
			variableMappings = new ComplexVarColumnMappingCollection();
		}

		/// <summary>
		/// Initialize Loop Output
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Without this, a payload that omits VariableMappings would leave it null, because the
			// constructor is skipped during deserialization.
			Initialize();
		}
	}

}
