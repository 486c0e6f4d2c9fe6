using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents an FieldSystemProperties in the SDK model.
    /// </summary>
    [DataContract(Name = "FieldSystemProperties", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldSystemProperties : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldSystemProperties>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldSystemProperties class.
        /// </summary>
        public FieldSystemProperties()
        {
            // These defaults describe a field with no problems: valid, verified, confidently
            // extracted, full confidence and empty messages. They apply only to objects built
            // here. DataContractSerializer skips constructors, so a received object without Valid
            // reads false and without Confidence reads 0.
            ExtractionConfident = Valid = Verified = true;
            ReviewForcedValid = false;
            // Confidence is a percentage, so 100 is full confidence. For example, 87.5 means 87.5
            // percent, not 0.875.
            Confidence = 100d;
            // This is a chained assignment, so both descriptions become empty. Position, size and
            // PageIndex stay 0.
            ReviewForcedValidDescription = ErrorDescription = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the field (or collection of child fields if a table) is valid.
        /// </summary>
        [DataMember(Name = "Valid", Order = 10, IsRequired = false)]
        public bool Valid { get; set; }

        /// <summary>
        /// Gets the reason why the field was considered invalid.
        /// </summary>
        [DataMember(Name = "ErrorDescription", Order = 2, IsRequired = false)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets a value indicating whether the field was forced valid during a review task.
        /// </summary>
        [DataMember(Name = "ReviewForcedValid", Order = 7, IsRequired = false)]
        public bool ReviewForcedValid { get; set; }

        /// <summary>
        /// Gets a value indicating whether the field has been verified.
        /// </summary>
        [DataMember(Name = "Verified", Order = 11, IsRequired = false)]
        public bool Verified { get; set; }

        /// <summary>
        /// Gets the field's confidence of extraction. This is in a percentage format to 2 decimal places.
        /// </summary>
        [DataMember(Name = "Confidence", Order = 1, IsRequired = false)]
        public double Confidence { get; set; }

        /// <summary>
        /// Gets the reason why a field was forced valid during a review task.
        /// </summary>
        [DataMember(Name = "ReviewForcedValidDescription", Order = 8, IsRequired = false)]
        public string ReviewForcedValidDescription { get; set; }

        /// <summary>
        /// Gets a value indicating whether the field was extracted with confidence.
        /// </summary>
        [DataMember(Name = "ExtractionConfident", Order = 3, IsRequired = false)]
        public bool ExtractionConfident { get; set; }

        /// <summary>
        /// Gets the left position of the field on the page.
        /// </summary>
        [DataMember(Name = "Left", Order = 5, IsRequired = false)]
        public int Left { get; set; }

        /// <summary>
        /// Gets the top position of the field on the page.
        /// </summary>
        [DataMember(Name = "Top", Order = 9, IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets the width of the field on the page.
        /// </summary>
        [DataMember(Name = "Width", Order = 12, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets the height of the field on the page.
        /// </summary>
        [DataMember(Name = "Height", Order = 4, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets the 0-based index of the page where the field is located. This is a best 
        /// effort field and may not always appear. This field is only available if 
        /// importing document data or transferring between batches.
        /// </summary>        
        [DataMember(Name = "PageIndex", Order = 6, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets the alternates for the field.
        /// </summary>
        [DataMember(Name = "DocumentFieldAlternatives", Order = 13, IsRequired = false)]
        public FieldAlternative2Collection DocumentFieldAlternatives { get; set; }

        /// <summary>
        /// Get or set the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Converts the carrier to a core model.
        /// </summary>
        /// <returns>Returns a core model.</returns>
        public DalsaTix.Core.Model.Capture.FieldSystemProperties ConvertToCoreModel()
        {
            // The Order values put the wire elements in alphabetical order by name: Confidence is
            // 1, ErrorDescription 2, and so on up to Width at 12, with DocumentFieldAlternatives
            // added at 13. Changing an Order changes the element sequence that other clients read.
            DalsaTix.Core.Model.Capture.FieldSystemProperties fieldSystemProperties = new DalsaTix.Core.Model.Capture.FieldSystemProperties()
            {
                Valid = this.Valid,
                ErrorDescription = this.ErrorDescription,
                ReviewForcedValid = this.ReviewForcedValid,
                Verified = this.Verified,
                Confidence = this.Confidence,
                ReviewForcedValidDescription = this.ReviewForcedValidDescription,
                ExtractionConfident = this.ExtractionConfident,
                Left = this.Left,
                Top = this.Top,
                Height = this.Height,
                Width = this.Width,
                PageIndex = this.PageIndex,
            };
            // Alternatives are copied only when present. When they are null, the core model's
            // alternatives are not touched; otherwise its collection is created first when not set.
            if (DocumentFieldAlternatives != null)
            {
                if (fieldSystemProperties.DocumentFieldAlternatives == null)
                {
                    fieldSystemProperties.DocumentFieldAlternatives = new DalsaTix.Core.Model.Capture.FieldAlternativeCollection();
                }

                foreach (DalsaTix.Core.Model.Capture.FieldAlternative fieldAlternative in this.DocumentFieldAlternatives.ConvertToCoreModel())
                {
                    fieldSystemProperties.DocumentFieldAlternatives.Add(fieldAlternative);
                }
            }

            return fieldSystemProperties;
        }

        /// <summary>
        /// Converts core model to carrier.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldSystemProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every scalar member is overwritten, including the defaults set by the constructor.
            this.Valid = coreModelObject.Valid;
            this.ErrorDescription = coreModelObject.ErrorDescription;
            this.ReviewForcedValid = coreModelObject.ReviewForcedValid;
            this.Verified = coreModelObject.Verified;
            this.Confidence = coreModelObject.Confidence;
            this.ReviewForcedValidDescription = coreModelObject.ReviewForcedValidDescription;
            this.ExtractionConfident = coreModelObject.ExtractionConfident;
            this.Left = coreModelObject.Left;
            this.Top = coreModelObject.Top;
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            this.PageIndex = coreModelObject.PageIndex;
            // A null core alternatives collection leaves the carrier's alternatives as they were.
            if (coreModelObject.DocumentFieldAlternatives != null)
            {
                // This converts into the carrier's collection, which is created first when it is
                // not set.
                if (this.DocumentFieldAlternatives == null)
                {
                    this.DocumentFieldAlternatives = new FieldAlternative2Collection();
                }

                this.DocumentFieldAlternatives.ConvertFromCoreModel(coreModelObject.DocumentFieldAlternatives);
            }
        }

        #endregion
    }
}
