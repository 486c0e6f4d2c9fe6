using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;

using DalsaTix.Core.Model;

using Galtarix.CEBPM.Server.Repository.SqlCommon;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Extension
{
    internal static class DocumentGroupExtensions
    {
        public static void PrintStructure(this DocumentGroup documentGroup)
        {
            // The header is written to the error stream, while the structure below goes to
            // standard output.
            Console.Error.WriteLine("DocGroup = {0}, Types# = {1}", documentGroup.Name, documentGroup.DocumentTypes.Count);
            // First throws if the root type named by RootDocumentType is absent from
            // DocumentTypes.
            PrintStructure(documentGroup, "..", documentGroup.DocumentTypes.First(d => Compare.GuidsAreEqual(d.Identity.Id, documentGroup.RootDocumentType.Id)));
            foreach (var dt in FindChildren(documentGroup.DocumentTypes, (DocumentTypeIdentity)null).Where(d => !Compare.GuidsAreEqual(d.Identity.Id, documentGroup.RootDocumentType.Id)))
            {
                PrintStructure(documentGroup, "..", dt);
            }
        }

        public static GroupType ConvertToGroupType(this ProjectType type)
        {
            switch (type)
            {
                // Every project type except ClassificationAndExtraction maps to a plain document
                // group.
                case ProjectType.ClassificationSingleDocType:
                case ProjectType.Distribution:
                    return GroupType.DocumentGroup;

                case ProjectType.ClassificationAndExtraction:
                    return GroupType.ClassificationGroup;

                default:
                    return GroupType.DocumentGroup;
            }
        }

        /// <summary>
        /// Print the document group structure, for debugging 
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="spacer"></param>
        /// <param name="documentType"></param>
        public static void PrintStructure(this DocumentGroup documentGroup, string spacer, DocumentType documentType)
        {
            Console.WriteLine("{0}DT: {1}", spacer, documentType.Name);
            foreach (var fieldGroup in documentType.FieldGroups)
            {
                var displayDerived = fieldGroup.IsInherited ? "[d]" : string.Empty;
                Console.WriteLine("{0}    FieldGroup: {1} (Id: {2}) {3}", spacer, fieldGroup.Name, fieldGroup.Identity.Id, displayDerived);
                foreach (var field in fieldGroup.Fields)
                {
                    displayDerived = field.IsInherited ? "[d]" : string.Empty;
                    Console.WriteLine("{0}       Field: {1} (Id: {2}) {3}", spacer, field.Name, field.Identity.Id, displayDerived);
                }
            }

            // The indent doubles with each level: ".." becomes "...." and then "........".
            spacer = spacer + spacer;
            foreach (var child in FindChildren(documentGroup.DocumentTypes, documentType))
            {
                PrintStructure(documentGroup, spacer, child);
            }
        }
        
        
        
        /// <summary>
        /// Find a document type by name
        /// </summary>
        /// <param name="docGroup"></param>
        /// <param name="docTypeName"></param>
        /// <returns></returns>
        public static DocumentType FindDocumentType(this DocumentGroup docGroup, string docTypeName)
        {
            return FindDocumentType(docGroup.DocumentTypes, docTypeName);
        }

        /// <summary>
        /// Find a document type by name
        /// </summary>
        /// <param name="docTypeCollection"></param>
        /// <param name="docTypeName"></param>
        /// <returns></returns>
        public static DocumentType FindDocumentType(this DocumentTypeCollection docTypeCollection, string docTypeName)
        {
            // ToLower is culture-sensitive, so this match can differ from the OrdinalIgnoreCase
            // comparisons used elsewhere.
            return
                docTypeCollection.FirstOrDefault(
                    dt => dt.Name.ToLower() == docTypeName.ToLower());

        }

        /// <summary>
        /// Find a document type by identity
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentTypeIdentity"></param>
        /// <returns></returns>
        public static DocumentType FindDocumentType(this DocumentGroup documentGroup,
            DocumentTypeIdentity documentTypeIdentity)
        {
            return FindDocumentType(documentGroup.DocumentTypes, documentTypeIdentity);
        }

        /// <summary>
        /// Find a document type by identity
        /// </summary>
        /// <param name="documentTypeCollection"></param>
        /// <param name="documentTypeIdentity"></param>
        /// <returns></returns>
        public static DocumentType FindDocumentType(this DocumentTypeCollection documentTypeCollection,
            DocumentTypeIdentity documentTypeIdentity)
        {
            return
                documentTypeCollection.FirstOrDefault(
                    d => Compare.GuidsAreEqual(d.Identity.Id, documentTypeIdentity.Id));
        }

        /// <summary>
        /// Find a field by name inside a document type
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="fieldName"></param>
        /// <returns>Returns null if the field does not exist</returns>
        public static CaptureField FindField(this DocumentType documentType, string fieldName)
        {
            foreach (var group in documentType.FieldGroups)
            {
                foreach (var field in group.Fields)
                {
                    if (field.Name.ToLower() == fieldName.ToLower())
                    {
                        return field;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find a field by id inside a document type
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="fieldId"></param>
        /// <returns>Returns null if the field does not exist</returns>
        public static CaptureField FindFieldById(this DocumentType documentType, string fieldId)
        {
            return FindFieldById(documentType.FieldGroups, fieldId);
        }

        /// <summary>
        /// Find a field by id inside a field group collection
        /// </summary>
        /// <param name="fieldGroupCollection"></param>
        /// <param name="fieldId"></param>
        /// <returns>Returns null if the field does not exist</returns>
        public static CaptureField FindFieldById(this FieldGroupCollection fieldGroupCollection, string fieldId)
        {
            foreach (var group in fieldGroupCollection)
            {
                foreach (var field in group.Fields)
                {
                    // Ids are compared with Compare.GuidsAreEqual rather than plain string
                    // equality.
                    if (Compare.GuidsAreEqual(field.Identity.Id, fieldId))
                    {
                        return field;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get a Field inside a FieldGroup by name (case insensitive)
        /// </summary>
        /// <param name="fieldGroup"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static CaptureField GetField(this FieldGroup fieldGroup, string name)
        {
            // The first field whose name matches, ignoring case, is returned; the result is null
            // if there is none.
            return fieldGroup.Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Get a field group with a specific field in it
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="fieldIdentity"></param>
        /// <returns>Returns null if the field and field group is not found</returns>
        public static FieldGroup GetFieldGroupWithField(this DocumentType documentType, FieldIdentity fieldIdentity)
        {
            // The first group containing a field with that Id is returned.
            return documentType.FieldGroups.FirstOrDefault(fg => fg.Fields.Any(f => Compare.GuidsAreEqual(f.Identity.Id, fieldIdentity.Id)));
        }

        /// <summary>
        /// Get a field group with a specific field in it
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="name">The name of the field</param>
        /// <returns>Returns null if the field and field group is not found</returns>
        public static FieldGroup GetFieldGroupWithField(this DocumentType documentType, string name)
        {
            return documentType.FieldGroups.FirstOrDefault(fg => fg.Fields.Any(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Get a field group
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="name">The name of the field group</param>
        /// <returns>Returns null if the field and field group is not found</returns>
        public static FieldGroup GetFieldGroup(this DocumentType documentType, string name)
        {
            return documentType.FieldGroups.FirstOrDefault(fg => string.Equals(fg.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Find the children document types of a specified document type
        /// </summary>
        /// <param name="documentTypeCollection"></param>
        /// <param name="documentTypeIdentity"></param>
        /// <returns></returns>
        public static List<DocumentType> FindChildren(this DocumentTypeCollection documentTypeCollection,
            DocumentTypeIdentity documentTypeIdentity)
        {
            List<DocumentType> res;

            // A null identity returns the root types, meaning those without a parent.
            if (documentTypeIdentity == null)
            {
                res =
                    documentTypeCollection.Where(dt => dt.ParentDocumentType == null)
                                          .ToList();
            }
            else
            {
                res =
                    documentTypeCollection.Where(
                        dt =>
                        dt.ParentDocumentType != null &&
                        dt.ParentDocumentType.Id == documentTypeIdentity.Id)
                                          .ToList();
            }

            return res;
        }

        /// <summary>
        /// Find the children document types of a specified document type
        /// </summary>
        /// <param name="documentTypeCollection"></param>
        /// <param name="documentType"></param>
        /// <returns></returns>
        public static List<DocumentType> FindChildren(this DocumentTypeCollection documentTypeCollection,
            DocumentType documentType)
        {
            // A null document type is treated the same way and yields the root types.
            return FindChildren(documentTypeCollection, documentType?.Identity);
        }

        /// <summary>
        /// Remove a field from a document group
        /// </summary>
        /// <param name="docGroup"></param>
        /// <param name="documentTypeName"></param>
        /// <param name="fieldName"></param>
        public static void RemoveField(this DocumentGroup docGroup, string documentTypeName, string fieldName)
        {
            var documentType = FindDocumentType(docGroup, documentTypeName);
            if (documentType == null)
            {
                throw new ArgumentException("The document type name does not exist", nameof(documentTypeName));
            }

            var field = FindField(documentType, fieldName);
            // A missing field and an inherited field are both rejected with the same message. Only
            // the owning type may remove a field.
            if (field == null || field.IsInherited)
            {
                throw new ArgumentException("The document type does not own the field, but inherited it.", nameof(fieldName));
            }

            // Removal goes by name down through every descendant. Each descendant must hold a
            // field with that name, or RemoveFieldFromDocumentType throws.
            RemoveFieldFromDocumentGroupTypes(docGroup, documentType, fieldName);
        }

        /// <summary>
        /// Remove a field group from a document group
        /// </summary>
        /// <param name="docGroup"></param>
        /// <param name="documentTypeIdentity"></param>
        /// <param name="fieldGroupName"></param>
        public static void RemoveFieldGroup(this DocumentGroup docGroup, DocumentTypeIdentity documentTypeIdentity, string fieldGroupName)
        {
            var documentType = FindDocumentType(docGroup, documentTypeIdentity);
            if (documentType == null)
            {
                throw new ArgumentException("The document type identity " + documentTypeIdentity.Id + " does not exist", nameof(documentTypeIdentity));
            }

            var fieldGroup = FindFieldGroup(documentType, fieldGroupName);
            if (fieldGroup == null || fieldGroup.IsInherited)
            {
                throw new ArgumentException("The document type does not own the field group, but inherited it.", nameof(fieldGroupName));
            }

            // The group's stored name is passed on, so the case-sensitive lookups in descendants
            // match its exact casing.
            RemoveFieldGroupFromDocumentGroupTypes(docGroup, documentType, fieldGroup.Name);
        }

        /// <summary>
        /// Find a field group type inside a document type by field group name
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="fieldGroupName"></param>
        /// <returns></returns>
        public static FieldGroup FindFieldGroup(this DocumentType documentType, string fieldGroupName)
        {
            // The name is compared case-sensitively here, unlike the GetFieldGroup and
            // HasFieldGroupName lookups.
            return documentType.FieldGroups.FirstOrDefault(x => string.Equals(x.Name, fieldGroupName));
        }

        /// <summary>
        /// Add a document type to a document group and inherit its parent type
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="newDocumentTypeName"></param>
        /// <param name="parentDocTypeIdentity"></param>
        /// <returns></returns>
        public static DocumentType AddDocumentType(this DocumentGroup documentGroup,
            string newDocumentTypeName,
            DocumentTypeIdentity parentDocTypeIdentity)
        {
            if (parentDocTypeIdentity == null)
            {
                throw new ArgumentException("Parent document type identity must not be null.", nameof(parentDocTypeIdentity));
            }

            if (string.IsNullOrEmpty(parentDocTypeIdentity.Id))
            {
                throw new ArgumentException("The document type identity is null or empty.", nameof(parentDocTypeIdentity));
            }

            // Here the parent Id is matched with plain string equality, while the lookups
            // elsewhere use Compare.GuidsAreEqual.
            if (!documentGroup.DocumentTypes.Any(dt => dt.Identity.Id == parentDocTypeIdentity.Id))
            {
                throw new ArgumentException("The parent document type does not exist.", nameof(parentDocTypeIdentity));
            }

            // Name uniqueness is case-insensitive, so "Invoice" and "INVOICE" count as the same
            // type.
            DocumentType documentType = FindDocumentType(documentGroup, newDocumentTypeName);
            if (documentType != null)
            {
                throw new ArgumentException("The document type already exists", nameof(newDocumentTypeName));
            }

            documentType = new DocumentType()
            {
                Name = newDocumentTypeName,
                ParentDocumentType = new DocumentTypeIdentity()
                {
                    Id = parentDocTypeIdentity.Id,
                    Name = parentDocTypeIdentity.Name
                }
            };
            // The identity gets a fresh GUID only after construction. Nothing here sets
            // Identity.Name for the new type.
            documentType.Identity.Id = BinaryConverter.GenerateGuid();

            documentGroup.DocumentTypes.Add(documentType);

            // The parent is fetched again by the identity's Id so that its field groups can be
            // copied.
            var parentDocType = FindDocumentType(documentGroup, parentDocTypeIdentity);
            foreach (var pfg in parentDocType.FieldGroups)
            {
                // CloneFieldGroup returns the group with an empty Fields collection, so the fields
                // are cloned one by one below and marked inherited. The parent's groups already
                // hold its own inherited fields, so grandparent fields come through as well.
                var fg = CloneFieldGroup(pfg);
                fg.IsInherited = true;
                documentType.FieldGroups.Add(fg);

                foreach (var pf in pfg.Fields)
                {
                    var f = pf.Clone();
                    f.IsInherited = true;
                    fg.Fields.Add(f);
                }
            }

            return documentType;
        }

        /// <summary>
        /// Move a document type as a child to a new parent
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="newChild"></param>
        /// <param name="newParent"></param>
        public static bool MoveDocumentType(this DocumentGroup documentGroup, DocumentType newChild, DocumentType newParent)
        {
            // A false result leaves the child completely unchanged.
            if (!newChild.CanMoveDocumentTypeTo(newParent))
            {
                return false;
            }

            // The new parent reference carries Id and Version only; Name is left unset.
            newChild.ParentDocumentType = new DocumentTypeIdentity()
            {
                Id = newParent.Identity.Id,
                Version = newParent.Identity.Version
            };

            // First mark all fields as not inherited
            foreach (var fieldGroup in newChild.FieldGroups)
            {
                fieldGroup.IsInherited = false;
                foreach (var field in fieldGroup.Fields)
                {
                    field.IsInherited = false;
                }
            }

            foreach (var parentFieldGroup in newParent.FieldGroups)
            {
                // Group names are matched case-sensitively here, unlike FindField and
                // CanAddFieldGroup.
                var childFieldGroup = newChild.FieldGroups.FirstOrDefault(g => g.Name == parentFieldGroup.Name);
                if (childFieldGroup == null)
                {
                    continue;
                }

                childFieldGroup.IsInherited = true;

                // Now, make sure the fields in the parent group are presented in the child
                foreach (var parentField in parentFieldGroup.Fields)
                {
                    var childField = childFieldGroup.Fields.FirstOrDefault(x => x.Name == parentField.Name);
                    if (childField == null)
                    {
                        // A field the parent has but the child's group lacks is added as an
                        // inherited clone. This only happens for groups whose names both types
                        // share.
                        var newField = parentField.Clone();
                        newField.IsInherited = true;
                        childFieldGroup.Fields.Add(newField);
                    }
                    else
                    {
                        childField.IsInherited = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Move all fields and field groups from new parent to new child, if not exists
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="newChild"></param>
        /// <param name="newParent"></param>
        public static void PrepareForMove(this DocumentGroup documentGroup, DocumentType newChild, DocumentType newParent)
        {
            foreach (var fg in newParent.FieldGroups)
            {
                var fgChild = newChild.FieldGroups.FirstOrDefault(x => x.Name == fg.Name);
                if (fgChild != null)
                {
                    // Let's make sure it has the same identity as the parent field group,
                    // since the child and parent fields must actually have the same
                    // field group (by identity)
                    fgChild.Identity.Id = fg.Identity.Id;
                    fgChild.IsInherited = true;
                }
                else
                {
                    documentGroup.AddDerivedFieldGroup(newChild, fg);
                    fgChild = newChild.FindFieldGroup(fg.Name);
                }

                foreach (var field in fg.Fields)
                {
                    // FindField searches every group of the child by name (case-insensitive), so a
                    // match can sit in a group other than the one named like the parent's group.
                    var childField = newChild.FindField(field.Name);
                    if (childField == null)
                    {
                        childField = field.Clone();
                        // AddFieldWithoutChecks also copies the field down to all descendants of
                        // the child. Each of them must already hold a group named fg.Name.
                        AddFieldWithoutChecks(documentGroup, newChild, childField, fg.Name);
                    }
                    else if (fgChild.Fields.IndexOf(childField) < 0 )
                    {
                        // The field is not in the master field group in the child
                        // so remove it from the child field group ...
                        newChild.FieldGroups.FirstOrDefault(x => x.Fields.Any(y => y.Name == childField.Name))
                            .Fields.Remove(childField);
                        // ... and put it in
                        fgChild.Fields.Add(childField);
                    }

                    // Both fields found and fields newly cloned end up marked as inherited from
                    // the new parent.
                    childField.IsInherited = true;
                }
            }
        }

        /// <summary>
        /// Add a field group to a document type and derive it to all sub-document types
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="fieldGroupName"></param>
        /// <returns>Returns a field group if successful, null otherwise</returns>
        public static FieldGroup AddFieldGroup(this DocumentGroup documentGroup,
            DocumentType documentType,
            string fieldGroupName)
        {
            // The name must be free in this type, in every ancestor and in every descendant. A
            // duplicate returns null rather than throwing.
            if (!documentGroup.CanAddFieldGroup(documentType, fieldGroupName))
            {
                return null;
            }

            // The group starts empty. Fields are added later through AddField, which carries them
            // down to the children.
            var fg = new FieldGroup()
            {
                Identity = { Id = BinaryConverter.GenerateGuid() },
                Name = fieldGroupName,
                IsInherited = false,
                Fields = new CaptureFieldCollection()
            };
            documentType.FieldGroups.Add(fg);

            // Add a completely new field group to all children of document types
            foreach (var childDocType in FindChildren(documentGroup.DocumentTypes, documentType))
            {
                // Each child gets its own copy marked inherited, and AddDerivedFieldGroup
                // recurses, so grandchildren get one too.
                AddDerivedFieldGroup(documentGroup, childDocType, fg);
            }
            return fg;
        }

        /// <summary>
        /// Add a field to a document type and derive it to all sub-document types
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldGroupName"></param>
        /// <returns></returns>
        public static CaptureField AddField(this DocumentGroup documentGroup,
            DocumentType documentType,
            string fieldName,
            string fieldGroupName = null)
        {
            var fi = new SimpleField
            {
                Name = fieldName,
            };

            fi.Identity.Id = BinaryConverter.GenerateGuid();

            if (string.IsNullOrEmpty(fieldGroupName))
            {
                // The overload is called without a group name so that its default "FieldGroup1"
                // applies; passing null or empty explicitly would bypass the default and throw.
                return documentGroup.AddField(documentType, fi);
            }

            return documentGroup.AddField(documentType, fi, fieldGroupName);
        }

        /// <summary>
        /// Add a field to a document type and derive it to all sub-document types
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="field"></param>
        /// <param name="fieldGroupName"></param>
        /// <returns></returns>
        public static CaptureField AddField(this DocumentGroup documentGroup,
            DocumentType documentType,
            CaptureField field,
            string fieldGroupName = "FieldGroup1")
        {
            if (string.IsNullOrEmpty(field.Name))
            {
                throw new ArgumentException("Field must have a name", nameof(field));
            }

            if (string.IsNullOrEmpty(fieldGroupName))
            {
                throw new ArgumentException("Field group must have a name", nameof(field));
            }

            // This lookup is case-sensitive while CanAddFieldGroup is not. A name that differs
            // only in case from an existing group makes AddFieldGroup return null, which leads to
            // the exception below.
            var fg = documentType.FieldGroups.FirstOrDefault(g => g.Name == fieldGroupName);

            if (fg == null)
            {
                fg = AddFieldGroup(documentGroup, documentType, fieldGroupName);
            }

            if (fg == null)
            {
                throw new Exception($"Couldn't create a field group with the name '{fieldGroupName}'");
            }

            // Fields may only be added to a group this type owns. Inherited groups change only
            // through their owning ancestor.
            if (fg.IsInherited)
            {
                throw new Exception($"The field group '{fieldGroupName}' is inherited.");
            }

            if (!CanAddField(documentType, field))
            {
                throw new ArgumentException("Field already exists", nameof(field));
            }

            // This checks the type again and then recurses into all descendants, so a name clash
            // anywhere below the type blocks the add.
            if (!CanAddField(documentGroup, documentType, field))
            {
                throw new ArgumentException("Field already exists in a child", nameof(field));
            }

            if (documentGroup.DocumentTypes.All(dt => !Compare.GuidsAreEqual(dt.Identity.Id, documentType.Identity.Id)))
            {
                throw new ArgumentException("Document group does not own the document type", nameof(documentType));
            }

            return AddFieldWithoutChecks(documentGroup, documentType, field, fieldGroupName);
        }

        private static CaptureField AddFieldWithoutChecks(this DocumentGroup documentGroup,
            DocumentType documentType,
            CaptureField field,
            string fieldGroupName)
        {
            // The group is found by exact name in this type and, during recursion, in each
            // descendant. A descendant lacking a group of that name raises a
            // NullReferenceException.
            documentType.FieldGroups.FirstOrDefault(g => g.Name == fieldGroupName).Fields.Add(field);

            foreach (var childDocType in FindChildren(documentGroup.DocumentTypes, documentType))
            {
                // The field must be duplicated for each child document type
                var newField = field.Clone();
                newField.IsInherited = true;

                // Recursively to all document type children
                AddFieldWithoutChecks(documentGroup,
                    childDocType,
                    newField,
                    fieldGroupName);
            }

            // The instance placed in the top type is returned, not any of the inherited clones.
            return field;
        }

        /// <summary>
        /// Determines if a field may be added to a document type
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool CanAddField(this DocumentType documentType, CaptureField field)
        {
            // Field names are compared case-insensitively across all groups of the type.
            return documentType.FindField(field.Name) == null;
        }

        /// <summary>
        /// Determines if a field may be added to a document type
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool CanAddField(this DocumentGroup documentGroup, DocumentType documentType, CaptureField field)
        {
            // The child cannot have the same field name
            if (!documentType.CanAddField(field))
            {
                return false;
            }

            // And the children cannot have the field either
            foreach (var child in FindChildren(documentGroup.DocumentTypes, documentType))
            {
                if (!documentGroup.CanAddField(child, field))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Determines if a document type may be added
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentTypeName"></param>
        /// <returns></returns>
        public static bool CanAddDocumentType(this DocumentGroup documentGroup, string documentTypeName)
        {
            return !documentGroup.DocumentTypes.Any(dt => string.Equals(dt.Name, documentTypeName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines if a field group may be added
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool CanAddFieldGroup(this DocumentGroup documentGroup, DocumentType documentType, string groupName)
        {
            // It must not exist in any child document type, document type or inherited document type
            if (documentGroup.ChildHasFieldGroupName(documentType.Identity, groupName) ||
                documentGroup.ParentHasFieldGroupName(documentType.ParentDocumentType, groupName) ||
                documentType.FieldGroups.HasFieldGroupName(groupName))
            {
                return false;
            }           
            
            return true;
        }

        /// <summary>
        /// Determines if a field group name exists in the field group collection
        /// </summary>
        /// <param name="fieldGroupCollection"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool HasFieldGroupName(this FieldGroupCollection fieldGroupCollection, string groupName)
        {
            return fieldGroupCollection.Any(fg => string.Equals(fg.Name, groupName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Determines if a child of a document group has a specific field group name
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="parentDocTypeIdentity"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool ChildHasFieldGroupName(this DocumentGroup documentGroup, DocumentTypeIdentity parentDocTypeIdentity, string groupName)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                throw new ArgumentNullException(nameof(groupName), "The groupName parameter must not be null or empty.");
            }

            foreach (var dt in FindChildren(documentGroup.DocumentTypes, parentDocTypeIdentity))
            {
                if (dt.FieldGroups.HasFieldGroupName(groupName))
                {
                    return true;
                }

                // The recursion covers grandchildren and deeper levels, not just direct children.
                if (documentGroup.ChildHasFieldGroupName(dt.Identity, groupName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if a parent of a document group has a specific field group name
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="parentDocTypeIdentity"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static bool ParentHasFieldGroupName(this DocumentGroup documentGroup, DocumentTypeIdentity parentDocTypeIdentity, string groupName)
        {
            // A null parent marks the root and ends the upward recursion.
            if (parentDocTypeIdentity == null)
            {
                return false;
            }

            // The parent identity must resolve to a type in this group; otherwise dt is null and
            // the next line throws.
            var dt = FindDocumentType(documentGroup, parentDocTypeIdentity);
            if (dt.FieldGroups.HasFieldGroupName(groupName))
            {
                return true;
            }

            return documentGroup.ParentHasFieldGroupName(dt.ParentDocumentType, groupName);
        }

        public static bool CanMoveDocumentTypeTo(this DocumentType docType, DocumentType newParentDocumentType)
        {
            foreach (var fieldGroup in docType.FieldGroups)
            {
                // It is fine if the new parent does not have the same field group name as the child doc type
                var parentGroup = newParentDocumentType.FieldGroups.FirstOrDefault(g => g.Name == fieldGroup.Name);
                if (parentGroup == null)
                {
                    continue;
                }

                // But if it has the same field group name, all of its fields must be in the child field group
                if (!parentGroup.ContainsAllFieldsOf(fieldGroup))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Make a deep clone of a field group
        /// </summary>
        /// <param name="fieldGroup"></param>
        /// <returns></returns>
        public static FieldGroup CloneFieldGroup(this FieldGroup fieldGroup)
        {
            // Fields are reset to an empty collection so that callers can add clones they have
            // marked as inherited.
            var cl = fieldGroup.ConvertToXml().ConvertFromXml<FieldGroup>();
            cl.Fields = new CaptureFieldCollection();
            return cl;
        }

        /// <summary>
        /// Make a deep clone of a document group
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <returns></returns>
        public static DocumentGroup CloneDocumentGroup(this DocumentGroup documentGroup)
        {
            // The XML round trip produces a deep copy that shares no references with the source
            // group.
            return documentGroup.ConvertToXml().ConvertFromXml<DocumentGroup>();
        }

        /// <summary>
        /// Make a deep clone
        /// </summary>
        /// <param name="folderType"></param>
        /// <returns></returns>
        public static FolderType Clone(this FolderType folderType)
        {
            return folderType.ConvertToXml().ConvertFromXml<FolderType>();
        }

        /// <summary>
        /// Shallow copy of document type without field groups
        /// </summary>
        /// <param name="documentType"></param>
        /// <returns></returns>
        public static DocumentType CloneWithoutFieldGroups(this DocumentType documentType)
        {
            // Identity, ParentDocumentType and the other members are shared with the source rather
            // than copied, so changing them on one type affects the other.
            return new DocumentType()
            {
                Identity = documentType.Identity,
                Name = documentType.Name,
                ParentDocumentType = documentType.ParentDocumentType,
                Status = documentType.Status,
                Description = documentType.Description
            };
        }

        /// <summary>
        /// Make a deep clone
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static CaptureField Clone(this CaptureField field)
        {
            // The runtime type is passed so that the XML round trip rebuilds the concrete field
            // subtype rather than the base CaptureField.
            return field.ConvertToXml().ConvertFromXml<CaptureField>(field.GetType());
        }

        /// <summary>
        /// Make a shallow copy
        /// </summary>
        /// <param name="documentGroupIdentity"></param>
        /// <returns></returns>
        public static DocumentGroupIdentity Copy(this DocumentGroupIdentity documentGroupIdentity)
        {
            return new DocumentGroupIdentity()
            {
                Id = documentGroupIdentity.Id,
                Version = documentGroupIdentity.Version
            };
        }

        /// <summary>
        /// Make a shallow copy
        /// </summary>
        /// <param name="classificationGroupIdentity"></param>
        /// <returns></returns>
        public static ClassificationGroupIdentity Copy(this ClassificationGroupIdentity classificationGroupIdentity)
        {
            return new ClassificationGroupIdentity()
            {
                Id = classificationGroupIdentity.Id,
                Version = classificationGroupIdentity.Version
            };
        }

        /// <summary>
        /// Make a shallow copy
        /// </summary>
        /// <param name="folderTypeIdentity"></param>
        /// <returns></returns>
        public static FolderTypeIdentity Copy(this FolderTypeIdentity folderTypeIdentity)
        {
            return new FolderTypeIdentity()
            {
                Id = folderTypeIdentity.Id,
                Version = folderTypeIdentity.Version,
                Name = folderTypeIdentity.Name
            };
        }

        /// <summary>
        /// Make a shallow copy of a SimpleField 
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private static SimpleField CopySimpleField(SimpleField field)
        {
            return new SimpleField()
            {
                DefaultValue = field.DefaultValue
            };
        }

        /// <summary>
        /// Remove a field from a document type
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="fieldName"></param>
        private static void RemoveFieldFromDocumentType(this DocumentType documentType, string fieldName)
        {
            var field = documentType.FindField(fieldName);
            if (field == null)
            {
                throw new ArgumentException("Field does not exist", fieldName);
            }

            foreach (var fg in documentType.FieldGroups)
            {
                if (fg == null)
                {
                    continue;
                }
                // The field is removed from whichever group holds it; null groups are skipped.
                if (fg.Fields.Contains(field))
                {
                    fg.Fields.Remove(field);
                }
            }
        }

        /// <summary>
        /// Remove a field from a document type, include all child document types
        /// </summary>
        /// <param name="docGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="fieldName"></param>
        private static void RemoveFieldFromDocumentGroupTypes(this DocumentGroup docGroup, DocumentType documentType, string fieldName)
        {
            documentType.RemoveFieldFromDocumentType(fieldName);
            foreach (var child in docGroup.DocumentTypes.FindChildren(documentType))
            {
                RemoveFieldFromDocumentGroupTypes(docGroup, child, fieldName);
            }
        }

        /// <summary>
        /// Remove a field group from a document type
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="fieldGroupName"></param>
        private static void RemoveFieldGroupFromDocumentType(this DocumentType documentType, string fieldGroupName)
        {
            var fieldGroup = documentType.FindFieldGroup(fieldGroupName);
            if (fieldGroup == null)
            {
                throw new ArgumentException("Field group does not exist", fieldGroupName);
            }

            // Removing the group also drops every field it contains.
            documentType.FieldGroups.Remove(fieldGroup);
        }

        /// <summary>
        /// Remove a field group from a document type, include all child document types
        /// </summary>
        /// <param name="docGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="fieldGroupName"></param>
        private static void RemoveFieldGroupFromDocumentGroupTypes(this DocumentGroup docGroup, DocumentType documentType, string fieldGroupName)
        {
            documentType.RemoveFieldGroupFromDocumentType(fieldGroupName);
            foreach (var child in docGroup.DocumentTypes.FindChildren(documentType))
            {
                RemoveFieldGroupFromDocumentGroupTypes(docGroup, child, fieldGroupName);
            }
        }

        /// <summary>
        /// Recursively add a completely new derived field group to a document type and all children
        /// </summary>
        /// <param name="documentGroup"></param>
        /// <param name="documentType"></param>
        /// <param name="parentFieldGroup"></param>
        private static void AddDerivedFieldGroup(this DocumentGroup documentGroup, 
            DocumentType documentType,
            FieldGroup parentFieldGroup)
        {
            var newFieldGroup = parentFieldGroup.CloneFieldGroup();
            newFieldGroup.IsInherited = true;
            documentType.FieldGroups.Add(newFieldGroup);

            foreach (var childDocType in FindChildren(documentGroup.DocumentTypes, documentType))
            {
                documentGroup.AddDerivedFieldGroup(childDocType, parentFieldGroup);
            }
        }

        /// <summary>
        /// Determines if all of the fields in field group fg1 are also in field group fg2
        /// </summary>
        /// <param name="fg1"></param>
        /// <param name="fg2"></param>
        /// <returns></returns>
        private static bool ContainsAllFieldsOf(this FieldGroup fg1, FieldGroup fg2)
        {
            // Null field collections on either argument are replaced with empty ones, so this
            // check changes its inputs.
            if (fg1.Fields == null) fg1.Fields = new CaptureFieldCollection();
            if (fg2.Fields == null) fg2.Fields = new CaptureFieldCollection();
            
            // Fields are matched by name, case-sensitively. A parent group with no fields always
            // passes.
            return fg1.Fields.All(field => fg2.Fields.Any(f => f.Name == field.Name));
        }
    }
}
