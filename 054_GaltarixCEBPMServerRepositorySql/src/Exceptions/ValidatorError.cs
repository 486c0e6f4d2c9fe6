/*
 * Lists the validation failure codes for stored capture objects. None is zero, so a
 * default-initialized value means no error.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions
{
    public enum ValidatorError
    {
        None = 0,
        /// <summary>
        /// Members after None have no explicit values and count up from 1 in declaration order, so
        /// inserting or reordering members shifts the numbers of every member after the change.
        /// </summary>
        FieldGroupNameDuplicate,
        FieldGroupIdDuplicate,
        FieldNameDuplicate,
        FieldIdDuplicate,
        FieldNameEmpty,
        FieldInheritance,
        FieldGroupNameEmpty,
        FieldGroupInheritance,
        FieldGroupIdEmpty,
        FieldGroupCollectionMissing,
        FieldIdEmpty,
        DocumentTypeNameEmpty,
        DocumentTypeIdEmpty,
        DocumentTypeWithoutParent,
        DocumentTypeNameDuplicate,
        DocumentGroupIdIsNull,
        DocumentGroupNameEmpty,
        DocumentGroupWithoutCategory,
        DocumentGroupWithoutRootDocumentType,
        DocumentGroupDocTypeCollectionEmpty,
        DocTypeCollectionWithoutRootType,
        FieldInInheritedGroupMustHaveParent,
        InheritedFieldMustHaveSameTypeAsParent,
        InheritedFieldIsMissing,
        DocumentTypeIsOrphaned,
        ClassificationGroupHasNoDocumentGroup,
        ProjectManagerReturnedTooManyFieldGroups,
        LastModifiedDateNotSet,
        ProjectTypeUnknown,
        ClassificationGroupReferencesSharedDocumentGroup,
        DocumentGroupMissing,
        ClassificationGroupHasDuplicateDocumentGroup,
        DataToStoreIsIncomplete,
        ProjectGuidIsInvalid,
        CategoryIsMissing,
        ProjectFileIsMissing,
        CaptureObjectNameTooLong,
        CaptureObjectDescriptionTooLong
    }
}
