/*
 * Holds the lanes of one XPDL pool and resolves XPDL lane ids to model swim lanes. ConvertFromXpdl
 * reads each Lane under the pool's Lanes element, numbering them in document order and linking
 * each to the given pool. FindLane returns the first lane whose text id matches.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Pools;
using StringComparison = System.StringComparison;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XpdlPoolLaneCollection contains all pool lanes.
    /// </summary>
    [CollectionDataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlPoolLaneCollection : BaseCollection<XpdlPoolLane>
    {
        /// <summary>
        /// Convert from XPDL
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode poolNode, Pool pool, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // A null list leaves the collection unchanged.
            XmlNodeList nodeList = XpdlUtilityMethods.SelectNodeList(poolNode, XpdlUtilityMethods.ConstructXPath("Lanes", "Lane"), packageLevelElement);
            if (nodeList != null)
            {
                // Numbering restarts at zero on each call. The post-increment below gives three
                // lanes the indexes 0, 1 and 2.
                short laneIndex = 0;
                foreach (XmlNode currentNode in nodeList)
                {
                    // The XpdlPoolLane constructor rejects a null pool and copies
                    // pool.Identity.Id, so the caller must set the pool id first.
                    XpdlPoolLane xpdlPoolLane = new XpdlPoolLane(pool, laneIndex++);
                    // No try here, so a failing lane propagates to the caller. Through XpdlPool
                    // this drops the whole pool in XpdlPoolCollection.
                    xpdlPoolLane.ConvertFromXpdl(currentNode, packageLevelElement);
                    Add(xpdlPoolLane);
                }
            }
        }

        /// <summary>
        /// Find a lane with a given Id 
        /// </summary>
        /// <param name="textLaneId">Text Lane Id</param>
        /// <returns>swim lane</returns>
        public SwimLanes.SwimLane FindLane(string textLaneId)
        {
            foreach (XpdlPoolLane xpdlPoolLane in this)
            {
                // Matching ignores case, and the model SwimLane is returned rather than its
                // wrapper. The method returns null when no lane matches.
                if ((0 == String.Compare(xpdlPoolLane.TextLaneId, textLaneId, StringComparison.OrdinalIgnoreCase)))
                {
                    return xpdlPoolLane.Lane;
                }
            }

            return null;
        }
    }
}
