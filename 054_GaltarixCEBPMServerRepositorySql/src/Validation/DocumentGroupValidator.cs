/*
 * Checks a DocumentGroup and throws InvalidObjectException, with a ValidatorError code, at the
 * first rule it breaks. ValidateDocumentGroup runs its checks in a fixed order. First come the
 * group-level values, then a loop over DocumentTypes. Next, FindOrphanedDocumentTypes builds a
 * parent-to-children map and marks every type reachable from the root. Last,
 * ValidateDocumentGroupFields walks down from the root and hands each level a dictionary of the
 * field names gathered so far. CheckDocumentTypeInheritance is a separate entry point: it compares
 * one type's field groups and fields with its parent's and can overwrite ids in place instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
	/// <summary>
	/// Instances hold no state of their own; the only field is the shared static logger, so one
	/// instance can validate any number of groups.
	/// </summary>
	internal class DocumentGroupValidator
	{
		#region Fields
		/// <summary>
		/// Used only by the two inheritance checks, to report a mismatch before it is corrected or
		/// thrown.
		/// </summary>
		private static readonly Logger Log = Logger.GetTransConfLogger();
		#endregion

		#region Methods
		/// <summary>
		/// The order of checks matters: RootDocumentType is null-checked before its Id is read, and
		/// the root-membership test lets ValidateDocumentGroupFields call First on the root id
		/// without failing. Nothing is modified; the first violation throws.
		/// </summary>
		public void ValidateDocumentGroup(DocumentGroup docGroup)
		{
			if (docGroup.Identity.Id == null)
			{
				throw new InvalidObjectException(ValidatorError.DocumentGroupIdIsNull, "document group id string must not be null.");
			}

			if (string.IsNullOrEmpty(docGroup.Name))
			{
				throw new InvalidObjectException(ValidatorError.DocumentGroupNameEmpty, "document group must have a name.");
			}

			if (string.IsNullOrEmpty(docGroup.Category.Id))
			{
				throw new InvalidObjectException(ValidatorError.DocumentGroupWithoutCategory, "document group must have the category id defined.");
			}

			if (docGroup.RootDocumentType == null)
			{
				throw new InvalidObjectException(ValidatorError.DocumentGroupWithoutRootDocumentType, "document group must have a root document type.");
			}

			if (docGroup.DocumentTypes.Count < 1)
			{
				throw new InvalidObjectException(ValidatorError.DocumentGroupDocTypeCollectionEmpty, "document group must at least the one document type (the root).");
			}

			// Ids are compared through Compare.GuidsAreEqual rather than plain string equality, as
			// everywhere else in this class.
			if (!docGroup.DocumentTypes.Any(dt => Compare.GuidsAreEqual(dt.Identity.Id, docGroup.RootDocumentType.Id)))
			{
				throw new InvalidObjectException(ValidatorError.DocTypeCollectionWithoutRootType, "documentTypes must contain the root document type.");
			}

			// each type must have a parent unless it's the root
			var foundRoot = false;

			// Keys are lower-cased names of non-root types, so "Invoice" and "invoice" count as
			// duplicates; only the keys are read here.
			var docTypeNames = new Dictionary<string, string>();

			foreach (var docType in docGroup.DocumentTypes)
			{
				// A type with a parent takes this branch and skips the root checks through
				// continue. A type without a parent is treated as the root, and a second
				// parentless type fails with DocumentTypeWithoutParent.
				if (docType.ParentDocumentType != null)
				{
					if (string.IsNullOrEmpty(docType.Name))
					{
						throw new InvalidObjectException(ValidatorError.DocumentTypeNameEmpty, "document type must have a name.");
					}

					if (docTypeNames.ContainsKey(docType.Name.ToLower()))
					{
						throw new InvalidObjectException(ValidatorError.DocumentTypeNameDuplicate, "A document type must have a unique name.");
					}

					// Only a null Fields collection is rejected; an empty one passes.
					foreach (var fieldGr in docType.FieldGroups)
					{
						if (fieldGr.Fields == null)
						{
							throw new InvalidObjectException(ValidatorError.FieldGroupCollectionMissing, "Missing Fields collection object in fieldgroup " + fieldGr.Name + " in DocumentType " + docType.Name + ". (The collection can be empty)");
						}
					}

					// The name is added after the duplicate test, so the first type with a name is
					// kept and the second one throws.
					docTypeNames.Add(docType.Name.ToLower(), docType.Identity.Id);
					continue;
				}

				if (foundRoot)
				{
					throw new InvalidObjectException(ValidatorError.DocumentTypeWithoutParent, "A document type other than root must have a parent.");
				}

				foundRoot = true;

				// The root must be unnamed: a null or empty name passes, and any other name throws
				// without a ValidatorError code.
				if (!string.IsNullOrEmpty(docType.Name))
				{
					throw new InvalidObjectException("The root document type must not have a name.");
				}
			}

			// If no type is orphaned, every type is reachable from the root.
			// ValidateDocumentGroupFields depends on this, because it only descends from the root.
			FindOrphanedDocumentTypes(docGroup);

			ValidateDocumentGroupFields(docGroup);
		}

		/// <summary>
		/// Returns at once for a type without a parent. When correctViolations is true (the
		/// default), a same-named group that is not marked inherited is flagged as inherited, and
		/// mismatched group or field ids are overwritten with the parent's; when it is false, these
		/// cases throw. A field held in a different group than in the parent throws either way.
		/// </summary>
		internal void CheckDocumentTypeInheritance(DocumentGroup documentGroup, DocumentType documentType, bool correctViolations = true)
		{
			if (documentGroup == null)
			{
				throw new ArgumentNullException(nameof(documentGroup));
			}
			if (documentType == null)
			{
				throw new ArgumentNullException(nameof(documentType));
			}

			if (documentType.ParentDocumentType == null)
			{
				return;
			}

			// The parent must belong to documentGroup; if it does not, the method throws rather
			// than skipping the check.
			var parentDocType = documentGroup.FindDocumentType(documentType.ParentDocumentType);
			if (parentDocType == null)
			{
				throw new InvalidObjectException("This validation method can only be invoked for document types which belong to the document group.");
			}

			// The group check runs before the field check, so any corrected group id is already in
			// place when CheckFieldInheritance compares group ids.
			foreach (var fieldGr in documentType.FieldGroups)
			{
				CheckFieldGroupInheritance(parentDocType, fieldGr, correctViolations);
				CheckFieldInheritance(parentDocType, fieldGr, correctViolations);
			}
		}

		/// <summary>
		/// Maps each formatted parent id to a reached flag and its child ids. For example, with
		/// root R having child A, and B whose parent X is not in the tree, the map is
		/// {R:(false,[A]), X:(false,[B])}. Marking from R sets only R to true, so B's name is
		/// reported.
		/// </summary>
		private static void FindOrphanedDocumentTypes(DocumentGroup documentGroup)
		{
			var dict = new Dictionary<string, Tuple<bool, List<string>>>();

			// first, construct the bi-directional relationship tree
			foreach (var docType in documentGroup.DocumentTypes.Where(d => d.ParentDocumentType != null))
			{
				// Parent and child ids both pass through GetTaFormattedGuid, so the keys and the
				// child entries share one format and the lookups in the marking step match.
				var parentId = Converter.GetTaFormattedGuid(docType.ParentDocumentType.Id);
				if (!dict.ContainsKey(parentId))
				{
					var children = new List<string>();
					dict.Add(parentId, new Tuple<bool, List<string>>(false, children));
				}

				dict[parentId].Item2.Add(Converter.GetTaFormattedGuid(docType.Identity.Id));
			}

			// check the tree, make sure it's complete from the parent/root down
			MarkAllDocTypesWhichAreReachableFromParent(dict, Converter.GetTaFormattedGuid(documentGroup.RootDocumentType.Id));
			var nonAssessedIds = GetListWithUnmarkedDocumentTypes(documentGroup, dict);

			if (!string.IsNullOrEmpty(nonAssessedIds))
			{
				throw new InvalidObjectException(ValidatorError.DocumentTypeIsOrphaned, "The document types {" + nonAssessedIds + "} are orphaned.");
			}
		}

		/// <summary>
		/// Resolves the child ids of every unmarked parent to type names and joins them with ", ".
		/// An empty result means every parent was reached, and the caller treats that as success.
		/// An id with no matching type is listed as "UNNAMED_DOCUMENTTYPE".
		/// </summary>
		private static string GetListWithUnmarkedDocumentTypes(DocumentGroup documentGroup, Dictionary<string, Tuple<bool, List<string>>> dict)
		{
			var orphanedDocumentTypes = new List<string>();

			foreach (var kvp in dict.Values)
			{
				if (kvp.Item1)
				{
					continue;
				}

				foreach (var kvp1 in kvp.Item2)
				{
					var id = kvp1;
					var dt = documentGroup.DocumentTypes.FirstOrDefault(dt1 => Compare.GuidsAreEqual(dt1.Identity.Id, id));
					orphanedDocumentTypes.Add(dt != null ? dt.Name : "UNNAMED_DOCUMENTTYPE");
				}
			}

			return string.Join(", ", orphanedDocumentTypes);
		}

		/// <summary>
		/// Depth-first: children are marked before their parent, and an id with no map entry (a
		/// leaf) returns at once. The flag is set by replacing the tuple, because Tuple items are
		/// read-only.
		/// </summary>
		private static void MarkAllDocTypesWhichAreReachableFromParent(Dictionary<string, Tuple<bool, List<string>>> dict, string parentId)
		{
			if (!dict.ContainsKey(parentId))
			{
				return;
			}

			var outerRoot = dict[parentId];
			foreach (var childDocTypeId in outerRoot.Item2)
			{
				MarkAllDocTypesWhichAreReachableFromParent(dict, childDocTypeId);
			}

			dict[parentId] = new Tuple<bool, List<string>>(true, outerRoot.Item2);
		}

		/// <summary>
		/// A field whose name is not found in the parent is native to this type and is skipped. For
		/// a matching name, an id mismatch is either corrected or thrown. Then the parent's group
		/// that holds the field must have the same id as this group.
		/// </summary>
		private static void CheckFieldInheritance(DocumentType parentDocType, FieldGroup fieldGroup, bool correctViolations)
		{
			foreach (var field in fieldGroup.Fields)
			{
				// find the field in the parent - we only consider an override not
				// a native field
				var parentField = parentDocType.FindField(field.Name);
				if (parentField == null)
				{
					continue;
				}

				if (!Compare.GuidsAreEqual(parentField.Identity.Id, field.Identity.Id))
				{
					Log.LogWarning("The field {0} ({1}) does not have the same id as it's parent ({2})", field.Name, field.Identity.Id, parentField.Identity.Id);
					if (correctViolations)
					{
						field.Identity.Id = parentField.Identity.Id;
					}
					else
					{
						throw new InvalidObjectException(ValidatorError.FieldInheritance, "");
					}
				}

				// now find the fieldgroup in the parent document type which contains the
				// field - if it's not the same fieldgroup id, then it won't inherit it
				var parentFieldGroup = parentDocType.GetFieldGroupWithField(field.Identity);
				if (!Compare.GuidsAreEqual(parentFieldGroup.Identity.Id, fieldGroup.Identity.Id))
				{
					throw new InvalidObjectException(ValidatorError.FieldInheritance,
						"The field '" + field.Name + "' (" + field.Identity.Id + ") in fieldgroup '" + fieldGroup.Name + "' (" + fieldGroup.Identity.Id + ") must be in the same fieldgroup as it's parent. The parent is in fieldgroup " +
						"'" + parentFieldGroup.Name + "' (" + parentFieldGroup.Identity.Id + ")");
				}
			}
		}

		/// <summary>
		/// Groups are matched by name only. A name found in the parent means the group must be
		/// inherited and must share the parent's id. Correcting the id returns early; with
		/// correctViolations false, a group that is not inherited throws before its id is examined.
		/// </summary>
		private static void CheckFieldGroupInheritance(DocumentType parentDocType, FieldGroup childFieldGroup, bool correctViolations)
		{
			// ignore any field groups without a parent
			var parentFieldGroup = parentDocType.GetFieldGroup(childFieldGroup.Name);
			if (parentFieldGroup == null)
			{
				return;
			}

			// if the field groups have matching names, then they must be inherited
			if (!childFieldGroup.IsInherited)
			{
				Log.LogError("The field group '{0}' ({1}) has a parent but is not inherited", childFieldGroup.Name, childFieldGroup.Identity.Id);
				if (correctViolations)
				{
					childFieldGroup.IsInherited = true;
				}
				else
				{
					throw new InvalidObjectException(ValidatorError.FieldGroupInheritance, "");
				}
			}

			// the guids must match (fieldgroup in the hierarchy of document types)
			if (!Compare.GuidsAreEqual(parentFieldGroup.Identity.Id, childFieldGroup.Identity.Id))
			{
				Log.LogWarning("Parent fieldgroup '{0}' ({1}) and inherited fieldgroup ({2}) don't share the same guid.", parentFieldGroup.Name, parentFieldGroup.Identity.Id, childFieldGroup.Identity.Id);
				if (correctViolations)
				{
					childFieldGroup.Identity.Id = parentFieldGroup.Identity.Id;
					return;
				}

				throw new InvalidObjectException(ValidatorError.FieldGroupInheritance, "Parent fieldgroup '" + parentFieldGroup.Name + "' (" + parentFieldGroup.Identity.Id + ") and inherited fieldgroup (" + childFieldGroup.Identity.Id + ") don't share the same guid.");
			}
		}

		/// <summary>
		/// The root's field names are validated against a null set of existing names, and the
		/// returned dictionary seeds the descent into each direct child of the root.
		/// </summary>
		private static void ValidateDocumentGroupFields(DocumentGroup docGroup)
		{
			var rootType = docGroup.DocumentTypes.First(dt => Compare.GuidsAreEqual(dt.Identity.Id, docGroup.RootDocumentType.Id));

			// first validate the fields names in the root
			var namesInRootDocType = CommonValidation.ValidateFieldNames(rootType.FieldGroups, null);

			// now descend down and check the fields in all the child document types
			var childDocTypes = docGroup.DocumentTypes.Where(dt => dt.ParentDocumentType != null && Compare.GuidsAreEqual(dt.ParentDocumentType.Id, docGroup.RootDocumentType.Id));
			foreach (var childDocType in childDocTypes)
			{
				ValidateDocumentTypeFieldNames(docGroup.DocumentTypes, childDocType, namesInRootDocType);
			}
		}

		/// <summary>
		/// Recursive. It validates this type's field groups against the names inherited so far,
		/// then passes the combined names to each child. InheritedFieldIsMissing is rethrown with
		/// the type's name; any other InvalidObjectException propagates unchanged through throw.
		/// </summary>
		private static void ValidateDocumentTypeFieldNames(DocumentTypeCollection allTypes, DocumentType parentDocumentType, Dictionary<string, string> existingNames)
		{
			Dictionary<string, string> namesInDocType;
			try
			{
				namesInDocType = CommonValidation.ValidateFieldNames(parentDocumentType.FieldGroups, existingNames);
			}
			catch (InvalidObjectException inoe)
			{
				if (inoe.ValidatorErrorCode == ValidatorError.InheritedFieldIsMissing)
				{
					throw new InvalidObjectException(ValidatorError.InheritedFieldIsMissing, "An inherited field is missing on " + parentDocumentType.Name);
				}

				throw;
			}

			// the next documenttypes need to at least inherit the names from the previous parent...
			// since validate field names only checs this parent level, this
			// will construct a concatenated dictionary with the unique names from this level
			// and the names from the previous parent
			namesInDocType = namesInDocType.ConcatenateDictionaries(existingNames);

			// iterate through the documentTypes and all doctypes which are children of this doctype
			var childDocTypes = allTypes.Where(dt => dt.ParentDocumentType != null && Compare.GuidsAreEqual(dt.ParentDocumentType.Id, parentDocumentType.Identity.Id));
			foreach (var childDocType in childDocTypes)
			{
				ValidateDocumentTypeFieldNames(allTypes, childDocType, namesInDocType);
			}
		}
		#endregion
	}
}
