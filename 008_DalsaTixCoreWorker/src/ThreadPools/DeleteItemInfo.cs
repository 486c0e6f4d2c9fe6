/*
 * Holds one deletion request: a WorkerTask, an item id string, the kind of item and the job type,
 * plus payloads of document strings, folder retention data, empty folder ids and an optional
 * current date and time. Each member is a plain get/set property with no checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Provides a job entry to the job worker thread pool manager
    /// </summary>
    [DataContract]
    public class DeleteItemInfo
    {
        #region Fields
        private WorkerTask workerTask;
        private string id;
        private DeleteItemType deleteItemType;
        private JobType jobType;
        private StringCollection documentsCollection;
        private FolderRetentionDataCollection folderRetentionData;
        /// <summary>
        /// The list reference is stored as given, so later changes made through the caller's list
        /// also show here.
        /// </summary>
        private List<long> emptyFolderIds;
        private DateTime? currentDateTime;
        #endregion
        #region Constructors
        /// <summary>
        /// Nothing is created here, so every reference member is null and the enums sit at their
        /// defaults until a caller sets them. Code reading the collections has to allow for null.
        /// </summary>
        public DeleteItemInfo()
        {
        }
        #endregion
        #region Properties
        [DataMember]
        public WorkerTask WorkerTask
        {
            get
            {
                return workerTask;
            }
            set
            {
                workerTask = value;
            }
        }

        [DataMember]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [DataMember]
        public DeleteItemType DeleteItemType
        {
            get
            {
                return deleteItemType;
            }
            set
            {
                deleteItemType = value;
            }
        }

        [DataMember]
        public JobType JobType
        {
            get
            {
                return jobType;
            }
            set
            {
                jobType = value;
            }
        }

        [DataMember]
        public StringCollection DocumentsCollection
        {
            get
            {
                return documentsCollection;
            }
            set
            {
                documentsCollection = value;
            }
        }

        /// <summary>
        /// CurrentDateTime is the only property without [DataMember], so data-contract
        /// serialization does not carry it.
        /// </summary>
        public DateTime? CurrentDateTime
        {
            get
            {
                return currentDateTime;
            }
            set
            {
                currentDateTime = value;
            }
        }

        [DataMember]
        public FolderRetentionDataCollection FolderRetentionData
        {
            get
            {
                return folderRetentionData;
            }
            set
            {
                folderRetentionData = value;
            }
        }

        [DataMember]
        public List<long> EmptyFolderIds
        {
            get
            {
                return emptyFolderIds;
            }
            set
            {
                emptyFolderIds = value;
            }
        }
        #endregion

    }
}
