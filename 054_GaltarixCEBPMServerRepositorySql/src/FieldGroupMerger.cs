/*
 * Merges the field groups of an incoming document type with those of a stored older version, or
 * refreshes its inherited fields from ParentDocumentType when there is no older version.
 * MergeFieldGroups is the entry point. It first checks that ParentDocumentType matches the
 * incoming type's declared parent. It then either copies group ACLs and merges each matching field
 * by id, using MergeField and, for tables, MergeTableColumns, or syncs inherited simple fields,
 * table columns and validators. The incoming document type's groups are changed in place and
 * returned.
 */
using System.Linq;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Common.ErrorHandling;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    class FieldGroupMerger
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// Must be set, with the same id as the incoming type's declared parent, before
        /// MergeFieldGroups is called for a type that has a parent; the inherited-field sync also
        /// looks fields up in it.
        /// </summary>
        public DocumentType ParentDocumentType { get; set; }
        public FieldGroupCollection MergeFieldGroups(DocumentType kttDocType, DocumentType oldDocType)
        {
            // Throws a user exception before anything is changed if the parent doesn't match.
            AssertThatParentDocumentTypeMatches(kttDocType);

            if (oldDocType != null)
            {
                // Merge acls from the old document type to new one. 

                for (int i = 0; i < kttDocType.FieldGroups.Count; i++)
                {
                    var kttFieldGroup = kttDocType.FieldGroups[i];
                    // Groups are matched by parsed GUID, so an old group whose id differs only in
                    // case or format still supplies its ACL; incoming groups with no old
                    // counterpart keep their own ACL.
                    var oldFieldGroup = oldDocType.FieldGroups.FirstOrDefault(fg => Compare.GuidsAreEqual(fg.Identity.Id, kttFieldGroup.Identity.Id));
                    if (oldFieldGroup != null)
                    {
                        kttFieldGroup.ResourceACL = oldFieldGroup.ResourceACL;
                    }
                }

                // Merge the new fields with the matching old fields. 

                foreach (var kttFieldGroup in kttDocType.FieldGroups)
                {
                    // Indexed loop because a matched field is replaced in its slot by the merged
                    // copy. Every old group is searched, so a field that moved to another group
                    // still merges with its old version.
                    for (int j = 0; j < kttFieldGroup.Fields.Count; j++)
                    {
                        // Despite its name, the flag only records that a match was found, so both
                        // inner loops stop at the first old field with that id.
                        bool defaultValueFound = false;
                        var kttField = kttFieldGroup.Fields[j];

                        foreach (var oldFieldGroup in oldDocType.FieldGroups)
                        {
                            for (int k = 0; k < oldFieldGroup.Fields.Count; k++)
                            {
                                var oldField = oldFieldGroup.Fields[k];

                                // Plain string equality here, unlike the GUID comparison used for
                                // groups and columns, so ids must match exactly in case and
                                // format.
                                if (kttField.Identity.Id == oldField.Identity.Id)
                                {
                                    // The merged field starts from a clone of the old field, so
                                    // old settings not listed in MergeField survive while names
                                    // and several flags come from the incoming field.
                                    kttFieldGroup.Fields[j] = MergeField(oldField, kttField);

                                    defaultValueFound = true;
                                    break;
                                }
                            }
                            if (defaultValueFound)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Sync inherited fields with the parent document type.

                foreach (var fieldGroup in kttDocType.FieldGroups)
                {
                    // Only inherited fields inside inherited groups are synced; every other field
                    // keeps its own settings.
                    if (!fieldGroup.IsInherited)
                    {
                        continue;
                    }

                    foreach (var field in fieldGroup.Fields)
                    {
                        if (!field.IsInherited)
                        {
                            continue;
                        }

                        // If no parent field has this id, or it is a different kind of field, the
                        // Fix methods below change nothing.
                        var parentField = ParentDocumentType.FindFieldById(field.Identity.Id);

                        if (field.FieldType == DalsaTix.Core.Model.Enumerations.CaptureFieldType.Table)
                        {
                            FixInheritedTable(parentField, field);
                        }
                        else
                        {
                            FixInheritedField(parentField, field);
                        }


                        // Validators are copied from the parent only when the field has none,
                        // because a field that already carries the parent's list would otherwise
                        // get every entry twice.
                        if (field.Validators == null || field.Validators.Count == 0)
                        {
                            //fix duplicate validators for inherited fields
                            //inherited field has validatorlist from parent, adding duplicate entries when add again
                            if (parentField?.Validators != null && parentField.Validators.Count > 0)
                            {
                                if (field.Validators == null)
                                {
                                    field.Validators = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection();
                                }

                                field.Validators.AddRange(parentField.Validators);
                            }
                        }
                    }
                }
            }

            return kttDocType.FieldGroups;
        }

        private static void FixInheritedField(CaptureField sourceField, CaptureField destField)
        {
            // Both fields must be simple fields; otherwise nothing is copied.
            if (sourceField is SimpleField parentSimpleField)
            {
                if (destField is SimpleField destSimpleField)
                {
                    // sync data type
                    destSimpleField.FieldType = parentSimpleField.FieldType;

                    // sync default value
                    destSimpleField.DefaultValue = parentSimpleField.DefaultValue;
                    destSimpleField.IsDefaultValueOverridden = parentSimpleField.IsDefaultValueOverridden;

                    destSimpleField.IsOptional = parentSimpleField.IsOptional;
                    //ChoiceList will be assigned if needed.

                    if (destSimpleField.FieldType == DalsaTix.Core.Model.Enumerations.CaptureFieldType.Choice)
                    {
                        destSimpleField.ChoiceItemsSource = parentSimpleField.ChoiceItemsSource;
                        destSimpleField.Lookup = parentSimpleField.Lookup;
                    }
                }
            }
        }

        private static void FixInheritedTable(CaptureField sourceField, CaptureField destField)
        {
            if (sourceField is TableField parentTableField)
            {
                if (destField is TableField destTableField)
                {
                    //existing field columns
                    for (int i = 0; i < destTableField.FieldColumns.Count; ++i)
                    {
                        var destColumn = destTableField.FieldColumns[i];
                        // Each existing column is synced with the parent column of the same GUID.
                        // Columns the parent lacks get a null source and stay as they are, and
                        // columns only the parent has are not added.
                        var parentColumn = parentTableField.FieldColumns.FirstOrDefault(c => Compare.GuidsAreEqual(c.Identity.Id, destColumn.Identity.Id));
                        FixInheritedField(parentColumn, destColumn);
                    }
                }
            }

        }

        private CaptureField MergeField(CaptureField oldField, CaptureField updatedField)
        {
            var newField = oldField.Clone();
            newField.Name = updatedField.Name;
            newField.DisplayName = updatedField.DisplayName;
            newField.Description = updatedField.Description;
            newField.IsInherited = updatedField.IsInherited;
            // Overridden stays true once either version is overridden.
            newField.IsOverridden = oldField.IsOverridden || updatedField.IsOverridden;
            newField.AlwaysValid = updatedField.AlwaysValid;
            newField.RequireManualFieldConfirmation = updatedField.RequireManualFieldConfirmation;
            newField.MonitorForAutomaticOnlineLearning = updatedField.MonitorForAutomaticOnlineLearning;

            if (newField.FieldType == DalsaTix.Core.Model.Enumerations.CaptureFieldType.Table)
            {
                var newTableField = (TableField)newField;
                var updatedTableField = (TableField)updatedField;
                // Columns are rebuilt in the incoming order from the cloned old columns, so old
                // columns the incoming table no longer has are dropped.
                newTableField.FieldColumns = MergeTableColumns(updatedTableField.FieldColumns, newTableField.FieldColumns);
            }

            return newField;
        }

        public CaptureFieldCollection MergeTableColumns(CaptureFieldCollection updatedColumns, CaptureFieldCollection oldColumns)
        {
            // The result holds one entry per incoming column, in incoming order; a matched old
            // column object is modified and reused, not copied.
            var newColumns = new CaptureFieldCollection();
            foreach (var updatedColumn in updatedColumns)
            {
                var mergedColumn = FindMatchingColumn(oldColumns, updatedColumn);

                mergedColumn.AlwaysValid = updatedColumn.AlwaysValid;
                mergedColumn.RequireManualFieldConfirmation = updatedColumn.RequireManualFieldConfirmation;
                mergedColumn.IsInherited = updatedColumn.IsInherited;

                // An existing display name is kept; the incoming one only fills an empty name.
                if (string.IsNullOrEmpty(mergedColumn.DisplayName))
                {
                    mergedColumn.DisplayName = updatedColumn.DisplayName;
                }
                // Use default value of KTT document type

                if (mergedColumn is SimpleField mergedField
                    && updatedColumn is SimpleField updatedField
                    && updatedField.DefaultValue != null)
                {
                    // The incoming default wins whenever it is set and its text differs: old "0"
                    // and new "1" gives "1". A null incoming default keeps the old one.
                    if (mergedField.DefaultValue == null || string.CompareOrdinal(mergedField.DefaultValue.ToString(), updatedField.DefaultValue.ToString()) != 0)
                    {
                        mergedField.DefaultValue = updatedField.DefaultValue;
                    }
                }

                newColumns.Add(mergedColumn);
            }
            return newColumns;
        }

        private static CaptureField FindMatchingColumn(CaptureFieldCollection oldColumns, CaptureField updatedColumn)
        {
            // A column is matched first by GUID. A predefined column can then also match an old
            // predefined column of the same name. With neither match, the incoming column itself
            // is used.
            var mergedColumn = oldColumns.FirstOrDefault(c => Compare.GuidsAreEqual(c.Identity.Id, updatedColumn.Identity.Id));

            if (mergedColumn != null)
                return mergedColumn;

            if (updatedColumn.IsPredefinedColumn)
            {
                mergedColumn = oldColumns.FirstOrDefault(c => c.IsPredefinedColumn && c.Name == updatedColumn.Name);

                if (mergedColumn != null)
                    return mergedColumn;
            }

            return updatedColumn;
        }

        private void AssertThatParentDocumentTypeMatches(DocumentType kttDocType)
        {
            // Only a document type that declares a parent is checked. The declared parent id is
            // compared as a GUID with ParentDocumentType's id, and the method logs an error and
            // throws if they differ or ParentDocumentType is unset.
            if (kttDocType.ParentDocumentType != null)
            {
                if (ParentDocumentType == null ||
                    !Compare.GuidsAreEqual(kttDocType.ParentDocumentType.Id, ParentDocumentType.Identity.Id))
                {
                    Log.LogError("GroupSynchronizer: the document type {0} ({1}) does not have a parent document type.", kttDocType.Name, kttDocType.Identity.Id);
                    throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.GroupSynchronizer_InvalidParentDocType, null);
                }
            }
        }
    }
}
