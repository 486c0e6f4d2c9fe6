using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// DocumentObject information
    /// </summary>
    [DataContract(
        Name = "DocumentSystemProperties",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSystemProperties : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentSystemProperties>
    {
        /// <summary>
        /// Every member uses Order = 1. DataContractSerializer orders members with equal Order by
        /// name, so renaming a member moves its element in the message.
        /// </summary>
        public DocumentSystemProperties()
        {
            // Name is not initialised and stays null. DataContractSerializer skips this
            // constructor, so any absent member gets its type default (false, 0 or null), not the
            // value set here.
            InstanceId = TypeId = ParentId = string.Empty;            
            // These four flags default to true for new objects only. A deserialized object missing
            // these elements gets false.
            Valid = Verified = ClassificationConfident = ReviewValid = true;            
            Rejected = IsReadOnly = ReviewForcedValid = false;
            // MimeType travels as a short and becomes the core MimeType enum in
            // ConvertToCoreModel. This is the default for new objects.
            MimeType = 16;
            ErrorDescription = RejectedReason = OnlineLearningComments = string.Empty;
        }

        /// <summary>
        /// Unique DocumentObject Id
        /// </summary>
        [DataMember(Name = "InstanceId", Order = 1, IsRequired = false)]
        public string InstanceId { get; set; }

        /// <summary>
        /// DocumentObject name
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// The unique id of the DocumentType the DocumentObject is from
        /// </summary>
        [DataMember(Name = "TypeId", Order = 1, IsRequired = false)]
        public string TypeId { get; set; }

        /// <summary>
        /// The unique id of the Parent DocumentFolder
        /// </summary>
        [DataMember(Name = "ParentId", Order = 1, IsRequired = false)]
        public string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfPages.
        /// </summary>
        [DataMember(Name = "NoOfPages", Order = 1, IsRequired = false)]
        public int NoOfPages { get; set; }

        /// <summary>
        /// The document validity.
        /// </summary>
        [DataMember(Name = "Valid", Order = 1, IsRequired = false)]
        public bool Valid { get; set; }

        /// <summary>
        /// Error description of the last execution attempt.
        /// </summary>
        [DataMember(Name = "ErrorDescription", Order = 1, IsRequired = false)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Validation result in HR
        /// </summary>
        [DataMember(Name = "ReviewValid", Order = 1, IsRequired = false)]
        public bool ReviewValid { get; set; }

        /// <summary>
        /// Forced document validation set in the validation screen.
        /// </summary>
        [DataMember(Name = "ReviewForcedValid", Order = 1, IsRequired = false)]
        public bool ReviewForcedValid { get; set; }

        /// <summary>
        /// The document has been previously verified.
        /// </summary>
        [DataMember(Name = "Verified", Order = 1, IsRequired = false)]
        public bool Verified { get; set; }

        /// <summary>
        /// The document has been rejected.
        /// </summary>
        [DataMember(Name = "Rejected", Order = 1, IsRequired = false)]
        public bool Rejected { get; set; }

        /// <summary>
        /// Reason given for rejecting/deleting the DocumentObject
        /// </summary>
        [DataMember(Name = "RejectedReason", Order = 1, IsRequired = false)]
        public string RejectedReason { get; set; }

        /// <summary>
        /// Whether the document is readonly or not.
        /// </summary>
        [DataMember(Name = "IsReadOnly", Order = 1, IsRequired = false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// On Line Learning options
        /// </summary>
        [DataMember(Name = "OnlineLearningOptions", Order = 1, IsRequired = false)]
        public short OnlineLearningOptions { get; set; }

        /// <summary>
        /// On Line Learning comments
        /// </summary>
        [DataMember(Name = "OnlineLearningComments", Order = 1, IsRequired = false)]
        public string OnlineLearningComments { get; set; }

        /// <summary>
        /// MimeType
        /// </summary>
        [DataMember(Name = "MimeType", Order=1, IsRequired = false)]
        public short MimeType { get; set; }

        /// <summary>
        /// Classification Confidence
        /// </summary>
        [DataMember(Name="ClassificationConfident", Order = 1, IsRequired = false)]
        public bool ClassificationConfident { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion       
        
        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentSystemProperties> Members

        /// <summary>
        /// Converts this model to its core object representation
        /// </summary>
        /// <returns>Core Agility DocumentSystemProperties object</returns>
        public DalsaTix.Core.Model.Capture.DocumentSystemProperties ConvertToCoreModel()
        {
            // OnlineLearningOptions and MimeType are cast from short to core enums without a range
            // check. A short that matches no enum member passes through as an undefined enum
            // value.
            return new DalsaTix.Core.Model.Capture.DocumentSystemProperties
              {                 
                  InstanceId = InstanceId,
                  Name = Name,
                  TypeId = TypeId,
                  ParentId = ParentId,
                  NoOfPages = NoOfPages,
                  Valid = Valid,
                  ErrorDescription = ErrorDescription,
                  ReviewValid = ReviewValid,
                  ReviewForcedValid = ReviewForcedValid,
                  Verified = Verified,
                  Rejected = Rejected,
                  RejectedReason = RejectedReason,
                  IsReadOnly = IsReadOnly,
                  OnlineLearningOptions = (DalsaTix.Core.Model.Enumerations.OnlineLearningOptions)OnlineLearningOptions,
                  OnlineLearningComments = OnlineLearningComments,
                  MimeType = (DalsaTix.Core.Model.Enumerations.MimeType)MimeType,
                  ClassificationConfident = ClassificationConfident
              };
        }

        /// <summary>
        /// Sets the properties of this class using information from the 
        /// corresponding core object 
        /// </summary>
        /// <param name="coreModelObject">Core Agility DocumentSystemProperties object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentSystemProperties coreModelObject)
        {
            // A null argument is rejected before any property is assigned, so a failed call leaves
            // this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            InstanceId = coreModelObject.InstanceId;
            Name = coreModelObject.Name;
            TypeId = coreModelObject.TypeId;
            ParentId = coreModelObject.ParentId;
            NoOfPages = coreModelObject.NoOfPages;
            Valid = coreModelObject.Valid;
            ErrorDescription = coreModelObject.ErrorDescription;
            ReviewValid = coreModelObject.ReviewValid;
            ReviewForcedValid = coreModelObject.ReviewForcedValid;
            Verified = coreModelObject.Verified;
            Rejected = coreModelObject.Rejected;
            RejectedReason = coreModelObject.RejectedReason;
            IsReadOnly = coreModelObject.IsReadOnly;
            // Both enums are cast back to short, so the SDK side keeps the numeric value rather
            // than the name.
            OnlineLearningOptions = (short)coreModelObject.OnlineLearningOptions;
            OnlineLearningComments = coreModelObject.OnlineLearningComments;
            MimeType = (short) coreModelObject.MimeType;
            ClassificationConfident = coreModelObject.ClassificationConfident;
        }
        #endregion
    }
}
