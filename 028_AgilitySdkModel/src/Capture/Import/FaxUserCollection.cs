namespace Agility.Sdk.Model.Capture.Import
{
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model;

	/// <summary>
	/// Defines a Generic Collection for FaxUser
	/// </summary>
	[CollectionDataContract(Name = "FaxUserCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class FaxUserCollection : BaseCollection<FaxUser, DalsaTix.Core.Model.Capture.Import.FaxUser>
	{

	}
}
