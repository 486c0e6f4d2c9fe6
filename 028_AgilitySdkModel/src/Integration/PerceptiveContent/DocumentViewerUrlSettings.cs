/*
 * Defines two small contracts for document viewing. DocumentViewerUrlSettings carries a viewer URL
 * with the user name, view id and session hash that go with it, and ViewIdentity names a view by
 * id and name. Each converts field by field to and from a core-model type of the same name, and
 * ViewIdentityCollection pairs ViewIdentity with its core type for list use. No nested objects are
 * involved, so every conversion is a flat copy of strings.
 */
using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    [DataContract(Name = "DocumentViewerUrlSettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentViewerUrlSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentViewerUrlSettings>
    {
        [DataMember(Name = "URL", Order = 1, IsRequired = false)]
        public string URL { get; set; }

        [DataMember(Name = "UserName", Order = 2, IsRequired = false)]
        public string UserName { get; set; }

        [DataMember(Name = "ViewId", Order = 3, IsRequired = false)]
        public string ViewId { get; set; }

        [DataMember(Name = "SessionHash", Order = 4, IsRequired = false)]
        public string SessionHash { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible

        /// <summary>
        /// Creates a new core object on each call; null strings pass through as null.
        /// </summary>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentViewerUrlSettings ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentViewerUrlSettings()
            {
                URL = this.URL,
                UserName = this.UserName,
                ViewId = this.ViewId,
                SessionHash = this.SessionHash,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentViewerUrlSettings coreModelObject)
        {
            // The argument check comes before any read of coreModelObject. After it, every field
            // of this instance is overwritten, including with null, so no earlier value survives.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.URL = coreModelObject.URL;
            this.UserName = coreModelObject.UserName;
            this.ViewId = coreModelObject.ViewId;
            this.SessionHash = coreModelObject.SessionHash;
        }
        #endregion
    }

    [CollectionDataContract(Name = "ViewIdentityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ViewIdentityCollection : BaseCollection<ViewIdentity, DalsaTix.Core.Model.Integration.PerceptiveContent.ViewIdentity> {}

    [DataContract(Name = "ViewIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ViewIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.ViewIdentity>
    {
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region IConvertible

        /// <summary>
        /// Uses the same flat copy as the settings class, building a new core view identity from
        /// the two strings.
        /// </summary>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.ViewIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.ViewIdentity()
            {
                Id = this.Id,
                Name = this.Name,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.ViewIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Overwrites both fields, so a null on the core side clears the value here.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion
    }
}
