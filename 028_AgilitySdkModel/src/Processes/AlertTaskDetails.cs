/*
 * Carries the settings for an alert task between SDK callers and the core model: a name,
 * description, due time in seconds, milestone, priority, resource and associated file. Five of
 * these values sit alongside a string naming a process variable to map with them. Every property
 * setter stores its value and then raises PropertyChanged with the property's name. As a result,
 * the copy constructor and ConvertFromCoreModel, which assign through the setters, notify once per
 * property. ConvertToCoreModel and ConvertFromCoreModel copy the same thirteen values field by
 * field in opposite directions.
 */
using System.Xml.Schema;
using System.Runtime.Serialization;

using Agility.Common.Validation; 
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using System.ComponentModel;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Defines the details required for creating the alert task
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AlertTaskDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.AlertTaskDetails>
    {
        /// <summary>
        /// Raised by every setter after its backing field is written, even when the new value
        /// equals the old one; it stays null until a listener subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Leaves every field at its default: null for the strings and zero for DueDateInSeconds,
        /// Priority and ResourceType.
        /// </summary>
        public AlertTaskDetails()
        {

        }

        /// <summary>
        /// Copies the thirteen task values from another instance but not its ExtensionData or its
        /// subscribers. Because the new object has no listeners yet, the notifications its setters
        /// raise here reach no one.
        /// </summary>
        public AlertTaskDetails(AlertTaskDetails alertTaskRef)
        {
            // A null source throws before any property is assigned, so no partial copy is left
            // behind.
            ArgumentValidator.ValidateForNotNull("alertTaskRef", alertTaskRef);

            this.TaskNameVarId = alertTaskRef.TaskNameVarId;
            this.TaskName = alertTaskRef.TaskName;
            this.DescriptionVarId = alertTaskRef.DescriptionVarId;
            this.Description = alertTaskRef.Description;
            this.DueDateInSeconds = alertTaskRef.DueDateInSeconds;
            this.DueDateVarId = alertTaskRef.DueDateVarId;
            this.Milestone = alertTaskRef.Milestone;
            this.PriorityVarId = alertTaskRef.PriorityVarId;
            this.Priority = alertTaskRef.Priority;
            this.ResourceId = alertTaskRef.ResourceId;
            this.ResourceType = alertTaskRef.ResourceType;
            this.ResourceVarId = alertTaskRef.ResourceVarId;
            this.AssociatedFile = alertTaskRef.AssociatedFile;
        }

        /// <summary>
        /// Backing field for TaskNameVarId; writing it directly, rather than through the property,
        /// skips the change notification.
        /// </summary>
        private string taskNameVarId;
        /// <summary>
        /// Gets or sets the process variable to map with the task name
        /// </summary>
        [DataMember(
            Name = "TaskNameVarId",
            Order =1,
            IsRequired = false)]
        public string TaskNameVarId
        {
            get { return this.taskNameVarId; }
            set
            {
                // The field is written before the event is raised, so a handler that reads
                // TaskNameVarId already sees the new value.
                this.taskNameVarId = value;
                this.OnPropertyChanged("TaskNameVarId");                
            }
        }

        private string taskName;
        /// <summary>
        /// Gets or sets the task name
        /// </summary>
        [DataMember(
            Name = "TaskName",
            Order = 2,
            IsRequired=false)]
        public string TaskName
        {
            get { return this.taskName; }
            set
            {
                this.taskName = value;
                this.OnPropertyChanged("TaskName");
            }
        }

        private string descriptionVarId;
        /// <summary>
        /// Gets or sets the process variable to map with the task description
        /// </summary>
        [DataMember(
            Name = "DescriptionVarId",
            Order = 3,
            IsRequired=false)]
        public string DescriptionVarId
        {
            get { return this.descriptionVarId; }
            set
            {
                this.descriptionVarId = value;
                this.OnPropertyChanged("DescriptionVarId");
            }
        }

        private string description;
        /// <summary>
        /// Gets or sets the task description
        /// </summary>
        [DataMember(
            Name = "Description",
            Order = 4,
            IsRequired = false)]
        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Whole seconds with no range check, so zero or negative values are stored as given; an
        /// int caps the due time at 2,147,483,647 seconds.
        /// </summary>
        private int dueDateInSeconds;
        /// <summary>
        /// gets or sets the task expected time of completion in seconds
        /// </summary>
        [DataMember(
            Name = "DueDateInSeconds",
            Order = 5,
            IsRequired=false)]
        public int DueDateInSeconds
        {
            get { return this.dueDateInSeconds; }
            set
            {
                this.dueDateInSeconds = value;
                this.OnPropertyChanged("DueDateInSeconds");
            }
        }

        /// <summary>
        /// Pairs with DueDateInSeconds; both are stored independently and nothing here decides
        /// which one takes effect.
        /// </summary>
        private string dueDateVarId;
        /// <summary>
        /// Gets or sets the process variable to map with the time in seconds 
        /// for task to complete
        /// </summary>
        [DataMember(
            Name = "DueDateVarId",
            Order = 6,
            IsRequired = false)]
        public string DueDateVarId
        {
            get { return this.dueDateVarId; }
            set
            {
                this.dueDateVarId = value;
                this.OnPropertyChanged("DueDateVarId");
            }
        }

        private string milestone;
        /// <summary>
        /// Gets or sets the Milestone
        /// </summary>
        [DataMember(
            Name = "Milestone",
            Order = 7,
            IsRequired = false)]
        public string Milestone
        {
            get { return this.milestone; }
            set
            {
                this.milestone = value;
                this.OnPropertyChanged("Milestone");
            }
        }

        private string priorityVarId;
        /// <summary>
        /// Gets or sets the process variable to map with the task priority
        /// </summary>
        [DataMember(
            Name = "PriorityVarId",
            Order = 8,
            IsRequired = false)]
        public string PriorityVarId
        {
            get { return this.priorityVarId; }
            set
            {
                this.priorityVarId = value;
                this.OnPropertyChanged("PriorityVarId");
            }
        }

        /// <summary>
        /// Stored as a raw short; nothing in this class limits it to a particular set of values.
        /// </summary>
        private short priority;
        /// <summary>
        /// Gets or sets the task priority
        /// </summary>
        [DataMember(
            Name = "Priority",
            Order = 9,
            IsRequired = false)]
        public short Priority
        {
            get { return this.priority; }
            set
            {
                this.priority = value;
                this.OnPropertyChanged("Priority");
            }
        }

        /// <summary>
        /// Pairs with ResourceType and ResourceVarId; each of the three is set and copied on its
        /// own, with no check that they agree.
        /// </summary>
        private string resourceId;
        /// <summary>
        /// Gets or sets the task resource
        /// </summary>
        [DataMember(
            Name = "ResourceId",
            Order = 10,
            IsRequired = false)]
        public string ResourceId
        {
            get { return this.resourceId; }
            set
            {
                this.resourceId = value;
                this.OnPropertyChanged("ResourceId");
            }
        }

        /// <summary>
        /// Stored as a raw short with no check against any set of resource kinds.
        /// </summary>
        private short resourceType;
        /// <summary>
        /// Gets or sets the resource type
        /// </summary>
        [DataMember(
            Name = "ResourceType",
            Order = 11,
            IsRequired = false)]
        public short ResourceType
        {
            get { return this.resourceType; }
            set
            {
                this.resourceType = value;
                this.OnPropertyChanged("ResourceType");
            }
        }

        private string resourceVarId;
        /// <summary>
        /// Gets or sets the process variable to map with the resource for the task
        /// </summary>
        [DataMember(
            Name = "ResourceVarId",
            Order = 12,
            IsRequired = false)]
        public string ResourceVarId
        {
            get { return this.resourceVarId; }
            set
            {
                this.resourceVarId = value;
                this.OnPropertyChanged("ResourceVarId");
            }
        }

        /// <summary>
        /// The path is stored exactly as given; nothing here checks that it exists or is well
        /// formed.
        /// </summary>
        private string associatedFile;
        /// <summary>
        /// Gets or sets the file path which opens when user clicks on the task
        /// </summary>
        [DataMember(
            Name = "AssociatedFile",
            Order = 13,
            IsRequired = false)]
        public string AssociatedFile
        {
            get { return this.associatedFile; }
            set
            {
                this.associatedFile = value;
                this.OnPropertyChanged("AssociatedFile");
            }
        }
            
        /// <summary>
        /// The extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts AlertTaskDetails to a Core Model AlertTaskDetails object.
        /// </summary>
        /// <returns>Returns a Core Model AlertTaskDetails object.</returns>
        public DalsaTix.Core.Model.Processes.AlertTaskDetails ConvertToCoreModel()
        {
            // Builds a fresh core object on every call, so later edits to the result do not flow
            // back into this instance. ExtensionData is not carried across.
            DalsaTix.Core.Model.Processes.AlertTaskDetails coreAlertTaskDetail = new DalsaTix.Core.Model.Processes.AlertTaskDetails();
            coreAlertTaskDetail.TaskNameVarId = this.TaskNameVarId;
            coreAlertTaskDetail.TaskName = this.TaskName;
            coreAlertTaskDetail.Description = this.Description;
            coreAlertTaskDetail.DescriptionVarId = this.DescriptionVarId;
            // The due time is copied as raw seconds; no conversion to a date or time happens here.
            coreAlertTaskDetail.DueDateInSeconds = this.DueDateInSeconds;
            coreAlertTaskDetail.DueDateVarId = this.DueDateVarId;
            coreAlertTaskDetail.Milestone = this.Milestone;
            coreAlertTaskDetail.PriorityVarId = this.PriorityVarId;
            coreAlertTaskDetail.Priority = this.Priority;
            coreAlertTaskDetail.ResourceId = this.ResourceId;
            coreAlertTaskDetail.ResourceType = this.ResourceType;
            coreAlertTaskDetail.ResourceVarId = this.ResourceVarId;
            coreAlertTaskDetail.AssociatedFile = this.AssociatedFile;
            return coreAlertTaskDetail;
        }    

        /// <summary>
        /// Assigns through the setters, so each subscriber receives thirteen PropertyChanged
        /// notifications in the order below, whether or not any value actually changed.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.AlertTaskDetails coreModelObject)
        {
            // A null core object throws before the first property is assigned, leaving this
            // instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.TaskNameVarId = coreModelObject.TaskNameVarId;
            this.TaskName = coreModelObject.TaskName;
            this.Description = coreModelObject.Description;
            this.DescriptionVarId = coreModelObject.DescriptionVarId;
            this.DueDateInSeconds = coreModelObject.DueDateInSeconds;
            this.DueDateVarId = coreModelObject.DueDateVarId;
            this.Milestone = coreModelObject.Milestone;
            this.PriorityVarId = coreModelObject.PriorityVarId;
            this.Priority = coreModelObject.Priority;
            this.ResourceId = coreModelObject.ResourceId;
            this.ResourceType = coreModelObject.ResourceType;
            this.ResourceVarId = coreModelObject.ResourceVarId;
            this.AssociatedFile = coreModelObject.AssociatedFile;
        }
        /// <summary>
        /// Callers pass the property name as a string literal, so renaming a property means
        /// updating its literal as well for listeners to keep matching it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
