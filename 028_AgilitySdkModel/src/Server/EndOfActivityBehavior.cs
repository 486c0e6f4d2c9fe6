using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// End-of-task settings for document review, validation and verification: one behaviour option
    /// per activity, held as a short, and one flag per activity for showing its settings. No change
    /// notification is raised.
    /// </summary>
    [DataContract(
        Name = "EndOfActivityBehavior",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
        )]
    public class EndOfActivityBehavior : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.EndOfActivityBehavior>, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EndOfActivityBehavior"/> class.
        /// </summary>
        public EndOfActivityBehavior()
        {
            // These defaults apply only to objects built with new. Deserialization skips the
            // constructor, so a message missing a member leaves 0 or false, not these values.
            this.DocumentReviewActivityBehavior = 2;
            this.ValidationActivityBehavior = 2;
            this.VerificationActivityBehavior = 2;
            this.ShowDocumentReviewActivitySettings = true;
            this.ShowValidationActivitySettings = true;
            this.ShowVerificationActivitySettings = true;
        }

        /// <summary>
        /// Gets or sets the document review activity behavior.
        /// </summary>
        /// <value>
        /// The document review activity behavior.
        /// </value>
        [DataMember(Name = "DocumentReviewActivityBehavior", IsRequired = false, Order = 1)]
        public short DocumentReviewActivityBehavior
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [show document review activity settings].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show document review activity settings]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShowDocumentReviewActivitySettings", IsRequired = false, Order = 2)]
        public bool ShowDocumentReviewActivitySettings
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the validation activity behavior.
        /// </summary>
        /// <value>
        /// The validation activity behavior.
        /// </value>
        [DataMember(Name = "ValidationActivityBehavior", IsRequired = false, Order = 3)]
        public short ValidationActivityBehavior
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [show validation activity settings].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show validation activity settings]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShowValidationActivitySettings", IsRequired = false, Order = 4)]
        public bool ShowValidationActivitySettings
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the verification activity behavior.
        /// </summary>
        /// <value>
        /// The verification activity behavior.
        /// </value>
        [DataMember(Name = "VerificationActivityBehavior", IsRequired = false, Order = 5)]
        public short VerificationActivityBehavior
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show verification activity settings].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show verification activity settings]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "ShowVerificationActivitySettings", IsRequired = false, Order = 6)]
        public bool ShowVerificationActivitySettings
        {
            get;
            set;
        }
        /// <summary>
        /// <see cref="IExtensibleDataObject"/>
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        /// <summary>
        /// Converts to coremodel.
        /// </summary>
        /// <returns>
        /// Returns a converted core model.
        /// </returns>
        public DalsaTix.Core.Model.Server.EndOfActivityBehavior ConvertToCoreModel()
        {
            // Each short is cast to EndOfActivityBehaviourOption without a range check; a value
            // with no matching member is carried over unchanged.
            return new DalsaTix.Core.Model.Server.EndOfActivityBehavior 
            {
                DocumentReviewActivityBehavior = (EndOfActivityBehaviourOption)this.DocumentReviewActivityBehavior,
                ValidationActivityBehavior = (EndOfActivityBehaviourOption)this.ValidationActivityBehavior,
                VerificationActivityBehavior = (EndOfActivityBehaviourOption)this.VerificationActivityBehavior,
                ShowDocumentReviewActivitySettings = this.ShowDocumentReviewActivitySettings,
                ShowValidationActivitySettings = this.ShowValidationActivitySettings,
                ShowVerificationActivitySettings = this.ShowVerificationActivitySettings
            };
        }
        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.EndOfActivityBehavior coreModelObject)
        {
            // Validation comes before any assignment, so if it rejects the argument no property
            // has changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every value is overwritten, constructor defaults included; nothing from the previous
            // state is kept, unlike the nested-object converters in this namespace.
            this.ShowDocumentReviewActivitySettings = coreModelObject.ShowDocumentReviewActivitySettings;
            this.ShowValidationActivitySettings = coreModelObject.ShowValidationActivitySettings;
            this.ShowVerificationActivitySettings = coreModelObject.ShowVerificationActivitySettings;

            // Enum values are narrowed back to short, so a behaviour round-trips through
            // ConvertToCoreModel only if it fits a short.
            this.DocumentReviewActivityBehavior = (short)coreModelObject.DocumentReviewActivityBehavior;
            this.ValidationActivityBehavior = (short)coreModelObject.ValidationActivityBehavior;
            this.VerificationActivityBehavior = (short)coreModelObject.VerificationActivityBehavior;
        }
    }
}
