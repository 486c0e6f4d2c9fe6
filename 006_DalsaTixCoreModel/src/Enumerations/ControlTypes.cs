using System;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The form control types as the Int16 codes that FormControlFactory.CreateControl takes.
    /// </summary>
    public static class ControlTypes
    {
        public const Int16 TextBox = (short)FormControlType.TextBox;
        public const Int16 DropDownList = (short)FormControlType.DropDownList;
        public const Int16 CheckBox = (short)FormControlType.CheckBox;
        public const Int16 Calendar = (short)FormControlType.Calendar;
        public const Int16 EntityInstanceControl = (short)FormControlType.EntityInstance;
        public const Int16 CheckList = (short)FormControlType.Checklist;
    }
}
