using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// XPDL constants
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public static class XpdlConstants
    {
        #region Constants

        /// <summary>
        /// Namespace
        /// </summary>
        public const string Namespace1 = "Xpdl2";

        /// <summary>
        /// Version
        /// </summary>
        public const double Version = 2.0;

        /// <summary>
        /// The variable id length.
        /// </summary>
        public const int VariableIdLength = 30; //Variable Id length

        /// <summary>
        /// The variable display name length.
        /// </summary>
        public const int VariableDisplayNameLength = 50; //Variable length

        /// <summary>
        /// The ActivityName length.
        /// </summary>
        public const int ActivityNameLength = 40;//Activity Name length

        /// <summary>
        /// The Activity Description length.
        /// </summary>
        public const int ActivityDes = 255; //Activity Description length

        /// <summary>
        /// The ProcessName length.
        /// </summary>
        public const int ProcessNameLength = 40; //Process Name length

        /// <summary>
        /// The Process Description length.
        /// </summary>
        public const int ProcessDescriptionLength = 2000; //Process Description length

        /// <summary>
        /// Length Error
        /// </summary>
        public const string LengthError = " Length or Format Error ";
        
        /// <summary>
        /// The ID Attribute
        /// </summary>
        public const string IdAttribute = "Id";

        /// <summary>
        /// The Name Attribute
        /// </summary>
        public const string NameAttribute = "Name";

        /// <summary>
        /// The description attribute
        /// </summary>
        public const string DescriptionAttribute = "Description";

        /// <summary>
        /// The Type Attribute
        /// </summary>
        public const string TypeAttribute = "Type";

        /// <summary>
        /// The Author Attribute
        /// </summary>
        public const string AuthorAttribute = "Author";

        /// <summary>
        /// The Trigger Attribute
        /// </summary>
        public const string TriggerAttribute = "Trigger";

        /// <summary>
        /// The Text Attribute
        /// </summary>
        public const string TextAttribute = "Text";

        /// <summary>
        /// The Namespace Attribute 1
        /// </summary>
        public const string NamespaceAttribute1 = "xmlns";

        /// <summary>
        /// The Namespace Attribute 2
        /// </summary>
        public const string NamespaceAttribute2 = "xmlns:Xpdl2";

        /// <summary>
        /// The Execution Attribute
        /// </summary>
        public const string ExecutionAttribute = "Execution";

        /// <summary>
        /// The Direction Attribute
        /// </summary>
        public const string DirectionAttribute = "Direction";

        /// <summary>
        /// The Formal Attribute
        /// </summary>
        public const string FormalAttribute = "Formal";

        /// <summary>
        /// The lane id attribute
        /// </summary>
        public const string LaneIdAttribute = "LaneId";

        /// <summary>
        /// The boundry visible attribute
        /// </summary>
        public const string BoundaryVisibleAttribute = "BoundaryVisible";

        /// <summary>
        /// Source attribute
        /// </summary>
        public const string SourceAttribute = "Source";

        /// <summary>
        /// Target attribute
        /// </summary>
        public const string TargetAttribute = "Target";

        /// <summary>
        /// The Invalid Contents
        /// </summary>
        public const string InvalidContents = " Attributes in Xpdl are not valid";

        /// <summary>
        /// Artifact type attribute
        /// </summary>
        public const string ArtifactTypeAttribute = "ArtifactType";

        /// <summary>
        /// Text annotation attribute
        /// </summary>
        public const string TextAnnotationAttribute = "TextAnnotation";

                /// <summary>
        /// The Package Tag
        /// </summary>
        public const string PackageTag = "Package";

        /// <summary>
        /// The Package Header Tag
        /// </summary>
        public const string PackageHeaderTag = "PackageHeader";

        /// <summary>
        /// The Package Version Tag
        /// </summary>
        public const string PackageVersionTag = "XPDLVersion";

        /// <summary>
        /// The Participants Tag
        /// </summary>
        public const string ParticipantsTag = "Participants";

        /// <summary>
        /// The Participant Tag
        /// </summary>
        public const string ParticipantTag = "Participant";

        /// <summary>
        /// The Participant type Tag
        /// </summary>
        public const string ParticipantTypeTag = "ParticipantType";

        /// <summary>
        /// The Process Header Tag
        /// </summary>
        public const string ProcessHeaderTag = "ProcessHeader";

        /// <summary>
        /// The Redefine Header Tag
        /// </summary>
        public const string RedefineHeaderTag = "RedefinableHeader";

        /// <summary>
        /// The WorkflowProcesses Tag
        /// </summary>
        public const string WorkflowProcessesTag = "WorkflowProcesses";

        /// <summary>
        /// The WorkflowProcess Tag
        /// </summary>
        public const string WorkflowProcessTag = "WorkflowProcess";

        /// <summary>
        /// Duration Unit
        /// </summary>
        public const string DurationUnitTag = "DurationUnit";

        /// <summary>
        /// Limit Tag
        /// </summary>
        public const string LimitTag = "Limit";

        /// <summary>
        /// Priority Tag
        /// </summary>
        public const string PriorityTag = "Priority";

        /// <summary>
        /// Publication Status Tag
        /// </summary>
        public const string PublicationStatusTag = "PublicationStatus";

        /// <summary>
        /// The DataFields Tag
        /// </summary>
        public const string DataFieldsTag = "DataFields";

        /// <summary>
        /// The DataField Tag
        /// </summary>
        public const string DataFieldTag = "DataField";
        /// <summary>
        /// The DataType Tag
        /// </summary>
        public const string DataTypeTag = "DataType";

        /// <summary>
        /// The BasicType Tag
        /// </summary>
        public const string BasicTypeTag = "BasicType";

        /// <summary>
        /// The IsArray Attribute
        /// </summary>
        public const string IsArrayAttribute = "IsArray";

        /// <summary>
        /// The InitialValue Tag
        /// </summary>
        public const string InitialValueTag = "InitialValue";

        /// <summary>
        /// The Activities Tag
        /// </summary>
        public const string ActivitiesTag = "Activities";

        /// <summary>
        /// The Activity Tag
        /// </summary>
        public const string ActivityTag = "Activity";

        /// <summary>
        /// The Event Tag
        /// </summary>
        public const string EventTag = "Event";

        /// <summary>
        /// The StartEvent Tag
        /// </summary>
        public const string StartEventTag = "StartEvent";

        /// <summary>
        /// The EndEvent Tag
        /// </summary>
        public const string EndEventTag = "EndEvent";

        /// <summary>
        /// The Implementation Tag
        /// </summary>
        public const string ImplementationTag = "Implementation";

        /// <summary>
        /// The Node Graphics Infos Tag
        /// </summary>
        public const string NodeGraphicsInfoOuterTag = "NodeGraphicsInfos";

        /// <summary>
        /// The Node Graphics Info Tag
        /// </summary>
        public const string NodeGraphicsInfoTag = "NodeGraphicsInfo";

        /// <summary>
        /// The Coordinates Tag
        /// </summary>
        public const string CoordinatesTag = "Coordinates";

        /// <summary>
        /// The x Coordinate Attribute
        /// </summary>
        public const string XCoordinateAttribute = "XCoordinate";

        /// <summary>
        /// The y Coordinate Attribute
        /// </summary>
        public const string YCoordinateAttribute = "YCoordinate";

        /// <summary>
        /// The Height Attribute
        /// </summary>
        public const string HeightAttribute = "Height";

        /// <summary>
        /// The Width Attribute
        /// </summary>
        public const string WidthAttribute = "Width";

        /// <summary>
        /// The Fill Color Tag
        /// </summary>
        public const string FillColorTag = "FillColor";

        /// <summary>
        /// The Transitions Tag
        /// </summary>
        public const string TransitionsTag = "Transitions";

        /// <summary>
        /// The Transition Tag
        /// </summary>
        public const string TransitionTag = "Transition";

        /// <summary>
        /// The From Attribute
        /// </summary>
        public const string FromAttribute = "From";

        /// <summary>
        /// The To Attribute
        /// </summary>
        public const string ToAttribute = "To";

        /// <summary>
        /// The Results Attribute
        /// </summary>
        public const string ResultAttribute = "Result";

        /// <summary>
        /// The Performer Tag
        /// </summary>
        public const string PerformerTag = "Performer";

        /// <summary>
        /// The Performers Tag
        /// </summary>
        public const string PerformersTag = "Performers"; // Assigned resources tag

        /// <summary>
        /// The VersionTag
        /// </summary>
        public const string VersionTag = "Version";

        /// <summary>
        /// The Waiting TimeTag
        /// </summary>
        public const string WaitingTimeTag = "WaitingTime";

        /// <summary>
        /// The DurationTag
        /// </summary>
        public const string DurationTag = "Duration";

        /// <summary>
        /// The DeadlineTag
        /// </summary>
        public const string DeadlineTag = "Deadline";

        /// <summary>
        /// The Route Tag
        /// </summary>
        public const string RouteTag = "Route";

        /// <summary>
        /// The GatewayType Tag
        /// </summary>
        public const string GatewayTypeTag = "GatewayType";

        /// <summary>
        /// The Transition Restrictions Tag
        /// </summary>
        public const string TransitionRestrictionsTag = "TransitionRestrictions";

        /// <summary>
        /// The Transition Restriction Tag
        /// </summary>
        public const string TransitionRestrictionTag = "TransitionRestriction";

        /// <summary>
        /// The Split Tag
        /// </summary>
        public const string SplitTag = "Split";

        /// <summary>
        /// The Join Tag
        /// </summary>
        public const string JoinTag = "Join";

        /// <summary>
        /// The TransitionRefs Tag
        /// </summary>
        public const string TransitionReferencesTag = "TransitionRefs";

        /// <summary>
        /// The TransitionRef Tag
        /// </summary>
        public const string TransitionReferenceTag = "TransitionRef";

        /// <summary>
        /// The Condition Tag
        /// </summary>
        public const string ConditionTag = "Condition";

        /// <summary>
        /// The default condition
        /// </summary>
        public const string DefaultCondition = "TRUE";

        /// <summary>
        /// The TimeEstimation Tag
        /// </summary>
        public const string TimeEstimation = "TimeEstimation";

        /// <summary>
        /// The ValidFrom Tag
        /// </summary>
        public const string ValidFromTag = "ValidFrom";

        /// <summary>
        /// The ValidTo Tag
        /// </summary>
        public const string ValidToTag = "ValidTo";

        /// <summary>
        /// The SubFlow tag
        /// </summary>
        public const string SubFlow = "SubFlow";

        /// <summary>
        /// The Formal Parameters tag
        /// </summary>
        public const string FormalParameters = "FormalParameters";

        /// <summary>
        /// The Formal Parameter tag
        /// </summary>
        public const string FormalParameter = "FormalParameter";

        /// <summary>
        /// The Type Declarations tag
        /// </summary>
        public const string TypeDeclarationsTag = "TypeDeclarations";

        /// <summary>
        /// The Type Declaration tag
        /// </summary>
        public const string TypeDeclarationTag = "TypeDeclaration";

        /// <summary>
        /// The Mode tag
        /// </summary>
        public const string ModeTag = "Mode";

        /// <summary>
        /// The Actual Parameters tag
        /// </summary>
        public const string ActualParametersTag = "ActualParameters";

        /// <summary>
        /// The Actual Parameter tag
        /// </summary>
        public const string ActualParameterTag = "ActualParameter";

        /// <summary>
        /// The Data Mappings tag
        /// </summary>
        public const string DataMappingsTag = "DataMappings";

        /// <summary>
        /// The Data Mapping tag
        /// </summary>
        public const string DataMappingTag = "DataMapping";

        /// <summary>
        /// The Actual tag
        /// </summary>
        public const string ActualTag = "Actual";

        /// <summary>
        /// The Process attribute
        /// </summary>
        public const string ProcessAttribute = "Process";

        /// <summary>
        /// The Main Pool attribute
        /// </summary>
        public const string MainPoolAttribute = "MainPool";

        /// <summary>
        /// The Lane's tag.
        /// </summary>
        public const string LanesTag = "Lanes";

        /// <summary>
        /// Lane tag
        /// </summary>
        public const string LaneTag = "Lane";

        /// <summary>
        /// The Pools tag.
        /// </summary>
        public const string PoolsTag = "Pools";

        /// <summary>
        /// The Pool tag.
        /// </summary>
        public const string PoolTag = "Pool";

        /// <summary>
        /// The Message flows tag.
        /// </summary>
        public const string MessageFlowsTag = "MessageFlows";

        /// <summary>
        /// The Message flow tag.
        /// </summary>
        public const string MessageFlowTag = "MessageFlow";

        /// <summary>
        /// Artifacts tag
        /// </summary>
        public const string ArtifactsTag = "Artifacts";

        /// <summary>
        /// The Artifact tag.
        /// </summary>
        public const string ArtifactTag = "Artifact";

        /// <summary>
        /// The associations tag
        /// </summary>
        public const string AssociationsTag = "Associations";

        /// <summary>
        /// The Association tag.
        /// </summary>
        public const string AssociationTag = "Association";

        /// <summary>
        /// Data Object tag
        /// </summary>
        public const string DataObjectTag = "DataObject";

        /// <summary>
        /// The ExceptionName Tag
        /// </summary>
        public const string ExceptionName = "ExceptionName";

        /// <summary>
        /// The Tag for DeadlineDuration
        /// </summary>
        public const string DeadlineDurationTag = "DeadlineDuration";

        /// <summary>
        /// The Tag for SimulationInformation
        /// </summary>
        public const string SimulationInformationTag = "SimulationInformation";

        /// <summary>
        /// The Tag for Cost
        /// </summary>
        public const string CostTag = "Cost";

        /// <summary>
        /// The Tag for TaskManual
        /// </summary>
        public const string TaskManualTag = "TaskManual";

        /// <summary>
        /// The Tag for TaskUser
        /// </summary>
        public const string TaskUserTag = "TaskUser";

        /// <summary>
        /// The Tag for Task
        /// </summary>
        public const string TaskTag = "Task";

        /// <summary>
        /// Activity Level Tag
        /// </summary>
        public const string ActivityLevelTag = "Activity Level ";//place a space after Activity at the end

        /// <summary>
        /// Mapping Tag
        /// </summary>
        public const string MappingTag = " Mapping ";

        /// <summary>
        /// Variable Mapping Tag
        /// </summary>
        public const string VariableMappingTag = " Variable Mapping ";

        /// <summary>
        /// Node level tag
        /// </summary>
        public const string NodeLevelTag = "Node Level ";

        /// <summary>
        /// Start/End node based XPDL check
        /// </summary>
        public const string StartEndNodeTag = "Start/End Node";

        /// <summary>
        /// Input/output variables for an activity(MSVisio)XPDL check
        /// </summary>
        public const string InputOutputTag = "Input/output variables for an activity";

        /// <summary>
        /// Max for node checking
        /// </summary>
        public const string MaxTag = "max";

        /// <summary>
        /// Input/output variables for a pro l2
        /// </summary>
        public const string ProcessVariablesTag = "Process Variables";

        /// <summary>
        /// Collaboration node checking from Imported xpdl or from MSVisio
        /// </summary>
        public const string CollaborationNodesTag = "Collaboration Nodes";

        /// <summary>
        /// Annotaions Tag
        /// </summary>
        public const string AnnotationsTag = "Annotations ";

        /// <summary>
        /// Group Artifacts Tag
        /// </summary>
        public const string GroupArtifactsTag = "Group Artifacts ";

        /// <summary>
        /// Package import tag
        /// </summary>
        public const string PackageImportTag = "Package Import:";

        /// <summary>
        /// Default gateway type
        /// </summary>
        public const string DefaultGatewayType = "Xor";
        #endregion
    }
}
