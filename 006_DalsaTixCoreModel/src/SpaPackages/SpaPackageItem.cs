/*
 * Describes one package entry as a data contract pairing an item type with the identifiers of the
 * items it covers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.SpaPackages
{
	[SuppressMessage("Microsoft.Usage", "CA2238:ImplementSerializationMethodsCorrectly")]
	[DataContract]
	public class SpaPackageItem
	{
		public SpaPackageItem()
		{
			this.Initialize();
		}

		[DataMember]
		public SpaPackageItemType ItemType { get; set; }

		/// <summary>
		/// Initialize sets nothing, so ItemIds stays null until assigned or read from a payload.
		/// </summary>
		[DataMember]
		public StringCollection ItemIds { get; set; }

		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
	}
}
