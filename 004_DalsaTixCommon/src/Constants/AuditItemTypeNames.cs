namespace DalsaTix.Common.Constants
{
    using Agility.Common;

    // The item type names that audit entries are written with, as the string names that give their
    // localized text; the telemetry counts audit entries by them.

    /// <summary>
    /// Item type names of processes.
    /// </summary>
    public static class ProcessConstantNames
    {
        public const StringName ProcessName = StringName.Process;
        public const StringName QuickWorkflowName = StringName.QuickWorkflow;
        public const StringName BusinessRuleName = StringName.BusinessRule;
    }

    /// <summary>
    /// Item type names of case definitions.
    /// </summary>
    public static class CaseDefinitionNames
    {
        public const StringName CaseDefinitionName = StringName.CaseDefinition;
        public const StringName CaseFragmentName = StringName.CaseFragment;
    }

    /// <summary>
    /// Item type names used with case definitions.
    /// </summary>
    public static class CaseDefinitionConstantValues
    {
        public const StringName TranslationName = StringName.Translations;
    }

    /// <summary>
    /// Item type names of the solution designer.
    /// </summary>
    public static class SolutionDesignerItemTypeConstantValues
    {
        public const StringName Form = StringName.Form;
    }

    /// <summary>
    /// Item type name of data models.
    /// </summary>
    public static class DataModelCommon
    {
        public const StringName DataModel = StringName.DataModel;
    }

    /// <summary>
    /// Item type name of custom services.
    /// </summary>
    public static class AgilityScriptCommon
    {
        public const StringName AgilityScriptCustomService = StringName.CustomService;
    }

    /// <summary>
    /// Names that the knowledge base (RAG) audit entries are written with.
    /// </summary>
    public static class AuditEntriesNames
    {
        public const StringName AgilityRAGExecutePrompt = StringName.AuditLogKBSearch;
        public const StringName AgilityRAGAddFromKnowledge = StringName.AuditLogKnowledgeBase;
        public const StringName AgilityRAGDeleteFromKnowledge = StringName.AuditLogKBDocreferenceDelete;
    }
}
