#region references

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
#endregion

namespace DalsaTix.Core.Model.EmbeddedProcesses
{
    /// <summary>
    /// Represents the Embedded Process and provides methods
    /// to maintain and operate on Embedded Processes
    /// </summary>
    [DataContractAttribute]
    public class EmbeddedProcess 
    {


        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="EmbeddedProcess"/> class.
        /// </summary>
        public EmbeddedProcess()
        {
            // Brings the object to the same defaults a deserialized instance gets, so an instance
            // built in code and one read back agree.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="EmbeddedProcess"/> class.
        /// </summary>
        /// <param name="embeddedProcessCount">The child embedded process
        /// count</param>
        /// <param name="nodeId">The node id from which this child is spawned
        /// </param>
        /// <param name="version">The version</param>
        /// <param name="processId">The process id</param>
        /// <param name="processName">The process name</param>
        /// <param name="skinId">The skin id</param>
        /// <param name="status">The status of the child</param>
        /// <param name="changeStatus">The change status</param>
        /// <param name="subJobId">The subjob Id</param>
        /// <param name="resourceId">The sub job resource id</param>
        /// <param name="archive">Should we archive process</param>
        public EmbeddedProcess(short embeddedProcessCount, short nodeId, double version, string processId,
            string processName, string skinId, EmbeddedProcessStatus status, 
            JobVariableChangeControl changeStatus, string subJobId, 
            string resourceId, bool archive)

        {
            // This constructor does not call Initialize, so JobId keeps its field default and the
            // cost and time totals start at zero from the type defaults.
            embeddedProcessCollection = new EmbeddedProcessCollection();
            ChangeControlStatus = changeStatus;
            Archive = archive;
            EmbeddedProcessCount = embeddedProcessCount;
            NodeId = nodeId;
            SubJobId = subJobId;
            SubJobResourceId = resourceId;
            ProcessId = processId;
            SkinId = skinId;
            ProcessName = processName;
            ProcessVersion = version;
            Status = status;
        }

        /// <summary>
        /// Gets or sets the status of the change
        /// </summary>
        /// <value>the snapshot status</value>
        [DataMember]
        public JobVariableChangeControl ChangeControlStatus
        {
            get { return changeControlStatus; }
            set { changeControlStatus = value; }
        }

        /// <summary>
        /// Gets or sets the embedded process' count
        /// </summary>
        /// <value>the embeddedProcessCount</value>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get { return embeddedProcessCount; }
            set { embeddedProcessCount = value; }
        }


        /// <summary>
        /// Gets the embedded process' node id
        /// </summary>
        /// <value>the nodeId</value>
        /// <remarks>We need the node from which this node
        /// has been defined to bind variables. The child's
        /// variables are constructed from and as a result
        /// of bindings, tracing back to the root process.</remarks>
        [DataMember]
        public short NodeId
        {
            get { return nodeId; }
            set { nodeId = value; }
        }

        /// <summary>
        /// Gets or sets the job id
        /// </summary>
        /// <value>the Job Id</value>
        /// <remarks>We need the job Id to get the embedded process data</remarks>
        [DataMember]
        public string JobId
        {
            get { return jobId; }
            set { jobId = value; }
        }

        /// <summary>
        /// Gets or sets the Sub Job Id for a child process
        /// </summary>
        /// <value>The SubJobId</value>
        [DataMember]
        public string SubJobId
        {
            get { return subJobId; }
            set { subJobId = value; }
        }

        /// <summary>
        /// Gets the embedded process' process id
        /// </summary>
        /// <value>the processId</value>
        /// <remarks>We need the child embedded process
        /// to do the launching</remarks>
        [DataMember]
        public string ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }

        /// <summary>
        /// Gets the embedded process' process version
        /// </summary>
        /// <value>the process version</value>
        /// <remarks>We need the child embedded process
        /// to do the launching</remarks>
        [DataMember]
        public double ProcessVersion
        {
            get { return processVersion; }
            set { processVersion = value; }
        }

        /// <summary>
        /// Gets the embedded process' status
        /// </summary>
        /// <value>the status</value>
        /// <remarks>We need to control the
        /// launching of the embedded process</remarks>
        [DataMember]
        public EmbeddedProcessStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the sub Job Resource id associated with the Task.
        /// </summary>
        /// <value>the sub job resource id </value>
        [DataMember]
        public string SubJobResourceId { get; set; }

        /// <summary>
        /// Gets or sets the skin id
        /// </summary>
        /// <value>the skin id</value>
        /// <remarks>We need the child embedded process
        /// to use the skin</remarks>
        [DataMember]
        public string SkinId { get; set; }

        /// <summary>
        /// Gets or sets the name of the process
        /// </summary>
        /// <value>the process name</value>
        /// <remarks>Keeps a copy of the name of the process</remarks>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to archive the process
        /// </summary>
        /// <value><c>true</c> if we need to archive; otherwise,
        /// <c>false</c>.</value>
        [DataMember]
        public bool Archive { get; set; }

        /// <summary>
        /// Gets or sets the total cost
        /// </summary>
        /// <value>the total cost</value>
        [DataMember]
        public double TotalCostForProcess { get; set; }

        /// <summary>
        /// Gets or sets the total time
        /// taken for process
        /// </summary>
        /// <value>The total time taken</value>
        [DataMember]
        public long TotalTimeTakenForProcess { get; set; }

        /// <summary>
        /// Gets or sets the total expected
        /// time taken to  process
        /// </summary>
        /// <value>The total expected time</value>
        [DataMember]
        public long TotalExpectedTimeTakenToProcess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// [advanced workflow];
        /// <para>
        /// <c>true</c> if [advanced workflow rules satisfied];
        /// otherwise, <c>false</c>.
        /// </para>
        /// </summary>
        [DataMember]
        public bool AdvancedWorkflowRulesSatisfied
        {
            get { return this.advancedWorkflowRulesSatisfied; }
            set { this.advancedWorkflowRulesSatisfied = value; }
        }

        /// <summary>
        /// Gets the embedded process collection
        /// </summary>
        /// <value>The embedded process collection</value>
        public EmbeddedProcessCollection EmbeddedProcessCollection
        {
            get { return embeddedProcessCollection; }
        }

        #region Public Methods

        /// <summary>
        /// Gets the EP child data from the Database
        /// </summary>
        public void GetData()
        {
            // The collection is told which job and which count it belongs to before loading,
            // because the repository read works only from the collection itself.
            embeddedProcessCollection.JobId = JobId;
            embeddedProcessCollection.EmbeddedProcessCount = EmbeddedProcessCount;
            embeddedProcessCollection.GetData();
        }

        /// <summary>
        /// Recursively calls the child embedded process' find method
        /// to return the child EP object based on the child process's
        /// count.
        /// </summary>
        /// <param name="embeddedProcessCountToSearch">The EP count to search
        /// for.</param>
        /// <param name="embeddedProcessSearchContainer">The
        /// search result container</param>
        /// <returns>the embedded process</returns>
        public EmbeddedProcess Find(short embeddedProcessCountToSearch, EmbeddedProcess embeddedProcessSearchContainer)
        {
            // The container is required even when this node is the match, because callers read the
            // parent details back out of it after the call.
            ArgumentValidator.ValidateForNotNull("embeddedProcessSearchContainer", embeddedProcessSearchContainer);
            bool found = false;
            EmbeddedProcess tempEP = null;
            EmbeddedProcess epExpected = null;
            // A node matches its own count first, so searching for this node's count never looks
            // into its children.
            if (embeddedProcessCountToSearch == EmbeddedProcessCount)
            {
                epExpected = this;
            }
            else
            {
                // Removed children are skipped by the ObeyOption walk, so a child marked Removed
                // and its whole subtree are never found here.
                tempEP = embeddedProcessCollection.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
                while (tempEP != null && !found && epExpected == null)
                {
                    // Before each descent the container is overwritten with this node's details.
                    // When a match is found deeper down, the container is left holding the match's
                    // direct parent, because every level writes itself just before descending.
                    // Example: root 0 > child 3 > child 7. Searching for 7 leaves the container
                    // holding count 3.
                    embeddedProcessSearchContainer.EmbeddedProcessCount = EmbeddedProcessCount;
                    embeddedProcessSearchContainer.ProcessVersion = ProcessVersion;
                    embeddedProcessSearchContainer.ProcessId = ProcessId;
                    embeddedProcessSearchContainer.SubJobId = SubJobId;
                    embeddedProcessSearchContainer.ProcessName = ProcessName;
                    EmbeddedProcess epFound = tempEP.Find(embeddedProcessCountToSearch,
                        embeddedProcessSearchContainer);
                    if (epFound != null)
                    {
                        epExpected = epFound;
                        found = true;
                    }
                    // The collection keeps one shared cursor, and the nested Find calls run on the
                    // children's own collections, so this cursor stays where it was. Any other
                    // walk of this same collection started inside the loop would reset it.
                    tempEP = embeddedProcessCollection.GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
                }
            }
            return epExpected;
        }

        /// <summary>
        /// Gets the collection of direct embedded child processes
        /// </summary>
        /// <param name="embeddedNodeId">The embedded node id</param>
        /// <returns>The collection of embedded processes</returns>
        public EmbeddedProcessCollection GetDirectEmbeddedProcesses(short embeddedNodeId)
        {
            EmbeddedProcessCollection dependentEmbeddedProcesses =
                new EmbeddedProcessCollection();
            EmbeddedProcess tempEP = null;
            tempEP = embeddedProcessCollection.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            while (tempEP != null)
            {
                // Only direct children are compared by node id. Grandchildren spawned from the
                // same node id are not included.
                if (tempEP.NodeId == embeddedNodeId)
                {
                    dependentEmbeddedProcesses.Add(tempEP);
                }
                tempEP = embeddedProcessCollection.GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
            }
            return dependentEmbeddedProcesses;
        }

        /// <summary>
        /// Adds an embedded process to a parent embedded process
        /// </summary>
        /// <param name="embeddedProcessToAdd">The embedded process to add</param>
        /// <param name="count">The count of the embedded process</param>
        /// <returns>
        /// true - if the item was added;
        /// false - if the embedded process could not be found
        /// </returns>
        public bool AddEmbeddedProcess(EmbeddedProcess embeddedProcessToAdd, short count)
        {
            bool added = false;
            // A count equal to this node's own count means the new process becomes a direct child
            // here. Otherwise the search for the parent goes on down the tree.
            if (EmbeddedProcessCount == count)
            {
                this.embeddedProcessCollection.Add(embeddedProcessToAdd);
                added = true;
            }
            else
            {
                added = this.embeddedProcessCollection.AddItem(embeddedProcessToAdd, count);
            }
            return added;
        }

        /// <summary>
        /// Gets a list of embedded process counts which are
        /// immediate children of parent processes, first child first
        /// </summary>
        /// <param name="embeddedProcessInfoCollection">
        /// The embedded process info collection</param>
        public void GetEmbeddedEmbeddedProcessCounts(EmbeddedProcessInfoCollection embeddedProcessInfoCollection)
        {
            ArgumentValidator.ValidateForNotNull("embeddedProcessInfoCollection", embeddedProcessInfoCollection);
            EmbeddedProcess tempEP =
                                    embeddedProcessCollection.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            while (tempEP != null)
            {
                EmbeddedProcessInfo embeddedProcessInfo = new EmbeddedProcessInfo();
                embeddedProcessInfo.EmbeddedProcessCount = tempEP.EmbeddedProcessCount;
                // Each entry is inserted at index 0, so the resulting list comes out in reverse
                // collection order.
                embeddedProcessInfoCollection.Insert(0, embeddedProcessInfo);
                tempEP = embeddedProcessCollection.GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
            }
        }

        /// <summary>
        /// Removes the embedded process from the embedded process tree structure.
        /// </summary>
        /// <param name="epc">
        /// The EPC.
        /// </param>
        /// <param name="jobIdToDelete">
        /// The Job Id.
        /// </param>
        /// <returns>
        /// true - if the embedded process was found; false, otherwise
        /// </returns>
        public bool DeleteProcess(short epc, string jobIdToDelete)
        {
            bool found = false;
            // Only descendants are searched. Passing this node's own count returns false unless a
            // descendant also carries that count.
            EmbeddedProcess epSearch = this.embeddedProcessCollection.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            while (epSearch != null && !found)
            {
                if (epSearch.EmbeddedProcessCount == epc)
                {
                    // Deleting only marks the node as Removed and keeps it in the collection, so
                    // StoreEP, which walks AllEPs, still saves it with that status.
                    epSearch.ChangeControlStatus = JobVariableChangeControl.Removed;
                    found = true;
                }
                else
                {
                    // The recursive result replaces found. A miss in one subtree leaves it false,
                    // and the loop moves on to the next sibling.
                    found = epSearch.DeleteProcess(epc, jobIdToDelete);
                }

                epSearch = this.embeddedProcessCollection.GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
            }

            return found;
        }

        /// <summary>
        /// Sets the embedded process status.
        /// </summary>
        /// <param name="epc">
        /// The EPC.
        /// </param>
        /// <param name="newStatus">
        /// The new Status.
        /// </param>
        /// <returns>
        /// true - if the embedded process was found; false, otherwise
        /// </returns>
        public bool SetStatus(short epc, EmbeddedProcessStatus newStatus)
        {
            bool found = false;
            // Like DeleteProcess, this matches descendants only, and it skips subtrees that are
            // marked Removed.
            EmbeddedProcess epSearch = this.embeddedProcessCollection.GetFirstItem(EmbeddedProcessSearchOption.ObeyOption);
            while (epSearch != null && !found)
            {
                if (epSearch.EmbeddedProcessCount == epc)
                {
                    epSearch.Status = newStatus;
                    found = true;
                }
                else
                {
                    found = epSearch.SetStatus(epc, newStatus);
                }

                epSearch = this.embeddedProcessCollection.GetNextItem(EmbeddedProcessSearchOption.ObeyOption);
            }

            return found;
        }

        /// <summary>
        /// Stores the this embedded process and all of its children.
        /// </summary>
        /// <param name="parentJobId">The parent job Id</param>
        /// <param name="parentId">The parent id</param>
        public void StoreEP(string parentJobId, short parentId)
        {
            // The node is written before its children, and every child is passed this node's count
            // as its parent id. The AllEPs walk means Removed nodes are still written.
            RepositoryFactory.CreateJobRepository().UpdateEmbeddedProcess(parentJobId, parentId, this);
            EmbeddedProcess epSearch = this.embeddedProcessCollection.GetFirstItem(EmbeddedProcessSearchOption.AllEPs);
            while (epSearch != null)
            {
                epSearch.StoreEP(parentJobId, EmbeddedProcessCount);
                epSearch = this.embeddedProcessCollection.GetNextItem(EmbeddedProcessSearchOption.AllEPs);
            }
        }

        /// <summary>
        /// Gets the process identity.
        /// </summary>
        /// <returns>A sub job file identity object</returns>
        /// <remarks>Convenience method to convert the embedded process
        /// to a file identity when creating subjob files</remarks>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public ProcessIdentity GetProcessIdentity()
        {
            // Only the id, version and name are carried over. Sub job and skin information are not
            // part of the identity.
            return new ProcessIdentity
            {
                Id = this.ProcessId,
                Version = this.ProcessVersion,
                Name = this.ProcessName
            };
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes an EP
        /// </summary>
        private void Initialize()
        {
            embeddedProcessCollection = new EmbeddedProcessCollection();
            ChangeControlStatus = JobVariableChangeControl.Unchanged;
            // New and deserialized processes default to being archived.
            Archive = true;
            EmbeddedProcessCount = 0;
            NodeId = 0;
            JobId = string.Empty;
            SubJobId = string.Empty;
            SubJobResourceId = string.Empty;
            ProcessId = string.Empty;
            SkinId = string.Empty;
            ProcessName = string.Empty;
            TotalCostForProcess = 0;
            TotalTimeTakenForProcess = 0;
            TotalExpectedTimeTakenToProcess = 0;
        }

        /// <summary>
        /// Handle event to reinitialize the class, called on deserializing event
        /// </summary>
        /// <param name="context">The streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContract deserialization does not run constructors. Without this hook the child
            // collection would be null and the string fields unset, and the fields are reset here
            // before the members are read in.
            Initialize();
        }

        #endregion

        #region Private instance variables
        /// <summary>
        /// instance variable of embedded process count
        /// </summary>
        private short embeddedProcessCount;

        /// <summary>
        /// instance variable of the node id
        /// </summary>
        private short nodeId;

        /// <summary>
        /// instance variable of process version
        /// </summary>
        private double processVersion;

        /// <summary>
        /// instance variable of the job id
        /// </summary>
        private string jobId = string.Empty;

        /// <summary>
        /// instance variable of the subjob id
        /// </summary>
        private string subJobId = string.Empty;

        /// <summary>
        /// instance variable of process id
        /// </summary>
        private string processId = string.Empty;

        /// <summary>
        /// instance variable of embedded process collection
        /// </summary>
        private EmbeddedProcessCollection embeddedProcessCollection;

        /// <summary>
        /// instance of the embedded process change control status
        /// </summary>
        private JobVariableChangeControl changeControlStatus;

        /// <summary>
        /// instance variable of advancedWorkflowRulesSatisfied
        /// </summary>
        private bool advancedWorkflowRulesSatisfied;

        #endregion
    }
}
