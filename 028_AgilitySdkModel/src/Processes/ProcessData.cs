using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System.ComponentModel;
#pragma warning disable CS1570 // XML comment has badly formed XML

namespace Agility.Sdk.Model.Processes
{
    #region ProcessData
    /// <summary>
    /// The namespace and Name together form the wire contract name. Changing either makes existing
    /// clients and stored payloads stop matching this type.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ProcessData")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public class ProcessData : IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessData>
    {
        #region Constructor
        [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        public ProcessData()
        {
            // Placeholder identity with an empty Id and Name and version 0. It gives
            // Identity.ConvertToCoreModel and Identity.ConvertFromCoreModel a non-null target on a
            // freshly built instance.
            Identity = new ProcessIdentity();
            Identity.Id = string.Empty;
            Identity.Name = string.Empty;
            Identity.Version = 0;
            UseVariablePrefix = false;
            ActivityNotification = new Activities.ActivityNotification();
            this.CollaborationNodes = new CollaborationNodes.CollaborationNodeCollection();
            this.Annotations = new Annotations.AnnotationCollection();
            this.Attachments = new Attachments.AttachmentCollection();
            SupportsSkinning = false;
            CaptureEnabled = false;
            IsCaptureProcess = false;
            // Assigned through the field, so no PropertyChanged is raised. During construction no
            // handler can be attached yet anyway.
            reportingTag = null;
            Notes = new ProcessNoteCollection();
            Author = new Resources.ResourceIdentity();            
            LastModifiedBy = new Resources.ResourceIdentity();
            ResourceAccessTokens = new Resources.ResourceAccessCollection();
            DefaultUsableResources = new Resources.ResourceIdentityCollection();
            Exceptions = new ProcessExceptionCollection();
            this.Events = new ProcessEventCollection();
            InputVariables = new Variables.VariableIdentityCollection();
            OutputVariables = new Variables.VariableIdentityCollection();
            this.States = new States.StateCollection();
            ExpectedDuration = new Targets.Duration();
            Rag = new RagStatus();
            Category = new Categories.CategoryIdentity();
            this.ThreadPool = new ThreadPoolIdentity();
            this.Budget = new Budget(); 
            this.Roles = new Roles.RoleCollection();
            this.Groupings = new Groupings.GroupingCollection();
            this.Milestones = new Milestones.MilestoneCollection();
            IgnoreDuplicateNameCheck = false;
            HasFloatingRoles = false;
            this.Triggers = new Triggers.TriggerCollection();
            IsHighestVersion = false;
            IsBeingImportedFromExtendedProcessDefinitionLanguage = false;
            // A null ValidFrom or ValidTo is passed through both conversions unchanged.
            ValidFrom = null;
            ValidTo = null;
            VirtualFolder = new VirtualFolders.VirtualFolder();
            // ServerId, AssociatedCase, OnReleaseProcess, LockedBy, WorkQueueDefinition,
            // PredictiveModel and AssociatedBusinessRule start out null. Both conversions test
            // these members for null. ConvertFromCoreModel allocates a new object for them only
            // when the core side has a value.
            ServerId = null;
            AssociatedCase = null;
            UpdateProcessIntelligence = false;
            this.CaseCompletion = new CaseCompletion();
            this.GroupArtifacts = new GroupArtifacts.GroupArtifactCollection();
            InitializationVariables = new Variables.VariableIdentityCollection();
            InputVariables = new Variables.VariableIdentityCollection();
            OutputVariables = new Variables.VariableIdentityCollection();
            this.Pools = new Pools.PoolCollection();
            SkinVariables = new Variables.VariableCollection();
            OnReleaseProcess = null;
            this.States = new States.StateCollection();
            LockedBy = null;
            this.MessageFlows = new MessageFlows.MessageFlowCollection();
            WorkQueueDefinition = null;
            // Default priority for a newly built definition. A deserialized instance whose message
            // lacks Priority holds 0 instead, because this constructor is skipped.
            Priority = 1;
            // Settings must exist before ClassificationGroup or the ClassificationGroupVarId
            // setter is used, since both read through Settings.CaptureProcessSettings.
            Settings = new BusinessProcessSettings();
            // ViewPools defaults to true, unlike the other View* flags, which stay false.
            ViewPools = true;            
            InitializationVariables = new Variables.VariableIdentityCollection();
            AssociatedDotNetReferences = new References.DotNet.DotNetReferenceIdentityCollection();
            DocumentProcessRules = new DocumentContainer.DocumentProcessRuleCollection();            
            // Created here because ConvertFromCoreModel converts into the existing CnjFormIdentity
            // instead of allocating one.
            CnjFormIdentity = new Forms.FormIdentity();           
            // CustomServiceGroup is likewise filled in place by ConvertFromCoreModel, which does
            // not create it when it is null.
            CustomServiceGroup = new Activities.CustomServiceGroupIdentity();
            ProcessDataModels = new Server.DataModelCollection();
            BusinessData = new Variables.BusinessDataVariableCollection();
            HasDocumentSet = false;
            // Also filled in place by ConvertFromCoreModel. ConvertToCoreModel converts it only
            // when it is non-null.
            JobCompletionProcess = new ProcessIdentity();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so every collection and default above is in
        /// place before the identity is replaced.
        /// </summary>
        public ProcessData(ProcessIdentity processIdentity) : this()
        {
            // The argument is validated before its Id and Version are read.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // The placeholder identity built by this() is discarded. Only Id and Version are
            // copied from the argument. Name is not copied, so it holds whatever a new
            // ProcessIdentity starts with rather than processIdentity.Name.
            Identity = new ProcessIdentity();
            Identity.Id = processIdentity.Id;
            Identity.Version = processIdentity.Version;
        }
        #endregion
        #region Members
        #region DataContract
        /// <summary>
        /// Sets or returns teh ProcessIdentity of the process information being returned
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ProcessIdentity Identity
        {
            get
            {
                return identity;
            }
            // Like every setter in this class backed by a private field, this one accepts null and
            // raises PropertyChanged on every assignment, even when the new value equals the old
            // one. A null stored here later makes ConvertToCoreModel throw, because that method
            // dereferences Identity unconditionally.
            set
            {
                identity = value;
                OnPropertyChanged("Identity");
            }
        }

        /// <summary>
        /// Sets or returns a brief description of the process provided by the business user
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Sets or returns the date the process was first created
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 3, IsRequired = false)]
        public DateTime CreationDate
        {
            get
            {
                return creationDate;
            }
            set
            {
                creationDate = value;
                OnPropertyChanged("CreationDate");
            }
        }

        /// <summary>
        /// Sets or returns a reference to the author resource
        /// </summary>
        [DataMember(Name = "Author", Order = 4, IsRequired = false)]
        public Resources.ResourceIdentity Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
                OnPropertyChanged("Author");
            }
        }

        /// <summary>
        /// Sets or returns a reference to the Category associated with this process
        /// </summary>
        [DataMember(Name = "Category", Order = 5, IsRequired = false)]
        public Categories.CategoryIdentity Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Sets or returns a reference to the user who last modified this process
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 6, IsRequired = false)]
        public Resources.ResourceIdentity LastModifiedBy
        {
            get
            {
                return lastModifiedBy;
            }
            set
            {
                lastModifiedBy = value;
                OnPropertyChanged("LastModifiedBy");
            }
        }
       

        /// <summary>
        /// Sets or returns the date the process was last modified
        /// </summary>
        [DataMember(Name = "LastModifiedOn", Order = 7, IsRequired = false)]
        public DateTime LastModifiedOn
        {
            get
            {
                return lastModifiedOn;
            }
            set
            {
                lastModifiedOn = value;
                OnPropertyChanged("LastModifiedOn");
            }
        }

        /// <summary>
        /// Sets or returns a unique identifier for this process in the current Server
        /// </summary>
        [DataMember(Name = "ServerId", Order = 8, IsRequired = false)]
        public string ServerId
        {
            get
            {
                return serverId;
            }
            set
            {
                serverId = value;
                OnPropertyChanged("ServerId");
            }
        }
        
        /// <summary>
        /// When a new version of a process is released, the LastModifiedOn property is set to reflect the date the 
        /// new version was released. This property is used to store the original LastModifiedOn date.
        /// </summary>
        [DataMember(Name = "OriginalLastModifiedOn", Order = 9, IsRequired = false)]
        public DateTime OriginalLastModifiedOn
        {
            get
            {
                return originalLastModifiedOn;
            }
            set
            {
                originalLastModifiedOn = value;
                OnPropertyChanged("OriginalLastModifiedOn");
            }
        }
        
        /// <summary>
        /// Sets or returns the Threadpool to which this process is currently allocated
        /// </summary>
        [DataMember(Name = "ThreadPool", Order = 10, IsRequired = false)]
        public ThreadPoolIdentity ThreadPool
        {
            get
            {
                return threadPool;
            }
            set
            {
                threadPool = value;
                OnPropertyChanged("ThreadPool");
            }
        }

        /// <summary>
        /// Sets or returns the expected duration for this process
        /// </summary>
        [DataMember(Name = "ExpectedDuration", Order = 11, IsRequired = false)]
        public Targets.Duration ExpectedDuration
        {
            get
            {
                return expectedDuration;
            }
            set
            {
                expectedDuration = value;
                OnPropertyChanged("ExpectedDuration");
            }
        }
       

        /// <summary>
        /// Sets or returns the RAG status for the current process. This status gives an indication of the "health"
        /// of this process definition, internal to the Process Designer program.  The value is recalculated each time the
        /// process is open and modified. If this status <> 0 then "RepairProcess" should be called to fix problem.
        /// </summary>
        [DataMember(Name = "Rag", Order = 12, IsRequired = false)]
        public RagStatus Rag
        {
            get
            {
                return rag;
            }
            set
            {
                rag = value;
                OnPropertyChanged("Rag");
            }
        }
       

        /// <summary>
        /// Sets or returns the colour to highlight this process in programs such as the Process Viewer
        /// </summary>
        [DataMember(Name = "Color", Order = 13, IsRequired = false)]
        public int Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
                OnPropertyChanged("Color");
            }
        }
       
        /// <summary>
        /// Sets or Returns the resources tokens process participates in
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 14, IsRequired = false)]
        public Resources.ResourceAccessCollection ResourceAccessTokens
        {
            get
            {
                return resourceAccessTokens;
            }
            set
            {
                resourceAccessTokens = value;
                OnPropertyChanged("ResourceAccessTokens");
            }
        }
       
        /// <summary>
        /// Sets or returns a collection of references to resources which are the "default" Usable Resources for this process.
        /// <seealso cref="Resources">UsableResource</seealso>
        /// </summary>
        [DataMember(Name = "DefaultUsableResources", Order = 15, IsRequired = false)]
        public Resources.ResourceIdentityCollection DefaultUsableResources
        {
            get
            {
                return defaultUsableResources;
            }
            set
            {
                defaultUsableResources = value;
                OnPropertyChanged("DefaultUsableResources");
            }
        }
        
        /// <summary>
        /// Sets or returns the exceptions for this process
        /// </summary>
        [DataMember(Name = "Exceptions", Order = 16, IsRequired = false)]
        public ProcessExceptionCollection Exceptions
        {
            get
            {
                return exceptions;
            }
            set
            {
                exceptions = value;
                OnPropertyChanged("Exceptions");
            }
        }
       
        /// <summary>
        /// Sets or returns the expected cost to fully process a job using this process definition
        /// This cost is derived from the expected cost of completing all activities in the process. The simulator, or the
        /// application developer, can overide this cost for the overall process.
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 17, IsRequired = false)]
        public double ExpectedCost
        {
            get
            {
                return expectedCost;
            }
            set
            {
                expectedCost = value;
                OnPropertyChanged("ExpectedCost");
            }
        }
       

        /// <summary>
        /// The priority to use when a job is released to push this process higher/lower on WorkQueues
        /// </summary>
        [DataMember(Name = "Priority", Order = 18, IsRequired = false)]
        public short Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
                OnPropertyChanged("Priority");
            }
        }
        
         /// <summary>
        /// Sets or returns the Work Allocation algorithm to use when delivering INJECTED work to User WorkQueues.<BR/>
        /// Some of these algorythms will take the CapabilityRating of the Users, their current workload, their
        /// idle time since the last job completed, their contracted AvailableWorkloadPercentage, etc., to determine
        /// which WorkQueue the injected job should be delivered to.
        /// <seealso cref="AgilityConstants.WorkAllocationAlgorithms"/>
        /// </summary>
        [DataMember(Name = "AllocationAlgorithm", Order = 19, IsRequired = false)]
        public short AllocationAlgorithm
        {
            get
            {
                return allocationAlgorithm;
            }
            set
            {
                allocationAlgorithm = value;
                OnPropertyChanged("AllocationAlgorithm");
            }
        }

        /// <summary>
        /// Sets or returns the Help Text associated with this process - not used at this time <BR/>
        /// </summary>
        [DataMember(Name = "HelpText", Order = 20, IsRequired = false)]
        public string HelpText
        {
            get
            {
                return helpText;
            }
            set
            {
                helpText = value;
                OnPropertyChanged("HelpText");
            }
        }
       
        /// <summary>
        /// Sets or returns the design time Xml associated with a process definition.<BR/>
        /// The Agility Simulator uses this information to store "localized" information about processes
        /// being loaded into the simulator for simulation
        /// </summary>
        [DataMember(Name = "DesignTimeSettingsXml", Order = 21, IsRequired = false)]
        public string DesignTimeSettingsXml
        {
            get
            {
                return designTimeSettingsXml;
            }
            set
            {
                designTimeSettingsXml = value;
                OnPropertyChanged("DesignTimeSettingsXml");
            }
        }
       
        /// <summary>
        /// Sets or returns whether this process is executed inline when a process step is moved into a new state, or whether the process request is queued for pickup by another thread when the next process step moves into a new state.<BR/>
        /// If true, the process is executed in-line when a process step is moved to a new state. If this is false, the process will not be executed until the server cycle kicks in each minute.
        /// The reason for this property is twofold.<BR/>
        /// Firstly, a process request will complete faster if it is executed in-line because the process will not be queued until the server cycle picks it up. In a very high volume system, the time for the server cycle to execute will cause a delay.<BR/>
        /// However, executing a process in-line for high volume, low complexity processes can actually INCREASE the duration of an activity being processed, and there is the potential to end up with a stack issue if the process becomes very complex.<BR/>
        /// As with all settings relating to performance, it is best to experiment in your own system to see which is best for your scenario.
        /// </summary>
        [DataMember(Name = "Synchronous", Order = 22, IsRequired = false)]
        public bool Synchronous
        {
            get
            {
                return synchronous;
            }
            set
            {
                synchronous = value;
                OnPropertyChanged("Synchronous");
            }
        }
        
        /// <summary>
        /// Sets or returns whether the process execution is fully transactional.<BR/>
        /// The effect of process transactionality is that process variables are retained along with their values at the point they are instantiated.
        /// For example, the process has two variables, IntVar which has a value of 1, and IntVar2 which has a value of 2. If the process request is transactional,
        /// irrespective of how many calls are made to the workqueue methods within the process (such as sending a job ahead to a new activity), the value
        /// for IntVar and IntVar2 will always be 1 and 2 respectively - the values used to instantiate the process will always be restored at the end of the transaction.
        /// </summary>
        [DataMember(Name = "Transactional", Order = 23, IsRequired = false)]
        public bool Transactional
        {
            get
            {
                return transactional;
            }
            set
            {
                transactional = value;
                OnPropertyChanged("Transactional");
            }
        }
        
        /// <summary>
        /// Sets or returns whether the Server records the period through which a job has gone in its History<BR/>
        /// Not recording history is deprecated functionality as of version 6.0. Simulators and schedulers in later releases of the product rely heavily on built-in history including the minimum, maximum and average durations for jobs, as well as which resources have been used, their actual cost, etc.<BR/>
        /// This property may be obsoleted in future releases.
        /// </summary>
        [DataMember(Name = "RecordHistory", Order = 24, IsRequired = false)]
        public bool RecordHistory
        {
            get
            {
                return recordHistory;
            }
            set
            {
                recordHistory = value;
                OnPropertyChanged("RecordHistory");
            }
        }
        
        /// <summary>
        /// Should a job have a copy of the variables kept when each variable is modified - only works when RecordHistory is set to true
        /// Setting this value to True will add and update **old** variables and **new** variables when they are changed.<BR/>
        /// These values can be viewed using the client API's GetVariableList method
        /// </summary>
        [DataMember(Name = "TrackVariableChanges", Order = 25, IsRequired = false)]
        public bool TrackVariableChanges
        {
            get
            {
                return trackVariableChanges;
            }
            set
            {
                trackVariableChanges = value;
                OnPropertyChanged("TrackVariableChanges");
            }
        }
       
       /// <summary>
        /// Sets or returns value that indicates the current status for the process.
        /// </summary>
        [DataMember(Name = "Status", Order = 26, IsRequired = false)]
        public short Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }
       

        /// <summary>
        /// Sets or returns the name of the WorkQueue that should store any new jobs created for this 
        /// process unless overridden at process instantiation
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 27, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkQueueDefinition
        {
            get
            {
                return workQueueDefIdentity;
            }
            set
            {
                workQueueDefIdentity = value;
                OnPropertyChanged("WorkQueueDefinition");
            }
        }
       
        /// <summary>
        /// Sets or returns a Collection of identifiers representing the variables defined for this process
        /// that may be used as input variables for an external resourceQueue, or for the call of the startProcess 
        /// method. <BR/> This collection provides the Client with the list of variables that need to be passed to the 
        /// designated resourceQueue to start a process when the client or resource's client determine that they can handle a
        /// resource request.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 28, IsRequired = false)]
        public Variables.VariableIdentityCollection InputVariables
        {
            get
            {
                return inputVariables;
            }
            set
            {
                inputVariables = value;
                OnPropertyChanged("InputVariables");
            }
        }
       
        /// <summary>
        /// Sets or returns a Collection of variable identifiers representing the variables defined for this
        /// process that may be used as output variables for an external resourceQueue client to set
        /// when a process has completed on the resourceQueue client.<BR/> 
        /// This collection provides the client
        /// with the list of variables that need to be set and returned to the resourceQueue when a job
        /// has completed on the resourceQueue's client.
        /// <seealso cref="Methods.CompleteResourceRequest">CompleteResourceRequest</seealso>
        /// </summary>
        [DataMember(Name = "OutputVariables", Order = 29, IsRequired = false)]
        public Variables.VariableIdentityCollection OutputVariables
        {
            get
            {
                return outputVariables;
            }
            set
            {
                outputVariables = value;
                OnPropertyChanged("OutputVariables");
            }
        }
        
        /// <summary>
        /// Sets or returns an ActivityNotification object with information about sending email and/or messaging when
        /// an activity is completed for a job using this process
        /// </summary>
        [DataMember(Name = "ActivityNotification", Order = 30, IsRequired = false)]
        public Agility.Sdk.Model.Activities.ActivityNotification ActivityNotification
        {
            get
            {
                return notification;
            }
            set
            {
                notification = value;
                OnPropertyChanged("ActivityNotification");
            }
        }
        

        /// <summary>
        /// Sets or returns a references to the system-defined state used to represent the end state
        /// of the Start activity
        /// </summary>
        [DataMember(Name = "States", Order = 31, IsRequired = false)]
        public States.StateCollection States
        {
            get
            {
                return states;
            }
            set
            {
                states = value;
                OnPropertyChanged("States");
            }
        }
        

        /// <summary>
        /// Sets or returns the style of arrow to join connectors (ie, default, curved)
        /// </summary>
        [DataMember(Name = "ArrowType", Order = 32, IsRequired = false)]
        public int ArrowType { get; set; }

        /// <summary>
        /// Sets or returns the weight of arrow to join connectors (ie, thickness of line)
        /// </summary>
        [DataMember(Name = "ArrowWeight", Order = 33, IsRequired = false)]
        public int ArrowWeight { get; set; }

        /// <summary>
        /// Sets or returns the layout of this process in the process viewer (ie, default, hierarchical)
        /// </summary>
        [DataMember(Name = "LayoutDirection", Order = 34, IsRequired = false)]
        public short LayoutDirection { get; set; }
        
        /// <summary>
        /// Sets or returns the layout of this process in the process viewer (ie, options include left/right, top/bottom)
        /// </summary>
        [DataMember(Name = "Layout", Order = 35, IsRequired = false)]
        public short Layout { get; set; }
        
        /// <summary>
        /// Sets or returns the zoom factor associated with this process.<BR/>
        /// Accepted values: 0.5 through 2.0 - steps of 0.5
        /// </summary>
        [DataMember(Name = "ZoomFactor", Order = 36, IsRequired = false)]
        public double ZoomFactor { get; set; }

        /// <summary>
        /// Sets or returns whether the user has opted to view the activity cost of each specific activity.  Used in the Process Designer and Analyzer.
        /// </summary>
        [DataMember(Name = "ViewActivityCost", Order = 37, IsRequired = false)]
        public bool ViewActivityCost { get; set; }
       
        /// <summary>
        /// Sets or returns whether the user has opted to view the activity duration of each specific activity.  Used in the Process Designer and Analyzer.
        /// </summary>
        [DataMember(Name = "ViewActivityDuration", Order = 38, IsRequired = false)]
        public bool ViewActivityDuration { get; set; }
       
        /// <summary>
        /// Sets or returns whether the user has opted to view the activity resources of each specific activity.  Used in the Process Designer and Analyzer.
        /// </summary>
        [DataMember(Name = "ViewActivityResources", Order = 39, IsRequired = false)]
        public bool ViewActivityResources { get; set; }

        /// <summary>
        /// Sets or returns whether the user has opted to view the Pools of resources of each specific activity.  Used in the Process Designer and Analyzer.
        /// </summary>
        [DataMember(Name = "ViewPools", Order = 40, IsRequired = false)]
        public bool ViewPools
        {
            get
            {
                return viewPools;
            }
            set
            {
                viewPools = value;
                OnPropertyChanged("ViewPools");
            }
        }
        
        /// <summary>
        /// Sets or returns whether the process is compatible with all versions of all the designated cases it is currently allocated to
        /// </summary>
        [DataMember(Name = "CompatibleWithAllCaseVersions", Order = 41, IsRequired = false)]
        public bool CompatibleWithAllCaseVersions
        {
            get
            {
                return compatibleWithAllCaseVersions;
            }
            set
            {
                compatibleWithAllCaseVersions = value;
                OnPropertyChanged("CompatibleWithAllCaseVersions");
            }
        }
        
        /// <summary>
        /// Sets or returns whether the user has opted to view the Groups of resources of each specific activity.  Used in the Process Designer and Analyzer.
        /// </summary>
        [DataMember(Name = "ViewGroups", Order = 42, IsRequired = false)]
        public bool ViewGroups { get; set; }
        
        /// <summary>
        /// Sets or returns the "current" version of this process<BR/>
        /// The Current version of a process is the latest completed version of a process definition.
        /// PageFlags that have a PageAction parameter as: <BR/>
        /// gotoPreviousActivity, gotoParentActivity, gotoSplitActivity or gotoPageFlag will refer to the "latest" activities that have a process 
        /// definition version LESS THAN the CurrentVersion of the current process.
        /// So, if a PageFlag's "PreviousActivity" is called, the client will locate jobs that have recently been completed for the process definition
        /// whose version is less than the current version.<BR/>
        /// When a job is completed, its process definition version is set to the Current Version of its process definition 
        /// such that the PageFlag will now pick up the next most recent job that was completed under a previous version. 
        /// In this manner 5 versions of a process can be opened simultaneously for the same activity.
        /// </summary>
        [DataMember(Name = "CurrentVersion", Order = 43, IsRequired = false)]
        public double CurrentVersion { get; set; }
        
        /// <summary>
        /// Sets or returns the budget for this process
        /// </summary>
        [DataMember(Name = "Budget", Order = 44, IsRequired = false)]
        public Budget Budget
        {
            get
            {
                return budget;
            }
            set
            {
                budget = value;
                OnPropertyChanged("Budget");
            }
        }
       
        /// <summary>
        /// Sets or returns the milestones for this process
        /// </summary>
        [DataMember(Name = "Milestones", Order = 45, IsRequired = false)]
        public Milestones.MilestoneCollection Milestones
        {
            get
            {
                return milestones;
            }
            set
            {
                milestones = value;
                OnPropertyChanged("Milestones");
            }
        }
       

        /// <summary>
        /// Sets or returns a reference to the process identifier of the process to be started when a job owned by this process has completed and its server object needs to be generated.
        /// </summary>
        [DataMember(Name = "OnReleaseProcess", Order = 46, IsRequired = false)]
        public ProcessIdentity OnReleaseProcess
        {
            get
            {
                return onReleaseProcess;
            }
            set
            {
                onReleaseProcess = value;
                OnPropertyChanged("OnReleaseProcess");
            }
        }



        /// <summary>
        /// Sets or returns if the Task/Job name related to the Process is to be ignored during the Duplicate name check
        /// </summary>
        [DataMember(Name = "IgnoreDuplicateNameCheck", Order = 47, IsRequired = false)]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Sets or returns Role Collection for Express Process
        /// </summary>
        [DataMember(Name = "Roles", Order = 48, IsRequired = false)]
        public Roles.RoleCollection Roles
        {
            get
            {
                return roles;
            }
            set
            {
                roles = value;
                OnPropertyChanged("Roles");
            }
        }
        /// <summary>
        /// Sets or returns Weather process has Floating roles or not
        /// </summary>
        [DataMember(Name = "HasFloatingRoles", Order = 49, IsRequired = false)]
        public bool HasFloatingRoles { get; set; }
        /// <summary>
        /// Sets or returns Grouping Collection for Express Process
        /// </summary>
        [DataMember(Name = "Groupings", Order = 50, IsRequired = false)]
        public Groupings.GroupingCollection Groupings
        {
            get
            {
                return groupings;
            }
            set
            {
                groupings = value;
                OnPropertyChanged("Groupings");
            }
        }
        /// <summary>
        /// Sets or returns Weather Process to use Variable Prefix or not
        /// </summary>
        [DataMember(Name = "UseVariablePrefix", Order = 51, IsRequired = false)]
        public bool UseVariablePrefix { get; set; }

        /// <summary>
        /// set or return whether milestone trigger exists or not. false-does not exist, true-exists
        /// </summary>
        [DataMember(Name = "HasMilestoneTriggers", Order = 52, IsRequired = false)]
        public bool HasMilestoneTriggers { get; set; }

        /// <summary>
        /// set or return whether Budget trigger exists or not. False-does not exist, true-exists
        /// </summary>
        [DataMember(Name = "HasBudgetTriggers", Order = 53, IsRequired = false)]
        public bool HasBudgetTriggers { get; set; }

        /// <summary>
        /// set or return whether Duration trigger exists or not. False-does not exist, true-exists
        /// </summary>
        [DataMember(Name = "HasDurationTriggers", Order = 54, IsRequired = false)]
        public bool HasDurationTriggers { get; set; }


        /// <summary>
        /// Sets or returns the events for this process
        /// </summary>
        [DataMember(Name = "Events", Order = 55, IsRequired = false)]
        public ProcessEventCollection Events
        {
            get
            {
                return events;
            }
            set
            {
                events = value;
                OnPropertyChanged("Events");
            }
        }

        /// <summary>
        /// Sets or returns the virtual folder for the process. Is null where folder is root
        /// </summary>
        [DataMember(Name = "VirtualFolder", Order = 56, IsRequired = false)]
        public VirtualFolders.VirtualFolder VirtualFolder
        {
            get
            {
                return virtualFolder;
            }
            set
            {
                virtualFolder = value;
                OnPropertyChanged("VirtualFolder");
            }
        }

        /// <summary>
        /// Sets or returns the triggers for this process
        /// </summary>
        [DataMember(Name = "Triggers", Order = 57, IsRequired = false)]
        public Triggers.TriggerCollection Triggers
        {
            get
            {
                return triggers;
            }
            set
            {
                triggers = value;
                OnPropertyChanged("Triggers");
            }
        }

        /// <summary>
        /// Sets or returns the User who has locked (checked-out) process
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 58, IsRequired = false)]
        public Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Sets or returns the Overwrite attribute of the current Process. Used only while Importing a package with Conflict Resolution.
        /// </summary>
        [DataMember(Name = "Overwrite", Order = 59, IsRequired = false)]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Sets or returns a collection of Process notes for this process
        /// </summary>
        [DataMember(Name = "Notes", Order = 60, IsRequired = false)]
        public ProcessNoteCollection Notes
        {
            get
            {
                return notes;
            }
            set
            {
                notes = value;
                OnPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// Sets or returns the process definition as being the "highest version" defined - regardless of the count of its versions
        /// </summary>
        [DataMember(Name = "IsHighestVersion", Order = 61, IsRequired = false)]
        public bool IsHighestVersion { get; set; }

        /// <summary>
        /// Sets or returns whether this traverser is to be used from the Import from ExtendedProcessDefinitionLanguage route
        /// </summary>
        [DataMember(Name = "IsBeingImportedFromExtendedProcessDefinitionLanguage", Order = 62, IsRequired = false)]
        public bool IsBeingImportedFromExtendedProcessDefinitionLanguage { get; set; }

        /// <summary>
        /// Sets or returns the date that the Processs is a valid process
        /// </summary>
        [DataMember(Name = "ValidFrom", Order = 63, IsRequired = false)]
        public Nullable<DateTime> ValidFrom
        {
            get
            {
                return validFrom;
            }
            set
            {
                validFrom = value;
                OnPropertyChanged("ValidFrom");
            }
        }
        /// <summary>
        /// Sets or returns the date that the Processs is valid upto
        /// </summary>
        [DataMember(Name = "ValidTo", Order = 64, IsRequired = false)]
        public Nullable<DateTime> ValidTo
        {
            get
            {
                return validTo;
            }
            set
            {
                validTo = value;
                OnPropertyChanged("ValidTo");
            }
        }

        /// <summary>
        /// Sets or returns the value whether the process can be executed with Skinning Capture support or not
        /// </summary>
        [DataMember(Name = "SupportsSkinning", Order = 65, IsRequired = false)]
        public bool SupportsSkinning
        {
            get
            {
                return supportsSkinning;
            }
            set
            {
                supportsSkinning = value;
                OnPropertyChanged("SupportsSkinning");
            }
        }

        /// <summary>
        /// Sets or returns whether the Process Intelligence calculations for the process needs to be updated or not
        /// </summary>
        [DataMember(Name = "UpdateProcessIntelligence", Order = 66, IsRequired = false)]
        public bool UpdateProcessIntelligence
        {
            get
            {
                return updateProcessIntelligence;
            }
            set
            {
                updateProcessIntelligence = value;
                OnPropertyChanged("UpdateProcessIntelligence");
            }
        }

        /// <summary>
        /// skin variables with category and extraction mask
        /// </summary>
        [DataMember(Name = "SkinVariables", Order = 67, IsRequired = false)]
        public Variables.VariableCollection SkinVariables
        {
            get
            {
                return skinVariables;
            }
            set
            {
                skinVariables = value;
                OnPropertyChanged("SkinVariables");
            }
        }

        
        /// <summary>
        /// Associated case of the process
        /// </summary>
        [DataMember(Name = "AssociatedCase", Order = 68, IsRequired = false)]
        public CaseProcesses.CaseIdentity AssociatedCase
        {
            get
            {
                return associatedCase;
            }
            set
            {
                associatedCase = value;
                OnPropertyChanged("AssociatedCase");
            }
        }

        /// <summary>
        /// Sets or returns the case completion information associated with this process
        /// </summary>
        [DataMember(Name = "CaseCompletion", Order = 69, IsRequired = false)]
        public CaseCompletion CaseCompletion
        {
            get
            {
                return caseCompletion;
            }
            set
            {
                caseCompletion = value;
                OnPropertyChanged("CaseCompletion");
            }
        }



        /// <summary>
        /// Collection of initialization variables used in Case processes
        /// </summary>
        [DataMember(Name = "InitializationVariables", Order = 70, IsRequired = false)]
        public Variables.VariableIdentityCollection InitializationVariables
        {
            get
            {
                return initializationVariables;
            }
            set
            {
                initializationVariables = value;
                OnPropertyChanged("InitializationVariables");
            }
        }

        /// <summary>
        /// AnnotationCollection for Business Process Case Activity
        /// </summary>
        [DataMember(Name = "Annotations", Order = 71, IsRequired = false)]
        public Annotations.AnnotationCollection Annotations { get; set; }

        /// <summary>
        /// AttachmentCollection for Business Process Case Activity
        /// </summary>
        [DataMember(Name = "Attachments", Order = 72, IsRequired = false)]
        public Attachments.AttachmentCollection Attachments { get; set; }

        /// <summary>
        /// Group Artifact Collection for business process case activity
        /// </summary>
        [DataMember(Name = "GroupArtifacts", Order = 73, IsRequired = false)]
        public GroupArtifacts.GroupArtifactCollection GroupArtifacts { get; set; }

        /// <summary>
        /// CollaborationNodes for Business Process Case Activity
        /// </summary>
        [DataMember(Name = "CollaborationNodes", Order = 74, IsRequired = false)]
        public CollaborationNodes.CollaborationNodeCollection CollaborationNodes { get; set; }

        /// <summary>
        /// Pool for Business Process Case Activity
        /// </summary>
        [DataMember(Name = "Pools", Order = 75, IsRequired = false)]
        public Pools.PoolCollection Pools { get; set; }

        /// <summary>
        /// MessageFlows for Business Process Case Activity
        /// </summary>
        [DataMember(Name = "MessageFlows", Order = 76, IsRequired = false)]
        public MessageFlows.MessageFlowCollection MessageFlows { get; set; }

        /// <summary>
        /// Holds the Predictive Model entity reference
        /// </summary>
        [DataMember(Name = "PredictiveModel", Order = 77, IsRequired = false)]
        public PredictiveModelEntity PredictiveModel
        {
            get
            {
                return predictiveModel;
            }
            set
            {
                predictiveModel = value;
                OnPropertyChanged("PredictiveModel");
            }
        }

        /// <summary>
        /// Process Settings object
        /// </summary>
        [DataMember(Name = "Settings", Order = 78, IsRequired = false)]
        public BusinessProcessSettings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
                OnPropertyChanged("Settings");
            }
        }

        /// <summary>
        /// There is no backing field. The value lives in Settings.CaptureProcessSettings. Its Order
        /// of 79 places it after Settings (78), so on deserialization Settings is read before this
        /// setter runs. Assigning a new Settings object changes what this property returns without
        /// raising a ClassificationGroup notification.
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 79, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ClassificationGroupIdentity ClassificationGroup
        {
            // There is no null check. If Settings or its CaptureProcessSettings is null, this
            // getter throws. Serialization calls it, so writing such an instance fails.
            get { return Settings.CaptureProcessSettings.ClassificationGroup; }
            set
            {
                // This setter needs Settings and Settings.CaptureProcessSettings to be non-null as
                // well. It writes into the shared settings object, so every holder of that
                // Settings instance sees the change.
                Settings.CaptureProcessSettings.ClassificationGroup = value;
                OnPropertyChanged("ClassificationGroup");
            }
        }

        [DataMember(Name = "CaptureEnabled", Order = 80, IsRequired = false)]
        public bool CaptureEnabled
        {
            get
            {
                return captureEnabled;
            }
            set
            {
                captureEnabled = value;
                OnPropertyChanged("CaptureEnabled");
            }
        }

        /// <summary>
        /// Sets or returns the dotnet assembly references mapped to this process
        /// </summary>
        [DataMember(Name = "AssociatedDotNetReferences", Order = 81, IsRequired = false)]
        public Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentityCollection AssociatedDotNetReferences
        {
            get
            {
                return associatedDotNetReferences;
            }
            set
            {
                associatedDotNetReferences = value;
                OnPropertyChanged("AssociatedDotNetReferences");
            }
        }

        /// <summary>
        /// Sets or returns the document process rules
        /// </summary>
        [DataMember(Name = "DocumentProcessRules", Order = 82, IsRequired = false)]
        public Agility.Sdk.Model.DocumentContainer.DocumentProcessRuleCollection DocumentProcessRules
        {
            get
            {
                return documentProcessRules;
            }
            set
            {
                documentProcessRules = value;
                OnPropertyChanged("DocumentProcessRules");
            }
        }

        /// <summary>
        /// Sets or returns whether the Process Definition is Used in an EmbeddedProcess or Subflows in a Process
        /// </summary>
        [DataMember(Name = "IsProcessUsedInEmbeddedOrSubJob", Order = 83, IsRequired = false)]
        public bool IsProcessUsedInEmbeddedOrSubJob { get; set; }

        /// <summary>
        /// Sets or returns the Cnj form identity by default
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cnj", Justification = "Cnj is ok")]
        [DataMember(Name = "CnjFormIdentity", Order = 84, IsRequired = false)]
        public Forms.FormIdentity CnjFormIdentity
        {
            get
            {
                return cnjFormIdentity;
            }
            set
            {
                cnjFormIdentity = value;
                OnPropertyChanged("CnjFormIdentity");
            }
        }

        /// <summary>
        /// Sets or returns whether the Process Definition has Document Container or not
        /// </summary>
        [DataMember(Name = "HasDocumentContainer", Order = 85, IsRequired = false)]
        public bool HasDocumentContainer
        {
            get
            {
                return hasDocumentContainer;
            }
            set
            {
                hasDocumentContainer = value;
                OnPropertyChanged("HasDocumentContainer");
            }
        }

        [DataMember(Name = "IsCaptureProcess", Order = 86, IsRequired = false)]
        public bool IsCaptureProcess
        {
            get
            {
                return isCaptureProcess;
            }
            set
            {
                isCaptureProcess = value;
                OnPropertyChanged("IsCaptureProcess");
            }
        }

        [DataMember(Name = "ReportingTag", Order = 87, IsRequired = false)]
        public string ReportingTag
        {
            get
            {
                return reportingTag;
            }
            set
            {
                reportingTag = value;
                OnPropertyChanged("ReportingTag");
            }
        }

        /// <summary>
        /// Owner and the other auto-implemented properties raise no PropertyChanged. Listeners are
        /// not told when they change, whether by direct assignment or by ConvertFromCoreModel.
        /// </summary>
        [DataMember(Name = "Owner", Order = 88, IsRequired = false)]
        public string Owner { get; set; }

        [DataMember(Name = "CustomServiceGroup", Order = 89, IsRequired = false)]
        public Activities.CustomServiceGroupIdentity CustomServiceGroup { get; set; }

        /// <summary>
        /// ConvertToCoreModel converts these models element by element into a fresh core
        /// collection. A null collection here leaves the core object's own value untouched.
        /// </summary>
        [DataMember(Name = "ProcessDataModels", Order = 90, IsRequired = false)]
        public Server.DataModelCollection ProcessDataModels { get; set; }

        /// <summary>
        /// Converted element by element into a fresh core collection, in the same way as
        /// ProcessDataModels.
        /// </summary>
        [DataMember(Name = "BusinessData", Order = 91, IsRequired = false)]
        public Variables.BusinessDataVariableCollection BusinessData { get; set; }


        /// <summary>
        /// Sets or returns whether the Process Definition has Document Set or not
        /// </summary>
        [DataMember(Name = "HasDocumentSet", Order = 92, IsRequired = false)]
        public bool HasDocumentSet
        {
            get
            {
                return hasDocumentSet;
            }
            set
            {
                hasDocumentSet = value;
                OnPropertyChanged("HasDocumentSet");
            }
        }

        /// <summary>
        /// Comments about the service
        /// </summary>
        [DataMember(Name = "Comments", Order = 93, IsRequired = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Sets or returns the process classification variable identifier
        /// </summary>
        [DataMember(Name = "ClassificationGroupVarId", Order = 94, IsRequired = false)]
        public string ClassificationGroupVarId
        {
            // Read-through to Settings.CaptureProcessSettings. Unlike ClassificationGroup, the
            // getter tolerates a missing Settings or CaptureProcessSettings and returns null.
            // Serialization of this member therefore never fails on them.
            get
            {
                if (Settings != null && Settings.CaptureProcessSettings != null)
                    return Settings.CaptureProcessSettings.ClassificationGroupVarId;
                else
                    return null;
            }
            set
            {
                // The setter has no null check and raises no PropertyChanged. Settings and
                // CaptureProcessSettings must both exist first. Order 94 places this after
                // Settings (78) during deserialization.
                Settings.CaptureProcessSettings.ClassificationGroupVarId = value;
            }
        }

        /// <summary>
        /// Sets of returns the Associated Business rule if any
        /// </summary>
        [DataMember(Name = "AssociatedBusinessRule", Order = 95, IsRequired = false)]
        public BusinessRules.BusinessRuleIdentity AssociatedBusinessRule { get; set; }

        /// <summary>
        /// Sets or returns whether the Associated Data Model has changed after the start of a 
        /// process or not
        /// </summary>
        [DataMember(Name = "HasAssociatedDataModelBeenModified", Order = 96, IsRequired = false)]
        public bool HasAssociatedDataModelBeenModified { get; set; }

        /// <summary>
        /// Constructed by the parameterless constructor. ConvertFromCoreModel converts into this
        /// existing instance, so it must not be null when that method runs with a core
        /// JobCompletionProcess.
        /// </summary>
        [DataMember(Name = "JobCompletionProcess", Order = 97, IsRequired = false)]
        public ProcessIdentity JobCompletionProcess { get; set; }

        #endregion
        #region IExtensibleDataObject members

        /// <summary>
        /// Holds elements from a newer contract version that this type does not know. Because of
        /// this, a round trip through an older client does not drop them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Private members
        ProcessIdentity identity;
        string description;
        DateTime creationDate;
        Resources.ResourceIdentity author;
        Categories.CategoryIdentity category;
        Resources.ResourceIdentity lastModifiedBy;
        DateTime lastModifiedOn;
        string serverId;
        DateTime originalLastModifiedOn;
        
        /// <summary>
        /// ThreadPool is converted without a null check in ConvertToCoreModel, so it must be
        /// non-null there.
        /// </summary>
        ThreadPoolIdentity threadPool; //global thread pool where activity should run on
        Targets.Duration expectedDuration;
        RagStatus rag;
        int color;
        bool synchronous;
        bool transactional;
        bool recordHistory;
        bool trackVariableChanges;
       
        /// <summary>
        /// Zero is also what an unconstructed short holds. Status reads 0 whether or not a
        /// constructor or initializer ran.
        /// </summary>
        short status = 0;
        Variables.VariableIdentityCollection inputVariables;
        Variables.VariableIdentityCollection outputVariables;
        Variables.VariableIdentityCollection initializationVariables;

        Resources.ResourceAccessCollection resourceAccessTokens;
        Resources.ResourceIdentityCollection defaultUsableResources;
        ProcessExceptionCollection exceptions;
        ProcessEventCollection events;

        Variables.VariableCollection skinVariables;
        States.StateCollection states;
        Activities.ActivityNotification notification;

        double expectedCost;
        /// <summary>
        /// Stays 0 after deserialization when the message carries no Priority, because the
        /// constructor value of 1 is only applied by the constructor.
        /// </summary>
        short priority;
        short allocationAlgorithm;

        string helpText;
        string designTimeSettingsXml;
        
        Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity workQueueDefIdentity;
        References.DotNet.DotNetReferenceIdentityCollection associatedDotNetReferences;
        
        DocumentContainer.DocumentProcessRuleCollection documentProcessRules;
        bool updateProcessIntelligence;

        Budget budget;
        bool viewPools;
        bool compatibleWithAllCaseVersions;
        Milestones.MilestoneCollection milestones;
        ProcessIdentity onReleaseProcess;
        Roles.RoleCollection roles;
        Groupings.GroupingCollection groupings;
        VirtualFolders.VirtualFolder virtualFolder;
        Triggers.TriggerCollection triggers;
        ProcessNoteCollection notes;
        Nullable<DateTime> validFrom;
        Nullable<DateTime> validTo;
        bool supportsSkinning;
        CaseProcesses.CaseIdentity associatedCase;
        CaseCompletion caseCompletion;
        PredictiveModelEntity predictiveModel;
        /// <summary>
        /// May be null after deserialization if the message lacks Settings. In that state
        /// ClassificationGroup throws and ClassificationGroupVarId returns null.
        /// </summary>
        BusinessProcessSettings settings;
        bool captureEnabled;
        Forms.FormIdentity cnjFormIdentity;
        bool hasDocumentContainer;
        bool isCaptureProcess;
        string reportingTag;
        bool hasDocumentSet;
        #endregion
        #endregion

        #region public methods

        #region Conversions

        /// <summary>
        /// step3: ConvertToCoreModel method converts a class in Sdk.Model to an equivalent class in Server.Core.Model
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification="its ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        public DalsaTix.Core.Model.Processes.ProcessData ConvertToCoreModel()
        {
            // Every member converted below without a null check must be non-null, or this method
            // throws NullReferenceException. Those members are Identity, ActivityNotification,
            // Annotations, Attachments, Author, Budget, Category, CollaborationNodes,
            // DefaultUsableResources, Events, Exceptions, ExpectedDuration, GroupArtifacts,
            // Groupings, InitializationVariables, InputVariables, LastModifiedBy, MessageFlows,
            // Milestones, Notes, OutputVariables, Pools, Rag, ResourceAccessTokens, Roles,
            // SkinVariables, States, AssociatedDotNetReferences, ThreadPool, Triggers and
            // VirtualFolder. The parameterless constructor creates all of them. A deserialized
            // instance has them only if the message carried them.
            var convertedProcessData = new DalsaTix.Core.Model.Processes.ProcessData();
            convertedProcessData.Identity = this.Identity.ConvertToCoreModel();
            convertedProcessData.ActivityNotification = this.ActivityNotification.ConvertToCoreModel();
            convertedProcessData.AllocationAlgorithm = this.AllocationAlgorithm;

            // Converted items are appended to the collection the new core object already holds,
            // rather than assigned in place of it. Duplicate entries in the source are therefore
            // copied as duplicates, and an empty source leaves the target collection as the core
            // object created it.
            var convertedAnnotationCollection = this.Annotations.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Annotations.Annotation annotation in convertedAnnotationCollection)
                convertedProcessData.Annotations.Add(annotation);

            convertedProcessData.ArrowType = this.ArrowType;
            convertedProcessData.ArrowWeight = this.ArrowWeight;

            // Optional references are converted only when present. When absent, the core object
            // keeps whatever its own constructor gave it.
            if (this.AssociatedCase != null)
                convertedProcessData.AssociatedCase = this.AssociatedCase.ConvertToCoreModel();

            var convertedAttachmentCollection = this.Attachments.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Attachments.Attachment attachment in convertedAttachmentCollection)
                convertedProcessData.Attachments.Add(attachment);

            // Author is dereferenced unconditionally, so a null Author throws here.
            convertedProcessData.Author = this.Author.ConvertToCoreModel();
            convertedProcessData.Budget = this.Budget.ConvertToCoreModel();

            if (this.CaseCompletion != null)
                convertedProcessData.CaseCompletion = this.CaseCompletion.ConvertToCoreModel();

            if (this.PredictiveModel != null)
                convertedProcessData.PredictiveModel = PredictiveModel.ConvertToCoreModel();

            convertedProcessData.Category = this.Category.ConvertToCoreModel();

            var convertedCollaborationNodeCollection = this.CollaborationNodes.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.CollaborationNodes.CollaborationNode collaborationNode in convertedCollaborationNodeCollection)
                convertedProcessData.CollaborationNodes.Add(collaborationNode);

            convertedProcessData.Color = this.Color;
            convertedProcessData.CompatibleWithAllCaseVersions = this.CompatibleWithAllCaseVersions;
            convertedProcessData.CreationDate = this.CreationDate;
            convertedProcessData.CurrentVersion = this.CurrentVersion;

            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Resources.ResourceIdentity> convertedResourceIdentityCollection;
            convertedResourceIdentityCollection = this.DefaultUsableResources.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Resources.ResourceIdentity resourceIdentity in convertedResourceIdentityCollection)
                convertedProcessData.DefaultUsableResources.Add(resourceIdentity);

            convertedProcessData.Description = this.Description;
            convertedProcessData.DesignTimeSettingsXml = this.DesignTimeSettingsXml;

            var convertedProcessEventCollection = this.Events.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Processes.ProcessEvent processEvent in convertedProcessEventCollection)
                convertedProcessData.Events.Add(processEvent);

            var convertedExceptionCollection = this.Exceptions.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Processes.ProcessException tempObject in convertedExceptionCollection)
                convertedProcessData.Exceptions.Add(tempObject);

            convertedProcessData.ExpectedCost = this.ExpectedCost;
            convertedProcessData.ExpectedDuration = this.ExpectedDuration.ConvertToCoreModel();



            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.GroupArtifacts.GroupArtifact> convertedGroupArtifactCollection;
            convertedGroupArtifactCollection = this.GroupArtifacts.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.GroupArtifacts.GroupArtifact GroupArtifact in convertedGroupArtifactCollection)
                convertedProcessData.GroupArtifacts.Add(GroupArtifact);

            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Groupings.Grouping> convertedGroupingCollection;
            convertedGroupingCollection = this.Groupings.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Groupings.Grouping grouping in convertedGroupingCollection)
                convertedProcessData.Groupings.Add(grouping);

            convertedProcessData.HasBudgetTriggers = this.HasBudgetTriggers;
            convertedProcessData.HasDurationTriggers = this.HasDurationTriggers;
            convertedProcessData.HasFloatingRoles = this.HasFloatingRoles;
            convertedProcessData.HasMilestoneTriggers = this.HasMilestoneTriggers;
            convertedProcessData.HelpText = this.HelpText;
            convertedProcessData.IgnoreDuplicateNameCheck = this.IgnoreDuplicateNameCheck;

            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Variables.VariableIdentity> convertedInitializationVariablesCollection;
            convertedInitializationVariablesCollection = this.InitializationVariables.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Variables.VariableIdentity variableIdentity in convertedInitializationVariablesCollection)
                convertedProcessData.InitializationVariables.Add(variableIdentity);

            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Variables.VariableIdentity> convertedInputVariableIdentityCollection;
            convertedInputVariableIdentityCollection = this.InputVariables.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Variables.VariableIdentity variableIdentity in convertedInputVariableIdentityCollection)
                convertedProcessData.InputVariables.Add(variableIdentity);

            convertedProcessData.IsBeingImportedFromExtendedProcessDefinitionLanguage = this.IsBeingImportedFromExtendedProcessDefinitionLanguage;
            convertedProcessData.IsHighestVersion = this.IsHighestVersion;
            convertedProcessData.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            convertedProcessData.LastModifiedOn = this.LastModifiedOn;

            // Short to enum through int, with no range check. A Layout of 9 becomes (LayoutType)9
            // even if no such member is defined, and it is stored as is.
            convertedProcessData.Layout = (DalsaTix.Core.Model.Enumerations.LayoutType)((int)this.Layout);
            convertedProcessData.LayoutDirection = (DalsaTix.Core.Model.Enumerations.LayoutDirectionType)((int)this.LayoutDirection);

            if (this.LockedBy != null)
                convertedProcessData.LockedBy = this.LockedBy.ConvertToCoreModel();

            var convertedMessageFlowCollection = this.MessageFlows.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.MessageFlows.MessageFlow messageFlow in convertedMessageFlowCollection)
                convertedProcessData.MessageFlows.Add(messageFlow);

            var convertedMilestoneCollection = this.Milestones.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Milestones.Milestone milestone in convertedMilestoneCollection)
                convertedProcessData.Milestones.Add(milestone);

            var convertedProcessNoteCollection = this.Notes.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Processes.ProcessNote processNote in convertedProcessNoteCollection)
                convertedProcessData.Notes.Add(processNote);

            if (this.OnReleaseProcess != null)
                convertedProcessData.OnReleaseProcess = this.OnReleaseProcess.ConvertToCoreModel();

            convertedProcessData.OriginalLastModifiedOn = this.OriginalLastModifiedOn;

            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Variables.VariableIdentity> convertedOutputVariableIdentityCollection;
            convertedOutputVariableIdentityCollection = this.OutputVariables.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Variables.VariableIdentity variableIdentity in convertedOutputVariableIdentityCollection)
                convertedProcessData.OutputVariables.Add(variableIdentity);

            convertedProcessData.Overwrite = this.Overwrite;

            var convertedPoolCollection = this.Pools.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Pools.Pool pool in convertedPoolCollection)
                convertedProcessData.Pools.Add(pool);

            convertedProcessData.Priority = this.Priority;
            convertedProcessData.Rag = this.Rag.ConvertToCoreModel();
            convertedProcessData.RecordHistory = this.RecordHistory;
            convertedProcessData.TrackVariableChanges = this.TrackVariableChanges;


            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Resources.ResourceAccess> convertedResourceLogonTokenCollection;
            convertedResourceLogonTokenCollection = this.ResourceAccessTokens.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Resources.ResourceAccess resourceLogonToken in convertedResourceLogonTokenCollection)
                convertedProcessData.ResourceAccessTokens.Add(resourceLogonToken);

            var convertedRoleCollection = this.Roles.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Roles.Role role in convertedRoleCollection)
                convertedProcessData.Roles.Add(role);

            convertedProcessData.ServerId = this.ServerId;

            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Variables.Variable> convertedSkinVariableCollection;
            convertedSkinVariableCollection = this.SkinVariables.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Variables.Variable tempObject in convertedSkinVariableCollection)
                convertedProcessData.SkinVariables.Add(tempObject);

            var convertedStateCollection = this.States.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.States.State state in convertedStateCollection)
                convertedProcessData.States.Add(state);


            DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity> convertedAssociatedDotNetReferenceCollection;
            convertedAssociatedDotNetReferenceCollection = this.AssociatedDotNetReferences.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.References.DotNet.DotNetReferenceIdentity tempObject in convertedAssociatedDotNetReferenceCollection)
                convertedProcessData.AssociatedDotNetReferences.Add(tempObject);


            convertedProcessData.ZoomFactor = this.ZoomFactor;
            // Same unchecked mapping. A Status of 0 becomes the enum value 0, and any other short
            // passes through as its numeric value.
            convertedProcessData.Status = (DalsaTix.Core.Model.Enumerations.ProcessStatusType)((int)this.Status);
            convertedProcessData.SupportsSkinning = this.SupportsSkinning;
            convertedProcessData.CaptureEnabled = this.CaptureEnabled;
            convertedProcessData.IsCaptureProcess = this.IsCaptureProcess;
            convertedProcessData.ReportingTag = this.ReportingTag;

            convertedProcessData.HasDocumentContainer = this.HasDocumentContainer;
            convertedProcessData.HasDocumentSet = this.HasDocumentSet;

            convertedProcessData.Synchronous = this.Synchronous;
            convertedProcessData.ThreadPool = this.ThreadPool.ConvertToCoreModel();
            convertedProcessData.Transactional = this.Transactional;

            var convertedTriggerCollection = this.Triggers.ConvertToCoreModel();
            foreach (DalsaTix.Core.Model.Triggers.Trigger trigger in convertedTriggerCollection)
                convertedProcessData.Triggers.Add(trigger);

            convertedProcessData.UpdateProcessIntelligence = this.UpdateProcessIntelligence;
            convertedProcessData.UseVariablePrefix = this.UseVariablePrefix;
            convertedProcessData.ValidFrom = this.ValidFrom;
            convertedProcessData.ValidTo = this.ValidTo;
            convertedProcessData.ViewActivityCost = this.ViewActivityCost;
            convertedProcessData.ViewActivityDuration = this.ViewActivityDuration;
            convertedProcessData.ViewActivityResources = this.ViewActivityResources;
            convertedProcessData.ViewGroups = this.ViewGroups;
            convertedProcessData.ViewPools = this.ViewPools;

            // Converted without a null check, so VirtualFolder must be non-null here.
            convertedProcessData.VirtualFolder = this.VirtualFolder.ConvertToCoreModel();

            // The SDK holds only a work queue identity, while the core side holds a full
            // WorkQueueDefinition. Only its Identity is filled, and every other member of that
            // definition stays at its constructed default.
            if (this.WorkQueueDefinition != null) {
                convertedProcessData.WorkQueueDefinition = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition();
                convertedProcessData.WorkQueueDefinition.Identity = this.WorkQueueDefinition.ConvertToCoreModel();
            }

            // Settings carries ClassificationGroup and ClassificationGroupVarId inside
            // CaptureProcessSettings. Converting Settings is what transfers ClassificationGroup,
            // which has no assignment of its own in this method.
            if (this.Settings != null) {
                convertedProcessData.Settings = new DalsaTix.Core.Model.Processes.BusinessProcessSettings();
                convertedProcessData.Settings = this.Settings.ConvertToCoreModel();
            }

            if (this.DocumentProcessRules != null) {
                var convertedDocumentProcessRuleCollection = this.DocumentProcessRules.ConvertToCoreModel();
                foreach (DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule documentProcessRule in convertedDocumentProcessRuleCollection)
                    convertedProcessData.DocumentProcessRules.Add(documentProcessRule);
            }

            convertedProcessData.IsProcessUsedInEmbeddedOrSubJob = this.IsProcessUsedInEmbeddedOrSubJob;

            // The converted form identity always leaves here with AutomaticallyPopulate false,
            // whatever value the SDK form identity carried. The flag is forced after conversion,
            // so the value set on the SDK side never reaches the core model.
            if (CnjFormIdentity != null) {
                DalsaTix.Core.Model.Forms.FormIdentity tempFormIdentity = new DalsaTix.Core.Model.Forms.FormIdentity();
                tempFormIdentity.AutomaticallyPopulate = false;
                tempFormIdentity = this.CnjFormIdentity.ConvertToCoreModel();
                tempFormIdentity.AutomaticallyPopulate = false;
                convertedProcessData.CnjFormIdentity = tempFormIdentity;
            }

            convertedProcessData.Owner = this.Owner;

            if (this.CustomServiceGroup != null)
                convertedProcessData.CustomServiceGroup = this.CustomServiceGroup.ConvertToCoreModel();

            // A fresh core collection replaces the core object's own ProcessDataModels. A null
            // source leaves that default in place.
            if (this.ProcessDataModels != null) {
                convertedProcessData.ProcessDataModels = new DalsaTix.Core.Model.Server.DataModelCollection();
                foreach (Agility.Sdk.Model.Server.DataModel dataModel in this.ProcessDataModels) {
                    DalsaTix.Core.Model.Server.DataModel processDataModel = new DalsaTix.Core.Model.Server.DataModel();
                    processDataModel = dataModel.ConvertToCoreModel();
                    convertedProcessData.ProcessDataModels.Add(processDataModel);
                }
            }

            if (this.BusinessData != null) {
                convertedProcessData.BusinessData = new DalsaTix.Core.Model.Variables.BusinessDataVariableCollection();
                foreach (Agility.Sdk.Model.Variables.BusinessDataVariable variable in this.BusinessData) {
                    DalsaTix.Core.Model.Variables.BusinessDataVariable convertedBusinessDataVariable = new DalsaTix.Core.Model.Variables.BusinessDataVariable();
                    convertedBusinessDataVariable = variable.ConvertToCoreModel();
                    convertedProcessData.BusinessData.Add(convertedBusinessDataVariable);
                }
            }

            // The core model names this member BusinessRule, while the SDK calls it
            // AssociatedBusinessRule. ConvertFromCoreModel maps it back the same way.
            if (this.AssociatedBusinessRule != null) {
                convertedProcessData.BusinessRule = new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity();
                convertedProcessData.BusinessRule = this.AssociatedBusinessRule.ConvertToCoreModel();
            }

            convertedProcessData.Comments = this.Comments;
            // Read through the null-tolerant getter. When Settings or CaptureProcessSettings is
            // missing, the core object receives null.
            convertedProcessData.ClassificationGroupVarId = this.ClassificationGroupVarId;

            convertedProcessData.HasAssociatedDataModelBeenModified = this.HasAssociatedDataModelBeenModified;

            if (this.JobCompletionProcess != null)
                convertedProcessData.JobCompletionProcess = this.JobCompletionProcess.ConvertToCoreModel();

            return convertedProcessData;
        }//ConvertToCoreModel

        /// <summary>
        /// step4: ConverFromCoreModel method converts a class defined in S.S.M to an equivalent class in Sdk
        /// </summary>
        /// <param name="coreModelObject"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:coupledwith83differenttypes", Justification = "This is valid")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is valid")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessData coreModelObject)
        {
            // Merges the core object into this instance rather than replacing it. Most nested
            // members are converted into the objects this instance already holds. When a core
            // member is null, the matching member here keeps its previous value and is not
            // cleared. Reusing one instance for two core objects can therefore leave values from
            // the first behind.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // This check tests this side, not the core side. If this.Identity is null the identity
            // is skipped entirely, and a null core Identity is still passed on to
            // Identity.ConvertFromCoreModel.
            if (this.Identity != null)
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);

            // Converted into the existing ActivityNotification, which must be non-null when the
            // core value is present.
            if (coreModelObject.ActivityNotification != null)
                this.ActivityNotification.ConvertFromCoreModel(coreModelObject.ActivityNotification);

            this.AllocationAlgorithm = coreModelObject.AllocationAlgorithm;

            if (coreModelObject.Annotations != null)
                this.Annotations.ConvertFromCoreModel(coreModelObject.Annotations);

            this.ArrowType = coreModelObject.ArrowType;
            this.ArrowWeight = coreModelObject.ArrowWeight;

            // The constructor leaves AssociatedCase null, so a new instance is allocated before
            // conversion. PredictiveModel, LockedBy, OnReleaseProcess, WorkQueueDefinition and
            // AssociatedBusinessRule are handled the same way.
            if (coreModelObject.AssociatedCase != null) {
                this.AssociatedCase = new CaseProcesses.CaseIdentity();
                this.AssociatedCase.ConvertFromCoreModel(coreModelObject.AssociatedCase);
            }

            if (coreModelObject.Attachments != null)
                this.Attachments.ConvertFromCoreModel(coreModelObject.Attachments);

            if (coreModelObject.Author != null)
                this.Author.ConvertFromCoreModel(coreModelObject.Author);

            if (coreModelObject.Budget != null)
                this.Budget.ConvertFromCoreModel(coreModelObject.Budget);

            if (coreModelObject.CaseCompletion != null)
                this.CaseCompletion.ConvertFromCoreModel(coreModelObject.CaseCompletion);

            if (coreModelObject.Category != null)
                this.Category.ConvertFromCoreModel(coreModelObject.Category);

            if (coreModelObject.PredictiveModel != null) {
                this.PredictiveModel = new PredictiveModelEntity();
                this.PredictiveModel.ConvertFromCoreModel(coreModelObject.PredictiveModel);
            }

            if (coreModelObject.CollaborationNodes != null)
                this.CollaborationNodes.ConvertFromCoreModel(coreModelObject.CollaborationNodes);

            this.Color = coreModelObject.Color;
            this.CompatibleWithAllCaseVersions = coreModelObject.CompatibleWithAllCaseVersions;
            this.CreationDate = coreModelObject.CreationDate;
            this.CurrentVersion = coreModelObject.CurrentVersion;
            this.ServerId = coreModelObject.ServerId;

            // The guard is on this side. The core DefaultUsableResources is passed through even
            // when it is null.
            if (this.DefaultUsableResources != null)
                this.DefaultUsableResources.ConvertFromCoreModel(coreModelObject.DefaultUsableResources);

            this.Description = coreModelObject.Description;
            this.DesignTimeSettingsXml = coreModelObject.DesignTimeSettingsXml;

            if (coreModelObject.Events != null)
                this.Events.ConvertFromCoreModel(coreModelObject.Events);

            // This is the only collection created on demand here. Every other collection must
            // already exist when its core counterpart is non-null.
            if (coreModelObject.Exceptions != null) {
                if (this.Exceptions == null)
                    this.Exceptions = new ProcessExceptionCollection();
                this.Exceptions.ConvertFromCoreModel(coreModelObject.Exceptions);
            }

            this.ExpectedCost = coreModelObject.ExpectedCost;

            if (coreModelObject.ExpectedDuration != null)
                this.ExpectedDuration.ConvertFromCoreModel(coreModelObject.ExpectedDuration);

            if (coreModelObject.GroupArtifacts != null)
                this.GroupArtifacts.ConvertFromCoreModel(coreModelObject.GroupArtifacts);

            if (coreModelObject.Groupings != null)
                this.Groupings.ConvertFromCoreModel(coreModelObject.Groupings);

            if (coreModelObject.AssociatedDotNetReferences != null)
                this.AssociatedDotNetReferences.ConvertFromCoreModel(coreModelObject.AssociatedDotNetReferences);

            this.HasBudgetTriggers = coreModelObject.HasBudgetTriggers;
            this.HasDurationTriggers = coreModelObject.HasDurationTriggers;
            this.HasFloatingRoles = coreModelObject.HasFloatingRoles;
            this.HasMilestoneTriggers = coreModelObject.HasMilestoneTriggers;
            this.HelpText = coreModelObject.HelpText;
            this.IgnoreDuplicateNameCheck = coreModelObject.IgnoreDuplicateNameCheck;

            if (coreModelObject.InitializationVariables != null)
                this.InitializationVariables.ConvertFromCoreModel(coreModelObject.InitializationVariables);

            if (coreModelObject.InputVariables != null)
                this.InputVariables.ConvertFromCoreModel(coreModelObject.InputVariables);

            this.IsBeingImportedFromExtendedProcessDefinitionLanguage = coreModelObject.IsBeingImportedFromExtendedProcessDefinitionLanguage;
            this.IsHighestVersion = coreModelObject.IsHighestVersion;

            if (coreModelObject.LastModifiedBy != null)
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);

            this.LastModifiedOn = coreModelObject.LastModifiedOn;

            // Enum to short through int. In the default unchecked context a value above 32767
            // wraps around: 40000 becomes -25536.
            this.Layout = (short)((int)coreModelObject.Layout);
            this.LayoutDirection = (short)((int)coreModelObject.LayoutDirection);

            // A null core LockedBy leaves any earlier LockedBy on this instance in place.
            if (coreModelObject.LockedBy != null) {
                this.LockedBy = new Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            if (coreModelObject.MessageFlows != null)
                this.MessageFlows.ConvertFromCoreModel(coreModelObject.MessageFlows);

            if (coreModelObject.Milestones != null)
                this.Milestones.ConvertFromCoreModel(coreModelObject.Milestones);

            if (coreModelObject.Notes != null)
                this.Notes.ConvertFromCoreModel(coreModelObject.Notes);

            if (coreModelObject.OnReleaseProcess != null) {
                this.OnReleaseProcess = new ProcessIdentity();
                this.OnReleaseProcess.ConvertFromCoreModel(coreModelObject.OnReleaseProcess);
            }

            this.OriginalLastModifiedOn = coreModelObject.OriginalLastModifiedOn;

            if (coreModelObject.OutputVariables != null)
                this.OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);

            this.Overwrite = coreModelObject.Overwrite;

            if (coreModelObject.Pools != null)
                this.Pools.ConvertFromCoreModel(coreModelObject.Pools);

            this.Priority = coreModelObject.Priority;

            if (coreModelObject.Rag != null)
                this.Rag.ConvertFromCoreModel(coreModelObject.Rag);

            this.RecordHistory = coreModelObject.RecordHistory;
            this.TrackVariableChanges = coreModelObject.TrackVariableChanges;

            // The guard is on this side, as with DefaultUsableResources. A null core collection is
            // still passed on.
            if (this.ResourceAccessTokens != null)
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);

            if (coreModelObject.Roles != null)
                this.Roles.ConvertFromCoreModel(coreModelObject.Roles);

            this.ServerId = coreModelObject.ServerId;

            if (coreModelObject.SkinVariables != null)
                this.SkinVariables.ConvertFromCoreModel(coreModelObject.SkinVariables);

            if (coreModelObject.States != null)
                this.States.ConvertFromCoreModel(coreModelObject.States);

            // Narrowed in the same way as Layout. Values outside the short range wrap.
            this.Status = (short)((int)coreModelObject.Status);
            this.SupportsSkinning = coreModelObject.SupportsSkinning;
            this.CaptureEnabled = coreModelObject.CaptureEnabled;
            this.IsCaptureProcess = coreModelObject.IsCaptureProcess;
            this.ReportingTag = coreModelObject.ReportingTag;
            this.HasDocumentContainer = coreModelObject.HasDocumentContainer;
            this.HasDocumentSet = coreModelObject.HasDocumentSet;

            this.Synchronous = coreModelObject.Synchronous;

            if (coreModelObject.ThreadPool != null)
                this.ThreadPool.ConvertFromCoreModel(coreModelObject.ThreadPool);

            this.Transactional = coreModelObject.Transactional;

            if (coreModelObject.Triggers != null)
                this.Triggers.ConvertFromCoreModel(coreModelObject.Triggers);

            this.UpdateProcessIntelligence = coreModelObject.UpdateProcessIntelligence;
            this.UseVariablePrefix = coreModelObject.UseVariablePrefix;
            this.ValidFrom = coreModelObject.ValidFrom;
            this.ValidTo = coreModelObject.ValidTo;
            this.ViewActivityCost = coreModelObject.ViewActivityCost;
            this.ViewActivityDuration = coreModelObject.ViewActivityDuration;
            this.ViewActivityResources = coreModelObject.ViewActivityResources;
            this.ViewGroups = coreModelObject.ViewGroups;
            this.ViewPools = coreModelObject.ViewPools;

            this.ZoomFactor = coreModelObject.ZoomFactor;

            if (coreModelObject.VirtualFolder != null)
                this.VirtualFolder.ConvertFromCoreModel(coreModelObject.VirtualFolder);

            // Only the identity of the core work queue definition is carried back. The rest of
            // that definition is not represented on this side.
            if (coreModelObject.WorkQueueDefinition != null) {
                this.WorkQueueDefinition = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition.Identity);
            }

            // Converted into the existing Settings, which must be non-null when the core value is
            // present. This step must stay ahead of the ClassificationGroupVarId assignment below,
            // which writes through Settings.CaptureProcessSettings.
            if (coreModelObject.Settings != null)
                this.Settings.ConvertFromCoreModel(coreModelObject.Settings);

            if (coreModelObject.DocumentProcessRules != null)
                this.DocumentProcessRules.ConvertFromCoreModel(coreModelObject.DocumentProcessRules);

            this.IsProcessUsedInEmbeddedOrSubJob = coreModelObject.IsProcessUsedInEmbeddedOrSubJob;

            // Filled in place, so CnjFormIdentity must be non-null when the core value is present.
            if (coreModelObject.CnjFormIdentity != null)
                this.CnjFormIdentity.ConvertFromCoreModel(coreModelObject.CnjFormIdentity);

            this.Owner = coreModelObject.Owner;

            if (coreModelObject.CustomServiceGroup != null)
                this.CustomServiceGroup.ConvertFromCoreModel(coreModelObject.CustomServiceGroup);

            if (coreModelObject.ProcessDataModels != null)
                this.ProcessDataModels.ConvertFromCoreModel(coreModelObject.ProcessDataModels);

            if (coreModelObject.BusinessData != null)
                this.BusinessData.ConvertFromCoreModel(coreModelObject.BusinessData);

            if (coreModelObject.BusinessRule != null) {
                this.AssociatedBusinessRule = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
                this.AssociatedBusinessRule.ConvertFromCoreModel(coreModelObject.BusinessRule);
            }
            this.Comments = coreModelObject.Comments;
            // The setter throws if Settings or CaptureProcessSettings is null. That holds even
            // when the core value itself is null, because the assignment always runs.
            this.ClassificationGroupVarId = coreModelObject.ClassificationGroupVarId;

            this.HasAssociatedDataModelBeenModified = coreModelObject.HasAssociatedDataModelBeenModified;
            // Filled in place. JobCompletionProcess must still hold the instance the constructor
            // created, or this throws.
            if (coreModelObject.JobCompletionProcess != null)
                this.JobCompletionProcess.ConvertFromCoreModel(coreModelObject.JobCompletionProcess);

        }//ConvertFrom CoreModel
        #endregion
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. A subscriber removed between the null test
            // and the call cannot then turn the invocation into a null dereference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
    #endregion
}
#pragma warning restore CS1570 // XML comment has badly formed XML
