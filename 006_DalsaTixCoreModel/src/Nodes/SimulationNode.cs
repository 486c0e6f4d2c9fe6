/*
 * Derives a simulation node from Node without adding members, giving a distinct type for
 * data-contract and XML serialization. Instances come either empty, from the parameterless
 * constructor, or filled from an existing node. The filling constructor copies the node's
 * properties one at a time through their setters.
 */
#region NameSpaces

using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;

#endregion  NameSpaces

namespace DalsaTix.Core.Model.Nodes
{
	/// <summary>
	/// Class defining a node
	/// </summary>
	[DataContract]
	[KnownTypeAttribute(typeof(SimulationNode))]
	[XmlIncludeAttribute(typeof(SimulationNode))]
	public class SimulationNode : Node
	{		
		#region Constructors

		/// <summary>
		/// XmlSerializer can only create types that have a parameterless constructor, so this one
		/// is required.
		/// </summary>
		public SimulationNode()
		{
		}

		public SimulationNode(Node node)
		{
			// Throws through the validator when node is null, before any property is touched.
			ArgumentValidator.ValidateForNotNull("node", node);

			// Only the properties listed here carry over. A property added to Node later is not
			// copied unless it is also added to this list.
			this.ActivationProbability = node.ActivationProbability;
			this.Allocate = node.Allocate;
			this.Annotations = node.Annotations;
			this.Attachments = node.Attachments;
			this.AvailableFireEvent = node.AvailableFireEvent;
			this.BranchingRules = node.BranchingRules;
			this.CollaborationNodes = node.CollaborationNodes;
			this.Colour = node.Colour;
			this.CompletedFireEvent = node.CompletedFireEvent;
			this.Dependants = node.Dependants;
			this.DesignTimeSettingsXml = node.DesignTimeSettingsXml;
			this.Destinations = node.Destinations;
			this.EmbeddedName = node.EmbeddedName;
			this.EmbeddedProcessCount = node.EmbeddedProcessCount;
			this.EndNodeEventType = node.EndNodeEventType;
			this.GroupArtifacts = node.GroupArtifacts;
			this.Height = node.Height;
			this.HelpText = node.HelpText;
			// Identity comes from the source as well, so the simulation node has the same id and
			// name as the node it was built from.
			this.Identity = node.Identity;
			this.IsAfterStartNode = node.IsAfterStartNode;
			this.IsLibraryItem = node.IsLibraryItem;
			this.LibraryItemName = node.LibraryItemName;
			this.MilestoneAvailable = node.MilestoneAvailable;
			this.MilestoneCompleted = node.MilestoneCompleted;
			this.MobileFriendly = node.MobileFriendly;
			this.NodeDescription = node.NodeDescription;
			this.NodeType = node.NodeType;
			this.Origins = node.Origins;
			this.PathId = node.PathId;
			this.Process = node.Process;
			this.RuntimeSettings = node.RuntimeSettings;
			this.ShouldEvaluateScoreWhenAvailable = node.ShouldEvaluateScoreWhenAvailable;
			this.ShouldEvaluateScoreWhenCompleted = node.ShouldEvaluateScoreWhenCompleted;
			this.StartNodeEventType = node.StartNodeEventType;
			this.States = node.States;
			this.Status = node.Status;
			this.SwimLane = node.SwimLane;
			this.TextPosition = node.TextPosition;
			this.TitlePosition = node.TitlePosition;
			this.TrackVariableChanges = node.TrackVariableChanges;
			this.Width = node.Width;
			this.XPosition = node.XPosition;
			this.YPosition = node.YPosition;			
		}

		#endregion
	}
}
