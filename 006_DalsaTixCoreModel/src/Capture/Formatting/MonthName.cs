/*
 * Serializable data contract pairing a month's display name with its numeric month identifier.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Formatting
{
	#region MonthName

	[DataContract]
	public class MonthName
	{
		#region Datamembers

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public short MonthId { get; set; }

		#endregion
	}

	#endregion
}
