using System.Diagnostics;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents a horizontal rule.
    /// </summary>
    [DataContract(Name="HorizontalRuleControl",  Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class HorizontalRuleControl : FormControl, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        private string color;
        private bool isThemeColor;
        private string cssClass;

        /// <summary>
        /// Initializes a new instance of the HorizontalRuleControl class.
        /// </summary>
        public HorizontalRuleControl()
        {
            // Setting this to true also overwrites Color with the default black value, so a
            // parameterless instance starts with a theme color and a preset Color.
            this.IsThemeColor = true;
        }
        /// <summary>
        /// Initializes a new instance of the HorizontalRuleControl class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public HorizontalRuleControl(FormIdentity formIdentity)
            : base(formIdentity, 15)
        {
        }

        /// <summary>
        /// A custom static resource color reference for the horizontal rule.
        /// </summary>
        [DataMember(Name = "Color", IsRequired = false, Order = 1)]
        public string Color
        {
            get { return this.color; }
            set
            {
                if (this.color != value)
                {
                    this.color = value;
                    this.OnPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// A value that indicates if a theme color is used.
        /// </summary>
        [DataMember(Name = "IsThemeColor", IsRequired = false, Order = 2)]
        public bool IsThemeColor
        {
            get { return this.isThemeColor; }
            set
            {
                if (this.isThemeColor != value)
                {
                    // Switching to a theme color resets Color to "#FF000000"; switching back to
                    // false leaves Color as it was.
                    if (value == true)
                    {
                        // Color is set before the flag changes, so listeners see a Color change
                        // notification before the IsThemeColor one.
                        this.Color = "#FF000000";
                    }
                    this.isThemeColor = value;
                    this.OnPropertyChanged("IsThemeColor");
                }
            }
        }
        /// <summary>
        /// Gets or sets the custom css class for the Horizontal rule.
        /// </summary>
        [DataMember(Name = "CssClass", IsRequired = false, Order = 3)]
        public string CssClass
        {
            [DebuggerStepThrough]
            get { return cssClass; }
            set
            {
                if (this.cssClass != value)
                {
                    this.cssClass = value;
                    this.OnPropertyChanged("CssClass");
                }
            }
        }
        /// <summary>
        /// Converts this instance to core model.
        /// </summary>
        /// <returns>An instance of type Server.Core</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.HorizontalRuleControl control = new DalsaTix.Core.Model.Forms.Controls.HorizontalRuleControl(this.FormIdentity.ConvertToCoreModel());
            control = (DalsaTix.Core.Model.Forms.Controls.HorizontalRuleControl)this.ConvertToCoreModel(control);
            control.IsThemeColor = this.IsThemeColor;
            control.Color = this.Color;
            control.CssClass = this.CssClass;
            return control;
        }
        /// <summary>
        /// Converts the core model to sdk model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.HorizontalRuleControl control = coreModelObject as DalsaTix.Core.Model.Forms.Controls.HorizontalRuleControl;

            // The base conversion runs before the specific fields, so these assignments win over
            // anything the base sets.
            base.ConvertFromCoreModel(coreModelObject);

            // IsThemeColor is applied before Color because turning the flag on replaces Color; in
            // the other order the core model's Color would be lost when the flag becomes true.
            this.IsThemeColor = control.IsThemeColor;
            this.Color = control.Color;
            this.CssClass = control.CssClass;
        }
    }
}
