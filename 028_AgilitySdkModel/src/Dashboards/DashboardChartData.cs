using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    #region Dashboard Chart Data Class
    /// <summary>
    /// Represents a single row of values returned from a Dashboard Chart call
    /// </summary>
    [DataContract(Name = "DashboardChartData", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DashboardChartData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardChartData>
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DashboardChartData()
        {
        }
        #endregion

        #region Data Members
        /// <summary>
        /// Holds The Value That Is To Be On An Axis Of The Chart
        /// </summary>
        [DataMember]
        public object GroupByValue { get; set; }

        /// <summary>
        /// Holds The Aggregation Value - Avg, Count, Max, Min
        /// </summary>
        [DataMember]
        public object AggregateValue { get; set; }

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
        public DalsaTix.Core.Model.Dashboards.DashboardChartData ConvertToCoreModel()
        {
            // Only the two values are copied. ExtensionData is not, so members from a newer
            // contract version do not reach the core object.
            var coreModel = new DalsaTix.Core.Model.Dashboards.DashboardChartData()
            {
                AggregateValue = this.AggregateValue,
                GroupByValue = this.GroupByValue
            };

            return coreModel;
        }

        /// <summary>
        /// Sets the state of the SDK object using the core object
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardChartData coreModelObject)
        {
            // The check runs first, so a null argument throws before either value changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both values are typed object. DataContractSerializer can send only runtime types it
            // knows, so an unregistered type fails when this object is serialized, not here.
            this.GroupByValue = coreModelObject.GroupByValue;
            this.AggregateValue = coreModelObject.AggregateValue;
        }
        #endregion
    }
    #endregion
}
