/*
 * Collects the XPDL processes of a package and reconciles them with stored process data.
 * ConvertFromXpdl converts each WorkflowProcess node, skips any that throw, and appends the quoted
 * names of the successful ones to a comma-separated string. UpdateProcessInfo runs after
 * conversion. It gives each process the id of the single stored process with the same name, marks
 * it invalid when a second one matches, and generates a new id when none match. FindProcess
 * resolves either the XPDL text id or that assigned id.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Processes;
using StringComparison = System.StringComparison;
using Utilities = DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// XpdlProcessCollection contains the information for all the processes
    /// </summary>
    [CollectionDataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlProcessCollection : BaseCollection<XpdlProcess>
    {
        #region Construnctor

        /// <summary>
        /// Constructor
        /// </summary>
        public XpdlProcessCollection()
            : base()
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// Convert from XPDL
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        public string ConvertFromXpdl(XmlNodeList xmlNodeList, string processNames, XpdlPackageLevelElement packageLevelElement)
        {
            ArgumentValidator.ValidateForNotNull("packageLevelElement", packageLevelElement);

            // A null node list returns processNames unchanged.
            if (xmlNodeList != null)
            {
                foreach (XmlNode currentNode in xmlNodeList)
                {
                    // A new instance per node, so a partly converted process that throws is simply
                    // discarded.
                    XpdlProcess process = new XpdlProcess();
                    try
                    {
                        process.ConvertFromXpdl(currentNode, packageLevelElement);
                        Add(process);
                        // A comma is added only when the list already has text. For example, "'A'"
                        // plus process B gives "'A','B'", while a null or empty start gives "'B'".
                        if (!string.IsNullOrEmpty(processNames))
                        {
                            processNames += ",";
                        }
                        processNames += "'" + process.Name + "'";
                    }
                    catch (System.Exception)
                    {
                        // A failed process leaves no warning and no name in the returned list.
                        continue;
                    }
                }
            }
            return processNames;
        }

        /// <summary>
        /// Find a process collection with given process id
        /// </summary>
        /// <param name="textProcessId">XPDL process Id</param>
        /// <returns>process collection</returns>
        public XpdlProcess FindProcess(string textProcessId)
        {
            foreach (XpdlProcess xpdlProcess in this)
            {
                // Either id may match, ignoring case. The first process in insertion order that
                // matches wins.
                if ((0 == string.Compare(xpdlProcess.TextProcessId, textProcessId, StringComparison.OrdinalIgnoreCase)) ||
                    (0 == string.Compare(xpdlProcess.Id, textProcessId, StringComparison.OrdinalIgnoreCase)))
                {
                    return xpdlProcess;
                }
            }
            return null;
        }

        /// <summary>
        /// Update Process Info based on given process data collection
        /// </summary>
        public void UpdateProcessInfo(ProcessDataCollection processDataEntities)
        {
            foreach (XpdlProcess xpdlProcess in this)
            {
                // Counted separately for each process, over stored entities with the same name but
                // a different id.
                int dupNameCount = 0;
                // Null or empty process data leaves the count at zero, so the process gets a new
                // GUID below.
                if ((null != processDataEntities) && (processDataEntities.Count > 0))
                {
                    foreach (ProcessData processEntity in processDataEntities)
                    {
                        // Id changes at the first match, so later entities are compared with the
                        // adopted id. For example, entities X and Y, both named "Order": X is
                        // adopted (count 1), then Y differs, so the count reaches 2 and the
                        // process is marked invalid while keeping X's id. A duplicate entry with
                        // id X is skipped.
                        if ((0 == string.Compare(processEntity.Identity.Name, xpdlProcess.Name, StringComparison.OrdinalIgnoreCase)) &&
                            (processEntity.Identity.Id != xpdlProcess.Id))
                        {
                            if (++dupNameCount > 1)
                            {
                                xpdlProcess.ValidProcess = false;
                                break;
                            }
                            else
                            {
                                xpdlProcess.Id = processEntity.Identity.Id;
                            }
                        }
                    }
                }
                // No name match replaces Id with a fresh GUID. A second call after a single match
                // also ends here, because the matched entity's id now equals Id and is excluded.
                if (dupNameCount == 0)
                {
                    xpdlProcess.Id = Utilities.BinaryConverter.GenerateGuid();
                }
            }
        }

        #endregion
    }
}
