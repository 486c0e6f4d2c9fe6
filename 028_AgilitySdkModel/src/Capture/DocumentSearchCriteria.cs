namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the search criteria for a list of documents
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentSearchCriteria")]
    public class DocumentSearchCriteria : ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentSearchCriteria>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSearchCriteria"/> class.
        /// </summary>
        public DocumentSearchCriteria()
        {
        }

        /// <summary>
        /// Filter that includes documents created on or after datetime
        /// </summary>
        [DataMember(Name = "CreatedAtFrom", Order = 1, IsRequired = false)]
        public Nullable<DateTime> CreatedAtFrom
        {
            // This class does not implement IExtensibleDataObject, so unknown elements in an
            // incoming payload are dropped. Each From and To pair is documented as inclusive, and
            // nothing checks that From is not later than To.
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents created on or before datetime
        /// </summary>
        [DataMember(Name = "CreatedAtTo", Order = 2, IsRequired = false)]
        public Nullable<DateTime> CreatedAtTo
        {
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents last accessed on or after datetime
        /// </summary>
        [DataMember(Name = "LastAccessedAtFrom", Order = 3, IsRequired = false)]
        public Nullable<DateTime> LastAccessedAtFrom
        {
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents last accessed on or before datetime
        /// </summary>
        [DataMember(Name = "LastAccessedAtTo", Order = 4, IsRequired = false)]
        public Nullable<DateTime> LastAccessedAtTo
        {
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents completed on or after datetime
        /// </summary>
        [DataMember(Name = "FinishedAtFrom", Order = 5, IsRequired = false)]
        public Nullable<DateTime> FinishedAtFrom
        {
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents completed on or before given datetime
        /// </summary>
        [DataMember(Name = "FinishedAtTo", Order = 6, IsRequired = false)]
        public Nullable<DateTime> FinishedAtTo
        {
            get;
            set;
        }

        /// <summary>
        /// Document type
        /// </summary>
        [DataMember(Name = "DocumentType", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity DocumentType
        {
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents that have higher or equal number of pages than the value provided
        /// </summary>
        [DataMember(Name = "NumberOfPagesFrom", Order = 8, IsRequired = false)]
        public Nullable<int> NumberOfPagesFrom
        {
            get;
            set;
        }

        /// <summary>
        /// Filter that includes documents that have lower or equal number of pages than the value provided
        /// </summary>
        [DataMember(Name = "NumberOfPagesTo", Order = 9, IsRequired = false)]
        public Nullable<int> NumberOfPagesTo
        {
            get;
            set;
        }

        /// <summary>
        /// Maximum number of documents to retrieve
        /// </summary>
        [DataMember(Name = "MaxResults", Order = 10, IsRequired = false)]
        public Nullable<long> MaxResults
        {
            // Zero, negative or null values are passed through unchanged. Any limit is left to the
            // core model.
            get;
            set;
        }

        /// <summary>
        /// Convert from DocumentSearchCriteria to DalsaTix.Core.Model.Capture.DocumentSearchCriteria
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Capture.DocumentSearchCriteria</returns>
        public DalsaTix.Core.Model.Capture.DocumentSearchCriteria ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.DocumentSearchCriteria coreModelObject = new DalsaTix.Core.Model.Capture.DocumentSearchCriteria();
            // The nullable values are copied as they stand, so a null filter reaches the core
            // model as null.
            coreModelObject.CreatedAtFrom = this.CreatedAtFrom;
            coreModelObject.CreatedAtTo = this.CreatedAtTo;
            coreModelObject.LastAccessedAtFrom = this.LastAccessedAtFrom;
            coreModelObject.LastAccessedAtTo = this.LastAccessedAtTo;
            coreModelObject.FinishedAtFrom = this.FinishedAtFrom;
            coreModelObject.FinishedAtTo = this.FinishedAtTo;
            // A null DocumentType is simply not assigned, leaving the core object's own value for
            // it.
            if (this.DocumentType != null)
            {
                coreModelObject.DocumentType = this.DocumentType.ConvertToCoreModel();
            }

            coreModelObject.NumberOfPagesFrom = this.NumberOfPagesFrom;
            coreModelObject.NumberOfPagesTo = this.NumberOfPagesTo;
            coreModelObject.MaxResults = this.MaxResults;
            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Capture.DocumentSearchCriteria to DocumentSearchCriteria
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Capture.DocumentSearchCriteria</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentSearchCriteria coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Nullable values overwrite the current ones even when null. DocumentType below is the
            // one member left alone on null.
            this.CreatedAtFrom = coreModelObject.CreatedAtFrom;
            this.CreatedAtTo = coreModelObject.CreatedAtTo;
            this.LastAccessedAtFrom = coreModelObject.LastAccessedAtFrom;
            this.LastAccessedAtTo = coreModelObject.LastAccessedAtTo;
            this.FinishedAtFrom = coreModelObject.FinishedAtFrom;
            this.FinishedAtTo = coreModelObject.FinishedAtTo;
            if (coreModelObject.DocumentType != null)
            {
                // A new instance is created because DocumentType may be null here. A null core
                // DocumentType keeps the current one rather than clearing it.
                this.DocumentType = new Capture.DocumentTypeIdentity();
                this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            }

            this.NumberOfPagesFrom = coreModelObject.NumberOfPagesFrom;
            this.NumberOfPagesTo = coreModelObject.NumberOfPagesTo;
            this.MaxResults = coreModelObject.MaxResults;
        }
    }
}
