/*
 * Serializable collection of Rule objects, with no behavior beyond its base collection.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Rules
{
	[CollectionDataContract]
	public class RuleCollection : BaseCollection<Rule>
	{
	}
}
