#region Using directives

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Class that provides summary data for a DashboardSummaryEntity on the server.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardSummaryEntity>
    {
        #region Constructors
        /// <summary>
        /// Default constructor for the DashboardSummary object.  No values are assigned and no validaton is done.
        /// </summary>
        public DashboardSummary()
        {
            // Ref must never be null: Id, Name and ToString all read and write through it.
            this.Ref = new DashboardIdentity();
            this.AccessRights = new DashboardResourceCollection();
            this.Status = 0;
        }
        #endregion

        #region DataMembers
     
        /// <summary>
        /// DashboardIdentity as a field.
        /// </summary>
        [DataMember(Name = "Ref", IsRequired = false, Order = 1)]
        public DashboardIdentity Ref { get; set; }

        /// <summary>
        /// Status of the Dashboard.
        /// </summary>
        [DataMember(Name = "Status", IsRequired = false, Order = 2)]
        public short Status { get; set; }

        /// <summary>
        /// String value containing unique Id of the DashboardSummary in storage.
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 3)]
        public string Id
        {
            // Id and Name are stored only on Ref, so setting either here changes Ref too and the
            // two never disagree. During deserialization Ref (order 1) is read before Id and Name
            // (orders 3 and 4), so those elements overwrite the values inside Ref. Because the
            // constructor does not run then, Ref must be in the message too.
            get { return this.Ref.Id; }
            set { this.Ref.Id = value; }
        }

        /// <summary>
        /// String value containing the Name of the Dashboard.
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 4)]
        public string Name
        {
            get { return this.Ref.Name; }
            set { this.Ref.Name = value; }
        }

        /// <summary>
        /// Collection of Users/Groups that have access to the Dashboard.
        /// </summary>
        [DataMember(Name = "AccessRights", IsRequired = false, Order = 5)]
        public DashboardResourceCollection AccessRights { get; set; }

        /// <summary>
        /// Category as a field.
        /// </summary>
        [DataMember(Name = "CategoryId", IsRequired = false, Order = 6)]
        public string CategoryId { get; set; }
        #endregion

        #region IExtensibleDataObject Members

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

        #region ToString
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>returns name of the dashboard</returns>
        public override string ToString()
        {
            // Returns null when the name is unset.
            return this.Ref.Name;
        }
        #endregion

        #region ICoreModelConvertible<DashboardSummaryEntity> Members

        /// <summary>
        /// Convert SDK DashboardSummary object into a server core model
        /// DashboardSummaryEntity object, used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <returns>Returns the object converted into a server core model
        /// DashboardSummaryEntity object.</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardSummaryEntity ConvertToCoreModel()
        {
            #region Populate DashboardEntity

            DalsaTix.Core.Model.Dashboards.DashboardSummaryEntity coreObject
                = new DalsaTix.Core.Model.Dashboards.DashboardSummaryEntity();

            coreObject.CategoryId = this.CategoryId;
            // Id and Name are written both at the top level and inside Ref. Both come from the
            // same Ref, so they agree.
            coreObject.Id = this.Id;
            coreObject.Name = this.Name;
            coreObject.Ref = this.Ref.ConvertToCoreModel();

              // The cast does not check range, so any short value passes.
              coreObject.Status = (DalsaTix.Core.Model.Enumerations.DashboardStatus)this.Status;

            // AccessRights must be non-null. An empty collection adds nothing.
            foreach (var accessRight in this.AccessRights.ConvertToCoreModel())
            {
                coreObject.AccessRights.Add(accessRight);
            }

            #endregion

            return coreObject;
        }

        /// <summary>
        /// Convert server core model DashboardSummaryEntity into a SDK 
        /// DashboardSummary object.  Used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <param name="coreModelObject">DashboardSummaryEntity object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardSummaryEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CategoryId = coreModelObject.CategoryId;
            // Ref is filled first, and then the top-level Name and Id overwrite it. Where the core
            // object's two copies differ, the top-level values win.
            this.Ref.ConvertFromCoreModel(coreModelObject.Ref);
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;

            this.AccessRights.ConvertFromCoreModel(coreModelObject.AccessRights);
            // Cast back to short, mirroring ConvertToCoreModel.
            this.Status = (short) coreModelObject.Status;
        }
        #endregion
    }

    /// <summary>
    /// Strongly-typed Collection of Dashboard Summaries.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardSummaryCollection : BaseCollection
        <DashboardSummary, DalsaTix.Core.Model.Dashboards.DashboardSummaryEntity>
    { }
}
