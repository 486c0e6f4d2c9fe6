/*
 * Brings a group's stored member list in line with a new definition. Update loads the absolute
 * latest stored version and compares its members with the new DocumentGroups by Id through
 * Compare.GuidsAreEqual. It splits them into delete, insert and update sets, then writes them in
 * that order. For example, stored {A,B} and new {B,C} give delete A, insert C and update B.
 */
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
	internal class ClassificationGroupMembersUpdater
	{
		private readonly ClassificationGroup _classificationGroup;

        private static readonly Logger Log = Logger.GetTransConfLogger();

		private ClassificationGroupMembersUpdater(ClassificationGroup classificationGroup)
		{
			_classificationGroup = classificationGroup;
		}

		public static void Update(ClassificationGroup classificationGroup)
		{
			var updater = new ClassificationGroupMembersUpdater(classificationGroup);
			var accessor = new ClassificationGroupAccessor(classificationGroup.Identity);
            ClassificationGroup oldClassificationGroupDefinition = accessor.LoadClassificationGroup(RequestedVersion.AbsoluteLatest);

			DocumentGroupIdentityCollection membersForDeletion = updater.GetMembersForDeletion(oldClassificationGroupDefinition.DocumentGroups);
			DocumentGroupIdentityCollection membersForInsert = updater.GetMembersForInsert(oldClassificationGroupDefinition.DocumentGroups);
			DocumentGroupIdentityCollection membersForUpdate = updater.GetMembersForUpdate(oldClassificationGroupDefinition.DocumentGroups);

			// Deletions are keyed by the old stored identity, while inserts and updates use the
			// new identity.
			new ClassificationGroupMembersDatabaseWriter().Delete(oldClassificationGroupDefinition.Identity, membersForDeletion);
			new ClassificationGroupMembersDatabaseWriter().Insert(classificationGroup.Identity, membersForInsert);
			new ClassificationGroupMembersDatabaseWriter().Update(classificationGroup.Identity, membersForUpdate);
		}

		private DocumentGroupIdentityCollection GetMembersForDeletion(IEnumerable<DocumentGroupIdentity> existingReferencesToDocumentGroups)
		{
			var result = new DocumentGroupIdentityCollection();
			foreach (var oldMember in existingReferencesToDocumentGroups)
			{
				// Because members are matched by Id only, an existing member whose version changed
				// goes into the update set, carrying the new definition's version, rather than
				// into a delete and an insert.
				if (!_classificationGroup.DocumentGroups.Any(d => Compare.GuidsAreEqual(d.Id, oldMember.Id)))
					result.Add(oldMember);
			}
			return result;
		}

		private DocumentGroupIdentityCollection GetMembersForInsert(DocumentGroupIdentityCollection existingReferencesToDocumentGroups)
		{
			var result = new DocumentGroupIdentityCollection();
			foreach (var futureMember in _classificationGroup.DocumentGroups)
			{
				if (!existingReferencesToDocumentGroups.Any(d => Compare.GuidsAreEqual(d.Id, futureMember.Id)))
					result.Add(futureMember);
			}
			return result;
		}

		private DocumentGroupIdentityCollection GetMembersForUpdate(DocumentGroupIdentityCollection existingReferencesToDocumentGroups)
		{
			var result = new DocumentGroupIdentityCollection();
			foreach (var futureMember in _classificationGroup.DocumentGroups)
			{
				if (existingReferencesToDocumentGroups.Any(d => Compare.GuidsAreEqual(d.Id, futureMember.Id)))
					result.Add(futureMember);
			}
			return result;
		}
	}
}
