/*
 * Data-contract carrier for a node comparison. The version, node identity array and variable list
 * each appear twice, once for each side. The node is held only for the side being compared with,
 * and page renditions appear once. It holds only auto-properties and does no comparing itself.
 */
#region NameSpaces

using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture;
using System.Diagnostics.CodeAnalysis;

#endregion NameSpaces

namespace DalsaTix.Core.Model.Nodes
{
	[DataContract]
	public class NodeCompareInfo
	{
		#region Node properties

		[DataMember]
		public Node NodeToCompareWith {
			get;
			set;
		}

		[DataMember]
		public double Version {
			get;
			set;
		}				

		[DataMember]
		public double VersionToCompareWith {
			get;
			set;
		}

		/// <summary>
		/// The array is exposed by reference, so whoever sets or reads it works on the same
		/// instance.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "It is an array of node identities to passed for node comparison")]
		[DataMember]
		public NodeIdentity[] NodeIdentities {
			get;
			set;
		}

		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "It is an array of node identities to passed for node comparison")]
		[DataMember]
		public NodeIdentity[] NodeIdentitiesToCompareWith {
			get;
			set;
		}

		#region Variable Lists

		[DataMember]
		public VariableCollection AllVariables {
			get;
			set;
		}

		[DataMember]
		public VariableCollection AllVariablesToCompareWith {
			get;
			set;
		}

		#endregion

		[DataMember]
		public PageRenditionCollection PageRenditions
		{
			get;
			set;
		}

		#endregion
	}
}
