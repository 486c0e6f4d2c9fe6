/*
 * Tag item types as a plain enumeration without DataContract or EnumMember attributes. None is 0,
 * and the next thirteen members count by position up to DigitalAssistant at 13.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    public enum TagItemType
    {
        None = 0,
        Process,
        Form,
        BusinessRule,
        Skin,        
        ExtractionGroup,
        ClassificationGroup,
        Folder,
        FormTemplate,
        CustomService,
        DataModel,
        DecisionTree,
        DecisionTable,
        /// <summary>
        /// All is fixed at 14 just below, so an implicit member inserted after this one would also
        /// take 14.
        /// </summary>
        DigitalAssistant,
        // Members the repositories (017, 037, 054) name.
        All = 14,
        Classic_Form = 15,
        Decision = 16,
        Druplet = 17,
        Form_Entry = 18,
        Logic_Studio_Process = 20,
        Process_Dialog = 21,
        Process_Skin = 22,
        Task = 24,
        Web = 25,
        ProcessRule = 26,
        ProcessRuleCollection = 27,
        ProcessRuleFunction = 28,
        ProcessRuleParameter = 29,
        ProcessRuleService = 30,
        ProcessRuleTask = 31,
        ProcessRuleVariable = 32,
        ProcessVariable = 33,
        Block = 34,
        /// <summary>
        /// BusinessRuleDefinition, DocumentGroups, FolderType and ProcessDefinition are second
        /// names for 3, 5, 7 and 1.
        /// </summary>
        BusinessRuleDefinition = BusinessRule,
        CaptureExportProfile = 36,
        CaptureForm = 37,
        CaptureFormType = 38,
        CaptureJob = 39,
        CapturePostExportScript = 40,
        DocumentGroups = ExtractionGroup,
        FolderType = Folder,
        ProcessDefinition = Process,
        ReviewAndAdjustment = 47,
        RoutingRule = 48,
        SubProcess = 49,
    }
}
