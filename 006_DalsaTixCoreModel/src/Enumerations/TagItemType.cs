namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// No DataContract, so this type is not part of the data contract. None is 0 and the rest count
    /// up by position, so order matters.
    /// </summary>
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
        DigitalAssistant,
        ProcessRule = 14,
        ProcessRuleCollection = 15,
        ProcessRuleFunction = 16,
        ProcessRuleParameter = 17,
        ProcessRuleService = 18,
        ProcessRuleTask = 19,
        ProcessRuleVariable = 20,
        ProcessVariable = 21,
    }
}
