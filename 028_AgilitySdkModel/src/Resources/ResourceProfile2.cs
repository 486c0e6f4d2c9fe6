/*
 * Holds the user-editable part of a resource's profile as a WCF data contract and maps it to and
 * from the core model ResourceProfile2. DisplayName, ProfilePictureName and UseRecentList raise
 * PropertyChanged through OnPropertyChanged, and only when their value really changes. Identity,
 * WorkingCategory and DefaultDesigner are plain properties. The constructor creates both nested
 * identities, so ConvertFromCoreModel can fill them in place. ConvertToCoreModel builds a new core
 * object and uses default identities for any that are null. ExtensionData carries members the
 * contract does not declare through a serialize and deserialize round trip.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// This class contains properties for a user's resource profile that are configurable by the user.
    /// </summary>
    [DataContract(Name = "ResourceProfile2", Namespace = "http://services.example/agility/services/sdk")]
    public class ResourceProfile2 : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceProfile2>
    {
        #region Data Members

        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ResourceIdentity Identity { get; set; }

        [DataMember(Name = "WorkingCategory", Order = 2, IsRequired = false)]
        public Categories.CategoryIdentity WorkingCategory { get; set; }

        private string displayName;
        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                // The equality check suppresses the event on no-op assignments, so assigning the
                // current text, or null over null, notifies no one.
                if (displayName != value)
                {
                    displayName = value;
                    this.OnPropertyChanged("DisplayName");
                }
            }
        }

        private string profilePictureName;
        [DataMember(Name = "ProfilePictureName", Order = 4, IsRequired = false)]
        public string ProfilePictureName
        {
            get { return profilePictureName; }
            set
            {
                if (profilePictureName != value)
                {
                    profilePictureName = value;
                    this.OnPropertyChanged("ProfilePictureName");
                }
            }
        }

        private bool useRecentList;
        [DataMember(Name = "UseRecentList", Order = 5, IsRequired = false)]
        public bool UseRecentList
        {
            get { return useRecentList; }
            set
            {
                if (useRecentList != value)
                {
                    useRecentList = value;
                    this.OnPropertyChanged("UseRecentList");
                }
            }
        }

        /// <summary>
        /// Unlike the three members above, DefaultDesigner is an auto-property and raises no change
        /// notification when set.
        /// </summary>
        [DataMember(Name = "DefaultDesigner", Order = 6, IsRequired = false)]
        public short DefaultDesigner { get; set; }

        #endregion

        #region Constructor(s)

        public ResourceProfile2()
        {
            // Both nested identities are created here because ConvertFromCoreModel writes into
            // them without checking for null.
            this.Identity = new ResourceIdentity();
            this.WorkingCategory = new Categories.CategoryIdentity();
        }

        #endregion

        #region IExtensibleDataObject Implementation

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Property Change Notification

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot make the call a null invocation.
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;

            if (eventHandler != null)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                eventHandler(this, eventArgs);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// SuppressMessageAttribute is conditional on the CODE_ANALYSIS symbol, which the #define
        /// at the top of the file sets, so this attribute is kept in the compiled assembly.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Not required here as we are not using stream")]
        public DalsaTix.Core.Model.Resources.ResourceProfile2 ConvertToCoreModel()
        {
            // A null Identity or WorkingCategory is replaced by a default instance before
            // converting, so the nested conversion is always called on an object; scalar members
            // are copied unchanged.
            DalsaTix.Core.Model.Resources.ResourceProfile2 coreModelObject =  new DalsaTix.Core.Model.Resources.ResourceProfile2
            {
                Identity = (this.Identity ?? new ResourceIdentity()).ConvertToCoreModel(),
                WorkingCategory = (this.WorkingCategory ?? new Categories.CategoryIdentity()).ConvertToCoreModel(),
                DisplayName = this.DisplayName,
                ProfilePictureName = this.ProfilePictureName,
                UseRecentList = this.UseRecentList,
                DefaultDesigner = this.DefaultDesigner
            };
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceProfile2 coreModelObject)
        {
            // The argument is checked before any member is assigned; the nested conversions then
            // write into the existing Identity and WorkingCategory instead of replacing them.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.WorkingCategory.ConvertFromCoreModel(coreModelObject.WorkingCategory);
            // These go through the setters, so each of the three notifying properties raises
            // PropertyChanged only if the core value differs from the current one.
            this.DisplayName = coreModelObject.DisplayName;
            this.ProfilePictureName = coreModelObject.ProfilePictureName;
            this.UseRecentList = coreModelObject.UseRecentList;
            this.DefaultDesigner = coreModelObject.DefaultDesigner;
        }
    }
}
