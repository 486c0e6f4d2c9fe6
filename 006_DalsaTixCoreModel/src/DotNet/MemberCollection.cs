/*
 * Declares MemberCollection, a data-contract collection of Member items for Parameter.Member.
 */
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	[CollectionDataContract]
	public class MemberCollection : BaseCollection<Member>
	{
		public MemberCollection()
		{ }
	}
}
