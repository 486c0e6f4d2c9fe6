/*
 * Pairs a dashboard control with a dashboard view under an Id and converts the three to and from
 * the core chart configuration entity. ConvertFromCoreModel creates the view and control when they
 * are missing, so after it runs ConvertToCoreModel can dereference both without meeting null.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="DashboardChartConfig")]
    public class DashboardChartConfig : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardChartConfigEntity>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        [DataMember(IsRequired=false, Name="Id", Order=1)]
        public string Id { get; set; }

        [DataMember(IsRequired=false, Name="ControlEntity", Order=2)]
        public DashboardControl ControlEntity { get; set; }

        [DataMember(IsRequired=false, Name="ViewEntity", Order=3)]
        public DashboardView ViewEntity { get; set; }

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }
        /// <summary>
        /// Expects ViewEntity and ControlEntity to be non-null. A newly constructed instance has
        /// neither, since no constructor creates them, so call ConvertFromCoreModel or assign them
        /// first.
        /// </summary>
        public DalsaTix.Core.Model.Dashboards.DashboardChartConfigEntity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Dashboards.DashboardChartConfigEntity { Id = this.Id, ViewEntity = this.ViewEntity.ConvertToCoreModel(), ControlEntity = this.ControlEntity.ConvertToCoreModel() };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardChartConfigEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            if (this.ViewEntity == null)
            {
                this.ViewEntity = new DashboardView();
            }
            // A null core view leaves the existing ViewEntity untouched, so values from an earlier
            // conversion or assignment stay; the control below follows the same rule.
            if (coreModelObject.ViewEntity != null)
            {
                this.ViewEntity.ConvertFromCoreModel(coreModelObject.ViewEntity);
            }
            if (this.ControlEntity == null)
            {
                this.ControlEntity = new DashboardControl();
            }
            if (coreModelObject.ControlEntity != null)
            {
                this.ControlEntity.ConvertFromCoreModel(coreModelObject.ControlEntity);
            }
        }
    }
}
