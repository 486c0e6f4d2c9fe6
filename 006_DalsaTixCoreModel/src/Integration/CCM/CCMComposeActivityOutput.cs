/*
 * Carries the results of a CCM compose activity: data backbone XML, package ids and the composed
 * document bytes, serialized by data contract.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMComposeActivityOutput
	{
		public CCMComposeActivityOutput()
		{
			Initialize();
		}

		[DataMember]
		public string DataBackboneXml { get; set; }

		[DataMember]
		public string PackageId { get; set; }

		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This is ok")]
		[DataMember]
		public byte[] DocumentData { get; set; }

		[DataMember]
		public string SignDocPackageId { get; set; }

		private void Initialize()
		{
			DataBackboneXml = string.Empty;
			PackageId = string.Empty;
			SignDocPackageId = string.Empty;
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		/// <summary>
		/// Runs before members are read because constructors are skipped, so the three strings
		/// default to empty rather than null.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
