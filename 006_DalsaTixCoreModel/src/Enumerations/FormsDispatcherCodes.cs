namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The control types the forms dispatcher creates for variables, by their <see cref="FormControlType"/> codes.
    /// </summary>
    public enum FormsDispatcherCodes
    {
        TextBoxControl = (int)FormControlType.TextBox,
        DropDownListControl = (int)FormControlType.DropDownList,
        CheckBoxControl = (int)FormControlType.CheckBox,
        TableControl = (int)FormControlType.Table,
        DateControl = (int)FormControlType.Calendar,
        EntityInstanceControl = (int)FormControlType.EntityInstance,
        FileUpload = (int)FormControlType.FileUpload,
        ChecklistControl = (int)FormControlType.Checklist,
        DocumentViewer = (int)FormControlType.DocumentViewer,
    }
}
