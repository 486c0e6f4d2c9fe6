/*
 * Records, for one package and deployment server, which assets a package update added new, sorted
 * by asset type, alongside a holder for modified items. The constructor fills only the package
 * identity, while NewItems and ModifiedItems stay null until their Initialize methods create them.
 * AddOnlyNewlyAddedAssetToNewItems compares incoming assets against existing duplicates and passes
 * each unmatched identity to the NewItems list for its type.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.Package
{
    /// <summary>
    /// Used to store the backup asset before update.
    /// </summary>
    [DataContract]
    public class RollbackLog
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public RollbackLog()
        {
            // Only PackageIdentity is created here, so callers reading NewItems or ModifiedItems
            // must null-check them or call the matching Initialize method first.
            Initialize();
        }

		#endregion

		#region Properties

		[DataMember]
        public SpaPackageIdentity PackageIdentity { get; set; }

        [DataMember]
        public DeploymentServerIdentity DeploymentServerIdentity { get; set; }

        [DataMember]
        public RollbackNewData NewItems { get; set; }

        [DataMember]
        public RollbackModifiedData ModifiedItems { get; set; }

        #endregion

        #region Initialize Methods

        /// <summary>
        /// Initialize Modified Items
        /// </summary>
        public void InitializeModifiedItems()
        {
            // The null check makes repeated calls harmless and keeps any modified items already
            // collected.
            if (ModifiedItems == null)
            {
                ModifiedItems = new RollbackModifiedData();
            }
        }

        /// <summary>
        /// Initialize New Items
        /// </summary>
        public void InitializeNewItems()
        {
            if (NewItems == null)
            {
                NewItems = new RollbackNewData();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add only newly added asset to RollbackNewDataIndentities
        /// </summary>
        public void AddOnlyNewlyAddedAssetToNewItems(AssetCollection assets, AssetCollection duplicateAssets)
        {
            // Both collections must be non-null, though either may be empty; an empty assets
            // collection records nothing.
            ArgumentValidator.ValidateForNotNull("assets", assets);
            ArgumentValidator.ValidateForNotNull("duplicateAssets", duplicateAssets);

            foreach (Asset asset in assets)
            {
                // Assets are matched by Identity.Id only. For example, with asset Ids {1, 2} and
                // duplicate Ids {2}, only asset 1 is recorded as new. Each asset triggers a linear
                // search of duplicateAssets.
                var result = duplicateAssets.Find(x => x.Identity.Id == asset.Identity.Id);
                if (result == null)
                {
                    switch (asset.Identity.AssetType)
                    {
                        case AssetType.Template:
                            // NewItems is created inside each recognised case, so it stays null
                            // when no asset is new or every new asset has an unlisted type.
                            InitializeNewItems();
                            NewItems.AddUniqueDocumentTemplates(asset.Identity);
                            break;
                        case AssetType.MiscellaneousFile:
                            InitializeNewItems();
                            NewItems.AddUniqueMiscellaneousFile(asset.Identity);
                            break;
                        case AssetType.DotNetAssembly:
                            InitializeNewItems();
                            NewItems.AddUniqueDotNetAssembly(asset.Identity);
                            break;
                        case AssetType.Image:
                            InitializeNewItems();
                            NewItems.AddUniqueImage(asset.Identity);
                            break;
                        case AssetType.StyleSheet:
                            InitializeNewItems();
                            NewItems.AddUniqueStyleSheet(asset.Identity);
                            break;
                        case AssetType.CustomPage:
                            InitializeNewItems();
                            NewItems.AddUniqueCustomPage(asset.Identity);
                            break;
                        // Asset types not listed above are not recorded as new items.
                        default:
                            break;
                    }
                }
            }
        }

		#endregion

		#region Initialize Private Methods

		/// <summary>
		/// DataContractSerializer does not run constructors, so a deserialized log gets
		/// PackageIdentity only from the serialized data.
		/// </summary>
		private void Initialize()
        {
            PackageIdentity = new SpaPackageIdentity();
        }

        #endregion
    }
}
