#region Using directives

using System;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.WorkQueueDefinitions;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Class for Resource Type Dashboard Entity.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardResource : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardResourcesEntity>
    {
        #region Constructors

        /// <summary>
        /// Default DashboardResourceEntity constructor.
        /// </summary>
        public DashboardResource()
        {
            // ResourceIdentity is created up front because both conversions use it without a null
            // check. A deserialized instance whose message lacks that member has it null.
            this.ResourceIdentity = new Resources.ResourceIdentity();
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// Resource Id of the Groups/Users that are stored in DashboardResources.
        /// </summary>
        [DataMember(Name = "ResourceId", IsRequired = false, Order = 1)]
        public string ResourceId
        {
            get { return this.resourceId; }
            set { this.resourceId = value; }
        }

        /// <summary>
        /// Property to indentify if ResourceId is a GroupId or not.
        /// Yes, the property should be IsUser, not IsGroupId.
        /// </summary>
        [DataMember(Name = "IsGroupId", IsRequired = false, Order = 2)]
        public bool IsGroupId
        {
            get { return this.isGroupId; }
            set { this.isGroupId = value; }
        }

        /// <summary>
        /// Resource Identity Object.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", IsRequired = false, Order = 3)]
        public Resources.ResourceIdentity ResourceIdentity { get; set; }
        string resourceId;
        bool isGroupId;
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer contract versions across a receive-and-resend round
        /// trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// IExtensibleDataObject interface property
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        #endregion

        #region ICoreModelConvertible<DashboardResourcesEntity> Members

        /// <summary>
        /// Convert SDK DashboardResource object into a server core model DashboardResource
        /// object, used to insure backwards compatibility with SDK interfaces.
        /// </summary>
        /// <returns>Returns the object converted into a server core model
        /// DashboardResource object.</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardResourcesEntity ConvertToCoreModel()
        {
            // ResourceIdentity must be non-null here. ResourceId and IsGroupId are copied as is.
            return new DalsaTix.Core.Model.Dashboards.DashboardResourcesEntity()
            {
                ResourceId = this.ResourceId,
                IsGroupId = this.IsGroupId,
                ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Convert server core model DashboardResource into a SDK 
        /// DashboardResource object.  Used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <param name="coreModelObject">DashboardResource object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardResourcesEntity coreModelObject)
        {
            // Runs before any assignment, so a failed check leaves this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ResourceId = coreModelObject.ResourceId;
            this.IsGroupId = coreModelObject.IsGroupId;
            // Converts into the existing ResourceIdentity rather than replacing it, so that
            // instance must be non-null. The source's ResourceIdentity is passed on unchecked.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
        }
        #endregion

	}


    /// <summary>
    /// Strongly-typed Collection of Dashboard Resources.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardResourceCollection : BaseCollection
        <DashboardResource, DalsaTix.Core.Model.Dashboards.DashboardResourcesEntity>
    { }
}
