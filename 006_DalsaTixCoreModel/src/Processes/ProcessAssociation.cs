using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    using System.Xml.Schema;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// A container object that defines the specific unit of "associatedType"
    /// </summary>
    [DataContract]
    public class ProcessAssociation
    {
        /// <summary>
        /// Gets or sets the associated by. This is the process, that is doing the attach, for e.g if agent1 attaches process Process2 with agent2, then associatedBy = agent1
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public ProcessIdentity AssociatedBy
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the associatedProcess. This is the process, that is associated. for e.g if agent1 attaches process Process2 with agent2, then associatedProcess= Process2
        /// </summary>
        [DataMember]
        public ProcessIdentity AssociatedProcess
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the "AssociatedType".This is the type of process, that is associated. for e.g if agent1 attaches process,Process2 with agent2, then AssociatedType= Process
        /// </summary>
        [DataMember]
        public AssociatedType AssociationType
        {
            // The property is named AssociationType while its type is AssociatedType; serialized
            // messages use the property name.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the Usage 
        /// </summary>
        [DataMember]
        public string Usage
        {
            get;
            set;
        }
    }
}
