/*
 * Federation providers: AzureACS is 0 and so the default, and ADFS is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	[DataContract]
	public enum FederationProviderType
	{
		[EnumMember]
		AzureACS = 0,
		[EnumMember]
		ADFS = 1
	}
}
