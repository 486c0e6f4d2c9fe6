/*
 * Builds the list of model pools found under a package's Pools element and answers lookups that
 * tie processes, pools and lanes together. ConvertFromXpdl converts each Pool node through
 * XpdlPool and classifies it as collapsed or expanded, depending on whether an already added pool
 * shares its Process reference. It gathers the ids of pools that fail into one warning on the
 * package element. The lookup methods scan the list in insertion order and compare text ids
 * ordinally, ignoring case.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using StringComparison = System.StringComparison;
using Utilities = DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XpdlPoolCollection contains the information for all the pools under the Process element
    /// </summary>
    [CollectionDataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlPoolCollection : BaseCollection<XpdlPool>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public XpdlPoolCollection()
        {
            // This class only ever sets ViewPools to true, here and for each expanded pool, so the
            // setter is the only way to turn it off.
            ViewPools = true;
        }

        /// <summary>
        /// Gets or sets whether or not pools will be shown on designer
        /// True:  pools will be shown
        /// False: pools will not be shown
        /// </summary>
        [DataMember]
        public bool ViewPools
        {
            get;
            set;
        }

        /// <summary>
        /// Convert from XPDL
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode packageNode, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);
            // Accumulates the ids of failed pools through HandleImportErrors across the loop. If
            // it is still empty after the loop, no pool failed and no warning is added.
            string errorPoolId = string.Empty;

            // Selects the Pool children of the Pools element. A null list skips both conversion
            // and the warning.
            XmlNodeList nodeList = XpdlUtilityMethods.SelectNodeList(packageNode, XpdlUtilityMethods.ConstructXPath("Pools", "Pool"), packageLevelElement);
            if (nodeList != null)
            {
                foreach (XmlNode currentNode in nodeList)
                {
                    // Created outside the try so the catch block can read whatever TextPoolId was
                    // reached before the failure.
                    XpdlPool xpdlPool = new XpdlPool();
                    try
                    {
                        xpdlPool.ConvertFromXpdl(currentNode, packageLevelElement);
                        // GetPoolCount sees only pools added earlier in this loop, so the first
                        // pool for a process becomes expanded and later ones become collapsed. For
                        // example, with pools A then B, both with Process "P1", A sees count 0 and
                        // is expanded, and B sees count 1 and is collapsed.
                        if (GetPoolCount(xpdlPool.TextProcessId) > 0)
                        {
                            xpdlPool.Pool.Identity.PoolType = (short)Enumerations.PoolType.CollapsedCollaborationDiagramPool;
                        }
                        else
                        {
                            xpdlPool.Pool.Identity.PoolType = (short)Enumerations.PoolType.ExpandedCollaborationDiagramPool;
                            ViewPools = true;
                        }
                        // Reached only when conversion and classification both succeed, so a pool
                        // that throws is left out of the collection entirely.
                        Add(xpdlPool);
                    }
                    catch (System.Exception)
                    {
                        // TextPoolId is empty when the failure came before the identity was read
                        // or the id itself was blank. Such pools are recorded as "Unknown".
                        if (!string.IsNullOrEmpty(xpdlPool.TextPoolId))
                        {
                            errorPoolId = XpdlUtilityMethods.HandleImportErrors(errorPoolId, xpdlPool.TextPoolId, false);
                        }
                        else
                        {
                            errorPoolId = XpdlUtilityMethods.HandleImportErrors(errorPoolId, "Unknown", false);
                        }
                    }
                }
                // All failed pools are reported together as one import error whose ElementName
                // holds the accumulated ids.
                if (false == string.IsNullOrEmpty(errorPoolId))
                {
                    XpdlImportError error = new XpdlImportError();
                    error.FailedReason = Strings.GetString(StringName.ImportCorruptedProcesses);
                    error.ElementName = errorPoolId;
                    packageLevelElement.WarningsAndErrors.Add(error);
                }
            }
        }

        /// <summary>
        /// Find a lane with a given id 
        /// </summary>
        /// <param name="textProcessId">Text Process Id</param>
        /// <param name="textLaneId">XPDL Lane Id</param>
        /// <returns>search result of pool</returns>
        public XpdlLaneSearchResult FindLane(string textProcessId, string textLaneId)
        {
            // PoolType is overwritten for every pool visited, before the match test. On success it
            // is the matching pool's type. With no match it holds the last pool's type, or the
            // default when the collection is empty, and SwimLane stays unset.
            XpdlLaneSearchResult searchResult = new XpdlLaneSearchResult();
            foreach (XpdlPool xpdlPool in this)
            {
                searchResult.PoolType = (PoolType)xpdlPool.Pool.Identity.PoolType;
                if ((0 == String.Compare(xpdlPool.TextProcessId, textProcessId, StringComparison.OrdinalIgnoreCase)) && (xpdlPool.PoolLaneCollection.Count > 0))
                {
                    var swimLane = xpdlPool.PoolLaneCollection.FindLane(textLaneId);
                    if (swimLane != null)
                    {
                        searchResult.SwimLane = swimLane;
                        return searchResult;
                    }
                }
            }
            return searchResult;
        }

        /// <summary>
        /// Get the count of pools
        /// </summary>
        public long GetPoolCount(string textProcessId)
        {
            // Counts every pool whose TextProcessId equals the given id ignoring case. During
            // ConvertFromXpdl only pools already added are counted.
            short count = 0;
            foreach (XpdlPool xpdlPool in this)
            {
                if (0 == String.Compare(xpdlPool.TextProcessId, textProcessId, StringComparison.OrdinalIgnoreCase))
                {
                    ++count;
                }
            }

            return count;
        }

        /// <summary>
        /// Get pool Id with given Xpdl process Id
        /// </summary>
        /// <param name="textPoolId">Text Pool Id</param>
        /// <param name="textProcessId">Text Process Id</param>
        /// <returns>pool Id</returns>
        public string GetPoolId(string textPoolId, string textProcessId)
        {
            foreach (XpdlPool xpdlPool in this)
            {
                // Both the pool's text id and its process id must match. The value returned is the
                // generated model GUID, and an empty string means no match.
                if ((0 == String.Compare(xpdlPool.TextPoolId, textPoolId, StringComparison.OrdinalIgnoreCase)) && (0 == String.Compare(xpdlPool.TextProcessId, textProcessId, StringComparison.OrdinalIgnoreCase)))
                {
                    return xpdlPool.Pool.Identity.Id;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Find a lane with a given id 
        /// </summary>
        /// <param name="textLaneId">XPDL Lane Id</param>
        /// <returns>swim lane</returns>
        public SwimLanes.SwimLane FindLane(string textLaneId)
        {
            // Ignores processes and returns the first matching lane across all pools. If the same
            // lane id appears in two pools, it resolves to the earlier pool.
            foreach (XpdlPool xpdlPool in this)
            {
                if (xpdlPool.PoolLaneCollection.Count > 0)
                {
                    var swimLane = xpdlPool.PoolLaneCollection.FindLane(textLaneId);
                    if (swimLane != null)
                    {
                        return swimLane;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find a pool with a given pool id 
        /// </summary>
        /// <param name="poolId">Pool Id</param>
        /// <returns>search result of Xpdl Pool</returns>
        public XpdlPool FindPool(string poolId)
        {
            foreach (var xpdlPool in this)
            {
                // Compares against the generated model id, not the XPDL text id.
                if (0 == string.Compare(xpdlPool.Pool.Identity.Id, poolId, StringComparison.OrdinalIgnoreCase))
                {
                    return xpdlPool;
                }
            }

            return null;
        }
    }
}
