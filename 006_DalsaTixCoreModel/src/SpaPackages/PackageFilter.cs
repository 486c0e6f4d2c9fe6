/*
 * Carries package search criteria as a data contract whose constructor and deserializing hook both
 * call Initialize to set defaults.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.SpaPackages
{
	[SuppressMessage("Microsoft.Usage", "CA2238:ImplementSerializationMethodsCorrectly")]
	[DataContract]
	public class PackageFilter
	{
		public PackageFilter()
		{
			this.Initialize();
		}

		[DataMember]
		public CategoryIdentity CategoryIdentity { get; set; }
		
		[DataMember]
		public string SearchText { get; set; }

		[DataMember]
		public SpaPackageType SpaPackageType { get; set; }

		private void Initialize()
		{
            this.SearchText = string.Empty;
            this.SpaPackageType = Core.Model.Enumerations.SpaPackageType.Default;
		}

		/// <summary>
		/// The serializer skips constructors, so this hook supplies the defaults; members absent
		/// from the payload keep the empty string and Default.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

	}
}
