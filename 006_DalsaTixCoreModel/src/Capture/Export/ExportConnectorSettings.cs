using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
	#region ExportConnectorSettings
	/// <summary>
	/// Defines the settings for the export connector
	/// </summary>
	[DataContract]
	public class ExportConnectorSettings
    {
		/// <summary>
		/// Constructs a new instance of ExportConnectorSettings.
		/// </summary>
		public ExportConnectorSettings()
        {
        }

		/// <summary>
		/// Gets or sets the mapping for export connector.
		/// </summary>
		[DataMember]
		public ExportConnectorMappingCollection ExportConnectorMappings { get; set; }

		/// <summary>
		/// Incremental ID for exported documents, unique at node level.
		/// </summary>
		[DataMember]
		public int CurrentExportDocumentId { get; set; }
	}
	#endregion ExportConnectorSettings
}
