/*
 * Checks a classification group against the document groups it references and throws
 * InvalidObjectException for the first rule broken. ValidateClassificationGroup checks the count,
 * id, name and category, then stores the group and the collection in fields for the private
 * checks. Every reference must resolve to a supplied group, and no reference may appear twice. A
 * non-shared classification group may only use non-shared, released document groups. Finally,
 * non-root document type names are compared case-insensitively across all supplied groups, and
 * every clash is reported in one exception.
 */
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Validation
{
    class ClassificationGroupValidator
    {
        /// <summary>
        /// Records one name clash: the group that first used the name, the group that used it
        /// again, and the type name as spelled in the second group.
        /// </summary>
        private class DocumentTypeDuplicate
        {
            public DocumentTypeDuplicate(string documentGroupA, string documentGroupB, string conflictingDocumentTypeName)
            {
                DocumentGroupA = documentGroupA;
                DocumentGroupB = documentGroupB;
                ConflictingDocumentTypeName = conflictingDocumentTypeName;
            }

            public string DocumentGroupA { get; }
            public string DocumentGroupB { get; }
            public string ConflictingDocumentTypeName { get; }

            /// <summary>
            /// The three strings are always in this order, so the flattened CustomData holds three
            /// entries per conflict.
            /// </summary>
            public List<string> ToList()
            {
                return new List<string> { DocumentGroupA, DocumentGroupB, ConflictingDocumentTypeName };
            }
        }
        
        /// <summary>
        /// Set only after the basic checks pass and read by every private check; until the next
        /// successful call they keep the previous group's values.
        /// </summary>
        private DocumentGroupCollection  _referencedDocumentGroups;
        private ClassificationGroup _classificationGroup;

        public void ValidateClassificationGroup(ClassificationGroup classificationGroup, DocumentGroupCollection documentGroupCollection)
        {
            // A null collection counts as zero, so a group with no references passes when given
            // null. Equal counts do not prove the ids match; that is checked later when each
            // reference is resolved.
            if((documentGroupCollection?.Count ?? 0) != classificationGroup.DocumentGroups.Count)
            {
                throw new InvalidObjectException("The method ValidateClassificationGroup requires as many documentGroups as the classificationGroup references.");
            }

            if(classificationGroup.Identity.Id == null)
            {
                throw new InvalidObjectException("classification group id string must not be null.");
            }
            if (String.IsNullOrEmpty(classificationGroup.Name))
            {
                throw new InvalidObjectException("classification group must have a name.");
            }
            if (String.IsNullOrEmpty(classificationGroup.Category.Id))
            {
                throw new InvalidObjectException("document group must have the category id defined.");
            }

            _classificationGroup = classificationGroup;
            _referencedDocumentGroups = documentGroupCollection;

            ValidateReferencedDocumentGroups();
        }

        private void ValidateReferencedDocumentGroups()
        {
            // Null can reach here only when the classification group references no document
            // groups, because the count check above requires it.
            if(_referencedDocumentGroups == null)
            {
                return;
            }

            CheckThatDocumentGroupsCanBeCombined();
            ValidateAllDocumentTypesForDuplicateNames();
        }

        private void CheckThatDocumentGroupsCanBeCombined()
        {
            List<string> checkedDocGroupGuids = new List<string>();

            foreach (var referencedDocumentGroup in _classificationGroup.DocumentGroups)
            {
                // The reference is resolved before the duplicate check, so a reference that cannot
                // be resolved is reported as missing even if it also appears twice.
                DocumentGroup documentGroup = GetReferencedDocumentGroup(referencedDocumentGroup);
                ThrowIfDocumentGroupIsReferencedTwice(checkedDocGroupGuids, referencedDocumentGroup);

                checkedDocGroupGuids.Add(referencedDocumentGroup.Id);

                // Shared classification groups skip both checks, and the shared check runs before
                // the released check.
                if (!_classificationGroup.IsShared)
                {
                    ThrowIfDocumentGroupIsShared(documentGroup);
                    ThrowIfDocumentGroupIsNotReleased(documentGroup);
                }
            }
        }

        private DocumentGroup GetReferencedDocumentGroup(DocumentGroupIdentity documentGroupIdentity)
        { 
            // Matched by id only; the referenced version is not compared.
            DocumentGroup documentGroup = _referencedDocumentGroups.FirstOrDefault(d => Compare.GuidsAreEqual(d.Identity.Id, documentGroupIdentity.Id));

            if(documentGroup == null) 
            {
                var errorMessage = $"The document group ({documentGroupIdentity.Id}/{documentGroupIdentity.Version}) is referenced but missing";
                throw new InvalidObjectException(ValidatorError.DocumentGroupMissing, errorMessage);
            }

            return documentGroup;
        }

        private void ThrowIfDocumentGroupIsReferencedTwice(List<string> checkedDocGroupGuids, DocumentGroupIdentity documentGroupIdentity)
        {
            // Scans the ids accepted so far, so the second occurrence of an id is the one
            // rejected.
            if (checkedDocGroupGuids.Any(d => Compare.GuidsAreEqual(d, documentGroupIdentity.Id)))
            {
                var errorMessage = "The document group with id = " + documentGroupIdentity.Id + " is referenced twice";
                throw new InvalidObjectException(ValidatorError.ClassificationGroupHasDuplicateDocumentGroup, errorMessage);
            }
        }

        private void ThrowIfDocumentGroupIsNotReleased(DocumentGroup docGroup)
        {
            if (docGroup.Status != DalsaTix.Core.Model.Enumerations.CaptureItemStatus.Released)
            {
                throw new InvalidObjectException(
                    $"A non-shared classification groups must reference released document groups.{Environment.NewLine}" +
                    $"Document group {docGroup.Name} ({docGroup.Identity.Id}/{docGroup.Identity.Version}) is not released.");
            }
        }

        private void ThrowIfDocumentGroupIsShared(DocumentGroup docGroup)
        {
            if (docGroup.IsShared)
            {
                string message = $"The classification group '{_classificationGroup.Name}' ({_classificationGroup.Identity.Id}) references a shared document group ({docGroup.Identity.Id}/{docGroup.Identity.Version})";
                var exception = new InvalidObjectException(ValidatorError.ClassificationGroupReferencesSharedDocumentGroup, message);
                
                // CustomData carries the name, the id and the version with three decimals in
                // invariant culture, for example 2 as 2.000.
                exception.CustomData = new string[]
                {
                    docGroup.Name,
                    docGroup.Identity.Id,
                    docGroup.Identity.Version.ToString("F3", CultureInfo.InvariantCulture)
                };

                throw exception;
            }
        }

        private void ValidateAllDocumentTypesForDuplicateNames()
        {
            // Maps each lower-cased type name to the first group that used it. The map is shared
            // across all groups, so clashes are found both between groups and within a single
            // group.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            List<DocumentTypeDuplicate> documentTypeNameConflicts = new List<DocumentTypeDuplicate>();

            foreach (DocumentGroup docGroup in _referencedDocumentGroups)
            {
                List<DocumentTypeDuplicate> documentGroupConflicts = FindDuplicateDocumentTypeNames(docGroup, dictionary);

                documentTypeNameConflicts.AddRange(documentGroupConflicts);
            }

            ThrowDuplicateDocumentTypeNameErrorIfConflictsExist(documentTypeNameConflicts);
        }

        private List<ClassificationGroupValidator.DocumentTypeDuplicate> FindDuplicateDocumentTypeNames(DocumentGroup documentGroup, Dictionary<string, string> dictionary)
        {
            List<DocumentTypeDuplicate> dtSharedNames = new List<DocumentTypeDuplicate>();

            foreach (DocumentType docType in documentGroup.DocumentTypes)
            {
                // Root types, those without a parent, are left out of the name check.
                if (IsRootDocumentType(docType))
                {
                    continue;
                }
                
                // Because this is a dictionary search, it won't throw an exception, just return a bool.
                if (dictionary.ContainsKey(docType.Name.ToLower()))
                {
                    // Example: group G1 has type 'Invoice' and group G2 has 'invoice'. The second
                    // adds the conflict (G1, G2, invoice), and the map keeps G1 as the owner.
                    dtSharedNames.Add(new DocumentTypeDuplicate(dictionary[docType.Name.ToLower()], documentGroup.Name, docType.Name));
                }
                else
                {
                    // ToLower uses the current culture, so case folding follows that culture's
                    // rules.
                    dictionary.Add(docType.Name.ToLower(), documentGroup.Name);
                }
            }

            return dtSharedNames;
        }

        private bool IsRootDocumentType(DocumentType documentType)
        {
            return documentType.ParentDocumentType == null;
        }

        private void ThrowDuplicateDocumentTypeNameErrorIfConflictsExist(List<DocumentTypeDuplicate> documentTypeNameConflicts)
        {
            if (documentTypeNameConflicts.Count == 0)
            {
                return;
            }

            // The message lists each conflict on its own line, and CustomData holds the same
            // conflicts as flat strings.
            InvalidObjectException ex = new InvalidObjectException(ValidatorError.DocumentTypeNameDuplicate,
                "Document types in classification groups must have a unique name within all document groups. The following extraction groups have duplicate type names:" + Environment.NewLine + PrintDocumentTypeConflicts(documentTypeNameConflicts))
            { CustomData = GetDocumentTypeConflictsAsArray(documentTypeNameConflicts) };

            throw ex;
        }

        private string PrintDocumentTypeConflicts(IEnumerable<DocumentTypeDuplicate> documentTypeNameConflicts)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var conflict in documentTypeNameConflicts)
            {
                stringBuilder.Append($"GroupA = '{conflict.DocumentGroupA}', GroupB = '{conflict.DocumentGroupB}', DocumentType name = '{conflict.ConflictingDocumentTypeName}'" + Environment.NewLine);
            }

            return stringBuilder.ToString();
        }

        private string[] GetDocumentTypeConflictsAsArray(List<ClassificationGroupValidator.DocumentTypeDuplicate> documentTypeNameConflicts)
        {
            var stringList = new List<string>();

            // Example: two conflicts give a six-entry array: A1, B1, name1, A2, B2, name2.
            foreach (DocumentTypeDuplicate documentTypeDuplicate in documentTypeNameConflicts)
            {
                stringList.AddRange(documentTypeDuplicate.ToList());
            }

            return stringList.ToArray();
        }
    }
}
