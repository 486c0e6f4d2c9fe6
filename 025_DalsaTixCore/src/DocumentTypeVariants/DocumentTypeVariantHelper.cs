/*
 * Maintains the lists of fields and table columns that a document type variant hides, keeping them
 * consistent with the document type and with each other. Callers pass current ignored fields plus
 * a request (variant fields, name identities or per-field summaries), and the public methods
 * return a new collection built from them. Requests by identity are first parsed from "Table" or
 * "Table.Column" names into VariantField entries. Every requested field is then resolved against
 * the document type's field groups and rejected with a user exception when it is absent. A table
 * entry with no ignored columns means the whole table is hidden; a non-empty column list hides
 * only those columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace DalsaTix.Core.DocumentTypeVariants
{
    /// <summary>
    /// Stateless helper: every method works only on its arguments, and several of them modify the
    /// VariantField and summary objects passed in as well as building a new result collection.
    /// </summary>
    public static class DocumentTypeVariantHelper
    {
        /// <summary>
        /// Updates the ignored fields according to any changes made to the document type. Any fields that have
        /// been completely removed from the document type will already have been stored in the IgnoredFields parameter 
        /// and that data must be passed in so that none of the fields are lost during this operation.
        /// </summary>
        /// <param name="ignoredFields">The ignored fields identified when the document type variant was created from the original document type.</param>
        /// <param name="documentType">The document type as it currently is.</param>
        /// <returns>The updated collection of variant fields which need to be ignored based on changes to the document type</returns>
        /// <remarks>Since any fields that have been removed from the document type will already be identified as ignored
        /// the field will not be lost during this operation.</remarks>
        public static VariantFieldCollection ApplyDocumentTypeChangesToVariant(VariantFieldCollection ignoredFields, DocumentType documentType)
        {
            // documentType is not checked here; ShouldIgnoreField reads its FieldGroups for each
            // ignored field.
            ArgumentValidator.ValidateForNotNull("ignoredFields", ignoredFields);

            VariantFieldCollection updatedIgnoredFields = new VariantFieldCollection();
            // Each kept entry is the same object from ignoredFields, with its IgnoredColumns
            // possibly replaced by ShouldIgnoreField, so callers see those changes in the input
            // collection too.
            foreach (VariantField ignoredField in ignoredFields)
            {
                // ignore this field if no change was made to the document type
                if (ShouldIgnoreField(ignoredField, documentType))
                {
                    // Entries whose Id no longer matches any document field, or tables whose
                    // listed columns have all disappeared, are dropped by not being added here.
                    updatedIgnoredFields.Add(ignoredField);
                }
            }

            return updatedIgnoredFields;
        }

        /// <summary>
        /// Gets a list of field names and their ignored status populated based on the input fields and document type
        /// </summary>
        /// <param name="variantFields">The variant fields.</param>
        /// <param name="documentType">The document type.</param>
        /// <returns>Returns a list of field names and their ignored status which states whether or not they are visible within a document type variant.</returns>
        public static VariantFieldSummaryCollection GetVariantFieldsWithIgnoredStatusSet(VariantFieldCollection variantFields, DocumentType documentType)
        {
            // Builds one summary per document field, in field-group order, followed directly by
            // one "Table.Column" summary per column of each table field.
            ArgumentValidator.ValidateForNotNull("variantFields", variantFields);
            ArgumentValidator.ValidateForNotNull("documentType", documentType);

            var variantFieldSummaryCollection = new VariantFieldSummaryCollection();

            foreach (FieldGroup fieldGroup in documentType.FieldGroups)
            {
                foreach (CaptureField documentField in fieldGroup.Fields)
                {
                    // The initializer sets only Name; Ignored is set below only when the field is
                    // found in variantFields.
                    VariantFieldSummary fieldObject = new VariantFieldSummary { Name = documentField.Name };

                    VariantField foundField = null;
                    foreach (VariantField ignoredField in variantFields)
                    {
                        // Names are compared with == here, so the match is case-sensitive, unlike
                        // the case-insensitive name lookup in GetFieldFromDocType.
                        if (ignoredField.Name == documentField.Name)
                        {
                            foundField = ignoredField;
                            // A table counts as ignored only when its variant entry lists no
                            // columns, meaning the whole table is hidden; a table with some
                            // ignored columns stays visible so its columns can be marked one by
                            // one.
                            if ((documentField.FieldType != CaptureFieldType.Table) || (ignoredField.IgnoredColumns.Count == 0))
                            {
                                fieldObject.Ignored = true;
                            }

                            // Only the first variant entry with this name is used.
                            break;
                        }
                    }

                    variantFieldSummaryCollection.Add(fieldObject);

                    // foundField is kept from the search above so the column loop can tell whether
                    // the table had any variant entry at all.
                    if (documentField.FieldType == CaptureFieldType.Table)
                    {
                        TableField tableField = documentField as TableField;
                        foreach (CaptureField field in tableField.FieldColumns)
                        {
                            // Column summaries use the "Table.Column" form that
                            // ConvertToVariantFields and the activity variant overload of
                            // UpdateIgnoredFields parse back by splitting on '.'.
                            VariantFieldSummary fieldColumn = new VariantFieldSummary { Name = documentField.Name + "." + field.Name };
                            if (foundField != null) // FR said, if parent field is ignored the child fields must all be ignored
                            {
                                // For example, a variant entry "Items" with no columns marks
                                // "Items" and every "Items.X" as ignored; an entry "Items" listing
                                // "Qty" leaves "Items" visible and marks only "Items.Qty".
                                if(fieldObject.Ignored)
                                {
                                    fieldColumn.Ignored = true;
                                }

                                else
                                {
                                    foreach (var columnIdentity in foundField.IgnoredColumns)
                                    {
                                        // Column names are matched exactly against the entry's
                                        // IgnoredColumns.
                                        if (columnIdentity.Name == field.Name)
                                        {
                                            fieldColumn.Ignored = true;
                                            break;
                                        }
                                    }
                                }
                                
                            }
                            variantFieldSummaryCollection.Add(fieldColumn);
                        }
                    }
                }
            }

            return variantFieldSummaryCollection;
        }


        /// <summary>
        /// Updates the ignored fields collection based on the new ignored fields.
        /// </summary>
        /// <param name="currentIgnoredFields">The current ignored fields.</param>
        /// <param name="ignoredFields">The ignored fields.</param>
        /// <returns></returns>
        public static VariantFieldCollection UpdateIgnoredFields(VariantFieldCollection currentIgnoredFields, VariantFieldCollection ignoredFields, DocumentType documentType)
        {
            // Additive merge: current ignored fields that are not named in ignoredFields are kept
            // unchanged, matching ones are widened, and requested fields not yet ignored are
            // appended by AddNewIgnoredFields.
            ArgumentValidator.ValidateForNotNull("Current Ignored Fields", currentIgnoredFields);
            ArgumentValidator.ValidateForNotNull("Required Ignored Fields", ignoredFields);
            ArgumentValidator.ValidateForNotNull("Document Type", documentType);

            VariantFieldCollection updatedIgnoredFields = new VariantFieldCollection();
            foreach (VariantField currentField in currentIgnoredFields)
            {
                bool foundField = false;

                // Placeholder that is replaced by the matching requested field; it is only read
                // when foundField is true.
                VariantField currentIgnoredField = new VariantField();
                foreach (VariantField ignoredField in ignoredFields)
                {
                    // The first requested entry that FieldsMatch the current field wins; later
                    // duplicates are not merged in.
                    if (currentField.FieldsMatch(ignoredField))
                    {
                        foundField = true;
                        currentIgnoredField = ignoredField;
                        break;
                    }
                }

                if (foundField)
                {
                    // The lookup uses the requested entry, so its Id is preferred and its name is
                    // used only when the Id is empty.
                    CaptureField docField = GetFieldFromDocType(currentIgnoredField, documentType);
                    if (docField == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInDocumentType, null, new[] { currentIgnoredField.Name, documentType.Identity.Name });
                    }

                    if (docField.FieldType == CaptureFieldType.Table)
                    {
                        // if ANY rows of the table are visible, that field cannot be ignored
                        if (currentField.IgnoredColumns.Count == 0 || currentIgnoredField.IgnoredColumns.Count == 0)
                        {
                            currentField.IgnoredColumns = new TableColumnIdentityCollection();
                        }
                        else
                        {
                            // When both sides list columns, only requested columns not already
                            // listed are added, each validated against the table's columns; for
                            // example current {A} plus requested {A, B} becomes {A, B}.
                            var ignoredColumns = UpdateIgnoredColumns(currentField, currentIgnoredField, docField);
                            currentField.IgnoredColumns.AddRange(ignoredColumns);
                        }
                    }
                }

                // currentField itself is added, carrying any column changes made above, so the
                // result shares objects with currentIgnoredFields.
                updatedIgnoredFields.Add(currentField);
            }

            // Runs after the loop so new fields are appended after the existing ones and are
            // checked against the original currentIgnoredFields, not the updated list.
            AddNewIgnoredFields(currentIgnoredFields, ignoredFields, documentType, updatedIgnoredFields);

            return updatedIgnoredFields;
        }

        /// <summary>
        /// Name-based overload: parses "Table" and "Table.Column" identities into VariantField
        /// entries, then applies the same additive merge as the overload above.
        /// </summary>
        public static VariantFieldCollection UpdateIgnoredFields(VariantFieldCollection currentIgnoredFields, VariantFieldIdentityCollection ignoredFieldIdentities, DocumentType documentType)
        {
            ArgumentValidator.ValidateForNotNull("Current Ignored Fields", currentIgnoredFields);
            ArgumentValidator.ValidateForNotNull("Required Ignored Fields", ignoredFieldIdentities);
            ArgumentValidator.ValidateForNotNull("Document Type", documentType);

            // May throw IgnoredVariantFieldHasIncorrectFormat when a name holds more than one '.'.
            VariantFieldCollection ignoredFields = ConvertToVariantFields(ignoredFieldIdentities);

            return UpdateIgnoredFields(currentIgnoredFields, ignoredFields, documentType);
        }

        // should only be called for Activity Variant
        public static VariantFieldCollection UpdateIgnoredFields(VariantFieldCollection parentVariantIgnoredFields, VariantFieldSummaryCollection updatedFields, DocumentType documentType)
        {
            // Unlike the other overloads, the result is rebuilt only from the summaries flagged
            // Ignored; current ignored fields are not carried over except through the parent
            // variant's entries merged in below.
            ArgumentValidator.ValidateForNotNull("Document Variant Ignored Fields", parentVariantIgnoredFields);
            ArgumentValidator.ValidateForNotNull("Required Ignored Fields", updatedFields);
            ArgumentValidator.ValidateForNotNull("Document Type", documentType);

            VariantFieldCollection variantFieldCollection = new VariantFieldCollection();

            // Must run before the loop: it forces every field and column the parent variant
            // ignores into updatedFields as ignored, so the activity variant can never show what
            // its parent hides. It modifies updatedFields in place.
            AddRequiredVariantFieldsForActivityVariant(parentVariantIgnoredFields, updatedFields);

            // Collects tables ignored as a whole so their column lists can be cleared after all
            // summaries are processed, whatever order the summaries arrive in.
            var tableNames = new StringCollection();
            foreach (VariantFieldSummary updateField in updatedFields)
            {
                if (updateField.Ignored)
                {
                    // Names without '.' are whole fields; "Table.Column" names are handled in the
                    // else branch.
                    if (!updateField.Name.Contains("."))
                    {
                        // The summary overload looks up by name only, case-insensitively.
                        var docField = GetFieldFromDocType(updateField, documentType);

                        if (docField == null)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInDocumentType, null, new[] { updateField.Name, documentType.Identity.Name });
                        }

                        // Deduplicated by document field Id, so a name repeated in different
                        // letter case still gives one entry.
                        if (variantFieldCollection.FirstOrDefault(field => field.Id == docField.Identity.Id) == null)
                        {
                            variantFieldCollection.Add(new VariantField { Name = updateField.Name, Id = docField.Identity.Id});
                        }

                        // Remembered so that any columns added to this table by "Table.Column"
                        // summaries are cleared at the end, leaving the whole table hidden.
                        if (docField is TableField)
                        {
                            tableNames.Add(updateField.Name);
                        }
                    }
                    else
                    {
                        // Only the first two parts are used; splitting a name that contains '.'
                        // always gives at least two parts.
                        var names = updateField.Name.Split(new char[] { '.' });
                        var tableName = names[0];
                        var columnName = names[1];
                        // Finds an entry already created for this table by an earlier summary,
                        // matching the name case-insensitively.
                        var parentTable = variantFieldCollection.FirstOrDefault(field => field.Name.ToUpperInvariant() == tableName.ToUpperInvariant());

                        var documentTable = GetFieldFromDocType(new VariantFieldSummary() { Name = tableName}, documentType) as TableField;

                        if (documentTable == null)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInDocumentType, null, new[] { tableName, documentType.Identity.Name });
                        }

                        // Column lookup is case-insensitive on the column name within the resolved
                        // table.
                        CaptureField existingColumn = documentTable.FieldColumns.FirstOrDefault(column => column.Name.ToUpperInvariant() == columnName.ToUpperInvariant());
                        if (existingColumn == null)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInDocumentType, null, new object[] { updateField, documentType.Identity.Name });
                        }

                        // A column summary seen before its table (or with the table not ignored)
                        // creates the table entry with an empty column list, which is then filled
                        // below.
                        if (parentTable == null)
                        {
                            parentTable = new VariantField
                                              {
                                                  Name = tableName,
                                                  Id = documentTable.Identity.Id
                                              };
                            variantFieldCollection.Add(parentTable);
                        }

                        // Deduplicated by column Id so the same column listed twice is stored
                        // once.
                        if (parentTable.IgnoredColumns.FirstOrDefault(column => column.Id == existingColumn.Identity.Id) == null)
                        {
                            parentTable.IgnoredColumns.Add(new TableColumnIdentity
                            {
                                Id = existingColumn.Identity.Id,
                                Name = columnName
                            });
                        }
                    }
                }
            }

            // For example summaries "Items" and "Items.Qty" both ignored: the loop leaves "Items"
            // listing Qty, and this step clears it so the whole table is hidden.
            foreach (string tableName in tableNames)
            {
                // This lookup compares names exactly, matching the name recorded in tableNames
                // from the same summary.
                VariantField parentTable = variantFieldCollection.FirstOrDefault(field => field.Name == tableName);
                if (parentTable != null)
                {
                    // An empty IgnoredColumns list is how a whole-table ignore is represented.
                    parentTable.IgnoredColumns.Clear();
                }
            }

            return variantFieldCollection;
        }

        /// <summary>
        /// Subtractive counterpart of UpdateIgnoredFields: fields named in visibleFieldIdentities
        /// are removed from the ignored list, or, for tables with named columns, only those columns
        /// are removed. docVariantIgnoredFields is not null-checked; when null, no parent-variant
        /// check is made.
        /// </summary>
        public static VariantFieldCollection UpdateVisibleFields(VariantFieldCollection docVariantIgnoredFields, VariantFieldCollection currentIgnoredFields, VariantFieldIdentityCollection visibleFieldIdentities, DocumentType documentType)
        {
            ArgumentValidator.ValidateForNotNull("Current Ignored Fields", currentIgnoredFields);
            ArgumentValidator.ValidateForNotNull("Fields to make visible", visibleFieldIdentities);
            ArgumentValidator.ValidateForNotNull("Document Type", documentType);

            VariantFieldCollection fieldsToMakeVisible = ConvertToVariantFields(visibleFieldIdentities);

            VariantFieldCollection updatedIgnoredFields = new VariantFieldCollection();
            foreach (VariantField currentField in currentIgnoredFields)
            {
                bool foundField = false;
                VariantField requestedVisibleField = new VariantField();
                foreach (VariantField fieldToMakeFisible in fieldsToMakeVisible)
                {
                    if (currentField.FieldsMatch(fieldToMakeFisible))
                    {
                        foundField = true;
                        requestedVisibleField = fieldToMakeFisible;
                        break;
                    }
                }

                // Fields that are not requested stay ignored as they are.
                if (!foundField)
                {
                    updatedIgnoredFields.Add(currentField);
                    continue;
                }

                CaptureField docField = GetFieldFromDocType(requestedVisibleField, documentType);
                if (docField == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInDocumentType, null, new[] { requestedVisibleField.Name, documentType.Identity.Name });
                }

                // Throws before any change when the parent document variant already hides the
                // requested field or columns.
                ValidateFieldToMakeVisible(docVariantIgnoredFields, requestedVisibleField, docField);

                // A non-table field, or a table requested without columns, is never re-added, so
                // it becomes fully visible.
                if (docField.FieldType == CaptureFieldType.Table && requestedVisibleField.IgnoredColumns.Count > 0)
                {
                    // If the whole table was ignored, this first expands currentField to list
                    // every column, then returns the columns that were not requested.
                    TableColumnIdentityCollection columnsToStillIgnore = UpdateVisibleColumns(currentField, requestedVisibleField, docField);

                    // The table stays in the ignored list only while some column remains hidden;
                    // for example whole-table "Items" with columns A, B, C and a request for
                    // "Items.B" keeps "Items" with {A, C}, while a request for all three drops the
                    // table.
                    if (currentField.IgnoredColumns.Count > 0 && columnsToStillIgnore.Count != 0)
                    {
                        currentField.IgnoredColumns = columnsToStillIgnore;
                        updatedIgnoredFields.Add(currentField);
                    }
                }
            }

            return updatedIgnoredFields;
        }

        /// <summary>
        /// Adds the required variant fields for activity variant.
        /// </summary>
        /// <param name="parentVariantIgnoredFields">The parent variant ignored fields.</param>
        /// <param name="updatedFields">The updated fields.</param>
        private static void AddRequiredVariantFieldsForActivityVariant(VariantFieldCollection parentVariantIgnoredFields, VariantFieldSummaryCollection updatedFields)
        {
            // Each entry of the parent variant is turned into summary names: one "Table.Column"
            // per listed column, or the plain field name for a field or whole table.
            foreach (VariantField field in parentVariantIgnoredFields)
            {
                if (field.IgnoredColumns.Count > 0)
                {
                    foreach (TableColumnIdentity column in field.IgnoredColumns)
                    {
                        // Existing summaries are matched by exact name and flipped to ignored;
                        // missing ones are appended already ignored.
                        VariantFieldSummary summaryField = updatedFields.FirstOrDefault(f => f.Name == field.Name + "." + column.Name);
                        if (summaryField != null)
                        {
                            summaryField.Ignored = true;
                        }
                        else
                        {
                            updatedFields.Add(new VariantFieldSummary { Name = field.Name + "." + column.Name, Ignored = true });
                        }
                    }
                }
                else
                {
                    VariantFieldSummary summaryField = updatedFields.FirstOrDefault(field1 => field1.Name == field.Name);

                    if (summaryField != null)
                    {
                        summaryField.Ignored = true;
                    }
                    else
                    {
                        updatedFields.Add(new VariantFieldSummary { Name = field.Name, Ignored = true });
                    }
                }
            }

        }

        /// <summary>
        /// Builds VariantField entries keyed by table or field name, merging several column
        /// identities for one table into a single entry. A plain table name alongside column names
        /// for it always results in the whole table being hidden, whichever comes first. Entries
        /// carry names only; Ids are filled in later from the document type.
        /// </summary>
        private static VariantFieldCollection ConvertToVariantFields(VariantFieldIdentityCollection ignoredFieldIdentities)
        {
            // Dictionary keys use the default string comparer, so the key lookups are
            // case-sensitive.
            var variants = new Dictionary<string, VariantField>();

            var ignoredFields = new VariantFieldCollection();

            foreach (VariantFieldIdentity ignoredField in ignoredFieldIdentities)
            {
                // For example "Items.Qty" gives table "Items" and column "Qty"; "Items.Qty.X" is
                // rejected below.
                if (ignoredField.Name.IndexOf('.') != -1)
                {
                    var names = ignoredField.Name.Split(new char[] { '.' });
                    var tableName = names[0];
                    var columnName = names[1];

                    if(names.Length > 2)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.IgnoredVariantFieldHasIncorrectFormat, null, new[] { ignoredField.Name });
                    }

                    VariantField tableVariant = null;

                    // if we have a tableColumn ignore element, then check to see if the variant collection
                    // has that table already added
                    if (variants.TryGetValue(tableName, out tableVariant))
                    {
                        // A stored entry with no columns means a plain "Items" was seen first, so
                        // the whole table is already hidden and the column is not added.
                        if (tableVariant.IgnoredColumns.Count > 0)
                        {
                            // Check to see if column has already been handled
                            bool found = false;
                            foreach (var column in tableVariant.IgnoredColumns)
                            {
                                // Matches by name only, since parsed identities carry no column Id
                                // yet.
                                if (column.FieldsMatch(columnName, null))
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                TableColumnIdentity columnToIgnore = new TableColumnIdentity
                                                                     {
                                                                         Name = columnName
                                                                     };

                                tableVariant.IgnoredColumns.Add(columnToIgnore);
                            }
                        }
                    }
                    else
                    {
                        var variant = new VariantField {Name = tableName};
                        var columnToIgnore = new TableColumnIdentity {Name = columnName};
                        variant.IgnoredColumns.Add(columnToIgnore);

                        variants.Add(tableName, variant);
                    }
                }
                else if (!string.IsNullOrEmpty(ignoredField.Name))
                {
                    // Empty or null names without '.' are skipped entirely.
                    var variant = new VariantField {Name = ignoredField.Name};

                    // only add the variant to the list if it doesn't already exist in the list
                    bool existsInCollection = false;
                    // Searched with FieldsMatch rather than a key lookup so that existing entries
                    // are compared by that method's rules instead of by exact key.
                    foreach (string key in variants.Keys)
                    {
                        var existingVariant = variants[key];

                        if (existingVariant.FieldsMatch(variant))
                        {
                            existsInCollection = true;

                            // updates so that the entire table can be ignored since new entry only provided table name, not column names
                            if (existingVariant.IgnoredColumns.Count > 0)
                            {
                                // For example "Items.Qty" then "Items" leaves a single "Items"
                                // entry with no columns.
                                existingVariant.IgnoredColumns = new TableColumnIdentityCollection();
                            }

                            break;
                        }
                    }

                    if (!existsInCollection)
                    {
                        variants.Add(variant.Name, variant);
                    }
                }
            }

            // finally add the variants to our new collection and return the collection
            if (variants.Count > 0)
            {
                // The collection is filled from the dictionary values; with no valid identities it
                // is returned empty.
                foreach (string key in variants.Keys)
                {
                    var variant = variants[key];
                    ignoredFields.Add(variant);
                }
            }

            return ignoredFields;
        }

        /// <summary>
        /// Throws VariantFieldIsIgnoredOnDocVariantAndCanNotBeMadeVisible when the requested field
        /// is hidden by the document variant; when isDocumentVariantFieldIsVisible is true it means
        /// such a conflict was found.
        /// </summary>
        private static void ValidateFieldToMakeVisible(VariantFieldCollection docVariantIgnoredFields, VariantField requestedVisibleField, CaptureField captureField)
        {
            if (docVariantIgnoredFields != null)
            {
                var isDocumentVariantFieldIsVisible = false;

                foreach (var ignoredField in docVariantIgnoredFields)
                {
                    if (ignoredField.FieldsMatch(requestedVisibleField))
                    {
                        if (captureField.FieldType == CaptureFieldType.Table)
                        {
                            // Any conflict is certain when either side covers the whole table,
                            // because every column is then involved.
                            if (ignoredField.IgnoredColumns.Count == 0 || requestedVisibleField.IgnoredColumns.Count == 0) // user just wants to see whole table or is seeing whole table already
                            {
                                isDocumentVariantFieldIsVisible = true;
                                break;
                            }

                            // Check if any column from the requested field matches the field that is ignored in the doc variant
                            foreach (var ignoredColumn in ignoredField.IgnoredColumns)
                            {
                                // With column lists on both sides, a conflict exists only when a
                                // requested column is one the document variant hides; for example
                                // the doc variant hides {A} and the request is {B}, so this entry
                                // passes.
                                if (requestedVisibleField.IgnoredColumns.Any(columnField => ignoredColumn.FieldsMatch(columnField)))
                                {
                                    isDocumentVariantFieldIsVisible = true;
                                    break;
                                }
                            }

                            // Continues with further document-variant entries that may also match
                            // this field.
                            continue;
                        }

                        // You cannot make a field that is ignored on the document variant, visible
                        isDocumentVariantFieldIsVisible = true;
                        break;
                    }
                }

                if (isDocumentVariantFieldIsVisible)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldIsIgnoredOnDocVariantAndCanNotBeMadeVisible, null, new[] { requestedVisibleField.Name});
                }
            }
        }

        /// <summary>
        /// Appends to updatedIgnoredFields every requested field that is not already in
        /// currentIgnoredFields, after validating it and filling missing Ids from the document
        /// type. The appended objects are the requested entries themselves, modified in place.
        /// </summary>
        private static void AddNewIgnoredFields(VariantFieldCollection currentIgnoredFields, VariantFieldCollection ignoredFields, DocumentType documentType, VariantFieldCollection updatedIgnoredFields)
        {
            // check to see if any new fields are needing to be ignored
            foreach (VariantField ignoredField in ignoredFields)
            {
                bool foundField = false;
                foreach (VariantField currentField in currentIgnoredFields)
                {
                    if (ignoredField.FieldsMatch(currentField))
                    {
                        foundField = true;
                        break;
                    }
                }

                if (!foundField)
                {
                    // Fields requested by name resolve case-insensitively; fields with an Id must
                    // match it exactly.
                    CaptureField docField = GetFieldFromDocType(ignoredField, documentType);
                    if (docField == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInDocumentType, null, new[] { ignoredField.Name, documentType.Identity.Name });
                    }

                    // If the Id is missing from the ignored field, it must have been identified by name only, add in the Id for use by other methods
                    if ( string.IsNullOrEmpty(ignoredField.Id) )
                    {
                        ignoredField.Id = docField.Identity.Id;
                    }

                    // Passing an empty current field makes UpdateIgnoredColumns validate and
                    // return every requested column; a table requested without columns gets an
                    // empty list and is hidden whole.
                    if (docField.FieldType == CaptureFieldType.Table)
                    {
                        var currentField = new VariantField(); // validate columns since they did not select an entire table to ignore
                        ignoredField.IgnoredColumns = UpdateIgnoredColumns(currentField, ignoredField, docField);
                    }

                    updatedIgnoredFields.Add(ignoredField);
                }
            }
        }

        /// <summary>
        /// Returns the columns of currentlField that are not in requestedIgnoredField, where
        /// requestedIgnoredField holds the columns to make visible.
        /// </summary>
        private static TableColumnIdentityCollection UpdateVisibleColumns(VariantField currentlField, VariantField requestedIgnoredField, CaptureField captureField)
        {
            // An empty list means the whole table is hidden, so it is expanded to every column of
            // the table before subtracting; this modifies currentlField. captureField must be a
            // table field or the cast throws.
            if (currentlField.IgnoredColumns.Count == 0)
            {
                foreach (var column in ((TableField)captureField).FieldColumns)
                {
                    currentlField.IgnoredColumns.Add(new TableColumnIdentity()
                                                     {
                                                         Id = column.Identity.Id,
                                                         Name = column.Name
                                                     });
                }
            }

            // For example current {A, B, C} and requested {B} returns {A, C}.
            var columnsToStillIgnore = new TableColumnIdentityCollection();
            foreach (TableColumnIdentity currentIgnoredColumn in currentlField.IgnoredColumns)
            {
                bool found = false;
                foreach (TableColumnIdentity requestedColumn in requestedIgnoredField.IgnoredColumns)
                {
                    if (currentIgnoredColumn.FieldsMatch(requestedColumn))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    columnsToStillIgnore.Add(currentIgnoredColumn);
                }
            }

            return columnsToStillIgnore;
        }

        /// <summary>
        /// Returns the requested columns not already in currentlField, each checked to exist in the
        /// table; for example current {A} and requested {A, B} returns {B}.
        /// </summary>
        private static TableColumnIdentityCollection UpdateIgnoredColumns(VariantField currentlField, VariantField requestedIgnoredField, CaptureField captureField)
        {
            var columnsToIgnore = new TableColumnIdentityCollection();

            foreach (TableColumnIdentity requestedColumn in requestedIgnoredField.IgnoredColumns)
            {
                bool found = false;

                foreach (TableColumnIdentity currentIgnoredColumn in currentlField.IgnoredColumns)
                {
                    if (requestedColumn.FieldsMatch(currentIgnoredColumn))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // make sure the field actually exists in the table has a row added to
                    TableField tableField = captureField as TableField;

                    bool foundField = false;
                    // captureField is expected to be a table; callers only pass fields whose
                    // FieldType is Table.
                    foreach (CaptureField columnField in tableField.FieldColumns )
                    {
                        if ( requestedColumn.FieldsMatch(columnField.Name, columnField.Identity.Id))
                        {
                            foundField = true;

                            // Columns given by name only get the document column's Id, so later
                            // Id-based matching works; this writes into the requested column
                            // object.
                            if (string.IsNullOrEmpty(requestedColumn.Id))
                            {
                                requestedColumn.Id = columnField.Identity.Id;
                            }
                            break;
                        }
                    }

                    if (!foundField)
                    {
                        // The whole operation fails at the first requested column that the table
                        // does not contain.
                        throw ExceptionHandler.CreateUserException(ErrorCode.VariantFieldDoesNotExistInTheTableOfDocumentType, null, new[] { requestedColumn.Name, requestedIgnoredField.Name });
                    }

                    columnsToIgnore.Add(requestedColumn);
                }
            }

            return columnsToIgnore;
        }

        /// <summary>
        /// Returns the first field, in field-group order, whose Id equals the variant field's Id;
        /// only when the variant field has no Id is the name compared, case-insensitively. Returns
        /// null when nothing matches.
        /// </summary>
        private static CaptureField GetFieldFromDocType(VariantField ignoredField, DocumentType documentType)
        {
            foreach (FieldGroup fieldGroup in documentType.FieldGroups)
            {
                foreach (CaptureField docField in fieldGroup.Fields)
                {
                    if (!string.IsNullOrEmpty(ignoredField.Id))
                    {
                        if (docField.Identity.Id == ignoredField.Id)
                        {
                            return docField;
                        }
                    }
                    else if (docField.Name.ToUpperInvariant() == ignoredField.Name.ToUpperInvariant())
                    {
                        return docField;
                    }  
                }
            }

            return null;
        }

        private static CaptureField GetFieldFromDocType(VariantFieldSummary variantFieldSummary, DocumentType documentType)
        {
            // Wraps the summary name in a VariantField with no Id, so this lookup is always by
            // name.
            return GetFieldFromDocType(new VariantField { Name = variantFieldSummary.Name }, documentType);
        }

        /// <summary>
        /// Returns true when the ignored field should stay ignored against the current document
        /// type, and false to drop it. Matching is by Id only, so an entry that was never given an
        /// Id is not found by Id here.
        /// </summary>
        private static bool ShouldIgnoreField(VariantField ignoredField, DocumentType documentType)
        {
            foreach (FieldGroup fieldGroup in documentType.FieldGroups)
            {
                foreach (CaptureField field in fieldGroup.Fields)
                {
                    if (field.Identity.Id == ignoredField.Id)
                    {
                        // Columns are refreshed from the table as it is now, replacing the stored
                        // list on ignoredField.
                        if (field.FieldType == CaptureFieldType.Table)
                        {
                            TableColumnIdentityCollection refreshedIgnoredColumns = VerifyIgnoredColumns(ignoredField, field);

                            // if none of the columns are valid, no point in keeping the field, no need to verify even if it exists in the doc type,
                            // since the document type will validate this when you try to save it again
                            if (ignoredField.IgnoredColumns.Count > 0 && refreshedIgnoredColumns.Count == 0)
                            {
                                return false;
                            }

                            ignoredField.IgnoredColumns = refreshedIgnoredColumns;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the ignored column list from the document table, keeping only columns whose Id
        /// still exists and taking each column's current name. For example column Id X stored as
        /// "Qty" but now named "Quantity" comes back as "Quantity"; a removed column's Id finds no
        /// match and is left out.
        /// </summary>
        private static TableColumnIdentityCollection VerifyIgnoredColumns(VariantField ignoredField, CaptureField field)
        {
            // field must be a table; ShouldIgnoreField calls this only for fields whose FieldType
            // is Table.
            TableField captureField = field as TableField;
            var refreshedColumns = new TableColumnIdentityCollection();

            foreach (TableColumnIdentity column in ignoredField.IgnoredColumns)
            {
                // verify the columns still exist in the document type
                foreach (CaptureField columnField in captureField.FieldColumns)
                {
                    if (columnField.Identity.Id == column.Id)
                    {
                        TableColumnIdentity columnIdentity = new TableColumnIdentity();
                        columnIdentity.Id = columnField.Identity.Id;
                        columnIdentity.Name = columnField.Name;
                        refreshedColumns.Add(columnIdentity);
                        break;
                    }
                }
            }

            return refreshedColumns;
        }
    }
}
