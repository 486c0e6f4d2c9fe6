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
        DigitalAssistant
    }
}
