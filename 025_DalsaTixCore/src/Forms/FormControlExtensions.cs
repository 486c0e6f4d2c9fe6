using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Tells the kinds of form control apart when a form is copied or regenerated.
    /// </summary>
    public static class FormControlExtensions
    {
        public static bool IsTabControl(this FormControl formControl)
        {
            return formControl is TabControl;
        }

        public static bool IsTableControl(this FormControl formControl)
        {
            return formControl is TableControl;
        }

        public static bool IsChartControl(this FormControl formControl)
        {
            return formControl is ChartControl;
        }

        /// <summary>
        /// The capture field, combo box, check box, image and table controls and the field placeholder.
        /// </summary>
        public static bool IsCaptureControl(this FormControl formControl)
        {
            switch (formControl.ControlType)
            {
                case FormControlType.TextFieldCaptureControl:
                case FormControlType.ComboBoxCaptureControl:
                case FormControlType.CheckBoxCaptureControl:
                case FormControlType.ImageCaptureControl:
                case FormControlType.TableCaptureControl:
                case FormControlType.FieldPlaceholderControl:
                    return true;
                default:
                    return false;
            }
        }
    }
}
