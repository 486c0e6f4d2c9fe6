namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchPerceptiveViewerControl"/>:
    /// a Perceptive viewer for touch forms, with the viewer's settings.
    /// </summary>
    [DataContract(Name = "TouchPerceptiveViewerControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchPerceptiveViewerControl : PerceptiveViewerControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchPerceptiveViewerControl"/> class.
        /// </summary>
        public TouchPerceptiveViewerControl()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchPerceptiveViewerControl"/> class on the form given.
        /// </summary>
        /// <param name="formIdentity">The form the control is on.</param>
        public TouchPerceptiveViewerControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
        }

        /// <summary>
        /// Builds the touch viewer of the server that ConvertToCoreModel fills.
        /// </summary>
        protected override DalsaTix.Core.Model.Forms.Controls.PerceptiveViewerControl CreateCoreViewer(DalsaTix.Core.Model.Forms.FormIdentity formIdentity)
        {
            return new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchPerceptiveViewerControl(formIdentity);
        }
    }
}
