/*
 * Carries the default access settings for a new quick app across the SDK contract and converts
 * them to and from the core model. ConvertToCoreModel builds a new core object and pours each SDK
 * collection into the collection that object already holds, rather than creating and assigning
 * one. ConvertFromCoreModel replaces both SDK collections with fresh ones before filling them, so
 * afterwards neither collection is null. The permission flag is copied as is in both directions,
 * and ExtensionData takes no part in either conversion.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.QuickApps
{
    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.QuickApps.QuickAppAccessDefaultSettings"/>: who can use and
    /// who can modify a new quick app.
    /// </summary>
    [DataContract(Name = "QuickAppAccessDefaultSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppAccessDefaultSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppAccessDefaultSettings>
    {
        /// <summary>
        /// Both collections start empty and, as in the core model, the permissions may be modified.
        /// </summary>
        public QuickAppAccessDefaultSettings()
        {
            this.WhoCanUseQuickApp = new ResourceIdentityCollection();
            this.WhoCanModifyQuickApp = new ResourceAccessCollection();
            this.AllowAccessPermissionsToBeModified = true;
        }

        [DataMember(Name = "WhoCanUseQuickApp", Order = 1, IsRequired = false)]
        public ResourceIdentityCollection WhoCanUseQuickApp { get; set; }

        [DataMember(Name = "WhoCanModifyQuickApp", Order = 2, IsRequired = false)]
        public ResourceAccessCollection WhoCanModifyQuickApp { get; set; }

        /// <summary>
        /// Set to true only by the constructor; DataContractSerializer runs no constructor, so
        /// after deserialization a message without this member leaves it false.
        /// </summary>
        [DataMember(Name = "AllowAccessPermissionsToBeModified", Order = 3, IsRequired = false)]
        public bool AllowAccessPermissionsToBeModified { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.QuickApps.QuickAppAccessDefaultSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.QuickApps.QuickAppAccessDefaultSettings();
            // A deserialized object can hold null collections, since no constructor ran. A null
            // one is skipped, and the core object's own collection is then left as it was.
            if (this.WhoCanUseQuickApp != null)
            {
                this.WhoCanUseQuickApp.ConvertCollectionToCoreModel(coreModelObject.WhoCanUseQuickApp);
            }

            if (this.WhoCanModifyQuickApp != null)
            {
                this.WhoCanModifyQuickApp.ConvertCollectionToCoreModel(coreModelObject.WhoCanModifyQuickApp);
            }

            coreModelObject.AllowAccessPermissionsToBeModified = this.AllowAccessPermissionsToBeModified;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppAccessDefaultSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A new collection is made even when the core collection is null, so any earlier SDK
            // collection is dropped and the result is empty rather than null.
            this.WhoCanUseQuickApp = new ResourceIdentityCollection();
            if (coreModelObject.WhoCanUseQuickApp != null)
            {
                this.WhoCanUseQuickApp.ConvertFromCoreModel(coreModelObject.WhoCanUseQuickApp);
            }

            this.WhoCanModifyQuickApp = new ResourceAccessCollection();
            if (coreModelObject.WhoCanModifyQuickApp != null)
            {
                this.WhoCanModifyQuickApp.ConvertFromCoreModel(coreModelObject.WhoCanModifyQuickApp);
            }

            this.AllowAccessPermissionsToBeModified = coreModelObject.AllowAccessPermissionsToBeModified;
        }
    }
}
