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
    /// Reference object to uniquely identify a DashboardViewEntity
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardViewIdentity : IExtensibleDataObject, ICoreModelConvertible
        <DalsaTix.Core.Model.Dashboards.DashboardViewRefEntity>
    {
        #region Constructors

        /// <summary>
        /// Default DashboardViewIdentity constructor
        /// </summary>
        public DashboardViewIdentity()
        {
            // Only instances built in code get a fresh GUID string here. The data contract
            // serializer does not run constructors, so a deserialized identity carries whatever Id
            // the message held, or null.
            Id = GuidGenerator.GenerateGuid();
        }

        #endregion

        #region DataMembers

        /// <summary>
        /// Unique Id identifying a DashboardViewEntity
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 1)]
        public string Id { get; set; }

        /// <summary>
        /// Name identifying a DashboardViewEntity
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 2)]
        public string Name { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds members from a newer contract version that this type does not declare, so a
        /// receive-and-resend round trip keeps them.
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

        #region ICoreModelConvertible<DashboardViewRefEntity> Members

        /// <summary>
        /// Convert SDK DashboardViewIdentity object into a server core model   
        /// DashboardViewRefEntity object, used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <returns>Returns the object converted into a server core model
        /// DashboardViewRefEntity object.</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardViewRefEntity ConvertToCoreModel()
        {
            // Plain copy of Id and Name. A null or empty value passes through unchanged.
            return new DalsaTix.Core.Model.Dashboards.DashboardViewRefEntity()
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        /// <summary>
        /// Convert server core model DashboardViewRefEntity into a SDK 
        /// DashboardViewIdentity object.  Used to insure backwards
        /// compatibility with SDK interfaces.
        /// </summary>
        /// <param name="coreModelObject">DashboardViewRefEntity object to convert from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardViewRefEntity coreModelObject) 
        {
            // Runs before either assignment, so a failed check leaves Id and Name as they were.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id   = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion
    }
}
