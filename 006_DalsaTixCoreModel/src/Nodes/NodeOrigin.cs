#region Using references
using System;
using System.Runtime.Serialization;
#endregion Using references

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Links a node to the node it originated from, along a path.
    /// </summary>
    [DataContract]
    public class NodeOrigin
    {
        /// <summary>
        /// Version of an embedded process when none is chosen: the dynamic version is used.
        /// </summary>
        public const short VERSION_NOT_SELECTED = -1;

        /// <summary>
        /// This class carries no DataMember attributes, so DataContractSerializer sends none of
        /// these properties.
        /// </summary>
        public short NodeId
        {
            get;
            set;
        }
        public short OriginNodeId
        {
            get;
            set;
        }
		public Int32 PathId
		{ get; set; }
	}
}
