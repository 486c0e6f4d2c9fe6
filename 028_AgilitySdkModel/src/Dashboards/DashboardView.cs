/*
 * Models a dashboard view for data-contract transport and maps it to and from the server core
 * DashboardViewEntity. A view carries a data type, a metadata field filter, a list of static
 * FilterConfig entries, its own identity and the resource whose security is used for its data. The
 * default constructor creates the identity and metadata filter that ConvertFromCoreModel later
 * fills in place. The copy constructor builds a duplicate whose identity, resource identity and
 * filter entries are new objects. DashboardViewCollection holds these views, as
 * DashboardControlView uses them.
 */
#region Using directives

using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.VirtualFolders;
using Agility.Sdk.Model.WorkQueueDefinitions;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    [Serializable]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardView : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardViewEntity> 
    {
        /// <summary>
        /// Default DashboardViewEntity constructor.
        /// </summary>
        public DashboardView()
        {
            // Metadata and DashboardViewIdentity are created here because ConvertFromCoreModel
            // converts into them in place; ResourceIdentity and StaticFilterData stay null until
            // assigned.
            this.Metadata = new FieldFilter();
            this.DashboardViewIdentity = new DashboardViewIdentity();
        }

        /// <summary>
        /// Copy constructor. Identities, metadata filter entries and static filter entries become
        /// new objects, but each FilterConfig.Value and FieldFilterInfo.Value is shared by
        /// reference. It does not chain to the default constructor, so a null member in the source
        /// stays null here.
        /// </summary>
        public DashboardView(DashboardView dashboardView)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("dashboardView", dashboardView);

            if (dashboardView.DashboardViewIdentity != null)
            {
                this.DashboardViewIdentity = new DashboardViewIdentity()
                {
                    Id = dashboardView.DashboardViewIdentity.Id,
                    Name = dashboardView.DashboardViewIdentity.Name

                };
            }
            this.DataType = dashboardView.DataType;
            // The FieldFilter is rebuilt entry by entry; if the source Filter is null, the new
            // FieldFilter's Filter is left as its own constructor sets it.
            if (dashboardView.Metadata != null)
            {
                this.Metadata = new FieldFilter();
                this.Metadata.FilterOperator = dashboardView.Metadata.FilterOperator;
                if (dashboardView.Metadata.Filter != null)
                {
                    var newFilter = new FieldFilterInfoCollection();
                    foreach (var f in dashboardView.Metadata.Filter)
                    {
                        var info = new FieldFilterInfo();
                        info.Value = f.Value;
                        info.Name = f.Name;
                        info.Operator = f.Operator;
                        newFilter.Add(info);
                    }
                    this.Metadata.Filter = newFilter;
                }
            }
            // An empty source collection is treated like null and leaves StaticFilterData null;
            // for example, a source with zero entries yields null, while one with two entries
            // yields a new collection of two new FilterConfig objects.
            if (dashboardView.StaticFilterData != null && dashboardView.StaticFilterData.Count > 0)
            {
                var newCollection = new FilterConfigCollection();
                foreach (var c in dashboardView.StaticFilterData)
                {
                    var config = new FilterConfig();
                    config.FieldId = c.FieldId;
                    config.Name = c.Name;
                    config.Value = c.Value;
                    newCollection.Add(config);
                }
                this.StaticFilterData = newCollection;
            }
            // Only Id, Name and ResourceType are carried into the new ResourceIdentity.
            if (dashboardView.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Resources.ResourceIdentity()
                {
                    Id = dashboardView.ResourceIdentity.Id,
                    Name = dashboardView.ResourceIdentity.Name,
                    ResourceType = dashboardView.ResourceIdentity.ResourceType
                };
            }
        }
        
        #region DataMembers

        /// <summary>
        /// Data Type Dashboard/Folder.
        /// </summary>
        [DataMember(Name = "DataType", IsRequired = false, Order = 1)]
        public short DataType { get; set; }

        /// <summary>
        /// FieldFilter as MetaData.
        /// </summary>
        [DataMember(Name = "Metadata", IsRequired = false, Order = 2)]
        public FieldFilter Metadata { get; set; }

        /// <summary>
        /// StatisFilterData.
        /// </summary>
        [DataMember(Name = "StaticFilterData", IsRequired = false, Order = 3)]
        public FilterConfigCollection StaticFilterData { get; set; }

        /// <summary>
        /// DashboardViewIdentity object (Id and Name) of the DashboardView.
        /// </summary>
        [DataMember(Name = "DashboardViewIdentity", IsRequired = false, Order = 4)]
        public DashboardViewIdentity DashboardViewIdentity { get; set; }

        /// <summary>
        /// User who created the DashboardView and whose security will
        /// be used to retrieve data for the dashboardview.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", IsRequired = false, Order = 5)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Excluded from binary serialization, so extension data round-trips only through
        /// data-contract serialization.
        /// </summary>
        [NonSerialized]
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

        #region ICoreModelConvertible Members

        /// <summary>
        /// DashboardViewIdentity, Metadata and ResourceIdentity are converted without null checks,
        /// so all three must be set before this call. StaticFilterData may be null, in which case
        /// the core object's StaticFilterData is left as the core constructor creates it.
        /// </summary>
        public DalsaTix.Core.Model.Dashboards.DashboardViewEntity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Dashboards.DashboardViewEntity coreObject = new DalsaTix.Core.Model.Dashboards.DashboardViewEntity();
            coreObject.DashboardViewRefEntity = this.DashboardViewIdentity.ConvertToCoreModel();
            // The short is cast straight to the core DataType enumeration with no range check, so
            // any numeric value passes through unchanged.
            coreObject.DataType = (DalsaTix.Core.Model.Enumerations.DataType)this.DataType;
            coreObject.MetaData = this.Metadata.ConvertToCoreModel();
            coreObject.ResourceRefEntity = this.ResourceIdentity.ConvertToCoreModel();
            if (this.StaticFilterData != null)
            {
                // Each converted entry is appended to the core collection rather than replacing
                // it.
                foreach (var f in this.StaticFilterData.ConvertToCoreModel())
                {
                    coreObject.StaticFilterData.Add(f);
                }
            }
            return coreObject;
        }

        /// <summary>
        /// Identity and Metadata are updated in place, so they must already exist, as the default
        /// constructor ensures. Resource identity and static filters are replaced by new objects
        /// only when the core object supplies them; otherwise their earlier values remain.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardViewEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DashboardViewIdentity.ConvertFromCoreModel(coreModelObject.DashboardViewRefEntity);
            this.DataType = (short) coreModelObject.DataType;
            this.Metadata.ConvertFromCoreModel(coreModelObject.MetaData);
            if (coreModelObject.ResourceRefEntity != null)
            {
                this.ResourceIdentity = new Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceRefEntity);
            }
            // An empty core collection is treated like null, so StaticFilterData keeps whatever
            // value it already had.
            if (coreModelObject.StaticFilterData != null && coreModelObject.StaticFilterData.Count > 0)
            {
                this.StaticFilterData = new FilterConfigCollection();
                this.StaticFilterData.ConvertFromCoreModel(coreModelObject.StaticFilterData);
            }
            
        }
        #endregion
    }

    /// <summary>
    /// Collection type used for DashboardControlView.DashboardViews, whose ConvertToCoreModel and
    /// ConvertFromCoreModel are called there to convert all views at once.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardViewCollection : BaseCollection
        <DashboardView, DalsaTix.Core.Model.Dashboards.DashboardViewEntity>
    {

    }
}
