/*
 * Checks a root FolderType and the single chain of descendants below it, throwing
 * InvalidObjectException at the first broken rule. The root's own values and field names are
 * checked first. Then a loop follows the chain: each step finds, in the root's ChildFolderTypes,
 * the entry whose parent id equals the current folder's id. It checks that entry, validates its
 * field names against all names gathered so far, and merges its names in. Descendants are looked
 * up only in the root's flat ChildFolderTypes collection, never in a child's own.
 */
using System.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using System.Collections.Generic;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
	internal static class FolderTypeValidator
	{
		#region Methods
		/// <summary>
		/// The root must have no parent. Every listed child must have a parent, and no child may
		/// hold ChildFolderTypes of its own.
		/// </summary>
		public static void Validate(FolderType folderType)
		{
			if (folderType.Identity.Id == null)
			{
				throw new InvalidObjectException("folder type id string must not be null.");
			}

			if (folderType.ParentFolderType != null)
			{
				throw new InvalidObjectException("rootfolder must not have a parent.");
			}

			if (folderType.ChildFolderTypes.Count > 0 && string.IsNullOrEmpty(folderType.Identity.Id))
			{
				throw new InvalidObjectException("If the rootfolder has at least one child, every foldertype must have an ID assigned.");
			}

			if (string.IsNullOrEmpty(folderType.Name))
			{
				throw new InvalidObjectException("Every folder type must have a name assigned.");
			}


			if (string.IsNullOrEmpty(folderType.Category.Id))
			{
				throw new InvalidObjectException("The root folder type must have the category id defined.");
			}

			if (folderType.ChildFolderTypes.Any(c => c.ParentFolderType == null))
			{
				throw new InvalidObjectException("Every child folder type must have a parent.");
			}

			//Every FolderType can only have one Child
			if (folderType.ChildFolderTypes.Count(c => Compare.GuidsAreEqual(c.ParentFolderType.Id, folderType.Identity.Id)) > 1)
			{
				throw new InvalidObjectException("The parent folder must have at maximum one child.");
			}

			// first validate the fields names in the root

			var namesInRootDocType = CommonValidation.ValidateFieldNames(folderType.FieldGroups, null);

			// This first lookup compares ids with GuidsAreEqual, as every later step does.
			var child = folderType.ChildFolderTypes.FirstOrDefault(f => Compare.GuidsAreEqual(f.ParentFolderType.Id, folderType.Identity.Id));

			// The loop ends when no entry names the current child as its parent. For example, with
			// entries A (parent R) and B (parent A), it visits A and then B; an entry C whose
			// parent is neither R, A nor B is never visited.
			while (child != null)
			{
				if (string.IsNullOrEmpty(child.Identity.Id))
				{
					throw new InvalidObjectException("Every child folder type must have an ID assigned.");
				}

				if (child.ParentFolderType == null)
				{
					throw new InvalidObjectException("Every child folder type must have a parent.");
				}

				if (child.ChildFolderTypes.Count != 0)
				{
					throw new InvalidObjectException("No child folder type can have ChildFolderTypes.");
				}

				if (string.IsNullOrEmpty(child.Name))
				{
					throw new InvalidObjectException("Every folder type must have a name assigned.");
				}

				// Past the first step, at most one entry may name this child as its parent, which
				// keeps each link of the chain to a single successor.
				if (!Compare.GuidsAreEqual(child.ParentFolderType.Id, folderType.Identity.Id))
				{
					if (folderType.ChildFolderTypes.Count(c => Compare.GuidsAreEqual(c.ParentFolderType.Id, child.Identity.Id)) > 1)
					{
						throw new InvalidObjectException("Every folder type must have at maximum one child..");
					}
				}

				Dictionary<string, string> namesInDocType;

				try
				{
					namesInDocType = CommonValidation.ValidateFieldNames(child.FieldGroups, namesInRootDocType);
				}
				catch (InvalidObjectException inoe)
				{
					if (inoe.ValidatorErrorCode == ValidatorError.InheritedFieldIsMissing)
					{
						throw new InvalidObjectException(ValidatorError.InheritedFieldIsMissing,
							"Inherited field is missing on folder type " + child.Name);
					}
					else
					{
						throw;
					}
				}

				// Names accumulate along the chain, so each later descendant is validated against
				// the names of the root and of every earlier step.
				namesInRootDocType = namesInRootDocType.ConcatenateDictionaries(namesInDocType);

				child = folderType.ChildFolderTypes.FirstOrDefault(f => Compare.GuidsAreEqual(f.ParentFolderType.Id, child.Identity.Id));
			}
		}
		#endregion
	}
}
