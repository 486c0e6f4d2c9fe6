using System.Runtime.Serialization;
using System.Web;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Information about the solution setting
    /// </summary>
    [DataContract]
    public class SolutionSettings
    {
        /// <summary>
        /// Initializes a new instance of the SolutionSettings class
        /// </summary>
        public SolutionSettings()
        {
            // The default image location is read from HttpContext.Current when an ASP.NET request
            // is active.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the deploy format of the solution settings
        /// </summary>
        [DataMember]
        public short DeployFormat { get; set; }

        /// <summary>
        /// Gets or sets message text information of the solution settings
        /// </summary>
        [DataMember]
        public string MessageText { get; set; }

        /// <summary>
        /// Gets or sets the URL path to an image file to be used as an indicator when submitting data
        /// </summary>
        [DataMember]
        public string ImageLocation { get; set; }

        /// <summary>
        /// Gets or sets the URL path to an image file to be used as an indicator for error when submitting data
        /// </summary>
        [DataMember]
        public string ErrorImageLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to highlight controls if there is any error during data submission
        /// </summary>
        [DataMember]
        public bool HighlightControlsOnError { get; set; }

        /// <summary>
        /// Gets or sets error option for displaying error description in the form layout using controls
        /// </summary>
        [DataMember]
        public string ErrorOption { get; set; }

        /// <summary>
        /// Gets or sets the location of the error description whether it will be display above, below, left, right or adjacent to the control (just after the control)
        /// </summary>
        [DataMember]
        public string ErrorLocation { get; set; }

        /// <summary>
        /// Gets or sets text displayed as toggle control to allow the user to access the menu.
        /// </summary>
        [DataMember]
        public string MenuItemText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the location of the menu.
        /// </summary>
        [DataMember]
        public int MenuItemLocation { get; set; }

        /// <summary>
        /// Gets or sets the width where from menu section is limited to.
        /// </summary>
        [DataMember]
        public string FormWidth { get; set; }

        /// <summary>
        /// Set the default values for member properties
        /// </summary>
        private void Initialize()
        {
            // MenuItemText, MenuItemLocation and FormWidth get no default here, so they stay null
            // or zero unless set or present in the payload.
            MessageText = string.Empty;
            // Empty when there is no current HTTP request. MapPath(".") resolves against the
            // current request's directory, so the default path depends on which page builds the
            // settings.
            var httpContext = HttpContext.Current;
            ImageLocation = httpContext != null ? httpContext.Request.MapPath(".") + "\\Images\\ajaxBusy.gif" : string.Empty;
            ErrorImageLocation = string.Empty;
            HighlightControlsOnError = true;
            DeployFormat = -1;
            ErrorOption = "Icon And Text";
            ErrorLocation = "Field";
        }

        /// <summary>
        /// Initialize deserialized object using default values
        /// </summary>
        /// <param name="context">StreamingContext object</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are assigned during deserialization, so these defaults survive
            // only for members missing from the payload.
            Initialize();
        }
    }
}
