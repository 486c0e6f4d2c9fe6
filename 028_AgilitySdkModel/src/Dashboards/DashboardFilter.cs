#region Using directives

using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Categories;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Filter Object.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardIdentityEntity>
    {
        #region Constructors
        /// <summary>
        /// Leaves CategoryIdentity and ResourceIdentity null. ConvertToCoreModel skips null
        /// members, so an empty filter converts with no category or resource.
        /// </summary>
        public DashboardFilter()
        {
            UseStatus = false;

        }

        /// <summary>
        /// UseStatus is left at false; this constructor only sets the category Id and Status.
        /// </summary>
        public DashboardFilter(string categoryId, short status)
        {
            CategoryIdentity = new CategoryIdentity();
            CategoryIdentity.Id = categoryId;
            Status = status;  
        }
        #endregion

        #region DataMembers

        /// <summary>
        /// CategoryIdentity, ID and Display Name. 
        /// </summary>
        [DataMember(Name = "CategoryIdentity", IsRequired = false, Order = 1)]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// List of statuses Draft/Published/Latest Published/Archived.
        /// </summary>
        [DataMember(Name = "Status", IsRequired = false, Order = 2)]
        public short Status { get; set; }

        /// <summary>
        /// Flag to use or ignore Status.
        /// </summary>
        [DataMember(Name = "UseStatus", IsRequired = false, Order = 3)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Access  level of permission on the dashboard i.e., Owner, Viewer, Modify, Contributor.
        /// </summary>
        [DataMember(Name = "AccessType", IsRequired = false, Order = 4)]
        public short AccessType { get; set; }

        /// <summary>
        /// User for infuluencing the security access checks.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", IsRequired = false, Order = 5)]
        public Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Search Text, could be NetBiosName/LogonName/Email.
        /// </summary>
        [DataMember(Name = "SearchText", IsRequired = false, Order = 6)]
        public string SearchText { get; set; }

        /// <summary>
        /// Indicates if filter is being used at design time.
        /// DashboardRuntime records will be ignored. 
        /// </summary>
        [DataMember(Name = "IsDesignTime", IsRequired = false, Order = 7)]
        public bool IsDesignTime { get; set; }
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

        #region ICoreModelConvertible<DashboardIdentityEntity> Members

        /// <summary>
        /// Convert SDK DashboardFilter object into a server core model DashboardIdentityEntity
        /// object, used to insure backwards compatibility with SDK interfaces.
        /// </summary>
        /// <returns>Returns the object converted into a server core model
        /// DashboardIdentityEntity object.</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardIdentityEntity ConvertToCoreModel()
        {

            DalsaTix.Core.Model.Dashboards.DashboardIdentityEntity coreObject
                = new DalsaTix.Core.Model.Dashboards.DashboardIdentityEntity();

            // A null category is left unset on the core object rather than sent as an empty
            // identity.
            if (CategoryIdentity != null)
            {
                coreObject.CategoryIdentity = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                coreObject.CategoryIdentity = CategoryIdentity.ConvertToCoreModel();
            }

            // The cast does not check range. Any short value, including ones that match no named
            // enum member, is carried across as is.
            coreObject.Status = (DalsaTix.Core.Model.Enumerations.DashboardStatus) this.Status;
            coreObject.UseStatus = this.UseStatus;
            coreObject.AccessType = this.AccessType;
            // Same rule as the category: a null resource is not sent.
            if (ResourceIdentity != null)
            {
                coreObject.ResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                coreObject.ResourceIdentity = ResourceIdentity.ConvertToCoreModel();
            }
            coreObject.IsDesignTime = IsDesignTime;
            coreObject.SearchText = SearchText;
            return coreObject;

        }

        /// <summary>
        /// Convert server core model DashboardIdentityEntity into a SDK 
        /// DashboardFilter object.  Used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <param name="coreModelObject">DashboardIdentityEntity object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardIdentityEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null category or resource in the source leaves this filter's current value in
            // place instead of clearing it, so on a reused filter the earlier identity remains.
            if (coreModelObject.CategoryIdentity != null)
            {
                CategoryIdentity = new CategoryIdentity();
                CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            // The enum is cast back to short, the inverse of the cast in ConvertToCoreModel.
            this.Status = (short)coreModelObject.Status;
            this.UseStatus = coreModelObject.UseStatus;
            this.AccessType = coreModelObject.AccessType;
            if (coreModelObject.ResourceIdentity != null)
            {
                ResourceIdentity = new Resources.ResourceIdentity();
                ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            IsDesignTime = coreModelObject.IsDesignTime;
            SearchText = coreModelObject.SearchText;

        }
        #endregion
    }
}
