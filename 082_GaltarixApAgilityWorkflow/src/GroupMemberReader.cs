/*
 * Lists the members of job service groups as Worker objects and checks group membership. A single
 * group is listed as the service returns it, while several groups are merged with duplicates
 * dropped by worker id.
 */
using Galtarix.ApAgility.Kta;
using Galtarix.ApAgility.Model.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.ApAgility.Workflow
{
	public class GroupMemberReader
	{
		private readonly KtaContext ktaContext;

		public GroupMemberReader (KtaContext ktaContext)
		{
			this.ktaContext = ktaContext;
		}

		public virtual IEnumerable<Worker> GetGroupMembers (string groupId)
		{
			var members = new List<Worker> ();
			GetGroupMembers (groupId, members, false);
			return members;
		}

		public virtual IEnumerable<Worker> GetMembersOfMultipleGroups (IEnumerable<string> groupIds)
		{
			var members = new List<Worker> ();
			foreach (var id in groupIds)
			{
				GetGroupMembers (id, members, true);
			}

			return members;
		}

		public virtual bool CheckWorkerIsInGroup (string resourceId, string groupId)
		{
			return ktaContext.IsResourceInGroup (resourceId, groupId);
		}

		public virtual bool CheckCurrentResourceIsInGroup (string groupId)
		{
			return ktaContext.IsCurrentResourceInGroup (groupId);
		}

		/// <summary>
		/// With removeDuplicates, ids already in members are skipped as well; groups A {1,2} and B
		/// {2,3} yield workers 1, 2 and 3.
		/// </summary>
		void GetGroupMembers (string groupId, IList<Worker> members, bool removeDuplicates)
		{
			HashSet<string> workerIds = null;
			if (removeDuplicates)
			{
				workerIds = new HashSet<string> (members.Select (w => w.Id));
			}

			var groupMembers = ktaContext.GetMembersOfGroup (groupId, true);
			foreach (var groupMember in groupMembers)
			{
				// When workerIds is null, the comparison is null != true, which is true, so every
				// member is added.
				if (workerIds?.Contains (groupMember.Identity.Id) != true)
				{
					var worker = new Worker { Id = groupMember.Identity.Id, Name = groupMember.Identity.Name };
					members.Add (worker);
					workerIds?.Add (groupMember.Identity.Id);
				}
			}
		}
	}
}
