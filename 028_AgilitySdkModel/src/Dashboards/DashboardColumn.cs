using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    #region Dashboard Column Class
    /// <summary>
    /// Represents a single columns returned from a Dashboard Table Data call
    /// </summary>
    [DataContract(Name = "DashboardColumn", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DashboardColumn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardColumn>
    {
        #region Data Members
        /// <summary>
        /// Holds The Value Of The Column
        /// </summary>
        [DataMember]
        public object Column { get; set; }

        /// <summary>
        /// Extension data for forward compatibility
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion        

        #region Public Methods
        /// <summary>
        /// Convert the SDK object into a corresponding core object
        /// </summary>
        /// <returns>Core object</returns>
        public DalsaTix.Core.Model.Dashboards.DashboardColumn ConvertToCoreModel()
        {
            // Only Column is copied. ExtensionData is not, so unknown members received from a
            // newer client do not reach the core object.
            var coreModel = new DalsaTix.Core.Model.Dashboards.DashboardColumn()
            {
                Column = this.Column,
            };

            return coreModel;
        }

        /// <summary>
        /// Sets the state of the SDK object using the core object
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardColumn coreModelObject)
        {
            // This throws on null before Column is touched, leaving this object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Column is typed object, so its runtime type must be known to the serializer when
            // this object is sent.
            this.Column = coreModelObject.Column;
        }
        #endregion
    }
    #endregion
}
