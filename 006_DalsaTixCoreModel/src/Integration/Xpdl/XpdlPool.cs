/*
 * Reads one XPDL Pool element into a model Pool and keeps the XPDL text ids needed to link it to
 * processes and lanes. ConvertFromXpdl takes the name and text id from the element, gives the
 * model pool a newly generated id, and records the Process attribute. It then reads the pool's
 * lanes into PoolLaneCollection and copies each lane into the pool's SwimLanes. Both the pool and
 * the lane collection are created by the constructor, so a fresh instance is expected per element.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Pools;
using Utilities = DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XpdlPool contains the information for each pool.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlPool
    {
        private Pool pool;
        /// <summary>
        /// XPDL text id of the pool. It stays empty until ConvertFromXpdl reads the identity, and
        /// the pool collection uses it for error reporting and GetPoolId.
        /// </summary>
        private string textPoolId = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public XpdlPool()
        {
            pool = new Pool();
            PoolLaneCollection = new XpdlPoolLaneCollection();
        }

        /// <summary>
        /// Gets the pool id.
        /// </summary>
        public string TextPoolId
        {
            get
            {
                return textPoolId;
            }
        }

        /// <summary>
        /// Gets the pool.
        /// </summary>
        public Pool Pool
        {
            get
            {
                return pool;
            }
        }

        /// <summary>
        /// The Xpdl WorkflowProcess id this collapsed collaborative diagram pool points to.
        /// </summary>
        [DataMember]
        public string TextProcessId
        {
            get;
            set;
        }

        [DataMember]
        public XpdlPoolLaneCollection PoolLaneCollection
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            var elementIdentity = XpdlUtilityMethods.SetElementIdentity(xmlNode, packageLevelElement, "Pool");
            Pool.Identity.Name = elementIdentity.Name;
            // Set before any later step can throw, so XpdlPoolCollection's catch block can still
            // name the failing pool.
            textPoolId = elementIdentity.Id;

            // The model id is a new GUID, not the XPDL id. It must be assigned before the lanes
            // are read, because each XpdlPoolLane copies pool.Identity.Id into its lane's PoolId.
            Pool.Identity.Id = Utilities.BinaryConverter.GenerateGuid();

            // The pool collection counts pools by this value to choose between collapsed and
            // expanded pool types.
            TextProcessId = XpdlUtilityMethods.GetAttributeValue(xmlNode, "Process");

            PoolLaneCollection.ConvertFromXpdl(xmlNode, pool, packageLevelElement);
            // SwimLanes is replaced only when at least one lane was read, so a pool with no lanes
            // keeps whatever SwimLanes the Pool constructor gave it.
            if (0 < PoolLaneCollection.Count)
            {
                Pool.SwimLanes = new SwimLanes.SwimLaneCollection();
                foreach (var item in PoolLaneCollection)
                {
                    Pool.SwimLanes.Add(item.Lane);
                }
            }
        }
    }
}
