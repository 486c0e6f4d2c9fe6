/*
 * Describes one dashboard control as a serializable data contract and converts it to and from the
 * core dashboard control entity. The default constructor creates only DashboardControlIdentity,
 * and it is the only nested member both conversion methods dereference without a check. Every
 * other nested member is optional and is converted only when present. The copy constructor
 * rebuilds most nested members as new objects one level deep, while ConvertFromCoreModel allocates
 * a new object for each member the core entity supplies. Work queue and job list portals take part
 * in conversion only when their info object is set.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.BusinessEvents;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Forms.Controls;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="DashboardControl")]
    public class DashboardControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardControlEntity>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// DashboardControlIdentity must be non-null for both conversion methods, so it is created
        /// here; all other reference members start null.
        /// </summary>
        public DashboardControl()
        {
            this.DashboardControlIdentity = new DashboardControlIdentity();
        }

        /// <summary>
        /// Does not chain to the default constructor, so DashboardControlIdentity is the source's
        /// own object, or null if the source's is null. Legend, Value, Category,
        /// WorkQueueDefinitionIdentity, ResourceIdentity, Target and the items of DisplayData and
        /// WorkQueueFields become new objects with their fields copied, but any objects those
        /// fields point to stay shared. WorkQueueControl, JobListControl, SummaryControl and
        /// ExtensionData are not copied and stay null.
        /// </summary>
        public DashboardControl(DashboardControl dashboardControl)
        {
            ArgumentValidator.ValidateForNotNull("dashboardControl", dashboardControl);
            this.DashboardControlIdentity = dashboardControl.DashboardControlIdentity;
            this.DashboardControlViewId = dashboardControl.DashboardControlViewId;
            this.Title = dashboardControl.Title;
            if (dashboardControl.Legend != null)
            {
                DashboardControlField legend = new DashboardControlField();
                legend.MetadataField = dashboardControl.Legend.MetadataField;
                legend.MetadataFieldType = dashboardControl.Legend.MetadataFieldType;
                legend.StandardField = dashboardControl.Legend.StandardField;
                this.Legend = legend;
            }
            if (dashboardControl.Value != null)
            {
                DashboardControlField value = new DashboardControlField();
                value.MetadataField = dashboardControl.Value.MetadataField;
                value.MetadataFieldType = dashboardControl.Value.MetadataFieldType;
                value.StandardField = dashboardControl.Value.StandardField;
                this.Value = value;
            }
            this.ControlType = dashboardControl.ControlType;
            // An empty DisplayData in the source leaves DisplayData null in the copy rather than
            // an empty collection; WorkQueueFields below behaves the same.
            if ((dashboardControl.DisplayData != null) && (dashboardControl.DisplayData.Count > 0))
            {
                DashboardControlFieldCollection collection = new DashboardControlFieldCollection();
                foreach (DashboardControlField field3 in dashboardControl.DisplayData)
                {
                    DashboardControlField item = new DashboardControlField();
                    item.MetadataField = field3.MetadataField;
                    item.MetadataFieldType = field3.MetadataFieldType;
                    item.StandardField = field3.StandardField;
                    collection.Add(item);
                }
                this.DisplayData = collection;
            }
            if (dashboardControl.Category != null)
            {
                CategoryIdentity identity = new CategoryIdentity();
                identity.Id = dashboardControl.Category.Id;
                identity.Name = dashboardControl.Category.Name;
                this.Category = identity;
            }
            if (dashboardControl.WorkQueueDefinitionIdentity != null)
            {
                WorkQueueDefinitionIdentity identity2 = new WorkQueueDefinitionIdentity();
                identity2.Id = dashboardControl.WorkQueueDefinitionIdentity.Id;
                identity2.Name = dashboardControl.WorkQueueDefinitionIdentity.Name;
                this.WorkQueueDefinitionIdentity = identity2;
            }
            if ((dashboardControl.WorkQueueFields != null) && (dashboardControl.WorkQueueFields.Count > 0))
            {
                WorkQueueDefinitionFieldCollection fields = new WorkQueueDefinitionFieldCollection();
                foreach (WorkQueueDefinitionField field4 in dashboardControl.WorkQueueFields)
                {
                    WorkQueueDefinitionField field = new WorkQueueDefinitionField();
                    field.DefaultValue = field4.DefaultValue;
                    field.DisplayName = field4.DisplayName;
                    field.FieldType = field4.FieldType;
                    field.Value = field4.Value;
                    field.Name = field4.Name;
                    field.Position = field4.Position;
                    field.Scope = field4.Scope;
                    fields.Add(field);
                }
                this.WorkQueueFields = fields;
            }
            // Copies ResourceType as well as Id and Name, while the Category and work queue
            // identities above copy only Id and Name.
            if (dashboardControl.ResourceIdentity != null)
            {
                Agility.Sdk.Model.Resources.ResourceIdentity identity3 = new Agility.Sdk.Model.Resources.ResourceIdentity();
                identity3.Id = dashboardControl.ResourceIdentity.Id;
                identity3.Name = dashboardControl.ResourceIdentity.Name;
                identity3.ResourceType = dashboardControl.ResourceIdentity.ResourceType;
                this.ResourceIdentity = identity3;
            }
            // Each TargetDefinition property is copied by assignment, so any values that are
            // objects stay shared with the source target rather than being cloned.
            if (dashboardControl.Target != null)
            {
                TargetDefinition definition = new TargetDefinition();
                definition.CategoryIdentity = dashboardControl.Target.CategoryIdentity;
                definition.Criteria = dashboardControl.Target.Criteria;
                definition.Description = dashboardControl.Target.Description;
                definition.EventDefinitionIdentity = dashboardControl.Target.EventDefinitionIdentity;
                definition.EventId = dashboardControl.Target.EventId;
                definition.FieldId = dashboardControl.Target.FieldId;
                definition.Frequency = dashboardControl.Target.Frequency;
                definition.Function = dashboardControl.Target.Function;
                definition.Id = dashboardControl.Target.Id;
                definition.Identity = dashboardControl.Target.Identity;
                definition.LastModifiedBy = dashboardControl.Target.LastModifiedBy;
                definition.LastModifiedById = dashboardControl.Target.LastModifiedById;
                definition.LastModifiedDate = dashboardControl.Target.LastModifiedDate;
                definition.TargetCondition = dashboardControl.Target.TargetCondition;
                definition.TargetValue = dashboardControl.Target.TargetValue;
                this.Target = definition;
            }
            this.AggregateFunctions = dashboardControl.AggregateFunctions;
        }

        #region Properties
        [DataMember(IsRequired=false, Name="DashboardControlViewId", Order=1)]
        public string DashboardControlViewId { get; set; }

        [DataMember(IsRequired=false, Name="Title", Order=2)]
        public string Title { get; set; }

        [DataMember(IsRequired=false, Name="Legend", Order=3)]
        public DashboardControlField Legend { get; set; }

        [DataMember(IsRequired=false, Name="Value", Order=4)]
        public DashboardControlField Value { get; set; }

        /// <summary>
        /// Stored as a short and cast to the core ControlType enum during conversion, with no check
        /// that the number is a defined member.
        /// </summary>
        [DataMember(IsRequired=false, Name="ControlType", Order=5)]
        public short ControlType { get; set; }

        [DataMember(IsRequired=false, Name="DisplayData", Order=6)]
        public DashboardControlFieldCollection DisplayData { get; set; }

        [DataMember(IsRequired=false, Name="Category", Order=7)]
        public CategoryIdentity Category { get; set; }

        [DataMember(IsRequired=false, Name="WorkQueueDefinitionIdentity", Order=8)]
        public WorkQueueDefinitionIdentity WorkQueueDefinitionIdentity { get; set; }

        [DataMember(IsRequired=false, Name="WorkQueueFields", Order=9)]
        public WorkQueueDefinitionFieldCollection WorkQueueFields { get; set; }

        /// <summary>
        /// The one nested member the conversions never check for null; see the default constructor.
        /// </summary>
        [DataMember(IsRequired=false, Name="DashboardControlIdentity", Order=10)]
        public DashboardControlIdentity DashboardControlIdentity { get; set; }

        [DataMember(IsRequired=false, Name="ResourceIdentity", Order=11)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        [DataMember(IsRequired=false, Name="Target", Order=12)]
        public TargetDefinition Target { get; set; }

        /// <summary>
        /// Maps to the core Aggregates value through a plain cast: 4 becomes (AggregateFunction)4
        /// and comes back as 4, whether or not that enum names 4.
        /// </summary>
        [DataMember(IsRequired=false, Name="AggregateFunctions", Order=13)]
        public short AggregateFunctions { get; set; }

        /// <summary>
        /// Converted only when WorkQueueInfo is set; a portal without it is dropped by
        /// ConvertToCoreModel and never created by ConvertFromCoreModel.
        /// </summary>
        [DataMember(IsRequired=false, Name="WorkQueueControl", Order=14)]
        public DashboardWorkQueuePortal WorkQueueControl { get; set; }

        /// <summary>
        /// Follows the same rule as WorkQueueControl, keyed on JobListInfo.
        /// </summary>
        [DataMember(IsRequired=false, Name="JobListControl", Order=15)]
        public DashboardJobListPortal JobListControl { get; set; }

        [DataMember(IsRequired=false, Name="SummaryControl", Order=16)]
        public Agility.Sdk.Model.Forms.Controls.SummaryControl SummaryControl { get; set; }
        #endregion Properties

        #region IExtensibleDataObject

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

        #endregion IExtensibleDataObject

        #region Public Methods

        /// <summary>
        /// Starts from a fresh core entity and copies each member across. A null optional member is
        /// skipped, leaving whatever the core entity started with. Lists are appended to the core
        /// entity's DisplayData and WorkqueueFields rather than assigned. DashboardControlIdentity
        /// is converted without a check, so it must be non-null.
        /// </summary>
        public DalsaTix.Core.Model.Dashboards.DashboardControlEntity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Dashboards.DashboardControlEntity coreModelObject = new DalsaTix.Core.Model.Dashboards.DashboardControlEntity();
            coreModelObject.Aggregates = (DalsaTix.Core.Model.Enumerations.AggregateFunction)this.AggregateFunctions;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.ControlType = (DalsaTix.Core.Model.Enumerations.ControlType)this.ControlType;
            coreModelObject.DashboardControlRefEntity = this.DashboardControlIdentity.ConvertToCoreModel();
            coreModelObject.DashboardControlViewID = this.DashboardControlViewId;
            if (this.Legend != null)
            {
                coreModelObject.Legend = this.Legend.ConvertToCoreModel();
            }
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceRefEntity = this.ResourceIdentity.ConvertToCoreModel();
            }
            if (this.Target != null)
            {
                coreModelObject.Target = this.Target.ConvertToCoreModel();
            }
            coreModelObject.Title = this.Title;
            if (this.Value != null)
            {
                coreModelObject.Value = this.Value.ConvertToCoreModel();
            }
            if (this.WorkQueueDefinitionIdentity != null)
            {
                // The SDK WorkQueueDefinitionIdentity maps to the core WorkqRef, and
                // WorkQueueFields maps to WorkqueueFields further down.
                coreModelObject.WorkqueRef = this.WorkQueueDefinitionIdentity.ConvertToCoreModel();
            }
            if (this.DisplayData != null)
            {
                foreach (DalsaTix.Core.Model.Dashboards.DashboardControlField field2 in this.DisplayData.ConvertToCoreModel())
                {
                    coreModelObject.DisplayData.Add(field2);
                }
            }
            // The explicit cast throws InvalidCastException if the portal's ConvertToCoreModel
            // returns an object of another type; the job list and summary casts below work the
            // same way.
            if ((this.WorkQueueControl != null) && (this.WorkQueueControl.WorkQueueInfo != null))
            {
                coreModelObject.WorkQueueControl = (DalsaTix.Core.Model.Dashboards.DashboardWorkQueuePortal)this.WorkQueueControl.ConvertToCoreModel();
            }
            if ((this.JobListControl != null) && (this.JobListControl.JobListInfo != null))
            {
                coreModelObject.JobListControl = (DalsaTix.Core.Model.Dashboards.DashboardJobListPortal)this.JobListControl.ConvertToCoreModel();
            }
            if (this.SummaryControl != null)
            {
                coreModelObject.SummaryControl = (DalsaTix.Core.Model.Forms.Controls.SummaryControl)this.SummaryControl.ConvertToCoreModel();
            }
            if (this.WorkQueueFields != null)
            {
                foreach (DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField field3 in this.WorkQueueFields.ConvertToCoreModel())
                {
                    coreModelObject.WorkqueueFields.Add(field3);
                }
            }
            return coreModelObject;
        }

        /// <summary>
        /// Overwrites the scalars and Title unconditionally, and allocates and fills a new SDK
        /// object for each nested member the core entity supplies. A null core member, or an empty
        /// one for the two lists, does not clear the current value. For example, an instance
        /// holding two DisplayData fields keeps them when converted from an entity whose
        /// DisplayData is empty.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardControlEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Reverses the casts in ConvertToCoreModel, narrowing each enum value to short.
            this.AggregateFunctions = (short)coreModelObject.Aggregates;
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.ControlType = (short)coreModelObject.ControlType;
            // Filled in place instead of replaced, so on an instance built by the copy constructor
            // the source control's identity changes too, and a null identity throws here.
            this.DashboardControlIdentity.ConvertFromCoreModel(coreModelObject.DashboardControlRefEntity);
            this.DashboardControlViewId = coreModelObject.DashboardControlViewID;
            // Requires at least one item, while ConvertToCoreModel converts any non-null
            // DisplayData. So an empty SDK list sent to core and back comes back null on a fresh
            // instance.
            if ((coreModelObject.DisplayData != null) && (coreModelObject.DisplayData.Count > 0))
            {
                this.DisplayData = new DashboardControlFieldCollection();
                this.DisplayData.ConvertFromCoreModel(coreModelObject.DisplayData);
            }
            if (coreModelObject.Legend != null)
            {
                this.Legend = new DashboardControlField();
                this.Legend.ConvertFromCoreModel(coreModelObject.Legend);
            }
            if (coreModelObject.ResourceRefEntity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceRefEntity);
            }
            if (coreModelObject.Target != null)
            {
                this.Target = new TargetDefinition();
                this.Target.ConvertFromCoreModel(coreModelObject.Target);
            }
            this.Title = coreModelObject.Title;
            if (coreModelObject.Value != null)
            {
                this.Value = new DashboardControlField();
                this.Value.ConvertFromCoreModel(coreModelObject.Value);
            }
            if (coreModelObject.WorkqueRef != null)
            {
                this.WorkQueueDefinitionIdentity = new WorkQueueDefinitionIdentity();
                this.WorkQueueDefinitionIdentity.ConvertFromCoreModel(coreModelObject.WorkqueRef);
            }
            if ((coreModelObject.WorkqueueFields != null) && (coreModelObject.WorkqueueFields.Count > 0))
            {
                this.WorkQueueFields = new WorkQueueDefinitionFieldCollection();
                this.WorkQueueFields.ConvertFromCoreModel(coreModelObject.WorkqueueFields);
            }
            // Needs both the portal and its info; otherwise WorkQueueControl keeps its current
            // value, which may be null.
            if ((coreModelObject.WorkQueueControl != null) && (coreModelObject.WorkQueueControl.WorkQueueInfo != null))
            {
                this.WorkQueueControl = new DashboardWorkQueuePortal();
                this.WorkQueueControl.ConvertFromCoreModel(coreModelObject.WorkQueueControl);
            }
            if ((coreModelObject.JobListControl != null) && (coreModelObject.JobListControl.JobListInfo != null))
            {
                this.JobListControl = new DashboardJobListPortal();
                this.JobListControl.ConvertFromCoreModel(coreModelObject.JobListControl);
            }
            if (coreModelObject.SummaryControl != null)
            {
                this.SummaryControl = new Agility.Sdk.Model.Forms.Controls.SummaryControl();
                this.SummaryControl.ConvertFromCoreModel(coreModelObject.SummaryControl);
            }
        }

        #endregion Public Methods
    }
}
