/*
 * Works out which capture fields a session must hide or image-mask, and keeps table-row validation
 * results and verification states in step with edits. ImageMask drives the masking path: it
 * collects the batch's document types from the session's document and folder tree, builds
 * field-group masks from resource access lists and per-field image flags, appends masks from the
 * batch's activity variant, and passes the combined list to the thin client.
 * RebuildRulesCacheAfterRowAddRemove reads the stored rule results, shifts or drops those tied to
 * table rows after rows are added or removed, and saves them back.
 * ComputeActivityVariantVerificationStatesWithChangingField predicts each activity variant's
 * verification state as if one field's verified flag had already changed.
 */
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.TaldeRo.DocumentServices.Context;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using StreamData = Galtarix.CEBPM.ThinClient.DocumentServices.StreamData;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using FieldType = Galtarix.CEBPM.DataLayer.Api.FieldType;
using TableField = DalsaTix.Core.Model.Capture.TableField;

namespace DalsaTix.Core.Capture
{
    public partial class CaptureRuntimeProcessor : CaptureProcessor
    {
        /// <summary>
        /// Shifts the row index of each stored rule result on the given table by one per affected
        /// row at or above it: up on add, down on remove. Example: rows 1 and 3 added, a result on
        /// row 2 is not below 1 so it moves to 3, then 3 is not below 3 so it moves to 4. On
        /// remove, a result sitting exactly on a removed row is dropped.
        /// </summary>
        private static void RebuildRulesCacheAfterRowAddRemove(IDocument doc, IThinClientService sdk, FieldIdentity tableFieldId, int[] affectedRowIndexes, bool rowIsAdded = true)
        {
            var tempRuleResults = new List<RuleResult>();
            var keysToRemove = new List<string>();
            var offset = rowIsAdded ? 1 : -1;
            var skipIfRowIsDeleted = !rowIsAdded;

            var results = sdk.GetObjectValidationResults(doc);
            var ruleResults = CaptureValidationHelper.DeserializePreviousRuleResults(results.BinaryResults, results.TextResults);
            foreach (var rr in ruleResults)
            {
                var rrrfi = rr.Value.RuntimeFieldIdentity;
                // Results with no field identity, on another field, or with row -1 are left
                // untouched.
                if (rrrfi == null || rrrfi.Id != tableFieldId.FieldId || rrrfi.TableRow == -1) continue;
                var rowOrFollowingRowAffected = false;
                var tableRow = rrrfi.TableRow;
                foreach (var originalAffectedRowIndex in affectedRowIndexes)
                {
                    // The removed row's result is queued for removal and never re-added, because
                    // the flag is cleared before the break.
                    if (skipIfRowIsDeleted && rrrfi.TableRow == originalAffectedRowIndex)
                    {
                        keysToRemove.Add(rr.Key);
                        rowOrFollowingRowAffected = false;
                        break;
                    }

                    // Both the original and the already-shifted row must be below this index for
                    // it to be skipped. Once a result has been moved up past a later added row,
                    // that row shifts it again.
                    if (rrrfi.TableRow < originalAffectedRowIndex && tableRow < originalAffectedRowIndex)
                    {
                        continue;
                    }

                    tableRow += offset;
                    rowOrFollowingRowAffected = true;
                }

                // Results below every affected row keep their key and row unchanged.
                if (!rowOrFollowingRowAffected) continue;
                rr.Value.RuntimeFieldIdentity.TableRow = tableRow;
                keysToRemove.Add(rr.Key);
                tempRuleResults.Add(rr.Value);
            }

            // Shifted results are taken out under their old keys and then put back through
            // AddOrUpdate with their new row, so no stale entry remains.
            keysToRemove.ForEach(key => ruleResults.Remove(key));
            tempRuleResults.ForEach(ruleResults.AddOrUpdate);
            // The rebuilt set is serialized and saved as binary results only. The stream is
            // disposed after the save call returns.
            using (var stream = CaptureValidationHelper.SerializeValidationResults(ruleResults))
            {
                var validationResults = new ValidationResults
                {
                    BinaryResults = stream
                };
                sdk.SaveObjectValidationResults(doc, validationResults);
            }
        }

        /// <summary>
        /// Wraps the stream without copying it. The caller's stream becomes the StreamData's
        /// stream.
        /// </summary>
        private static StreamData CreateFromStream(Stream stream)
        {
            var sd = new StreamData { Stream = stream };
            return sd;
        }

        /// <summary>
        /// Returns, per activity variant name, whether every field that the variant does not ignore
        /// would be verified, with isVerified taking the place of the changing field's current
        /// flag. Example: fields A verified and B unverified, and B changes to verified, gives true
        /// for a variant ignoring neither. Returns null when the document has no variant or the
        /// variant has no activity variants.
        /// </summary>
        private static IDictionary<string, bool> ComputeActivityVariantVerificationStatesWithChangingField(ISdkService ds, string documentId, FieldIdentity changingFieldIdentity, bool isVerified)
        {
            // Loads tables, fields and pages so that every field's verified flag is present.
            var document = ds.GetDocument(documentId, DocumentLoadFlags.AllTables | DocumentLoadFlags.Fields | DocumentLoadFlags.Pages);
            var docTypeVariant = document.VariantInfo is {Id: { }}
                ? new CaptureConfigurationReader().GetDocumentTypeVariantFromCache(new VariantIdentity { Id = document.VariantInfo.Id, Version = document.VariantInfo.Version })
                : null;
            if (docTypeVariant?.ActivityVariants == null)
            {
                return null;
            }

            var verificationStates = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            foreach (var activityVariant in docTypeVariant.ActivityVariants)
            {
                // A field counts as ignored if either the activity variant or the document type
                // variant ignores it.
                var activityVariantIgnoredFields = activityVariant.IgnoredFields.Union(docTypeVariant.IgnoredFields).ToList();
                var verificationState = true;
                foreach (var field in document.Fields)
                {
                    // Any table field among the document's fields throws before the ignore check,
                    // so even an ignored table field aborts the whole computation.
                    if (field.Type == FieldType.FT_TABLE)
                    {
                        throw new NotSupportedException(ErrorStrings.GetErrorString(ErrorCode.CaptureTableVariantFieldUnsupported));
                    }

                    if (!CaptureValidationHelper.CheckIfFieldIsIgnoredByVariant(field.Id, null, activityVariantIgnoredFields))
                    {
                        verificationState &= string.Compare(changingFieldIdentity.FieldId, field.Id, StringComparison.OrdinalIgnoreCase) == 0 ? isVerified : field.Verified;
                    }

                    // Stops at the first unverified field because the AND can no longer become
                    // true.
                    if (verificationState == false)
                    {
                        break;
                    }
                }

                // Keys are compared without regard to case. A second activity variant with the
                // same name makes Add throw.
                verificationStates.Add(activityVariant.ActivityVariantIdentity.Name, verificationState);
            }

            return verificationStates;
        }

        /// <summary>
        /// Order matters here. The variant masks are appended to the list built from field groups,
        /// so that list must exist first, and the thin client receives both kinds in one call.
        /// </summary>
        private static void ImageMask(ResourceIdentity resourceId, short activityType, IThinClientService tc, CaptureConfigurationReader captureReader, CaptureInitializationData initData, BatchSettings batchSettings, DocumentTypeVariantCollection documentTypeVariants)
        {
            var resourceReader = new ResourceReader();
            var associatedGroups = resourceReader.GetRuntimeAssociatedGroups(resourceId);
            var sessionInitResult = (SessionInitResult)initData.SessionInitResult;
            var documentTypeCollection = GetDocumentTypesForBatch(captureReader, initData, sessionInitResult);
            var maskedFieldGroups = GetMaskedFieldGroups(activityType, resourceId, documentTypeCollection, associatedGroups);
            GetMaskedVariantFields(documentTypeCollection, batchSettings, documentTypeVariants, maskedFieldGroups);
            tc.ApplyFieldGroupMasks(sessionInitResult, maskedFieldGroups);
        }

        /// <summary>
        /// A session may carry a single document, a folder tree, or both. Types from each are
        /// concatenated, and an empty collection results when neither is present.
        /// </summary>
        private static DocumentTypeCollection GetDocumentTypesForBatch(CaptureConfigurationReader captureReader, CaptureInitializationData data, SessionInitResult initResult)
        {
            var documentTypeCollection = new DocumentTypeCollection();
            if (initResult.Document != null)
            {
                documentTypeCollection.Add(GetDocumentTypeFromCaptureData(captureReader, data, initResult.Document.TypeId, initResult.Document.TypeVersion));
            }

            if (initResult.Folder != null)
            {
                documentTypeCollection.AddRange(GetDocumentTypesForFolder(captureReader, initResult.Folder, data));
            }

            return documentTypeCollection;
        }

        /// <summary>
        /// Looks first in the batch's used document types, then in all configured types, and only
        /// then asks the configuration reader. Id and version must both match exactly.
        /// </summary>
        private static DocumentType GetDocumentTypeFromCaptureData(CaptureConfigurationReader captureReader, CaptureInitializationData data, string docTypeId, double docTypeVersion)
        {
            foreach (var docType in data.UsedDocumentTypes)
            {
                var ident = docType.Identity;
                if (ident.Id != docTypeId || !ident.Version.Equals(docTypeVersion)) continue;
                return docType;
            }

            foreach (var docType in data.DocumentTypes)
            {
                var ident = docType.Identity;
                if (ident.Id == docTypeId && ident.Version.Equals(docTypeVersion))
                {
                    return docType;
                }
            }

            return captureReader.GetDocumentType(new DocumentTypeIdentity { Id = docTypeId, Version = docTypeVersion });
        }

        /// <summary>
        /// Removes duplicates only among documents directly in this folder. Subfolder results are
        /// appended as they are, so one type can appear more than once across levels.
        /// </summary>
        private static List<DocumentType> GetDocumentTypesForFolder(CaptureConfigurationReader captureReader, Folder folder, CaptureInitializationData data)
        {
            var documentTypeCollection = new List<DocumentType>();
            foreach (var document in folder.Documents)
            {
                if (!documentTypeCollection.Exists(d => d.Identity.Id == document.TypeId && d.Identity.Version == document.TypeVersion))
                {
                    documentTypeCollection.Add(GetDocumentTypeFromCaptureData(captureReader, data, document.TypeId, document.TypeVersion));
                }
            }

            if (folder.Folders != null)
            {
                foreach (var subFolder in folder.Folders)
                {
                    documentTypeCollection.AddRange(GetDocumentTypesForFolder(captureReader, subFolder, data));
                }
            }

            return documentTypeCollection;
        }

        private static void GetMaskedVariantFields(DocumentTypeCollection documentTypeCollection, BatchSettings batchSettings, DocumentTypeVariantCollection documentTypeVariants, List<MaskFieldGroup> maskedFieldGroups)
        {
            // Nothing is added when there are no variants or the batch names no activity variant.
            if (documentTypeVariants == null || !documentTypeVariants.Any() || !batchSettings.ActivityVariant.Any()) return;
            foreach (var documentTypeVariant in documentTypeVariants)
            {
                // Document types are matched by id only, so the first loaded version with that id
                // supplies the column layout.
                var docType = documentTypeCollection.Find(d => d.Identity.Id == documentTypeVariant.DocTypeIdentity.Id);
                if (docType == null) continue;
                var docTypeVariantActivityVariant = documentTypeVariant.ActivityVariants.Where(av => av.ActivityVariantIdentity.Name == batchSettings.ActivityVariant);
                var hiddenFields = new List<FieldIdentity>();
                foreach (var fieldVariant in docTypeVariantActivityVariant
                             .SelectMany(activityVariant => activityVariant.IgnoredFields))
                {
                    // A masked ignored field hides the whole field, using -1 for row and column.
                    // Otherwise only its listed masked columns are hidden.
                    if (fieldVariant.Masked)
                    {
                        hiddenFields.Add(new FieldIdentity(fieldVariant.Id, -1, -1));
                    }
                    else if (fieldVariant.MaskedColumns.Any())
                    {
                        GetMaskedTableColumns(docType, fieldVariant, hiddenFields);
                    }
                }

                // The group targets the document type id without a version. It is added even when
                // no hidden fields were found.
                var docTypes = new List<DocTypeIdentity>
                {
                    new()
                    {
                        Id = documentTypeVariant.DocTypeIdentity.Id
                    }
                };
                // These variant groups have no group id or name, and are marked IsVariant.
                maskedFieldGroups.Add(new MaskFieldGroup(null, null)
                {
                    MaskedFieldIdentities = hiddenFields,
                    DocTypeIdentities = docTypes,
                    IsVariant = true
                });
            }
        }

        private static void GetMaskedTableColumns(DocumentType documentType, VariantField ignoredField, List<FieldIdentity> hiddenFields)
        {
            CaptureField captureField = null;
            // Keeps the first field with a matching id across all field groups; later matches are
            // ignored by the ??= assignment.
            documentType.FieldGroups.ForEach(g =>
            {
                captureField ??= g.Fields.Find(f => f.Identity.Id == ignoredField.Id);
            });

            if (captureField?.FieldType == CaptureFieldType.Table)
            {
                var table = (TableField)captureField;
                foreach (var maskedColumn in ignoredField.MaskedColumns)
                {
                    // A column id that is not found gives index -1, which yields the same identity
                    // as the whole field.
                    var colNum = table.FieldColumns.FindIndex(c => c.Identity.Id == maskedColumn.Id);
                    hiddenFields.Add(new FieldIdentity(captureField.Identity.Id, -1, colNum));
                }
            }
        }

        /// <summary>
        /// Builds two kinds of groups. For activity type 3 it builds image-mask groups listing
        /// fields and table columns flagged for image masking. For any activity type it builds
        /// hidden groups for field groups that neither the resource nor any of its associated
        /// groups can access.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "OK here")]
        private static List<MaskFieldGroup> GetMaskedFieldGroups(short activityType, ResourceIdentity resourceIdentity, DocumentTypeCollection documentTypeCollection, ResourceSummaryCollection associatedGroups)
        {
            var maskedFieldGroups = new List<MaskFieldGroup>();
            var fieldGroups = new List<FieldGroup>();
            documentTypeCollection.ForEach(d => fieldGroups.AddRange(d.FieldGroups));
            // Field groups shared by several document types are reduced to one entry before the
            // access check.
            fieldGroups = fieldGroups.Distinct().ToList();
            var includedFieldGroups = new List<FieldGroup>();
            foreach (var fieldGroup in fieldGroups)
            {
                foreach (var associatedGroup in associatedGroups)
                {
                    // A group can be added once per matching associated group and again for the
                    // resource itself. Duplicates are removed before the comparison further down.
                    if (fieldGroup.ResourceACL.Find(x => x.Id == associatedGroup.Identity.Id) != null)
                    {
                        includedFieldGroups.Add(fieldGroup);
                    }
                }

                if (fieldGroup.ResourceACL.Find(x => x.Id == resourceIdentity.Id) != null)
                {
                    includedFieldGroups.Add(fieldGroup);
                }

                // This image-mask pass runs for every field group, whether or not the resource has
                // access to it.
                if (activityType == 3)
                {
                    var hiddenFields = new List<FieldIdentity>();
                    foreach (var captureField in fieldGroup.Fields)
                    {
                        if (captureField.MaskImageForHiddenField)
                        {
                            hiddenFields.Add(new FieldIdentity(captureField.Identity.Id, -1, -1));
                        }
                        else if (captureField.FieldType == CaptureFieldType.Table)
                        {
                            var table = (TableField)captureField;
                            // The column index counts every column, including unflagged ones, so
                            // it matches the column's position in FieldColumns.
                            var index = 0;
                            foreach (var column in table.FieldColumns)
                            {
                                if (column.MaskImageForHiddenField)
                                {
                                    hiddenFields.Add(new FieldIdentity(captureField.Identity.Id, -1, index));
                                }

                                index++;
                            }
                        }
                    }

                    var documentTypesWithFieldGroup = documentTypeCollection.Where(d => d.FieldGroups.Contains(fieldGroup));
                    var docTypes = new List<DocTypeIdentity>();
                    foreach (var docType in documentTypesWithFieldGroup)
                    {
                        docTypes.Add(new DocTypeIdentity
                        {
                            Id = docType.Identity.Id,
                            Version = docType.Identity.Version
                        });
                    }

                    if (hiddenFields.Any())
                    {
                        maskedFieldGroups.Add(new MaskFieldGroup(null, null)
                        {
                            MaskedFieldIdentities = hiddenFields,
                            DocTypeIdentities = docTypes.Distinct()
                        });
                    }
                }
            }

            IEnumerable<FieldGroup> fieldGroupsToMask = null;
            includedFieldGroups = includedFieldGroups.Distinct().ToList();
            // Example with 4 distinct groups: 1 accessible group masks the other 3, none
            // accessible masks all 4, and all 4 accessible masks none.
            if (includedFieldGroups.Any() && includedFieldGroups.Count < fieldGroups.Count)
            {
                // Groups are excluded by identity id here, unlike the object equality used by
                // Distinct above.
                fieldGroupsToMask = fieldGroups.Where(f => includedFieldGroups.All(d => d.Identity.Id != f.Identity.Id)).ToList();
            }
            else if (!includedFieldGroups.Any())
            {
                fieldGroupsToMask = fieldGroups;
            }

            if (fieldGroupsToMask != null && fieldGroupsToMask.Count() > 0)
            {
                foreach (var maskedFieldGroup in fieldGroupsToMask)
                {
                    var maskFields = new List<FieldIdentity>();
                    maskedFieldGroup.Fields.ForEach(f =>
                    {
                        maskFields.Add(new FieldIdentity(f.Identity.Id, -1, -1));
                    });

                    var docTypesWithMaskedFieldGroup = GetFieldGroupsDocTypes(documentTypeCollection, maskedFieldGroup);
                    // Every field of a hidden group is hidden as a whole field. The same list is
                    // also used as the image-masked list only when the group asks for its hidden
                    // fields' images to be masked.
                    var maskFieldGroup = new MaskFieldGroup(maskedFieldGroup.Identity.Id, maskedFieldGroup.Name)
                    {
                        HiddenFieldIdentities = maskFields,
                        DocTypeIdentities = docTypesWithMaskedFieldGroup
                    };
                    if (maskedFieldGroup.MaskImageForHiddenFields)
                    {
                        maskFieldGroup.MaskedFieldIdentities = maskFields;
                    }

                    maskedFieldGroups.Add(maskFieldGroup);
                }
            }

            return maskedFieldGroups;
        }

        /// <summary>
        /// Lists id and version for every document type whose field groups contain this group. It
        /// returns an empty list, never null, when none do.
        /// </summary>
        private static List<DocTypeIdentity> GetFieldGroupsDocTypes(DocumentTypeCollection documentTypeCollection, FieldGroup maskedFieldGroup)
        {
            var docTypeIdentities = new List<DocTypeIdentity>();
            var documentTypesWithMaskedFieldGroup = documentTypeCollection.Where(d => d.FieldGroups.Contains(maskedFieldGroup));
            if (documentTypesWithMaskedFieldGroup == null || !documentTypesWithMaskedFieldGroup.Any()) return docTypeIdentities;
            foreach (var docType in documentTypesWithMaskedFieldGroup)
            {
                docTypeIdentities.Add(new DocTypeIdentity
                {
                    Id = docType.Identity.Id,
                    Version = docType.Identity.Version
                });
            }

            return docTypeIdentities;
        }
    }
}
