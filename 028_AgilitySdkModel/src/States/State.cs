namespace Agility.Sdk.Model.States
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;

    /// <summary>
    /// A state phase, which is a step within a work item
    /// </summary>
    [DataContract(Name = "State", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class State : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.States.State>
    {
        /// <summary>
        /// Backing fields for the change-notifying properties.
        /// </summary>
        private short percentage;
        private StateAction action;
        private StateIdentity identity;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="State"/> class.
        /// </summary>
        public State()
        {
            // Fields are set directly, so construction raises no PropertyChanged. The data
            // contract serializer skips constructors, so a deserialized State missing either
            // member keeps it null.
            this.identity = new StateIdentity();
            this.action = new StateAction();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Identity.
        /// </summary>
        [DataMember(Name = "StateIdentity", Order = 1, IsRequired = false)]

        public StateIdentity Identity
        {
            get { return this.identity; }
            set { this.identity = value; this.OnPropertyChanged("Identity"); }
        }

        /// <summary>
        /// Gets or sets the Percentage.
        /// </summary>
        /// <value>The percentage.</value>
        [DataMember(Name = "Percentage", Order = 2, IsRequired = false)]
        public short Percentage
        {
            get { return this.percentage; }
            set { this.percentage = value; this.OnPropertyChanged("Percentage"); }
        }

        /// <summary>
        /// Gets or sets the Action.
        /// </summary>
        /// <value>The action.</value>
        [DataMember(Name = "Action", Order = 3, IsRequired = false)]
        public StateAction Action
        {
            get { return this.action; }
            set { this.action = value; this.OnPropertyChanged("Action"); }
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<State> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.States.State ConvertToCoreModel()
        {
            DalsaTix.Core.Model.States.State targetState = new DalsaTix.Core.Model.States.State();


            // Null nested members are skipped, leaving the core object's own defaults in place.
            if (this.Identity != null)
            {
                targetState.Identity = this.Identity.ConvertToCoreModel();
            }

            targetState.Percentage = this.Percentage;
            if (this.Action != null)
            {
                targetState.Action = this.Action.ConvertToCoreModel();
            }
            return targetState;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model source</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.States.State coreModelObject)
        {
            // Throws on a null source before any property changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each setter raises PropertyChanged, so a conversion notifies Percentage first, then
            // Identity.
            this.Percentage = coreModelObject.Percentage;


            // Identity is replaced by a fresh instance and raises an Identity change. Handlers
            // attached to the old StateIdentity see no further updates.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new StateIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            // Action, by contrast, is filled in place. An existing StateAction keeps its
            // subscribers, and no Action change is raised on this object; a null one is first
            // replaced by a new StateAction.
            if (coreModelObject.Action != null)
            {
                if (this.Action == null)
                {
                    this.Action = new StateAction();
                }

                this.Action.ConvertFromCoreModel(coreModelObject.Action);
            }
        }

        #endregion

        #region Event Functions

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Local copy so a handler removed concurrently cannot turn the call into a null
            // dereference.
            PropertyChangedEventHandler propertyChangedDelegate = this.PropertyChanged;
            if (propertyChangedDelegate != null)
            {
                PropertyChangedEventArgs epcargs = new PropertyChangedEventArgs(propertyName);
                propertyChangedDelegate(this, epcargs);
            }
        }

        #endregion
    }


    /// <summary>
    /// Represents state action, which is action that should be taken when a work item reaches a certain stage. In the current implementation, a new job is created
    /// </summary>
    [DataContract(Name = "StateAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateAction : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.States.StateAction>
    {
        /// <summary>
        /// Backing fields for the change-notifying properties. ActionType has none and raises no
        /// notification.
        /// </summary>
        private short createJobType;
        private Processes.ProcessIdentity createJobProcess;
        private Variables.VariableMappingCollection createJobInitParameters;
        private BusinessEvents.BusinessEvent businessEvent;
        private BusinessEvents.EventDefinitionDataMappingCollection eventProcessInitParameters;
        private Variables.VariableIdentity selectedVariable;
        private short referenceType;
        private Nodes.RestartAtNode restartAtNode;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StateAction"/> class.
        /// </summary>
        public StateAction()
        {
            // Every reference member starts non-null for instances made with new, and
            // createJobType and referenceType start at zero. RestartAtNode is set through its
            // property and so raises PropertyChanged, though no handler can be attached yet.
            this.createJobProcess = new Processes.ProcessIdentity();
            this.RestartAtNode = new Nodes.RestartAtNode();
            this.createJobInitParameters = new Variables.VariableMappingCollection();
            this.eventProcessInitParameters = new BusinessEvents.EventDefinitionDataMappingCollection();
            this.selectedVariable = new Variables.VariableIdentity();
            this.businessEvent = new BusinessEvents.BusinessEvent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the CreateJobProcess.
        /// </summary>
        [DataMember(Name = "CreateJobProcess", Order = 1, IsRequired = false)]

        public Processes.ProcessIdentity CreateJobProcess
        {
            get { return this.createJobProcess; }
            set { this.createJobProcess = value; this.OnPropertyChanged("CreateJobProcess"); }
        }

        /// <summary>
        /// Gets or sets the RestartAtNode.
        /// </summary>
        [DataMember(Name = "RestartAtNode", Order = 2, IsRequired = false)]
        public Nodes.RestartAtNode RestartAtNode
        {
            get { return this.restartAtNode; }
            set { this.restartAtNode = value; this.OnPropertyChanged("RestartAtNode"); }
        }

        /// <summary>
        /// Gets or sets the ActionType.
        /// </summary>
        [DataMember(Name = "ActionType", Order = 3, IsRequired = false)]
        public short ActionType
        {
            // Auto-property: unlike every other member, setting ActionType raises no
            // PropertyChanged.
            get; set;
        }

        /// <summary>
        /// Gets or sets the CreateJobInitParameters.
        /// </summary>
        [DataMember(Name = "CreateJobInitParameters", Order = 4, IsRequired = false)]
        public Variables.VariableMappingCollection CreateJobInitParameters
        {
            get { return this.createJobInitParameters; }
            set { this.createJobInitParameters = value; this.OnPropertyChanged("CreateJobInitParameters"); }
        }

        /// <summary>
        /// Gets or sets the EventProcessInitParameters.
        /// </summary>
        [DataMember(Name = "EventProcessInitParameters", Order = 5, IsRequired = false)]
        public BusinessEvents.EventDefinitionDataMappingCollection EventProcessInitParameters
        {
            get { return this.eventProcessInitParameters; }
            set { this.eventProcessInitParameters = value; this.OnPropertyChanged("EventProcessInitParameters"); }
        }

        /// <summary>
        /// Gets or sets the SelectedVariable.
        /// </summary>
        [DataMember(Name = "SelectedVariable", Order = 6, IsRequired = false)]
        public Variables.VariableIdentity SelectedVariable
        {
            get { return this.selectedVariable; }
            set { this.selectedVariable = value; this.OnPropertyChanged("SelectedVariable"); }
        }

        /// <summary>
        /// Gets or sets the type of the create job.
        /// </summary>
        [DataMember(Name = "CreateJobType", Order = 7, IsRequired = false)]
        public short CreateJobType
        {
            get { return this.createJobType; }
            set { this.createJobType = value; this.OnPropertyChanged("CreateJobType"); }
        }

        /// <summary>
        /// Gets or sets the ReferenceType.
        /// </summary>
        [DataMember(Name = "ReferenceType", Order = 8, IsRequired = false)]
        public short ReferenceType
        {
            get { return this.referenceType; }
            set { this.referenceType = value; this.OnPropertyChanged("ReferenceType"); }
        }

        /// <summary>
        /// Gets or sets the BusinessEvent.
        /// </summary>
        [DataMember(Name = "BusinessEvent", Order = 9, IsRequired = false)]
        public BusinessEvents.BusinessEvent BusinessEvent
        {
            get { return this.businessEvent; }
            set { this.businessEvent = value; this.OnPropertyChanged("BusinessEvent"); }
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<StateAction> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.States.StateAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.States.StateAction targetAction = new DalsaTix.Core.Model.States.StateAction();


            // Each null nested member is skipped, leaving the core default.
            if (this.CreateJobProcess != null)
            {
                targetAction.CreateJobProcess = this.CreateJobProcess.ConvertToCoreModel();
            }

            if (this.RestartAtNode != null)
            {
                targetAction.RestartAtNode = this.RestartAtNode.ConvertToCoreModel();
            }

            // Direct cast to the core enum. Any short passes, including numbers with no named
            // member.
            targetAction.ActionType = (DalsaTix.Core.Model.Enumerations.StateActionType)this.ActionType;

            // An empty or null converted list leaves the core CreateJobInitParameters as the core
            // constructor set it. For example, 3 mappings yield a new core collection of 3, while
            // 0 mappings yield no new collection at all.
            if (this.CreateJobInitParameters != null)
            {
                // The converted items are copied into a new collection of the core collection
                // type.
                var list = this.CreateJobInitParameters.ConvertToCoreModel();
                if (list != null && list.Count > 0)
                {
                    targetAction.CreateJobInitParameters = new DalsaTix.Core.Model.Variables.VariableMappingCollection();
                    foreach (var item in list)
                    {
                        targetAction.CreateJobInitParameters.Add(item);
                    }
                }
            }

            if (this.SelectedVariable != null)
            {
                targetAction.SelectedVariable = this.SelectedVariable.ConvertToCoreModel();
            }

            // Direct cast to the core enum, with no range check.
            targetAction.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)this.CreateJobType;
            // ReferenceType is a plain short on both sides and is copied without conversion.
            targetAction.ReferenceType = this.ReferenceType;

            if (this.BusinessEvent != null)
            {
                targetAction.BusinessEvent = this.BusinessEvent.ConvertToCoreModel();    
            }

            // Follows the same empty-list rule as CreateJobInitParameters.
            if (this.EventProcessInitParameters != null)
            {
                var list = this.EventProcessInitParameters.ConvertToCoreModel();
                if (list != null && list.Count > 0)
                {
                    targetAction.EventProcessInitParameters = new DalsaTix.Core.Model.BusinessEvents.EventDefinitionDataMappingCollection();
                    foreach (var item in list)
                    {
                        targetAction.EventProcessInitParameters.Add(item);
                    }
                }
            }

            return targetAction;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model source</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.States.StateAction coreModelObject)
        {
            // Throws on a null source before any member changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each non-null nested member is rebuilt in a fresh instance and set through its
            // property, so subscribers see the member replaced. A null member on the source leaves
            // the current value in place.
            if (coreModelObject.CreateJobProcess != null)
            {
                this.CreateJobProcess = new Processes.ProcessIdentity();
                this.CreateJobProcess.ConvertFromCoreModel(coreModelObject.CreateJobProcess);
            }

            if (coreModelObject.RestartAtNode != null)
            {
                this.RestartAtNode = new Nodes.RestartAtNode();
                this.RestartAtNode.ConvertFromCoreModel(coreModelObject.RestartAtNode);
            }

            // This assignment raises no notification, because ActionType is an auto-property.
            this.ActionType = (short)coreModelObject.ActionType;

            // An empty core collection still replaces the current collection with a fresh one
            // here. This is unlike ConvertToCoreModel, where an empty list is dropped.
            if (coreModelObject.CreateJobInitParameters != null)
            {
                this.CreateJobInitParameters = new Variables.VariableMappingCollection();
                this.CreateJobInitParameters.ConvertFromCoreModel(coreModelObject.CreateJobInitParameters);
            }

            if (coreModelObject.EventProcessInitParameters != null)
            {
                this.EventProcessInitParameters = new BusinessEvents.EventDefinitionDataMappingCollection();
                this.EventProcessInitParameters.ConvertFromCoreModel(coreModelObject.EventProcessInitParameters);
            }

            if (coreModelObject.SelectedVariable != null)
            {
                this.SelectedVariable = new Variables.VariableIdentity();
                this.SelectedVariable.ConvertFromCoreModel(coreModelObject.SelectedVariable);
            }

            // Narrowing cast back to short. Enum values outside the short range would not
            // round-trip.
            this.CreateJobType = (short)coreModelObject.CreateJobType;
            this.ReferenceType = coreModelObject.ReferenceType;

            if (coreModelObject.BusinessEvent != null)
            {
                this.BusinessEvent = new BusinessEvents.BusinessEvent();
                this.BusinessEvent.ConvertFromCoreModel(coreModelObject.BusinessEvent);    
            }
        }

        #endregion

        #region Event Functions

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Local copy so a handler removed concurrently cannot turn the call into a null
            // dereference.
            PropertyChangedEventHandler propertyChangedDelegate = this.PropertyChanged;
            if (propertyChangedDelegate != null)
            {
                PropertyChangedEventArgs epcargs = new PropertyChangedEventArgs(propertyName);
                propertyChangedDelegate(this, epcargs);
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of state phases, with each phase representing a certain step within a work item.
    /// </summary>
    [CollectionDataContract(Name = "StateCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateCollection : BaseCollection<State, DalsaTix.Core.Model.States.State>
    {
    }
}
