using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.SpaPackages
{    
    /// <summary>
    /// This class is used to store the details of the SPA package being imported.
    /// </summary>
    [DataContract]
    public class PackageImportResult
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public PackageImportResult()
        {
            // A new result reports failure with an empty message until the import sets them;
            // RollbackLog stays null.
            ImportSucceeded = false;
            ErrorInfo = String.Empty;
        }

        /// <summary>
        /// This signifies if the package is imported successfully after the importing has been complete.
        /// </summary>
        [DataMember]
        public bool ImportSucceeded { get; set; }

        /// <summary>
        /// This holds the information about the rollback/failure of the package, if the import fails for the SPA package.
        /// </summary>
        [DataMember]
        public string ErrorInfo { get; set; }

        /// <summary>
        /// This explains the success and failure message for the import, that will be presented as the logs on the UI.
        /// </summary>
        [DataMember]
        public Package.RollbackLog RollbackLog { get; set; }
    }

    /// <summary>
    ///  This collection of the SPA package errors.
    /// </summary>
    [CollectionDataContract]
    public class SpaPackageItemErrorCollection : BaseCollection<SpaPackageItemError>
    {
        /// <summary>
        /// This checks if the error, exits in the SPA package errors collection, if not adds it to the collection.
        /// </summary>
        /// <param name="packageItemError"></param>
        public void AddUnique(SpaPackageItemError packageItemError)
        {
            if (packageItemError != null)
            {
                // Duplicates are judged by Id alone, so a later error that shares an Id with an
                // earlier one is dropped even if its other details differ. Null errors are
                // ignored.
                if (this.Find(x => x.Id == packageItemError.Id) == null)
                {
                    this.Add(packageItemError);
                }
            }
        }

        /// <summary>
        /// This checks for the unique SPA package errors within the export packages errors and adds it to the SPA package level errors collection.
        /// </summary>
        /// <param name="packageItemErrors">Collection of SPA Package errors.</param>
        public void AddUniqueRange(SpaPackageItemErrorCollection packageItemErrors)
        {
            // A null or empty source adds nothing. Items are added in order, so the first error
            // seen for each Id is the one kept.
            if (packageItemErrors != null && packageItemErrors.Count > 0)
            {
                foreach (var error in packageItemErrors)
                {
                    this.AddUnique(error);
                }
            }
        }
    }

    /// <summary>
    /// This class stores the details about the Spa Package Import Options, that can be made use of for importing the spa packages from the UI.
    /// </summary>
    [DataContract]
    public class SpaPackageImportOptions3
    {
        /// <summary>
        /// This will help us in identifying the import options that need to be utilized for importing the spa package.
        /// </summary>
        public SpaPackageImportOptions3()
        {
            // All import and overwrite flags start off, so each overwrite must be chosen
            // explicitly; SpaPackageImportType keeps its enum default.
            ImportFormRoleMembers = false;
            ImportFormSecurityTokens = false;
            ImportFormSecurityRoles = false;
            ImportFormWebServices = false;
            OverwriteFormGlobalVariables = false;
            OverwriteNonVersionedItems = false;
            OverwriteServerVariables = false;
            OverwriteExistingDevices = false;
            OverwriteExistingDevicesProfiles = false;
            OverwriteExistingDeviceSettings = false;
        }

        /// <summary>
        /// This property explains if the role members/group members needs to be overwritten on an exsiting form during the spa package import.
        /// </summary>
        [DataMember]
        public bool ImportFormRoleMembers { get; set; }

        /// <summary>
        /// This property explains if the management level security needs to be overwritten on an exsiting form during the spa package import.
        /// </summary>
        [DataMember]
        public bool ImportFormSecurityTokens { get; set; }

        /// <summary>
        /// This property explains if the Security Roles needs to be overwritten on an exsiting form during the spa package import.
        /// </summary>
        [DataMember]
        public bool ImportFormSecurityRoles { get; set; }

        /// <summary>
        /// This property explains if the Web Services needs to be overwritten on an exsiting form during the spa package import.
        /// </summary>
        [DataMember]
        public bool ImportFormWebServices { get; set; }

        /// <summary>
        /// This property explains if the FormGlobal Variables needs to be overwritten on an exsiting form during the spa package import.
        /// </summary>
        [DataMember]
        public bool OverwriteFormGlobalVariables { get; set; }

        /// <summary>
        /// This property explains if the NonVersioned Items needs to be overwritten during the spa package import.
        /// </summary>
        [DataMember]
        public bool OverwriteNonVersionedItems { get; set; }

        /// <summary>
        /// This property is set to true, if the Server Variables on the server (target machine) need to be overwritten.
        /// </summary>
        [DataMember]
        public bool OverwriteServerVariables { get; set; }

        /// <summary>
        /// The type of import.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SpaPackageImportType SpaPackageImportType { get; set; }

        /// <summary>
        /// This property is set to true, if the there is an intent to overwrite existing devices during Package Deployment Import.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingDevices { get; set; }

        /// <summary>
        /// This property is set to true, if the there is an intent to overwrite existing devices-profiles during Package Deployment Import.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingDevicesProfiles { get; set; }

        /// <summary>
        /// This property is set to true, if the there is an intent to overwrite existing devices-setting during Package Deployment Import.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingDeviceSettings { get; set; }

        /// <summary>
        /// Populate the SpaPackageImportOptions import properties correctly. 
        /// Note: This methods returns a correctly set importOptions parameter. However, it is advised to use the returning SpaPackageImportOptions object to reassign whereever it is used. This cannot be marked as private
        /// as the Deployment Import sets the Deployment data, post which import happens
        /// </summary>
        /// <param name="importOptions3"></param>
        /// <param name="importOptions"></param>
        /// <param name="exportedDeployment"></param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ok")]
        public void PopulateSpaPackageImportOptions(SpaPackageImportOptions3 importOptions3, ref SpaPackageImportOptions importOptions, PackageDeployment exportedDeployment)
        {
            // Only importOptions3 is required; a null importOptions is replaced, and a null
            // exportedDeployment is stored as it is.
            ArgumentValidator.ValidateForNotNull("importOptions3", importOptions3);

            // Model stays to help in assigning the values as required at the place where the method gets utilised.
            importOptions = importOptions ?? new SpaPackageImportOptions();

            // Assign Form Import Options
            importOptions.FormImportOptions = new FormImportOptions();
            importOptions.FormImportOptions.ImportRoleMembers = importOptions3.ImportFormRoleMembers;
            importOptions.FormImportOptions.ImportSecurityRoles = importOptions3.ImportFormSecurityRoles;
            importOptions.FormImportOptions.ImportSecurityTokens = importOptions3.ImportFormSecurityTokens;
            importOptions.FormImportOptions.ImportWebServices = importOptions3.ImportFormWebServices;
            importOptions.FormImportOptions.OverwriteExistingGlobalVariables = importOptions3.OverwriteFormGlobalVariables;

            // Assign Process Import Options (Default values are assigned).
            // NOTE : DO NOT PASS NULL deliberately
            importOptions.ProcessImportOptions = new Processes.ProcessImportOptions();

            // Set OverwriteExistingServerVariables flag.
            importOptions.OverwriteExistingServerVariables = importOptions3.OverwriteServerVariables;

            // Set OverwriteNonVersionedItems flag.
            importOptions.OverwriteNonVersionedItems = importOptions3.OverwriteNonVersionedItems;

            // Set SpaPackageImportType
            importOptions.SpaPackageImportType = importOptions3.SpaPackageImportType;

            // Used for OverwriteExistingPackageDeployments within Deployment Import process.
            importOptions.SelectedDeployment = exportedDeployment;

            // Default the deployment overwrite flags to whatever is in the importOptions3.
            importOptions.OverwriteExistingDeviceProfiles = importOptions3.OverwriteExistingDevicesProfiles;
            importOptions.OverwriteExistingDevices = importOptions3.OverwriteExistingDevices;
            importOptions.OverwriteExistingDeviceSettings = importOptions3.OverwriteExistingDeviceSettings;
        }
    }

    /// <summary>
    /// This class stores the details about the Spa Package Import Options that can be made use of for importing the spa packages from the UI.
    /// </summary>
    [DataContract]
    public class SpaPackageImportOptions2
    {
        /// <summary>
        /// This will help us in identifying the import options that need to be utilized for importing the spa package.
        /// </summary>
        public SpaPackageImportOptions2()
        {
            // The nested option objects are created up front so callers can set their fields
            // without null checks; deserialization skips this constructor, however.
            ProcessImportOptions = new Processes.ProcessImportOptions();
            FormImportOptions = new FormImportOptions();
            SystemExportOptions = new Server.SystemExportOptions();
            OverwriteExistingServerVariables = false;
            OverwriteNonVersionedItems = false;
        }

        /// <summary>
        /// This will initialize the instance of a process import options to be utilized.
        /// </summary>
        [DataMember]
        public Processes.ProcessImportOptions ProcessImportOptions { get; set; }

        /// <summary>
        /// This will initialize the instance of a form import options to be utilized.
        /// </summary>
        [DataMember]
        public FormImportOptions FormImportOptions { get; set; }

       /// <summary>
        /// Intent to overwrite NonVersioned Items.
        /// </summary>
        [DataMember]
        public bool OverwriteNonVersionedItems { get; set; }

        /// <summary>
        /// Intent to overwrite Server Variables.
        /// </summary>
        [DataMember]
        public bool OverwriteExistingServerVariables { get; set; }

        /// <summary>
        /// This will initialize the instance of a systemexport options to be utilized.
        /// </summary>
        [DataMember]
        public Server.SystemExportOptions SystemExportOptions { get; set; }

        /// <summary>
        /// The type of import.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SpaPackageImportType SpaPackageImportType { get; set; }
    }

    /// <summary>
    ///  This collection of the SPA package items.
    /// </summary>
    [CollectionDataContract]
    public class SpaPackageItemCollection : BaseCollection<SpaPackageItem>
    {
        /// <summary>
        /// This will help in checking and unique adding a SPA package item to the Spa package items collection.
        /// </summary>
        /// <param name="spaPackageItem">The model that needs to be uniquely added.</param>
        public void AddUniqueSpaPackageItemId(SpaPackageItem spaPackageItem)
        {
            if (spaPackageItem != null)
            {
                // Unique Items are identified based upon the ID.
                if (this.Find(x => x.ItemIds[0] == spaPackageItem.ItemIds[0]) == null)
                {
                    this.Add(spaPackageItem);
                }
            }
        }
    }

    /// <summary>
    /// PackageComparisonSummary class contains two ImportExportPackageSummary classes as well as the overall status of comparision.
    /// </summary>
    public class PackageComparisonSummary<TIdentityClass>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public PackageComparisonSummary()
        {
            // Only the parameterless constructor and deserialization create empty ResourceIdentity
            // values; the other constructors copy LastModifiedBy as it is, which may be null.
            this.Initialize();
        }

        /// <summary>
        /// Constructor with import export
        /// </summary>
        /// <param name="currentItem"></param>
        /// <param name="packageSummaryCollection"></param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Ok")]
        public PackageComparisonSummary(ImportExportPackageSummary<TIdentityClass> currentItem, ImportExportPackageSummaryCollection<TIdentityClass> packageSummaryCollection)
        {
            this.LeftItem = currentItem.Identity;
            // DateTime.MinValue means no date was recorded; the nullable date is then left null
            // rather than showing year 1.
            if (currentItem.LastModified != DateTime.MinValue)
            {
                this.LeftItemLastModifiedDate = currentItem.LastModified;
            }

            this.LeftItemLastModifiedResource = currentItem.LastModifiedBy;
            // The item starts as New and stays New unless a match is found on the other side.
            this.ItemState = PackageItemState.New;

            if (packageSummaryCollection != null && packageSummaryCollection.Count > 0)
            {
                ImportExportPackageSummary<TIdentityClass> matchingItem = null;
                // The type test uses the runtime type of the summary, so only summaries built over
                // JobScheduleIdentity take the name-matching path.
                if (currentItem is ImportExportPackageSummary<JobScheduleIdentity>)
                {
                    // Job schedules are matched by name rather than by id; the property is looked
                    // up as "Name" or "NAME" by reflection, and the first item in the collection
                    // that matches wins.
                    matchingItem = packageSummaryCollection.FirstOrDefault(a => (a.Identity.GetType().GetProperty("Name") != null && (Convert.ToString(a.Identity.GetType().GetProperty("Name").GetValue(a.Identity), System.Globalization.CultureInfo.InvariantCulture) ==
                                  Convert.ToString(currentItem.Identity.GetType().GetProperty("Name").GetValue(currentItem.Identity), System.Globalization.CultureInfo.InvariantCulture)))
                                 || (a.Identity.GetType().GetProperty("NAME") != null && (Convert.ToString(a.Identity.GetType().GetProperty("NAME").GetValue(a.Identity), System.Globalization.CultureInfo.InvariantCulture) ==
                                 Convert.ToString(currentItem.Identity.GetType().GetProperty("NAME").GetValue(currentItem.Identity), System.Globalization.CultureInfo.InvariantCulture))));
                }
                else
                {
                    // Every other identity type is matched by its "Id" or "ID" property, compared
                    // as an invariant-culture string, so the two sides need not share a numeric or
                    // Guid type for a match.
                    matchingItem = packageSummaryCollection.FirstOrDefault(a => (a.Identity.GetType().GetProperty("Id") != null && (Convert.ToString(a.Identity.GetType().GetProperty("Id").GetValue(a.Identity), System.Globalization.CultureInfo.InvariantCulture) ==
                                  Convert.ToString(currentItem.Identity.GetType().GetProperty("Id").GetValue(currentItem.Identity), System.Globalization.CultureInfo.InvariantCulture)))
                                  || (a.Identity.GetType().GetProperty("ID") != null && (Convert.ToString(a.Identity.GetType().GetProperty("ID").GetValue(a.Identity), System.Globalization.CultureInfo.InvariantCulture) ==
                                 Convert.ToString(currentItem.Identity.GetType().GetProperty("ID").GetValue(currentItem.Identity), System.Globalization.CultureInfo.InvariantCulture))));
                }

                if (matchingItem != null)
                {
                    this.RightItem = matchingItem.Identity;
                    if (matchingItem.LastModified != DateTime.MinValue)
                    {
                        this.RightItemLastModifiedDate = matchingItem.LastModified;
                    }

                    this.RightItemLastModifiedResource = matchingItem.LastModifiedBy;
                    // Dates are compared only to the second, so 10:15:30.250 against 10:15:30.900
                    // counts as Same, while 10:15:30 against 10:15:31 counts as Old.
                    if (this.CheckWhetherDatesAreNotEqual(matchingItem.LastModified, currentItem.LastModified))
                    {
                        this.ItemState = PackageItemState.Old;
                    }
                    else
                    {
                        this.ItemState = PackageItemState.Same;
                    }
                }
            }
        }

        /// <summary>
        /// Constructor with export only
        /// </summary>
        /// <param name="currentItem"></param>
        public PackageComparisonSummary(ImportExportPackageSummary<TIdentityClass> currentItem)
        {
            // A null item leaves every property at its default, with ItemState at the enum's zero
            // value and both modifier resources null.
            if (currentItem != null)
            {
                this.ItemState = PackageItemState.New;
                // With no match on the other side, the only item is placed on the right, so
                // LeftItem and its date stay unset.
                this.RightItem = currentItem.Identity;
                if (DateTime.MinValue != currentItem.LastModified)
                {
                    this.RightItemLastModifiedDate = currentItem.LastModified;
                }

                this.RightItemLastModifiedResource = currentItem.LastModifiedBy;
            }
        }

        /// <summary>
        /// Constructor with import/export
        /// </summary>
        /// <param name="currentItem"></param>
        /// <param name="matchingItem"></param>
        public PackageComparisonSummary(ImportExportPackageSummary<TIdentityClass> currentItem, ImportExportPackageSummary<TIdentityClass> matchingItem)
        {
            if (currentItem != null)
            {
                this.LeftItem = currentItem.Identity;
                if (currentItem.LastModified != DateTime.MinValue)
                {
                    this.LeftItemLastModifiedDate = currentItem.LastModified;
                }

                this.LeftItemLastModifiedResource = currentItem.LastModifiedBy;
                this.ItemState = PackageItemState.New;
                if (matchingItem != null)
                {
                    this.RightItem = matchingItem.Identity;
                    if (matchingItem.LastModified != DateTime.MinValue)
                    {
                        this.RightItemLastModifiedDate = matchingItem.LastModified;
                    }

                    this.RightItemLastModifiedResource = matchingItem.LastModifiedBy;
                    // Unlike the collection constructor, this overload compares the full DateTime,
                    // so a difference in milliseconds alone already makes the item Old.
                    if (matchingItem.LastModified != currentItem.LastModified)
                    {
                        this.ItemState = PackageItemState.Old;
                    }
                    else
                    {
                        this.ItemState = PackageItemState.Same;
                    }
                }
            }
        }

        /// <summary>
        /// Left item (namely main server).
        /// </summary>
        [DataMember]
        public TIdentityClass LeftItem { get; set; }

        /// <summary>
        /// Right item (namely non-main server).
        /// </summary>
        [DataMember]
        public TIdentityClass RightItem { get; set; }

        /// <summary>
        /// State of item -- New, Exists, Same or Old.
        /// </summary>
        [DataMember]
        public PackageItemState ItemState { get; set; }

        /// <summary>
        /// LeftItem last modified date
        /// </summary>
        [DataMember]
        public DateTime? LeftItemLastModifiedDate { get; set; }

        /// <summary>
        /// LeftItem last modified by
        /// </summary>
        [DataMember]
        public ResourceIdentity LeftItemLastModifiedResource { get; set; }

        /// <summary>
        /// RightItem last modified date
        /// </summary>
        [DataMember]
        public DateTime? RightItemLastModifiedDate { get; set; }

        /// <summary>
        /// RightItem last modified by
        /// </summary>
        [DataMember]
        public ResourceIdentity RightItemLastModifiedResource { get; set; }

        /// <summary>
        /// Checks whether the two dates differ, ignoring milliseconds.
        /// </summary>
        /// <param name="leftDateTime"></param>
        /// <param name="rightDateTime"></param>
        /// <returns></returns>
        public bool CheckWhetherDatesAreNotEqual(DateTime leftDateTime, DateTime rightDateTime)
        {
            // Both values are passed by value into this method, so trimming them here never
            // changes the caller's dates.
            this.RemoveMilliseconds(ref leftDateTime);
            this.RemoveMilliseconds(ref rightDateTime);
            if (leftDateTime != rightDateTime)
            {
                return true;
            }

            return false;
        }

        private void RemoveMilliseconds(ref DateTime currentDateTime)
        {
            // A value already on a whole second is left as it is, so any Kind it carries is kept.
            if (currentDateTime.Ticks % TimeSpan.TicksPerSecond != 0)
            {
                // Rebuilding from the date and time parts keeps only whole seconds and drops the
                // Kind, which becomes Unspecified. DateTime equality compares ticks only, so the
                // lost Kind has no effect on the comparison.
                currentDateTime = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, currentDateTime.Hour, currentDateTime.Minute, currentDateTime.Second);
            }
        }

        private void Initialize()
        {
            this.LeftItemLastModifiedResource = new ResourceIdentity();
            this.RightItemLastModifiedResource = new ResourceIdentity();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook restores the same
        /// defaults before the stored members are applied; members present in the payload then
        /// replace them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }

    /// <summary>
    /// PackageComparisonSummaryCollection is a collection of PackageComparisonSummary.
    /// This is just a geneic implementation of list, similar to BaseCollection.
    /// </summary>
    /// <typeparam name="TClass"></typeparam>
    [CollectionDataContract]
    public class PackageComparisonSummaryCollection<TClass> : List<PackageComparisonSummary<TClass>>        
    {
    }
}
