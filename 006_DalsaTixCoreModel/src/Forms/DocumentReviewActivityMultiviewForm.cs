namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Provides a Capture document review activity multiview form object.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    public class DocumentReviewActivityMultiviewForm : CaptureDocumentReviewActivityForm, IMultiviewForm
    {
        /// <summary>
        /// The constructor that sets the form type to DocumentReviewActivityMultiviewForm.
        /// </summary>
        public DocumentReviewActivityMultiviewForm() 
            : base(FormType.DocumentReviewActivityMultiviewForm)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, so this overload also gets this form type.
        /// </summary>
        public DocumentReviewActivityMultiviewForm(string navigationMenuText, short navigationPosition) 
            : this()
        {
            this.NavigationMenuText = navigationMenuText;
            this.NavigationPosition = navigationPosition;
        }

        /// <summary>
        /// Gets or sets a value indicating whether is horizontal navigation.
        /// </summary>
        [DataMember]
        public bool IsHorizontalNavigation { get; set; }

        /// <summary>
        /// Gets or sets the view navigation priority.
        /// </summary>
        [DataMember]
        public short NavigationPosition { get; set; }

        /// <summary>
        /// Gets or sets the view navigation text.
        /// </summary>
        [DataMember]
        public string NavigationMenuText { get; set; }
    }
}
