#region references

using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using System;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.EmbeddedProcesses
{
    /// <summary>
    /// Generic collection which contains embedded processes
    /// </summary>
    [CollectionDataContract]
    public class EmbeddedProcessCollection : BaseCollection<EmbeddedProcess>
    {

        #region Public Methods

        /// <summary>
        /// Get the EP process identities and variables
        /// </summary>
        public void GetData()
        {
            // The repository fills this collection in place, using JobId and EmbeddedProcessCount
            // as they are set when the call is made.
            RepositoryFactory.CreateJobRepository().ReadEmbeddedProcesses(this);
        }

        /// <summary>
        /// Returns the first item in the collection
        /// </summary>
        /// <param name="embeddedProcessSearchOption">The search option</param>
        /// <returns>the first item in the collection</returns>
        public EmbeddedProcess GetFirstItem(EmbeddedProcessSearchOption embeddedProcessSearchOption)
        {
            EmbeddedProcess returnedProcess = null;
            // Starting a walk resets the single shared cursor. Nested walks over this same
            // collection would interfere with each other, while recursion into a child's own
            // collection does not.
            this.iterator = 0;
            while (this.iterator < this.Count)
            {
                EmbeddedProcess embeddedProcessTempHolder = base[this.iterator];
                // AllEPs returns every item. Any other option hides the items whose change control
                // is Removed.
                if (embeddedProcessSearchOption == EmbeddedProcessSearchOption.AllEPs ||
                    (embeddedProcessTempHolder.ChangeControlStatus != JobVariableChangeControl.Removed)
                    )
                {
                    returnedProcess = embeddedProcessTempHolder;
                    // The cursor is moved past the item returned, so GetNextItem continues from
                    // the following entry.
                    this.iterator++;
                    break;
                }

                this.iterator++;
            }

            return returnedProcess;
        }

        /// <summary>
        /// Returns the next item in the collection
        /// </summary>
        /// <param name="embeddedProcessSearchOption">The search option</param>
        /// <returns>the next item in the collection</returns>
        public EmbeddedProcess GetNextItem(EmbeddedProcessSearchOption embeddedProcessSearchOption)
        {
            // This picks up from wherever the last GetFirstItem or GetNextItem left the cursor. If
            // neither has been called, the walk starts at zero.
            while (this.iterator < this.Count)
            {
                EmbeddedProcess embeddedProcessTempHolder = base[this.iterator];
                if (
                    embeddedProcessSearchOption == EmbeddedProcessSearchOption.AllEPs ||
                    (embeddedProcessTempHolder.ChangeControlStatus != JobVariableChangeControl.Removed))
                {
                    this.iterator++;
                    return embeddedProcessTempHolder;
                }
                this.iterator++;
            }

            return null;
        }

        /// <summary>
        /// Recursively finds an embedded process
        /// </summary>
        /// <param name="embeddedProcessCount">The embedded process count
        /// </param>
        /// <returns>The found embedded process or null
        /// </returns>
        public EmbeddedProcess Find(short embeddedProcessCount)
        {
            EmbeddedProcess searchedEP = null;
            EmbeddedProcess epFound = null;
            bool found = false;
            searchedEP = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            while (searchedEP != null && !found && epFound == null)
            {
                if (searchedEP.EmbeddedProcessCount == embeddedProcessCount)
                {
                    epFound = searchedEP;
                    found = true;
                }
                else
                {
                    // A throwaway container is used because only the found node is wanted here,
                    // not its parent details.
                    EmbeddedProcess epContainer = new EmbeddedProcess();
                    epContainer.EmbeddedProcessCount = 0;
                    epContainer.ProcessVersion = 1.0f;
                    epFound = searchedEP.Find(embeddedProcessCount, epContainer);
                }
                searchedEP = GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
            }
            return epFound;
        }

        /// <summary>
        /// Gets the variables owner id.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="currentEPC">The current EPC.</param>
        /// <exception cref="ArgumentNullException">if job or process are null</exception>
        public void GetVariablesOwnerIdUsingEPC(Job job, ProcessIdentity processIdentity, short currentEPC)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            ArgumentValidator.ValidateForNotNull("process", processIdentity);
            // Defaults are set first: the job itself owns the variables, and there is no sub job.
            // The branches below overwrite these only when an owning embedded process is found.
            job.VariableOwnerId = job.JobIdentity.Id;
            job.DataProcess.Id = processIdentity.Id;
            job.EmbeddedProcessName = processIdentity.Name;
            job.JobIdentity.SubJobId = string.Empty;
            // An EPC of 0 means the top-level process, so no tree search is done.
            if (currentEPC != 0)
            {
                EmbeddedProcess ep = Find(currentEPC);
                if (ep != null)
                {
                    job.EmbeddedProcessName = ep.ProcessName;
                    // A process with no sub job of its own shares its variables with an ancestor.
                    // The loop climbs parent by parent until it reaches one that has a sub job id,
                    // or runs out of parents.
                    if (ep.SubJobId.Length == 0)
                    {
                        string subJobId = ep.SubJobId;
                        while (ep != null && subJobId.Length == 0)
                        {
                            RuntimeProcessInfo runtimeProcInfo = new RuntimeProcessInfo();
                            // AllEPs is used here so that parents marked Removed still count when
                            // finding who owns the variables.
                            bool found = FindParentEmbeddedProcessCount(
                                ep.EmbeddedProcessCount, EmbeddedProcessSearchOption.AllEPs, runtimeProcInfo);
                            // Cleared before the lookup, so that a failed parent search ends the
                            // loop with ep null and the job keeps its own values.
                            ep = null;
                            if (found)
                            {
                                ep = Find(runtimeProcInfo.EmbeddedProcessCount, EmbeddedProcessSearchOption.AllEPs);
                                if (ep != null)
                                {
                                    subJobId = ep.SubJobId;
                                }
                            }

                        }
                        if (ep != null)
                        {
                            job.VariableOwnerId = ep.SubJobId;
                            job.DataProcess.Id = ep.ProcessId;
                            job.DataProcess.Name = ep.ProcessName;
                            job.DataProcess.Version = ep.ProcessVersion;
                            job.JobIdentity.SubJobId = ep.SubJobId;
                        } 
                        else
                        {
                            // No ancestor had a sub job, so the top-level job and the given
                            // process identity own the variables.
                            job.VariableOwnerId = job.JobIdentity.Id;
                            job.DataProcess.Id = processIdentity.Id;
                            job.DataProcess.Name = processIdentity.Name;
                            job.DataProcess.Version = processIdentity.Version;
                        }
                    }
                    else
                    {
                        job.VariableOwnerId = ep.SubJobId;
                        job.DataProcess.Id = ep.ProcessId;
                        job.DataProcess.Name = ep.ProcessName;
                        job.DataProcess.Version = ep.ProcessVersion;
                        job.JobIdentity.SubJobId = ep.SubJobId;
                    }
                }
                else
                {
                    job.VariableOwnerId = job.JobIdentity.Id;
                    job.DataProcess.Id = processIdentity.Id;
                    job.DataProcess.Name = processIdentity.Name;
                    job.DataProcess.Version = processIdentity.Version;
                    job.EmbeddedProcessName = processIdentity.Name;
                }
            }
            else
            {
                job.VariableOwnerId = job.JobIdentity.Id;
                job.DataProcess.Id = processIdentity.Id;
                job.DataProcess.Name = processIdentity.Name;
                job.DataProcess.Version = processIdentity.Version;
                job.EmbeddedProcessName = processIdentity.Name;
            }
        }

        /// <summary>
        /// Gets the variables owner id.
        /// </summary>
        /// <param name="currentEPC">The current EPC.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <exception cref="ArgumentNullException">if job identity is null</exception>
        /// <returns>The Variables Owner Id</returns>
        public string GetVariablesOwnerIdUsingEPC(short currentEPC, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // A temporary job carries the ids so the full overload can be reused. The empty
            // ProcessIdentity means only VariableOwnerId is meaningful in the result.
            Job tempJob = new Job();
            tempJob.Id = jobIdentity.Id;
            tempJob.SubJobId = jobIdentity.SubJobId;
            this.GetVariablesOwnerIdUsingEPC(tempJob, new ProcessIdentity(), currentEPC);
            return tempJob.VariableOwnerId;
        }

        /// <summary>
        /// Gets the skin id using EPC.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="currentEPC">The current EPC.</param>
        /// <exception cref="ArgumentNullException">if job is null</exception>
        /// <returns>The skin Id</returns>
        public string GetSkinIdUsingEPC(Job job, short currentEPC)
        {
            ArgumentValidator.ValidateForNotNull("job", job);
            string returnSkinId = job.SkinIdentity.Id;
            // This method also clears the job's SubJobId as a side effect, even though it only
            // returns a skin id.
            job.JobIdentity.SubJobId = string.Empty;
            if (currentEPC != 0)
            {
                EmbeddedProcess ep = Find(currentEPC);
                if (ep != null)
                {
                    if (ep.SubJobId.Length == 0)
                    {
                        string subJobId = ep.SubJobId;
                        while (ep != null && subJobId.Length == 0)
                        {
                            RuntimeProcessInfo runtimeProcInfo = new RuntimeProcessInfo();
                            bool found = FindParentEmbeddedProcessCount(
                                ep.EmbeddedProcessCount, EmbeddedProcessSearchOption.AllEPs, runtimeProcInfo);
                            ep = null;
                            if (found)
                            {
                                ep = Find(runtimeProcInfo.EmbeddedProcessCount, EmbeddedProcessSearchOption.AllEPs);
                                if (ep != null)
                                {
                                    // The skin is taken from the nearest ancestor that has a sub
                                    // job id. An ancestor without one only passes its skin along
                                    // until the climb goes higher.
                                    returnSkinId = ep.SkinId;
                                    subJobId = ep.SubJobId;
                                }
                            }

                        }

                        if (ep != null)
                        {
                            returnSkinId = ep.SkinId;
                        }
                        else
                        {
                            returnSkinId = job.SkinIdentity.Id;
                        }
                    }
                    else
                    {
                        returnSkinId = ep.SkinId;
                    }
                }
                else
                {
                    returnSkinId = job.SkinIdentity.Id;
                }
            }
            else
            {
                returnSkinId = job.SkinIdentity.Id;
            }

            return returnSkinId;
        }

        /// <summary>
        /// Find the parent process information, going up the parent tree of the specified embedded process info object.
        /// </summary>
        /// <param name="embeddedProcessCount">
        ///   The embedded process count.
        /// </param>
        /// <param name="searchOption">
        ///   The search option.
        /// </param>
        /// <param name="runtimeProcessInfo">
        ///   The runtime process info.
        /// </param>
        /// <returns>
        /// <para>true - if the embeddedProcessCount is found;
        /// false, otherwise</para>
        /// </returns>
        public bool FindParentEmbeddedProcessCount(short embeddedProcessCount, 
            EmbeddedProcessSearchOption searchOption, RuntimeProcessInfo runtimeProcessInfo)
        {
            ArgumentValidator.ValidateForNotNull("runtimeProcessInfo", runtimeProcessInfo);
            bool found = false;
            // Each top-level entry's subtree is searched until one contains the count. The parent
            // details come from the container that EmbeddedProcess.Find fills in.
            for (EmbeddedProcess tempEp = GetFirstItem(searchOption); 
            tempEp != null && !found; tempEp = GetNextItem(searchOption))
            {
                EmbeddedProcess epContainer = new EmbeddedProcess();
                epContainer.EmbeddedProcessCount = 0;
                epContainer.ProcessVersion = 1.0f;
                epContainer.ProcessId = string.Empty;
                epContainer.SubJobId = string.Empty;
                EmbeddedProcess searchedEp = tempEp.Find(embeddedProcessCount, epContainer);
                if (searchedEp != null)
                {
                    // The count, version, id, sub job and name describe the parent, while NodeId
                    // comes from the found child itself. If the count matches a top-level entry
                    // directly, the container keeps its defaults: count 0 and version 1.0.
                    runtimeProcessInfo.EmbeddedProcessCount = epContainer.EmbeddedProcessCount;
                    runtimeProcessInfo.NodeId = searchedEp.NodeId;
                    runtimeProcessInfo.Version = epContainer.ProcessVersion;
                    runtimeProcessInfo.ProcessId = epContainer.ProcessId;
                    runtimeProcessInfo.SubJobId = epContainer.SubJobId;
                    runtimeProcessInfo.ProcessName = epContainer.ProcessName;
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Find the parent process information, going up the parent tree of the specified embedded process info object.
        /// </summary>
        /// <param name="embeddedProcessCount">
        ///   The embedded process count.
        /// </param>
        /// <param name="searchOption">
        ///   The search option.
        /// </param>
        /// <returns>
        /// The parent embedded process information, or null if the
        /// embeddedProcessCount is not found
        /// </returns>
        public EmbeddedProcess FindSyncParentEmbeddedProcess(short embeddedProcessCount,
            EmbeddedProcessSearchOption searchOption)
        {
            for (EmbeddedProcess tempEp = GetFirstItem(searchOption);
            tempEp != null; tempEp = GetNextItem(searchOption))
            {
                EmbeddedProcess epContainer = new EmbeddedProcess();
                epContainer.EmbeddedProcessCount = 0;
                epContainer.ProcessVersion = 1.0f;
                epContainer.ProcessId = string.Empty;
                epContainer.SubJobId = string.Empty;
                EmbeddedProcess searchedEp = tempEp.Find(embeddedProcessCount, epContainer);
                if (searchedEp != null)
                {
                    // The container describes the parent, but its node id, job id and sub job id
                    // are copied from the found child before it is returned.
                    epContainer.NodeId = searchedEp.NodeId;
                    epContainer.JobId = searchedEp.JobId;
                    epContainer.SubJobId = searchedEp.SubJobId;
                    return epContainer;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the embedded process.
        /// </summary>
        /// <param name="embeddedProcessCount">
        ///   The embedded process count.
        /// </param>
        /// <param name="searchOption">
        ///   The search option.
        /// </param>
        /// <returns>
        /// The embedded process
        /// </returns>
        public EmbeddedProcess Find(short embeddedProcessCount, EmbeddedProcessSearchOption searchOption)
        {
            bool found = false;
            EmbeddedProcess searchedEp = null;
            EmbeddedProcess returnedEp = null;
            for (searchedEp = GetFirstItem(searchOption); 
            searchedEp != null && !found && returnedEp == null; searchedEp = GetNextItem(searchOption))
            {
                // Unlike the single-argument Find, the search option here also applies at the top
                // level. Deeper levels always use ObeyOption inside EmbeddedProcess.Find.
                if (searchedEp.EmbeddedProcessCount == embeddedProcessCount)
                {
                    returnedEp = searchedEp;
                    found = true;
                }
                else
                {
                    EmbeddedProcess epContainer = new EmbeddedProcess();
                    epContainer.EmbeddedProcessCount = 0;
                    epContainer.ProcessVersion = 1;
                    epContainer.SubJobId = string.Empty;
                    epContainer.ProcessId = string.Empty;
                    returnedEp = searchedEp.Find(embeddedProcessCount, epContainer);
                }
            }

            return returnedEp;
        }

        /// <summary>
        /// Gets the embedded process.
        /// </summary>
        /// <param name="nodeId">
        ///   The node id.
        /// </param>
        /// <returns>The embedded processes at the node</returns>
        public EmbeddedProcessCollection GetEmbeddedProcesses(short nodeId)
        {
            EmbeddedProcess ep = null;
            EmbeddedProcessCollection epc = new EmbeddedProcessCollection();
            for (ep = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption); 
                ep != null; ep = GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                if (ep.NodeId == nodeId)
                {
                    epc.Add(ep);
                }
            }

            return epc;
        }

        /// <summary>
        /// Populates list of processes with the embedded process under this collection
        /// </summary>
        /// <param name="searchOption">Search option</param>
        /// <param name="embeddedProcessCollection">The collection to populate</param>
        public void PopulateEmbeddedProcesses(
            EmbeddedProcessSearchOption searchOption, 
            EmbeddedProcessCollection embeddedProcessCollection)
        {
            ArgumentValidator.ValidateForNotNull("embeddedProcessCollection", embeddedProcessCollection);
            // searchOption is an enum, so this null check always passes.
            ArgumentValidator.ValidateForNotNull("searchOption", searchOption);
            for (EmbeddedProcess process = GetFirstItem(searchOption); 
                process != null; process = GetNextItem(searchOption))
            {
                // Each node is added before its own children, which gives a depth-first pre-order
                // list.
                embeddedProcessCollection.Add(process);
                if (process.EmbeddedProcessCollection != null)
                    process.EmbeddedProcessCollection.PopulateEmbeddedProcesses(searchOption, embeddedProcessCollection);
            }
        }

        /// <summary>
        /// Gets the embedded processes at node
        /// </summary>
        /// <param name="nodeId">
        ///   The Node Id 
        /// </param>
        /// <returns>
        /// The embedded process collection
        /// </returns>
        public EmbeddedProcessCollection FindCreateSubJobEmbeddedProcesses(short nodeId)
        {
            EmbeddedProcess ep = null;
            EmbeddedProcessCollection epc = new EmbeddedProcessCollection();
            for (ep = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption); 
                ep != null; ep = GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                if (ep.NodeId == nodeId)
                {
                    // Duplicates are detected by count across the whole tree of the result being
                    // built, not just at its top level.
                    if (epc.Find(ep.EmbeddedProcessCount) == null)
                    {
                        epc.Add(ep);
                    }
                }
            }

            return epc;
        }

        /// <summary>
        ///   Get the subjob embedded processes for the specified nodeId
        /// </summary>
        /// <param name="nodeId">
        ///   The node id.
        /// </param>
        /// <param name="mapEmbeddedProcessCount">The mapped Embedded Process Count</param>
        /// <returns>
        ///   The embedded process collection
        /// </returns>
        public EmbeddedProcessCollection GetCreateSubJobEmbeddedProcesses(short nodeId, short mapEmbeddedProcessCount)
        {
            EmbeddedProcess ep = null;
            EmbeddedProcessCollection subJobEPCollection = new EmbeddedProcessCollection();
            // A nonzero map count limits the search to the children of that process. A count of 0
            // means this collection's own top level.
            if (mapEmbeddedProcessCount != 0)
            {
                ep = Find(mapEmbeddedProcessCount);
                if (ep != null)
                {
                    EmbeddedProcessCollection epc = 
                        ep.EmbeddedProcessCollection.FindCreateSubJobEmbeddedProcesses(nodeId);
                    if (epc != null)
                    {
                        subJobEPCollection.AddRange(epc);
                    }
                }
            }
            else
            {
                EmbeddedProcessCollection epc = FindCreateSubJobEmbeddedProcesses(nodeId);
                if (epc != null)
                {
                    subJobEPCollection.AddRange(epc);
                }
            }

            return subJobEPCollection;

        }

        /// <summary>
        /// Adds an embedded process to a parent process indicated by the pc
        /// </summary>
        /// <param name="count">The embedded process child count (pc)</param>
        /// <param name="embeddedProcessToAdd">The embedded process to
        /// add</param>
        /// <returns>true - if added;
        /// false, otherwise</returns>
        public bool AddItem(EmbeddedProcess embeddedProcessToAdd, short count)
        {
            bool added = false;
            EmbeddedProcess ep = null;
            for (ep = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption); 
                ep != null && !added; ep = GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                // The new child is handed to each top-level entry in turn until one of them
                // accepts it. A top-level entry matching the count gets the child directly.
                added = ep.AddEmbeddedProcess(embeddedProcessToAdd, count);
            }

            return added;
        }

        /// <summary>
        /// Gets a list of embedded process counts which are
        /// immediate children of parent processes, first child first
        /// </summary>
        /// <param name="embeddedProcessCount">
        ///   The embedded process count.
        /// </param>
        /// <param name="embeddedProcessInfoCollection">
        ///   The runtime process info object.
        /// </param>
        /// <exception cref="ArgumentNullException">if embeddedCollection is null</exception>
        public void GetEmbeddedEmbeddedProcessCounts(short embeddedProcessCount, 
            EmbeddedProcessInfoCollection embeddedProcessInfoCollection)
        {
            ArgumentValidator.ValidateForNotNull("embeddedProcessInfoCollection", embeddedProcessInfoCollection);
            EmbeddedProcess tempEP = null;
            // Count 0 lists the top-level entries and all their descendants. Each entry is
            // inserted at index 0, so the final order is reversed.
            if (embeddedProcessCount == 0)
            {
                for (tempEP = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
                    tempEP != null; tempEP = GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
                {
                    EmbeddedProcessInfo embeddedProcessInfo = new EmbeddedProcessInfo();
                    embeddedProcessInfo.EmbeddedProcessCount = tempEP.EmbeddedProcessCount;
                    embeddedProcessInfoCollection.Insert(0, embeddedProcessInfo);
                    tempEP.GetEmbeddedEmbeddedProcessCounts(embeddedProcessInfoCollection);
                }
                return;
            }
            bool processFound = false;

            tempEP = null;
            for (tempEP = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            tempEP != null && !processFound; tempEP = GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                EmbeddedProcess realHiddenEmbeddedProcessFound = null;
                EmbeddedProcess epContainer = new EmbeddedProcess();
                epContainer.ProcessVersion = 1.0F;
                epContainer.EmbeddedProcessCount = 0;
                // A count that matches a top-level entry itself is found by EmbeddedProcess.Find
                // as well, so that entry's own children get listed.
                realHiddenEmbeddedProcessFound = tempEP.Find(embeddedProcessCount, epContainer);
                if (realHiddenEmbeddedProcessFound != null)
                {
                    realHiddenEmbeddedProcessFound.
                        GetEmbeddedEmbeddedProcessCounts(embeddedProcessInfoCollection);
                    processFound = true;
                }
            }
        }

        /// <summary>
        /// Removes the embedded process from the embedded process tree structure.
        /// </summary>
        /// <param name="jobIdToDelete">
        /// The job Id.
        /// </param>
        /// <param name="epcToDelete">
        /// The EPC to Delete.
        /// </param>
        /// <returns>
        /// true - if the embedded process was found; false, otherwise
        /// </returns>
        public bool DeleteProcess(short epcToDelete, string jobIdToDelete)
        {
            bool found = false;

            for (EmbeddedProcess tempEP = this.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption); tempEP != null && !found; tempEP = this.GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                if (tempEP.EmbeddedProcessCount == epcToDelete)
                {
                    tempEP.ChangeControlStatus = JobVariableChangeControl.Removed;
                    found = true;
                }
                else
                {
                    found = tempEP.DeleteProcess(epcToDelete, jobIdToDelete);
                }
            }

            return found;
        }

        /// <summary>
        /// Sets the embedded process status.
        /// </summary>
        /// <param name="epcToLook">
        /// The EPC To Look.
        /// </param>
        /// <param name="newStatus">
        /// The new Status.
        /// </param>
        /// <returns>
        /// true - if the embedded process was found; false, otherwise
        /// </returns>
        public bool SetStatus(short epcToLook, EmbeddedProcessStatus newStatus)
        {
            bool found = false;

            for (EmbeddedProcess tempEP = this.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption); tempEP != null && !found; tempEP = this.GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                if (tempEP.EmbeddedProcessCount == epcToLook)
                {
                    tempEP.Status = newStatus;
                    found = true;
                }
                else
                {
                    found = tempEP.SetStatus(epcToLook, newStatus);
                }
            }

            return found;
        }

        /// <summary>
        /// Persists the embedded processes.
        /// </summary>
        /// <param name="parentJobId">
        ///   The parent job Id.
        /// </param>
        public void PersistEmbeddedProcesses(string parentJobId)
        {
            for (EmbeddedProcess ep = GetFirstItem(EmbeddedProcessSearchOption.AllEPs); ep != null; ep = GetNextItem(EmbeddedProcessSearchOption.AllEPs))
            {
                // Top-level entries are stored with parent id 0, which marks them as having no
                // embedded parent.
                ep.StoreEP(parentJobId, 0);
            }
        }

        /// <summary>
        /// Finds the specified embedded process using the Sub Job Id.
        /// </summary>
        /// <param name="subJobId">The Sub Job Id</param>
        /// <returns>Found Embedded Process</returns>
        public EmbeddedProcess FindUsingSubJobId(string subJobId)
        {
            // This matches only at the top level and includes Removed items, because it uses the
            // list search from the base class rather than the cursor walk.
            return Find(tempProcess => tempProcess.SubJobId == subJobId);
        }

        /// <summary>
        /// Finds the specified embedded process using the Embedded process count
        /// </summary>
        /// <param name="embeddedProcessCount">The embedded process count</param>
        /// <returns>Found Embedded Process</returns>
        public EmbeddedProcess FindUsingEmbeddedProcessCount(short embeddedProcessCount)
        {
            return Find(tempProcess => tempProcess.EmbeddedProcessCount == embeddedProcessCount);
        }

        /// <summary>
        /// Gets the embedded process.
        /// </summary>
        /// <param name="nodeId">
        ///   The node id.
        /// </param>
        /// <returns>The first embedded process at the node, or null</returns>
        public EmbeddedProcess GetEmbeddedProcess(short nodeId)
        {
            EmbeddedProcess ep = null; 
            bool found = false;
            ep = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            while (ep != null && !found)
            {
                if (ep.NodeId == nodeId)
                {
                    found = true;
                }
                else
                {
                    ep = GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
                }
            }

            // After a full walk ep is already null. This only guards the case where the loop ended
            // without finding a match.
            ep = found ? ep : null;
            return ep;

        }

        /// <summary>
        /// Find the embedded process using the node id and embedded process mapping count
        /// </summary>
        /// <param name="nodeId">The node id</param>
        /// <param name="mapEmbeddedProcessCount">The mapped Embedded Process Count</param>
        /// <returns>the embedded processes runtime information</returns>
        public EmbeddedProcess FindEmbeddedProcess(short nodeId, short mapEmbeddedProcessCount)
        {
            EmbeddedProcess ep = null;
            // Only positive map counts search the tree. Zero and negative values use this
            // collection's top level.
            if (mapEmbeddedProcessCount > 0)
            {
                ep = Find(mapEmbeddedProcessCount);
                if (ep != null)
                {
                    ep = ep.EmbeddedProcessCollection.GetEmbeddedProcess(nodeId);
                }
            }
            else
            {
                ep = GetEmbeddedProcess(nodeId);
            }

            return ep;
        }

        /// <summary>
        /// Gets the count of embedded processes.
        /// </summary>
        /// <param name="nodeId">
        ///   The node id.
        /// </param>
        /// <param name="mapEmbeddedProcessCount">The mapped Embedded Process Count</param>
        /// <returns>
        ///   The count of embedded processes
        /// </returns>
        public short GetCountOfEmbeddedProcesses(short nodeId, short mapEmbeddedProcessCount)
        {
            EmbeddedProcess ep = null;
            short count = 0;
            // Unlike FindEmbeddedProcess, any nonzero value, including a negative one, searches
            // the tree. A count that is not found gives 0.
            if (mapEmbeddedProcessCount != 0)
            {
                ep = Find(mapEmbeddedProcessCount);
                if (ep != null)
                {
                    count = ep.EmbeddedProcessCollection.GetCountOfEmbeddedProcesses(nodeId);
                }
            }
            else
            {
                count = GetCountOfEmbeddedProcesses(nodeId);
            }

            return count;
        }

        /// <summary>
        /// Private method in support of 
        /// Gets the count of embedded embeddedProcesses at the specified
        /// nodeId
        /// </summary>
        /// <param name="nodeId">
        ///   The node id.
        /// </param>
        /// <returns>
        ///   The count of embedded embeddedProcesses
        /// </returns>
        private short GetCountOfEmbeddedProcesses(short nodeId)
        {
            EmbeddedProcess ep = null;
            short count = 0;
            for (ep = GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
                ep != null; ep = GetNextItem(EmbeddedProcessSearchOption.ObeyOption))
            {
                // Only direct, non-Removed children at the node are counted. The count is a short,
                // so it would overflow past 32767 matches.
                if (ep.NodeId == nodeId)
                {
                    count++;
                }
            }

            return count;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Getter and setter for the Job Id
        /// </summary>
        public string JobId
        {
            get { return this.jobId; }
            set { this.jobId = value; }
        }

        /// <summary>
        /// Getter and setter for the embedded process count
        /// </summary>
        public int EmbeddedProcessCount
        {
            // This is stored as an int, while the counts on EmbeddedProcess are shorts.
            get { return this.epc; }
            set { this.epc = value; }
        }

        #endregion

        #region Private Instance Variables

        private string jobId = string.Empty;
        private int epc;
        private int iterator;

        #endregion
    }
}
