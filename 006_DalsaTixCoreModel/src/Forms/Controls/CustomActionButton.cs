using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// A class representing a custom action on a form
    /// </summary>
    [DataContract]
    public class CustomActionButton : FormControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomActionButton" /> class. Used for json and xml seralization.
        /// </summary>
        public CustomActionButton()
        {
            // Both constructors call Initialize, so MenuItems and both styles are never null on a
            // newly built button.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomActionButton" /> class.
        /// </summary>       
        /// <param name="formIdentity">The form identity that identifies the form for this form object.</param>
        public CustomActionButton(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CustomActionButton)
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the text for the button
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the Icon for the button
        /// </summary>
        [DataMember]
        public MappedItem Icon { get; set; }

        /// <summary>
        /// Gets or sets the boleen value to determine whether image should be loaded from store or not
        /// </summary>
        [DataMember]
        public bool LoadImageFromStore { get; set; }

        /// <summary>
        /// Gets or Sets the MenuItems available to the CustomActionButton
        /// </summary>
        [DataMember]
        public CustomActionMenuItemCollection MenuItems { get; set; }

        /// <summary>
        /// Gets or sets a Text Alignment, which determines the alignment of the text content within the CustomActionButton
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets a Font, which determines the Font settings used when rendering the text within the CustomActionButton
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets a boolean value determining whether or not this CustomActionButton is used within a Table Control
        /// </summary>
        [DataMember]
        public bool UsedOnTableColumn { get; set; }

        /// <summary>
        /// Gets or sets a boolean value, determining where or not to show the icon
        /// </summary>
        [DataMember]
        public bool ShowImage { get; set; }

        /// <summary>
        /// Gets or sets the defult style of the CustomActionButton
        /// </summary>
        [DataMember]
        public StyleInfo DefaultStyle { get; set; }

        /// <summary>
        /// Gets or sets the style for hover of the CustomActionButton
        /// </summary>
        [DataMember]
        public StyleInfo HoverStyle { get; set; }

        /// <summary>
        /// Gets or sets a boolean value determining the CustomActionButton is a primary button
        /// </summary>
        [DataMember]
        public bool IsPrimaryButton { get; set; }

        /// <summary>
        /// Returns a collection of session variables used in the form control
        /// </summary>
        /// <param name="sessionVariables">Session variables used in the form control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The argument must be non-null even though it is replaced next; a null argument
            // throws.
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            // Overwrites the caller's collection, so the result lists only this button's
            // variables.
            sessionVariables = new StringCollection();
            // MenuItems can still be null if it was explicitly set to null after construction or
            // deserialization.
            if (MenuItems != null)
            {
                foreach (CustomActionMenuItem customActionMenuItem in MenuItems)
                {
                    // Only menu item confirmation messages taken from the session with a name are
                    // collected; the button's own Icon mapping is never checked.
                    if (customActionMenuItem.ConfirmationMessage != null &&
                        customActionMenuItem.ConfirmationMessage.Source.Equals(ParameterSource.Session) && customActionMenuItem.ConfirmationMessage.Name != null)
                    {
                        sessionVariables.Add(customActionMenuItem.ConfirmationMessage.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Sets up a default config for the custom action control
        /// </summary>       
        private void Initialize()
        {
            // Set here as well as in the identity constructor's base call because the
            // parameterless constructor and deserialization do not pass a control type.
            ControlType = FormControlType.CustomActionButton;
            MenuItems = new CustomActionMenuItemCollection();
            DefaultStyle = new StyleInfo();
            HoverStyle = new StyleInfo();

        }

        /// <summary>
        /// Serializers bypass constructors, so this restores the non-null defaults before stored
        /// members are applied.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        private void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }
    }
}
