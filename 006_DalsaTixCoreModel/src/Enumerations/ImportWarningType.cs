using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Implicitly numbered from 0, so order is part of the contract. Shares some names with
    /// FormsImportWarningType, but the two are separate types with different numbering:
    /// DuplicateWebServices is 2 here and 2 there only by coincidence, while DuplicateAssets is 13
    /// here and 17 there.
    /// </summary>
    [DataContract]
    public enum ImportWarningType
    {
        [EnumMember]
        None,
        [EnumMember]
        DuplicateDataGroupings,
        [EnumMember]
        DuplicateWebServices,
        [EnumMember]
        DuplicateBusinessRules,
        [EnumMember]
        DuplicateEntityDefinitions,
        [EnumMember]
        DuplicateChecklists,
        [EnumMember]
        DuplicateStaticDataList,
        [EnumMember]
        DuplicateResourceExtension,
        [EnumMember]
        DuplicateResource,
        [EnumMember]
        DuplicateDocumentGroup,
        [EnumMember]
        DuplicateClassificationGroup,
        [EnumMember]
        DuplicateFolder,
        [EnumMember]
        DuplicateCaptureProjects,
        [EnumMember]
        DuplicateAssets,
        [EnumMember]
        DuplicateSeparationProfile,
        [EnumMember]
        DuplicateScanVrsProfile,
        [EnumMember]
        DuplicatePdfGenerationProfile,
        [EnumMember]
        DuplicateDocumentTypeVariant,
        [EnumMember]
        RefreshPageRenditions,
        [EnumMember]
        DuplicateProcessName,
        [EnumMember]
        DuplicateExportConnectorMappings,
        [EnumMember]
        DuplicateCustomServiceGroups,
        [EnumMember]
        DuplicateCustomServices,
        [EnumMember]
        DuplicateDataModels,
        [EnumMember]
        DuplicateOAuthServers,
        [EnumMember]
        DuplicateTestSuites,
        [EnumMember]
        DuplicateBarcodePatchcodeProfile,
        [EnumMember]
        ImportLocalAssembliesOnMultitenant,
        // Members the repositories (017, 037, 054) name.
        PackagedServerVariableNameConflict,
        ImagesReferencedByPackageAreNotImported,
        MultitenancyLoadDLLFromLocation,
        VariableNameAlreadyExists,
        [EnumMember]
        BrNameAndVersionExists,
        [EnumMember]
        ChecklistItems,
        [EnumMember]
        CustomServiceGroupOverwriteWarning,
        [EnumMember]
        CustomServiceOverwriteWarning,
        [EnumMember]
        DataGroupings,
        [EnumMember]
        DataModel,
        [EnumMember]
        DocumentTypeVariant,
        [EnumMember]
        DuplicateItemWithDifferentId,
        [EnumMember]
        EntityDefinition,
        [EnumMember]
        ExportConnectorMapping,
        [EnumMember]
        LocalDotNetAssemblies,
        [EnumMember]
        NotTheLatestVersionBusinessRule,
        [EnumMember]
        OAuthServersSecurityWarning,
        [EnumMember]
        PageRenditionModifiedSuccessfully,
        [EnumMember]
        Process,
        [EnumMember]
        Resource,
        [EnumMember]
        SpaCustomServiceGroupNotFound,
        [EnumMember]
        StaticDataList,
        [EnumMember]
        WebServiceSecurityTokenMissing,
        [EnumMember]
        SkinVariableIsNotAvailableInTargetSystem,
    }
}
