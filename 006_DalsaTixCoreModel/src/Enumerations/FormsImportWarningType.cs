using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members are implicitly numbered from 0 in declaration order, so new warnings belong at the
    /// end; reordering or inserting would change the values other services hold.
    /// </summary>
    [DataContract]
    public enum FormsImportWarningType
    {
        [EnumMember]
        None,
        [EnumMember]
        DuplicateNavigation,
        [EnumMember]
        DuplicateWebServices,
        [EnumMember]
        DuplicateBusinessRules,
        [EnumMember]
        DuplicateEntityDefinitions,
        [EnumMember]
        DuplicateStaticDataList,
        [EnumMember]
        DuplicateGlobalVariables,
        [EnumMember]
        DuplicateSecurityItemsData,
        [EnumMember]
        DuplicateScanProfiles,
        [EnumMember]
        UnsupportedControls,
        [EnumMember]
        FormInRedirectActionDoesNotExist,
        [EnumMember]
        UnsupportedActions,
        [EnumMember]
        ReplacedControls,
        [EnumMember]
        WorkQueueDefinitionNotExist,
        [EnumMember]
        UnsupportedForms,
        [EnumMember]
        HeaderFormNotExist,
        [EnumMember]
        NavigationsNotFound,
        [EnumMember]
        DuplicateImages,
        [EnumMember]
        DuplicateAssets,
        [EnumMember]
        CaptureProcessDoesNotExist,
        [EnumMember]
        DuplicateForm,
        [EnumMember]
        DuplicateFormVariant,
        [EnumMember]
        DuplicateCategory,
        [EnumMember]
        DuplicateFormReference,
        [EnumMember]
        DuplicateDataModel,
        [EnumMember]
        DuplicateOAuthServers,
        EmbeddedFormImagesNotImported,
        FormRulesMissingCases,
    }
}
