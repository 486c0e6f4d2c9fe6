/*
 * Reports a failure for one package item as a data contract holding its id, name, type code and
 * message, filled either by the four-argument constructor or by deserialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	[SuppressMessage("Microsoft.Usage", "CA2238:ImplementSerializationMethodsCorrectly")]
	[DataContract]
	public class SpaPackageItemError
	{
		public SpaPackageItemError()
		{
			this.Initialize();
		}

		public SpaPackageItemError(
			string id,
			string name,
			short itemType,
			string errorMessage)
		{
			this.Id = id;
			this.Name = name;
			this.ItemType = itemType;
			this.ErrorMessage = errorMessage;
		}

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Held as a raw Int16 rather than the SpaPackageItemType enumeration that SpaPackageItem
		/// uses.
		/// </summary>
		[DataMember]
		public Int16 ItemType { get; set; }

		[DataMember]
		public string ErrorMessage { get; set; }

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
