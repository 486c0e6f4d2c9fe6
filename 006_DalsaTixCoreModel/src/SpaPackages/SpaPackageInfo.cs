/*
 * Wraps package information as one XML string sent in a WCF message header rather than the message
 * body; Initialize sets nothing, so PackageInfoXml starts as null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.SpaPackages
{
	[SuppressMessage("Microsoft.Usage", "CA2238:ImplementSerializationMethodsCorrectly")]
	[MessageContract]
	public class SpaPackageInfo
	{
		public SpaPackageInfo()
		{
			this.Initialize();
		}

		[MessageHeader]
		public string PackageInfoXml { get; set; }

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
