/*
 * Supplies tokens that stand in payload text for job, EPC, node and case values until they are
 * replaced, along with fixed names and values that are looked up in payloads.
 */
#region Using Directives
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
#endregion Using Directives

namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// Provides string constants that represent values that are inserted or searched for in the various JSON payloads used to invoke services.
	/// </summary>
	public static class JsonPayloadConstants
	{
		public const string ReturnedJobIdPlaceholder = "ReturnedJobID";
		public const string JobIdPlaceholder = "JobIDToUse";
		public const string EPCPlaceholder = "EPCToUse";
		public const string NodeIdPlaceholder = "NodeIdToUse";
		public const string CaseIdPlaceholder = "CaseIdToUse";
		public const string CaseReferencePlaceholder = "CaseReferenceToUse";
		public const string ServiceResponseObject = "d";
		public const string ReturnedStreamPlaceholder = "ReturnedStream";
		public const string ReturnedByteArrayPlaceholder = "ReturnedByteArray";
		public const string ReturnedStringArrayPlaceholder = "ReturnedStringArray";
		public const string ReturnedDataSetPlaceholder = "ReturnedDataSet";
		public const string ReviewValidFolderFieldValue = "true";
		public const string FolderFieldsName = "FolderFields";
		public const string TableRowName = "TableRow";
		public const string TableColumnName = "TableColumn";
		
		/// <summary>
		/// Uses the same hyphen-joined pattern that BuildJobActivityId produces, but the node id is
		/// still left as a placeholder token.
		/// </summary>
		public static string JobActivityIdPlaceholder => "JobIDToUse-EPCToUse-NodeIdToUse";

		/// <summary>
		/// For nodeId 5 the result is "JobIDToUse-EPCToUse-5"; invariant culture keeps the number's
		/// text independent of the current thread's culture.
		/// </summary>
		public static string BuildJobActivityId(short nodeId)
		{
			return JobIdPlaceholder + "-" + EPCPlaceholder + "-" + nodeId.ToString(CultureInfo.InvariantCulture);
		}
	}
}
