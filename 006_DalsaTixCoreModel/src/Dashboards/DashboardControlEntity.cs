#region using

using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.BusinessEvents;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Resources;

#endregion

namespace DalsaTix.Core.Model.Dashboards
{
    /// <summary>
    /// DashboardControlEntity is a class that holds reference to DashboardControlEntityID and DashboardControlEntity Name.
    /// </summary>
    [DataContract]
    public class DashboardControlEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardControlEntity"/> class.
        /// </summary>
        public DashboardControlEntity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardControlEntity"/> class.
        /// </summary>
        public DashboardControlEntity(DashboardControlEntity dashboardControl)
        {
            // The source is checked before any member is read. Values are assigned as they stand
            // and Initialize is not called, so nothing new is created: members null on the source
            // stay null here, and the copy holds the same DashboardControlRefEntity object, and so
            // the same Id, as the source.
            ArgumentValidator.ValidateForNotNull("dashboardControl", dashboardControl);
            DashboardControlRefEntity = dashboardControl.DashboardControlRefEntity;
            DashboardControlViewID    = dashboardControl.DashboardControlViewID;
            Title                     = dashboardControl.Title;
            Legend                    = dashboardControl.Legend;
            Value                     = dashboardControl.Value;
            ControlType               = dashboardControl.ControlType;
            DisplayData               = dashboardControl.DisplayData;
            Category                  = dashboardControl.Category;
            WorkqueRef                = dashboardControl.WorkqueRef;
            WorkqueueFields           = dashboardControl.WorkqueueFields;
            ResourceRefEntity         = dashboardControl.ResourceRefEntity;
            Target                    = dashboardControl.Target;
            Aggregates                = dashboardControl.Aggregates;
            WorkQueueControl          = dashboardControl.WorkQueueControl;
            JobListControl            = dashboardControl.JobListControl;
            SummaryControl            = dashboardControl.SummaryControl;
        }

        /// <summary>
        /// Property to indicate the DashboardControlEntityID of the control.
        /// </summary>
        [DataMember]
        public string DashboardControlViewID { get; set; }

        /// <summary>
        /// Property to indicate the name of the control.
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Property to indicate the legend of a chart.
        /// </summary>
        [DataMember]
        public DashboardControlField Legend { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public DashboardControlField Value { get; set; }

        /// <summary>
        /// Gets or sets the control display type.
        /// </summary>
        /// <value>
        /// The control display type.
        /// </value>
        [DataMember]
        public ControlType ControlType { get; set; }

        /// <summary>
        /// Gets or sets the display data.Fields that could be used as either Legend or Value, but not both.
        /// </summary>
        /// <value>
        /// The display data.
        /// </value>
        [DataMember]
        public DashboardControlFieldCollection DisplayData { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>
        /// The Category.
        /// </value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the workque ref.
        /// </summary>
        /// <value>
        /// The workque ref.
        /// </value>
        [DataMember]
        public WorkQueueDefinitionIdentity WorkqueRef { get; set; }

        /// <summary>
        /// Gets or sets the workqueue fields.
        /// </summary>
        /// <value>
        /// The workqueue fields.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Workqueue", Justification = "This is a valid term for us")]
        public WorkQueueDefinitionFieldCollection WorkqueueFields { get; set; }

        /// <summary>
        /// Gets or sets the dashboard control ref entity.
        /// </summary>
        /// <value>
        /// The dashboard control ref entity.
        /// </value>
        [DataMember]
        public DashboardControlRefEntity DashboardControlRefEntity { get; set; }

        /// <summary>
        /// Gets or sets the resource ref entity.
        /// </summary>
        /// <value>
        /// The resource ref entity.
        /// </value>
        [DataMember]
        public ResourceIdentity ResourceRefEntity { get; set; }

        /// <summary>
        /// Gets or Sets the conditional target.
        /// </summary>
        /// <value>
        /// The conditional target.
        /// </value>
        [DataMember]
        public TargetDefinition Target { get; set; }

        /// <summary>
        /// Gets or Sets the type of the aggregate.
        /// </summary>
        /// <value>
        /// The type of the aggregate.
        /// </value>
        [DataMember]
        public AggregateFunction Aggregates { get; set; }

        /// <summary>
        /// Gets or Sets the work queue control.
        /// </summary>
        /// <value>
        /// The work queue control.
        /// </value>
        [DataMember]
        public DashboardWorkQueuePortal WorkQueueControl { get; set; }

        /// <summary>
        /// Gets or Sets the type of the JobList control.
        /// </summary>
        /// <value>
        /// The type of the JobList control.
        /// </value>
        [DataMember]
        public DashboardJobListPortal JobListControl { get; set; }

        /// <summary>
        /// Gets or Sets the type of the summary control.
        /// </summary>
        /// <value>
        /// The type of the summary control.
        /// </value>
        [DataMember]
        public SummaryControl SummaryControl { get; set; }

        /// <summary>
        /// Only the ref entity and the two field collections get instances. Legend, Value,
        /// Category, WorkqueRef, ResourceRefEntity, Target, the portal controls and SummaryControl
        /// stay null until set.
        /// </summary>
        private void Initialize()
        {
            // Each new ref entity generates its own Id, so a new control has an Id before one is
            // assigned.
            DashboardControlRefEntity = new DashboardControlRefEntity();

            WorkqueueFields = new WorkQueueDefinitionFieldCollection();
            DisplayData     = new DashboardControlFieldCollection();
        }

        /// <summary>
        /// DataContract deserialization skips constructors. This restores the defaults before
        /// members are read, so members missing from the message end up as an empty collection or a
        /// fresh ref entity rather than null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    /// <summary>
    /// DashboardControlRefEntity is a class that holds reference Id and name of a DashboardControlEntity.
    /// </summary>
    [DataContract]
    public class DashboardControlRefEntity
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="DashboardControlRefEntity" /> class.
		/// </summary>
		public DashboardControlRefEntity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardControlRefEntity"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public DashboardControlRefEntity(string name)
            : this()
        {
            // Since this() runs first, the Id is already generated when Name is set.
            Name = name;
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Name is null unless it has been set, so this can return null.
            return Name;
        }

        public virtual void Dispose()
        {
        }

        private void Initialize()
        {
            // A new Id is made on every creation, so a stable identity has to be assigned after
            // construction.
            Id = BinaryConverter.GenerateGuid();
        }

        /// <summary>
        /// This runs before members are read. An Id in the message overwrites the generated one,
        /// while a message without an Id gets a new one on every read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
