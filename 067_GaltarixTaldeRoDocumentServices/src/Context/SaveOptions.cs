using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
    /// <summary>
    /// Allows to specify the behavior of the document services SaveAllChanges method.
    /// </summary>
    public class SaveOptions
    {
        /// <summary>
        /// The private constructor is used only for chaining from the public constructors.
        /// </summary>
        private SaveOptions()
        {
        }

        /// <summary>
        /// Called with no arguments, this gives PreserveLock false and default BatchSaveOptions.
        /// </summary>
        public SaveOptions(bool preserveLock = false)
            : this()
        {
            PreserveLock = preserveLock;
        }

        public SaveOptions(bool preserveLock, BatchSaveOptions batchSaveOptions)
            : this(preserveLock)
        {
            BatchSaveOptions = batchSaveOptions;
        }

        /// <summary>
        /// Defines whether documents and idx-files created in the DATA folder between the time when the document has been loaded and saved should be preserved.
        /// If parameter value is True and a parallel document service session is saving a document with the same resources, the originally saved document is renamed to DOCxxxx_xRA. 
        /// If parameter value is False, the documents and idx-files are moved to the RA (recycled) folder so that the first saved document remains intact. This is the default behavior.  
        /// </summary>
        public bool PreserveLock { get; set; }

        /// <summary>
        /// Allows to control which part of batch and documents in the batch are saved to cache and database.
        /// </summary>
        public BatchSaveOptions BatchSaveOptions { get; set; }
    }

    /// <summary>
    /// Lets programmer to control external batch objects state saving procedure, and get significant performance
    /// improvement in some cases, where managed batch changes are not required to get persisted in database or in cache 
    /// immediately.
    /// Typical usage pattern is following:
    /// 1. Obtain temporary cache id or folder id value cause save to cache operation which occurs within
    /// Save method call will update folder cache id value in database also - this can confuse
    /// external batch processor. Opposite to this in managed batch changes to temporary
    /// cache id are not saved to database regardless of BatchSaveOptions. Additionally variable modifications are also not
    /// saved to database if ToCacheOnly set - so already saved to database variables are not synchronzed automatically;
    /// Hence retrieve temporary folder id value from managed batch using Filter as a GUID of session id and cache it somehow.
    /// 2. Save all managed batch changes to temporary cache storage using IFilter.save(Id) method call.
    /// Internally Save(ToCacheOnly = true) will be called which will save all document\folder\task records to temporary cache.
    /// 3. External batch modifications are not visible following these managed batch changes.
    /// 4. KCTM managed batch waits for processor object to release external batch
    /// 5. To make changes to managed batch visible to external batch, inner code should get temporary cache id (validated in Save)
    /// and call db cache service SP spInitDBCache internally.
    /// This action updates folder task captures and rejected pages data in database. This action updates temporary cache id value in
    /// varibles as well.
    /// 6. External batch gets CachedId value, performs database cache refreshment using RefreshDatabaseCache call and continues execution.
    /// As a result external batch sees modifications of database captures by managed BPM.
    /// To make simultaneous and transactionally isolated save operation for external batch atomic - concurrent database manipulations to be avoided (like
    /// in Save method above) - so to save external batch changes as a group - unlock of victim batch should be caused
    /// before any external and managed batch save operation occurs.
    /// </summary>
    public struct BatchSaveOptions
    {
        /// <summary>
        /// Save only changes to cache which will make it accessible for associ ated external (not an associated managed KCTM) process
        /// </summary>
        public bool ToCacheOnly { get; set; }

        /// <summary>
        /// Save only changes to cache which will make it accessible for simillar document services memory context
        /// </summary>
        public bool ToMemoryOnly { get; set; }

        /// <summary>
        /// Not used in the code shown here, so its effect is defined by the code that reads it.
        /// </summary>
        public bool IncludeAllDocs { get; set; }

        /// <summary>
        /// Used in internal wof execution. 
        /// Download and upload scripts does synchronization a copy of parent batch with InnerBatch. 
        /// In case a customer wants to explicitly remove a newly created folder from TempCacheDocId list, 
        /// this property is used to pass folder docId and this folder will get removed in tempcacheDocId list.
        /// Otherwise all new created folder will also get added to tempcachedDocId list
        /// </summary>
        public string RemoveFolderFromTempCacheDocId { get; set; }
    }
}
