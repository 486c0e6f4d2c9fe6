using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents the HTML for a touch list.
    /// </summary>
    [DataContract]
    public class TouchListItemTemplateBasic : TouchListItemTemplate
    {
  
     

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the TouchListItemTemplateBasic class.
    /// </summary>
    public TouchListItemTemplateBasic()
        : base()
    {
        // Initialize does nothing at present. It is kept as the shared point for the constructor
        // and the deserialization hook.
        Initialize(); 
    }
    #endregion//Constructors

    #region Properties
 
        /// <summary>
        /// Gets or sets ImageControl LeftImageControl.
        /// </summary>
        [DataMember]
        public ImageControl LeftImageControl { get; set; }

        /// <summary>
        /// Gets or sets LabelControl RightLabelControl.
        /// </summary>
        [DataMember]
        public LabelControl RightLabelControl { get; set; }

        /// <summary>
        /// Gets or sets LabelControl TopLabelControl.
        /// </summary>
        [DataMember]
        public LabelControl TopLabelControl { get; set; }

        /// <summary>
        /// Gets or sets LabelControl BottomLabelControl.
        /// </summary>
        [DataMember]
        public LabelControl BottomLabelControl { get; set; }
        
        /// <summary>
        /// Gets or sets StoreItem LeftImageStoreItem.
        /// </summary>
        [DataMember]
        public StoreItem LeftImageStoreItem { get; set; }

        
        /// <summary>
        /// Gets or sets StoreItem TopLabelStoreItem.
        /// </summary>
        [DataMember]
        public StoreItem TopLabelStoreItem { get; set; }

        /// <summary>
        /// Gets or sets StoreItem BottomLabelStoreItem.
        /// </summary>
        [DataMember]
        public StoreItem BottomLabelStoreItem { get; set; }

        /// <summary>
        /// Gets or sets StoreItem RightLabelStoreItem.
        /// </summary>
        [DataMember]
        public StoreItem RightLabelStoreItem { get; set; }

        /// <summary>
        /// Gets or sets DefaultLeftImageText.
        /// </summary>
        [DataMember]
        public String DefaultLeftImageText { get; set; }

        /// <summary>
        /// Gets or sets DefaultRightLabelText.
        /// </summary>
        [DataMember]
        public String DefaultRightLabelText { get; set; }

        /// <summary>
        /// Gets or sets DefaultTopLabelText.
        /// </summary>
        [DataMember]
        public String DefaultTopLabelText { get; set; }

        /// <summary>
        /// Gets or sets DefaultBottomLabelText.
        /// </summary>
        [DataMember]
        public String DefaultBottomLabelText { get; set; }
   
        #endregion//Properties

     

        #region Methods

        /// <summary>
        /// Generates a new control id for this control, and any child controls,
        /// existing in the internal form query string.
        /// </summary>
        /// <param name="form">The form being serialized.</param>
        public override void GenerateUniqueControlIds(Forms.Form form)
        {
            // This throws on a null form before any child id is renewed.
            ArgumentValidator.ValidateForNotNull("form", form);

            // Each of the four controls is optional. Only the image control and the top, bottom
            // and right labels get new ids. The store items and default texts have no ids and are
            // left alone.
            if (LeftImageControl != null)
            {
                LeftImageControl.RegenerateControlId(form);
            }
            if (TopLabelControl != null)
            {
                TopLabelControl.RegenerateControlId(form);
            }

            if (BottomLabelControl != null)
            {
                BottomLabelControl.RegenerateControlId(form);
            }
            if (RightLabelControl != null)
            {
                RightLabelControl.RegenerateControlId(form);
            }
        }
        #endregion //Methods

        #region Private Methods
        private void Initialize()
        {
        }

        /// <summary>
        /// Called when the component is deserialized.
        /// </summary>
        /// <param name="context">A StreamingContext that contains contextual information about the source or destination.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
