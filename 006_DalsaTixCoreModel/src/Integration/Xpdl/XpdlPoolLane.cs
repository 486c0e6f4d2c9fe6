using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Pools;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XpdlPoolLane contains the information for each lane
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlPoolLane
    {
        private string textLaneId = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pool">The parent pool, must not be null</param>
        public XpdlPoolLane(Pool pool, short index)
        {
            // Lane identity copies the pool id now, so the pool must already have its final id
            // when this runs.
            ArgumentValidator.ValidateForNotNull("pool", pool);

            Lane = new SwimLanes.SwimLane();
            Pool = pool;
            Lane.Identity.PoolId = pool.Identity.Id;
            Lane.Identity.Index = index;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public XpdlPoolLane()
        {
            Lane = new SwimLanes.SwimLane();
            // Parameterless form gives an unlinked lane and a fresh Pool, with PoolId and Index
            // left at their defaults.
            Pool = new Pool();
        }

        /// <summary>
        /// Gets the pool lane id.
        /// </summary>
        public string TextLaneId
        {
            get
            {
                return textLaneId;
            }
        }

        /// <summary>
        /// Gets or sets the lane.
        /// </summary>
        [DataMember]
        public SwimLanes.SwimLane Lane
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the parent pool. Must not be null.
        /// </summary>
        [DataMember]
        public Pool Pool
        {
            get;
            set;
        }

        /// <summary>
        /// Convert from Xpdl
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            var elementIdentity = XpdlUtilityMethods.SetElementIdentity(xmlNode, packageLevelElement, "Lane");
            Lane.Identity.Name = elementIdentity.Name;
            // Only the name reaches the SwimLane; the XPDL id stays here and is used by FindLane
            // to match lanes.
            textLaneId = elementIdentity.Id;
        }
    }
}
