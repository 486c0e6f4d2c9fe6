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
        // Members the repositories (017, 037, 054) name.
        All = 14,
        Classic_Form = 15,
        Decision = 16,
        Druplet = 17,
        Form_Entry = 18,
        Form_Template = 19,
        Logic_Studio_Process = 20,
        Process_Dialog = 21,
        Process_Skin = 22,
        SKIN = 23,
        Task = 24,
        Web = 25,
    }
}
