#define CODE_ANALYSIS
using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// This class is used to represent search criteria for restricting a search of
    /// the available document instances within a folder.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Name = "FolderSearchCriteria", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderSearchCriteria : ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderSearchCriteria>
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FolderSearchCriteria()
        {
        }
        #endregion
        #region Data Contract Serializable Properties
        /// <summary>
        /// The instance's creation date/time starting value.  Instance's creation date/time must be greater than or equal to this value.
        /// </summary>
        [DataMember(Name = "CreatedAtFrom",
                    Order = 1,
                    IsRequired = false)]
        public DateTime? CreatedAtFrom { get; set; }
        
        /// <summary>
        /// The instance's creation date/time ending value.  Instance's creation date/time must be less than or equal to this value.
        /// </summary>
        [DataMember(Name = "CreatedAtTo",
                    Order = 2,
                    IsRequired = false)]
        public DateTime? CreatedAtTo { get; set; }
        
        /// <summary>
        /// The instance's last accessed date/time starting value.  Instances last accessed date/time must be greater than or equal to this value.
        /// </summary>
        [DataMember(Name = "LastAccessedAtFrom",
                    Order = 3,
                    IsRequired = false)]
        public DateTime? LastAccessedAtFrom { get; set; }

        /// <summary>
        /// The instance's last accessed date/time ending value.  Instance's last accessed date/time must be less than or equal to this value.
        /// </summary>
        [DataMember(Name = "LastAccessedAtTo",
                    Order = 4,
                    IsRequired = false)]
        public DateTime? LastAccessedAtTo { get; set; }

        /// <summary>
        /// Filter by the instance's folder type.
        /// </summary>
        [DataMember(Name = "FolderType",
                    Order = 5,
                    IsRequired = false)]
        public FolderTypeIdentity FolderType { get; set; }

        /// <summary>
        /// Designates whether only root level folders should be returned.  If omitted or included with a value of null, defaults to false.
        /// </summary>
        [DataMember(Name = "SearchInRootFoldersOnly",
                    Order = 6,
                    IsRequired = false)]
        public bool? SearchInRootFoldersOnly { get; set; }

        /// <summary>
        /// Designates the maximum number of document instance results to be returned.
        /// </summary>
        [DataMember(Name = "MaxResults",
                    Order = 7,
                    IsRequired = false)]
        public long? MaxResults { get; set; }
		#endregion

        #region Public Methods
        /// <summary>
        /// Converts the SDK object to a core model object that can be used by the
        /// capture engine.
        /// </summary>
        /// <returns>a core capture engine folder search criteria object</returns>
		public DalsaTix.Core.Model.Capture.FolderSearchCriteria ConvertToCoreModel()
		{
            // Every filter is optional. A null on this side reaches the engine as null, so an
            // unset bound is passed on rather than replaced with a default.
            DalsaTix.Core.Model.Capture.FolderSearchCriteria coreResult = new DalsaTix.Core.Model.Capture.FolderSearchCriteria();

            // The four date bounds are copied as they stand. Nothing here checks that a "From"
            // value is not later than its matching "To" value, and nothing here changes a time
            // zone or DateTime kind.
            coreResult.CreatedAtFrom = this.CreatedAtFrom;
            coreResult.CreatedAtTo = this.CreatedAtTo;
            coreResult.LastAccessedAtFrom = this.LastAccessedAtFrom;
            coreResult.LastAccessedAtTo = this.LastAccessedAtTo;

            // A null folder type leaves the core property at whatever the core constructor set.
            // Calling ConvertToCoreModel on null would throw.
            if (this.FolderType != null)
            {
                coreResult.FolderType = this.FolderType.ConvertToCoreModel();
            }

            // A null SearchInRootFoldersOnly is passed on as null, not turned into false. Any
            // default of false must come from whatever reads the core object.
            coreResult.SearchInRootFoldersOnly = this.SearchInRootFoldersOnly;
            // MaxResults is not range checked here, so zero or a negative value reaches the engine
            // unchanged.
            coreResult.MaxResults = this.MaxResults;

            return coreResult;
		}

        /// <summary>
        /// Loads the SDK object from a core model object.
        /// </summary>
        /// <param name="coreModelObject">a capture core engine folder search criteria object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderSearchCriteria coreModelObject)
        {
            // A null argument is rejected before any property is written, so a failed call leaves
            // this object unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.CreatedAtFrom = coreModelObject.CreatedAtFrom;
            this.CreatedAtTo = coreModelObject.CreatedAtTo;
            this.LastAccessedAtFrom = coreModelObject.LastAccessedAtFrom;
            this.LastAccessedAtTo = coreModelObject.LastAccessedAtTo;

            // When the core folder type is null, this.FolderType keeps its earlier value and is
            // not cleared. Loading into a reused instance can therefore keep a stale folder type.
            if (coreModelObject.FolderType != null)
            {
                // A new identity is created on every load rather than reusing the existing one, so
                // earlier state on it cannot leak in.
                this.FolderType = new FolderTypeIdentity();
                this.FolderType.ConvertFromCoreModel(coreModelObject.FolderType);
            }

            this.SearchInRootFoldersOnly = coreModelObject.SearchInRootFoldersOnly;
            this.MaxResults = coreModelObject.MaxResults;
        }
        #endregion
    }
}
