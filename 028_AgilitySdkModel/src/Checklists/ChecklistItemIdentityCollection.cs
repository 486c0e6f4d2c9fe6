using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Checklists
{
	#region ChecklistItemIdentityCollection
	/// <summary>
	/// Collection of ChecklistItemIdentitys
	/// </summary>
	[CollectionDataContract(Name = "ChecklistItemIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class  ChecklistItemIdentityCollection 
		: BaseCollection<ChecklistItemIdentity, DalsaTix.Core.Model.Checklists.ChecklistItemIdentity>
	{
	}
	#endregion
}
