/*
 * Holds the settings of a hyperlink form control and converts them to and from the core model's
 * HyperlinkControl. Both constructors create a fresh FontInfo and FormActionIdentity, so a new
 * control has Font and Redirect objects that the conversion methods then fill in place. Each
 * setter raises PropertyChanged only on an actual change, except Redirect, which always raises it.
 * The two conversion methods hand the shared part to the FormControl conversion, then copy the
 * same six members in opposite directions.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents a hyperlink.
    /// </summary>
    [DataContract(Name="HyperlinkControl",  Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class HyperlinkControl : FormControl, IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        private string text;
        private string navigationUrl;
        private short target;
        private FormActionIdentity redirect;
        private FontInfo font;
        private short textAlignment;
        /// <summary>
        /// Initializes a new instance of the HyperlinkControl class.
        /// </summary>
        public HyperlinkControl()
        {
            // The parameterless constructor also creates Font and Redirect, because
            // ConvertFromCoreModel calls ConvertFromCoreModel on the existing objects rather than
            // assigning new ones.
            this.Font = new FontInfo();
            this.Redirect = new FormActionIdentity();
        }
        /// <summary>
        /// Initializes a new instance of the HyperlinkControl class.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        public HyperlinkControl(FormIdentity formIdentity)
            : base(formIdentity, 14)
        {
            this.Font = new FontInfo();
            this.Redirect = new FormActionIdentity();
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        [DataMember(Name = "Text", IsRequired = false, Order = 1)]
        public string Text
        {
            // Every DataMember in this class uses Order = 1, so DataContractSerializer writes
            // these members alphabetically by Name within that order.
            [DebuggerStepThrough]
            get { return text; }
            [DebuggerStepThrough]
            set
            {
                // String != compares by value, so assigning equal text held in a different string
                // instance raises no PropertyChanged.
                if (this.text != value)
                {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }
        /// <summary>
        /// Gets or sets the navigation URL.
        /// </summary>
        /// <value>
        /// The navigation URL.
        /// </value>
        [DataMember(Name = "NavigationUrl", IsRequired = false, Order = 1)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design","CA1056:UriPropertiesShouldNotBeStrings", Justification="Uri property cannot be serialized by XmlSerializer.")]
        public string NavigationUrl
        {
            [DebuggerStepThrough]
            get { return navigationUrl; }
            [DebuggerStepThrough]
            set
            {
                if (this.navigationUrl != value)
                {
                    this.navigationUrl = value;
                    this.OnPropertyChanged("NavigationUrl");
                }
            }
        }
        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        /// <value>
        /// The target.
        /// </value>
        [DataMember(Name = "Target", IsRequired = false, Order = 1)]
        public short Target
        {
            [DebuggerStepThrough]
            get { return target; }
            [DebuggerStepThrough]
            set
            {
                if (this.target != value)
                {
                    this.target = value;
                    this.OnPropertyChanged("Target");
                }
            }
        }
        /// <summary>
        /// Gets or sets the redirect.
        /// </summary>
        /// <value>
        /// The redirect.
        /// </value>
        [DataMember(Name = "Redirect", IsRequired = false, Order = 1)]
        public FormActionIdentity Redirect
        {
            [DebuggerStepThrough]
            get { return redirect; }
            [DebuggerStepThrough]
            set
            {
                // A null assignment is replaced by an empty FormActionIdentity, so Redirect is
                // non-null after any set. This setter has no equality check and raises
                // PropertyChanged even when the same object is assigned again.
                if (value == null)
                {
                    this.redirect = new FormActionIdentity();
                }
                else
                {
                    this.redirect = value;
                }
                this.OnPropertyChanged("Redirect");
            }
        }
        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", IsRequired = false, Order = 1)]
        public FontInfo Font
        {
            [DebuggerStepThrough]
            get { return this.font; }
            [DebuggerStepThrough]
            set
            {
                // Font is compared by reference and, unlike Redirect, null is stored as given.
                // Both conversion methods call into Font, so it must be non-null when either one
                // runs.
                if (this.font != value)
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }
        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        [DataMember(Name = "TextAlignment", IsRequired = false, Order = 1)]
        public short TextAlignment
        {
            [DebuggerStepThrough]
            get { return this.textAlignment; }
            [DebuggerStepThrough]
            set
            {
                if (this.textAlignment != value)
                {
                    this.textAlignment = value;
                    this.OnPropertyChanged("TextAlignment");
                }
            }
        }
        /// <summary>
        /// Converts this instance to core model.
        /// </summary>
        /// <returns>An instance of type Server.Core</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.HyperlinkControl control = new DalsaTix.Core.Model.Forms.Controls.HyperlinkControl(this.FormIdentity.ConvertToCoreModel());
            // The one-argument overload receives the new core control, and its FormControl result
            // is cast back to the core HyperlinkControl. The cast throws InvalidCastException if
            // that overload returns an object of another type.
            control = (DalsaTix.Core.Model.Forms.Controls.HyperlinkControl)this.ConvertToCoreModel(control);
            control.Text = this.Text;
            control.NavigationUrl = this.NavigationUrl;
            control.Target = this.Target;
            if (this.Redirect != null)
            {
                control.Redirect = this.Redirect.ConvertToCoreModel();
            }
            control.Font = this.Font.ConvertToCoreModel();
            control.TextAlignment = this.TextAlignment;
            return control;

        }
        /// <summary>
        /// Converts the core model to sdk model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as-cast gives null for a core control of any other type. So coreModelObject must
            // be a core HyperlinkControl, or the reads below throw NullReferenceException.
            DalsaTix.Core.Model.Forms.Controls.HyperlinkControl control = coreModelObject as DalsaTix.Core.Model.Forms.Controls.HyperlinkControl;

            base.ConvertFromCoreModel(coreModelObject);

            this.Text = control.Text;
            this.NavigationUrl = control.NavigationUrl;
            this.Target = control.Target;
            // A core control with no Redirect leaves this control's current Redirect as it was
            // rather than clearing it. Otherwise the existing object is filled in place, so any
            // reference already held to it sees the new values.
            if (control.Redirect != null)
            {
                this.Redirect.ConvertFromCoreModel(control.Redirect);
            }
            this.Font.ConvertFromCoreModel(control.Font);
            this.TextAlignment = control.TextAlignment;
        }

    }
}
