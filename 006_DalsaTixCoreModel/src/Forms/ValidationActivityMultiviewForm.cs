using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents multiview form for Capture Validation activity.
    /// </summary>
    [DataContract]
    public class ValidationActivityMultiviewForm : CaptureValidationActivityForm, IMultiviewForm
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationActivityMultiviewForm"/> class.
        /// </summary>
        public ValidationActivityMultiviewForm()
            : base(Enumerations.FormType.ValidationActivityMultiviewForm)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationActivityMultiviewForm"/> class with provided configuration settings.
        /// </summary>
        /// <param name="navigationMenuText">Menu text to be set on top of navigation pane.</param>
        /// <param name="navigationPosition">Position of navigation pane.</param>
        public ValidationActivityMultiviewForm(string navigationMenuText, short navigationPosition)
            : this()
        {
            this.NavigationMenuText = navigationMenuText;
            this.NavigationPosition = navigationPosition;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the value which indicates if horizontal or vertical menu pane will be shown on the form.
        /// </summary>
        [DataMember]
        public bool IsHorizontalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the position of menu pane on the form.
        /// </summary>
        [DataMember]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the text to be set on top of menu pane.
        /// </summary>
        [DataMember]
        public string NavigationMenuText { get; set; }
        #endregion
    }
}
