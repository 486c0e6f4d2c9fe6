#region Using directives

using System;
using System.Linq;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

#endregion

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Class that provides a Dashboard together with its controls and views.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardControlView : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardControlViewEntity>
    {
        #region Constructors
        /// <summary>
        /// Default constructor for the DashboardControlView object.  Creates an empty Dashboard
        /// and empty control and view collections.  No validaton is done.
        /// </summary>
        public DashboardControlView()
        {
            // The three members are created here so the conversions can dereference them. A
            // deserialized instance skips this constructor and keeps null for any member absent
            // from the message.
            Dashboard = new Dashboard();
            DashboardControls = new DashboardControlCollection();
            DashboardViews = new DashboardViewCollection();
        }
        #endregion

        #region DataMembers
        
        /// <summary>
        /// The Dashboard.
        /// </summary>
        [DataMember(Name = "Dashboard", IsRequired = false, Order = 1)]
        public Dashboard Dashboard { get; set; }

        /// <summary>
        /// Collection of the controls of the Dashboard.
        /// </summary>
        [DataMember(Name = "DashboardControls", IsRequired = false, Order = 2)]
        public DashboardControlCollection DashboardControls { get; set; }

        /// <summary>
        /// Collection of the views of the Dashboard.
        /// </summary>
        [DataMember(Name = "DashboardViews", IsRequired = false, Order = 3)]
        public DashboardViewCollection DashboardViews { get; set; }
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

        #region ICoreModelConvertible<DashboardControlViewEntity> Members

        /// <summary>
        /// Convert SDK DashboardControlView object into a server core model
        /// DashboardControlViewEntity object, used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <returns>Returns the object converted into a server core model
        /// DashboardControlViewEntity object.</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardControlViewEntity ConvertToCoreModel()
        {
            #region Populate DashboardControlViewEntity

            DalsaTix.Core.Model.Dashboards.DashboardControlViewEntity coreObject
                = new DalsaTix.Core.Model.Dashboards.DashboardControlViewEntity();

            // Dashboard, DashboardControls and DashboardViews are used without null checks, so all
            // three must be set before converting.
            coreObject.DashboardEntity = this.Dashboard.ConvertToCoreModel();

            // Items are appended, in collection order, to the collections of the new core object.
            foreach (var dashboardControl in this.DashboardControls.ConvertToCoreModel())
            {
                coreObject.DashboardControls.Add(dashboardControl);
            }

            foreach (var dashboardView in this.DashboardViews.ConvertToCoreModel())
            {
                coreObject.DashboardViews.Add(dashboardView);
            }

            #endregion

            return coreObject;
        }

        /// <summary>
        /// Convert server core model DashboardControlViewEntity into a SDK 
        /// DashboardControlView object.  Used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <param name="coreModelObject">DashboardControlViewEntity object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardControlViewEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each member converts into its existing instance rather than a new one, so all three
            // must be non-null here. A null source member is passed straight on to that member's
            // own conversion.
            this.Dashboard.ConvertFromCoreModel(coreModelObject.DashboardEntity);
            this.DashboardControls.ConvertFromCoreModel(coreModelObject.DashboardControls);
            this.DashboardViews.ConvertFromCoreModel(coreModelObject.DashboardViews);
        }
        #endregion
    }
}
