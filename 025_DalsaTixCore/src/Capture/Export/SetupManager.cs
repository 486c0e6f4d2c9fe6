#define CODE_ANALYSIS

namespace DalsaTix.Core.Capture.Export
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Export.AscReleaseLib;
    using CoreErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
    using DalsaTix.Export.ReleaseSetupAdapter;
    using DalsaTix.Export.VariablesAdapter;

    /// <summary>
    /// Provides management of setup process of release connector.
    /// </summary>
    [Serializable]
    public class SetupManager : IDisposable
    {
        private ReleaseSetupController releaseSetup;
        private ReleaseSetupDataAdapter setupDataAdapter;
        private bool opened;
        private DalsaTix.Core.Model.Capture.Export.ConnectorJob job;
        private ExportConnector connectorInfo;
        private Queue<ActionEventInfo> actionEvents;
        
        /// <summary>
        ///  Initializes a new instance of the SetupManager class.
        /// </summary>
        /// <param name="connector">Connector information.</param>
        /// <param name="connectorJob">Job information.</param>
        /// <param name="documentType">Document type.</param>
        public SetupManager(ExportConnector connector, ConnectorJob connectorJob, DocumentType documentType = null)
        {
            // Connector is not validated here, but PopulateReleaseSetupDataAdapter reads its
            // SetupProgId, so a null connector fails there.
            ArgumentValidator.ValidateForNotNull("connectorJob", connectorJob);

            this.opened = false;
            this.Disposed = false;
            this.job = connectorJob;
            this.connectorInfo = connector;
            this.actionEvents = new Queue<ActionEventInfo>();
            this.setupDataAdapter = new ReleaseSetupDataAdapter();
            // The handler is attached before the adapter is populated and is detached again in
            // Dispose.
            this.setupDataAdapter.SetupDataApplied += this.SetupDataApplied;
            this.PopulateReleaseSetupDataAdapter();

            // Assigned after population. NotifyEvents later casts it back to
            // VariableInterfaceAdapter to get the document type name.
            this.setupDataAdapter.VariableInterface = (IVariableInterfaceAdapter)new VariableInterfaceAdapter(documentType);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SetupManager"/> class.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        ~SetupManager()
        {
            this.Dispose(false);
        }
        
        /// <summary>
        /// Gets or sets form over which picture editor should open.
        /// </summary>
        public static Form MainForm 
        { 
            // Shared by every instance. All calls into the COM setup controller are marshalled to
            // this form's thread.
            get; 
            set; 
        }
        
        /// <summary>
        /// Gets the instance of connector.
        /// </summary>
        public ExportConnector Connector 
        { 
            get 
            { 
                return this.connectorInfo;
            } 
        }

        /// <summary>
        /// Gets the setup adapter instance.
        /// </summary>
        public ReleaseSetupDataAdapter SetupDataAdapter
        {
            get
            {
                return this.setupDataAdapter;
            }
        }

        /// <summary>
        /// Gets a value indicating whether setup data is changed.
        /// </summary>
        public bool IsChanged
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether cancel button has been clicked.
        /// </summary>
        public bool IsCancelClicked 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets a value indicating whether object has been disposed.
        /// </summary>
        public bool Disposed 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Static method responsible for notifying the delete event.
        /// </summary>
        /// <param name="job">Job configuration data.</param>
        /// <param name="documentType">Document type.</param>
        /// <param name="connector">Export connector instance.</param>
        public static void NotifyDeleteEvent(ExportConnector connector, ConnectorJob job, DocumentType documentType)
        {
            // A null job is skipped here. The other notify methods pass job straight to the
            // constructor, which validates it.
            if (job != null)
            {
                // Disposing closes the setup script and releases the COM object on the main window
                // thread.
                using (SetupManager setupManager = new SetupManager(connector, job, documentType))
                {
                    setupManager.AddEvent(DorvolinActionValue.dorvolinACTION_ON_DELETE_BATCH_CLASS, job.Name, string.Empty);
                    setupManager.NotifyEvents();
                }
            }
        }

        /// <summary>
        /// Static method responsible for notifying the rename event.
        /// </summary>
        /// <param name="job">Job configuration data.</param>
        /// <param name="documentType">Document type.</param>
        /// <param name="connector">Export connector instance.</param>
        /// <param name="oldName">Old name of job.</param>
        /// <param name="newName">New name of job.</param>
        public static void NotifyRenameEvent(ExportConnector connector, ConnectorJob job, string oldName, string newName, DocumentType documentType)
        {
            using (SetupManager setupManager = new SetupManager(connector, job, documentType))
            {
                // The delete-before-rename event is queued first, and both events are sent in
                // queue order.
                setupManager.AddEvent(DorvolinActionValue.dorvolinACTION_ON_DELETE_BATCH_CLASS_BEFORE_RENAME, oldName, newName);
                setupManager.AddEvent(DorvolinActionValue.dorvolinACTION_ON_RENAME_BATCH_CLASS, oldName, newName);
                setupManager.NotifyEvents();
            }
        }

        /// <summary>
        /// Static method responsible for notifying the index delete event.
        /// </summary>
        /// <param name="job">Job configuration data.</param>
        /// <param name="documentType">Document type.</param>
        /// <param name="connector">Export connector instance.</param>
        /// <param name="indexName">Name of the index.</param>
        public static void NotifyIndexDeleteEvent(ExportConnector connector, ConnectorJob job, string indexName, DocumentType documentType)
        {
            using (SetupManager setupManager = new SetupManager(connector, job, documentType))
            {
                setupManager.AddEvent(DorvolinActionValue.dorvolinACTION_ON_DELETE_BATCH_INDEX_FIELD, indexName, string.Empty);
                setupManager.NotifyEvents();
            }
        }

        /// <summary>
        /// Static method responsible for notifying the index rename event.
        /// </summary>
        /// <param name="job">Job configuration data.</param>
        /// <param name="documentType">Document type.</param>
        /// <param name="connector">Export connector instance.</param>
        /// <param name="indexOldName">Name of the index old.</param>
        /// <param name="indexNewName">Name of the index new.</param>
        public static void NotifyIndexRenameEvent(ExportConnector connector, ConnectorJob job, string indexOldName, string indexNewName, DocumentType documentType)
        {
            using (SetupManager setupManager = new SetupManager(connector, job, documentType))
            {
                setupManager.AddEvent(DorvolinActionValue.dorvolinACTION_ON_RENAME_BATCH_INDEX_FIELD, indexOldName, indexNewName);
                setupManager.NotifyEvents();
            }
        }

        /// <summary>
        /// Method is responsible for adding action event to queue.
        /// </summary>
        /// <param name="eventValue">Action event enum value.</param>
        /// <param name="data1">Data1.</param>
        /// <param name="data2">Data2.</param>
        public void AddEvent(DorvolinActionValue eventValue, string data1, string data2)
        {
            // Events are sent only by NotifyEvents, in the order they were added.
            this.actionEvents.Enqueue(new ActionEventInfo(eventValue, data1, data2));
        }
        
        /// <summary>
        /// Initialize release mechanism.
        /// </summary>
        public void Open()
        {
            // This is set on every call, even when already opened. Only SetupDataApplied clears
            // it, so it stays true unless settings are applied after this call.
            this.IsCancelClicked = true;

            // An opened script is not reopened, and IsChanged keeps its value.
            if (this.opened)
            {
                return;
            }

            MethodInvoker formAction = () =>
            {
                var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
                try
                {
                    this.releaseSetup = new ReleaseSetupControllerClass();
                    DorvolinReturnValue result = this.releaseSetup.OpenSetupScript(null, null, null, this.setupDataAdapter);

                    // Ignore result
                    switch (result)
                    {
                        case DorvolinReturnValue.dorvolinRETURN_OK:
                        case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                            // Opened is set only on these results. On failure the controller is
                            // still assigned, and Dispose releases it.
                            this.opened = true;
                            // IsChanged is reset only by a successful open. SetupDataApplied sets
                            // it again.
                            this.IsChanged = false;
                            break;
                        default:
                            throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupOpenFailed, null);
                    }
                }
                finally
                {
                    // Puts back the UI culture of the main window thread as it was before
                    // OpenSetupScript. This happens even when opening throws, so whatever the
                    // setup script leaves behind does not persist.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
                }
            };
            // Control.Invoke runs the delegate synchronously on the thread that owns MainForm, and
            // exceptions thrown inside it reach the caller. MainForm must be set before any
            // instance is opened, set up, notified or disposed.
            MainForm.Invoke(formAction);
        }

        /// <summary>
        /// Setup release mechanism.
        /// </summary>
        public void Setup()
        {
            // If Open throws, the setup screen is not shown.
            if (!this.opened)
            {
                this.Open();
            }

            MethodInvoker formAction = () =>
            {
                DorvolinReturnValue result = this.releaseSetup.RunUI();

                // Ignore result
                switch (result)
                {
                    case DorvolinReturnValue.dorvolinRETURN_OK:
                    case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                        break;
                    default:
                        throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupRunFailed, null);
                }
            };
            MainForm.Invoke(formAction);
        }

        /// <summary>
        /// Close release mechanism. 
        /// </summary>
        public void Close()
        {
            if (!this.opened)
            {
                return;
            }

            MethodInvoker formAction = () =>
            {
                DorvolinReturnValue result = this.releaseSetup.CloseSetupScript();

                // Ignore result
                switch (result)
                {
                    case DorvolinReturnValue.dorvolinRETURN_OK:
                    case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                        this.opened = false;
                        break;
                    default:
                        throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupCloseFailed, null);
                }
            };
            MainForm.Invoke(formAction);
        }

        /// <summary>
        /// Execute events.
        /// </summary>
        public void NotifyEvents()
        {
            // In case of adding new connector
            if (this.setupDataAdapter.New)
            {
                // A new adapter gets no notifications. The queued events are left in the queue,
                // not cleared.
                return;
            }

            // Opens if not already open
            if (!this.opened)
            {
                this.Open();
            }

            MethodInvoker formAction = () =>
            {
                DorvolinReturnValue result = DorvolinReturnValue.dorvolinRETURN_OK;
                ErrorCode errorCode = default(ErrorCode);
                try
                {
                    // Execute initialize event.  
                    result = this.releaseSetup.ActionEvent(DorvolinActionValue.dorvolinACTION_ON_ADD_BATCH_INITIALIZE_NOTIFY_MODE, string.Empty, string.Empty);
                    // The initialize event must succeed before any queued event is sent.
                    switch (result)
                    {
                        case DorvolinReturnValue.dorvolinRETURN_OK:
                        case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                            break;
                        default:
                            throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupNotifyAddEventsFailed, null);
                    }

                    // Execute queued events.
                    while (this.actionEvents.Count > 0)
                    {
                        // Get action event
                        ActionEventInfo actionEvent = this.actionEvents.Dequeue();
                        // Each event is dequeued before it is sent, so after a failure only the
                        // events not yet sent remain queued.
                        result = this.releaseSetup.ActionEvent(actionEvent.Action, actionEvent.Data1, actionEvent.Data2);
                        // The errorCode must be set before throwing so that the catch block below
                        // can tell these two outcomes apart from other failures. Both are checked
                        // before the general switch, which would otherwise report them as a plain
                        // notify failure.
                        if (actionEvent.Action == DorvolinActionValue.dorvolinACTION_ON_ADD_BATCH_CLASS_EXISTS && result == DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE_ALL)
                        {
                            errorCode = CoreErrorCode.ExportConnectorAddBatchClassExists;
                            throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorAddBatchClassExists, null, this.connectorInfo.Identity.DisplayName);
                        }
                        else if (actionEvent.Action == DorvolinActionValue.dorvolinACTION_ON_ADD_BATCH_CLASS_EXISTS && result == (DorvolinReturnValue)(-1))
                        {
                            errorCode = CoreErrorCode.ExportConnectorAddBatchClassExistsWithDocTypeIndex;
                            throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorAddBatchClassExistsWithDocTypeIndex, null, this.connectorInfo.Identity.DisplayName, ((VariableInterfaceAdapter)this.setupDataAdapter.VariableInterface).getDocumentType().Name);
                        }

                        // Ignore return value in case of event conflicts such as add event after add event.
                        switch (result)
                        {
                            case DorvolinReturnValue.dorvolinRETURN_OK:
                            case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                                break;
                            default:
                                throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupNotifyAddEventsFailed, null);
                        }
                    }

                    // Execute terminate event.
                    result = this.releaseSetup.ActionEvent(DorvolinActionValue.dorvolinACTION_ON_ADD_BATCH_TERMINATE_NOTIFY_MODE, string.Empty, string.Empty);
                    switch (result)
                    {
                        case DorvolinReturnValue.dorvolinRETURN_OK:
                        case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                            break;
                        default:
                            throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupNotifyAddEventsFailed, null);
                    }
                }
                catch (Exception e)
                {
                    // Only the two "batch class exists" outcomes are rethrown unchanged, and the
                    // terminate event is not sent for them. For any other failure the terminate
                    // event is sent; if it returns OK or a warning to ignore, the first exception
                    // is rethrown.
                    if (errorCode == CoreErrorCode.ExportConnectorAddBatchClassExists
                        || errorCode == CoreErrorCode.ExportConnectorAddBatchClassExistsWithDocTypeIndex)
                    {
                        throw;
                    }
                    else
                    {
                        // execute terminate event in case of error.
                        result = this.releaseSetup.ActionEvent(DorvolinActionValue.dorvolinACTION_ON_ADD_BATCH_TERMINATE_NOTIFY_MODE, string.Empty, string.Empty);

                        // Ignore result
                        switch (result)
                        {
                            case DorvolinReturnValue.dorvolinRETURN_OK:
                            case DorvolinReturnValue.dorvolinRETURN_WARNING_IGNORE:
                                break;
                            default:
                                // The original failure is kept as the inner exception.
                                throw ExceptionHandler.CreateUserException(CoreErrorCode.ExportConnectorSetupNotifyAddEventsFailed, e);
                        }

                        throw;
                    }
                }
            };

            MainForm.Invoke(formAction);
        }

        /// <summary>
        /// Empties the events queue.
        /// </summary>
        public void ClearEvents()
        {
            this.actionEvents.Clear();
        }

        /// <summary>
        /// Provides management of setup process of release connector.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is not needed after an explicit Dispose, because that path has already
            // done the full cleanup.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose SetupManager object. Note: No unmanaged resources are available in this class.
        /// </summary>
        /// <param name="disposeManagedObjects">Indicates whether only managed objects must be disposed.</param>
        protected virtual void Dispose(bool disposeManagedObjects)
        {
            if (this.Disposed == false)
            {
                // On the finalizer path nothing is closed and the COM object is not released. Only
                // an explicit Dispose frees them.
                if (disposeManagedObjects)
                {
                    // Closing happens before the COM object is released. If Close throws, Disposed
                    // stays false and the COM object is kept, so a later Dispose can retry.
                    if (this.opened)
                    {
                        this.Close();
                    }

                    if (this.setupDataAdapter != null)
                    {
                        this.setupDataAdapter.SetupDataApplied -= this.SetupDataApplied;
                        this.setupDataAdapter = null;
                    }

                    MethodInvoker formAction = () =>
                    {
                        if (this.releaseSetup != null)
                        {
                            // The COM object is released on the main window thread, the same
                            // thread that created it in Open.
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(this.releaseSetup);
                            this.releaseSetup = null;
                        }
                    };
                    // Invoke is called even when no controller was created, so MainForm is
                    // required here as well.
                    MainForm.Invoke(formAction);
                }

                this.Disposed = true;
            }
        }

        /// <summary>
        /// Event triggered when setup button is clicked on release mechanism.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Argument</param>
        private void SetupDataApplied(object sender, EventArgs e)
        {
            // Settings are saved into the job before the flags change, so IsChanged never reports
            // data that has not been saved.
            this.SaveReleaseSetupDataAdapter();
            IsChanged = true;
            this.IsCancelClicked = false;
        }

        /// <summary>
        /// Gets the data related to the external system from job configuration data based on 
        /// specified release script id.
        /// </summary>
        /// <returns>Release configuration data.</returns>
        private ReleaseScriptData RetrieveReleaseScriptData()
        {
            DalsaTix.Core.Model.Capture.Export.ReleaseScriptData queries = null;
            Guid releaseId = this.job.CurrentReleaseScriptId;
            // Returns null when the job has no current release script id. Both callers read
            // Settings from the result, so a non-empty CurrentReleaseScriptId is required.
            if (!Guid.Empty.Equals(releaseId))
            {
                if (!this.job.ReleaseScriptDataList.ContainsKey(releaseId))
                {
                    // Reading creates and stores an empty entry for the id on first access, so the
                    // job's list changes even when nothing is saved.
                    this.job.ReleaseScriptDataList.Add(releaseId, new DalsaTix.Core.Model.Capture.Export.ReleaseScriptData(releaseId));
                }

                queries = this.job.ReleaseScriptDataList[releaseId];
            }

            return queries;
        }

        /// <summary>
        /// Initializes the release setup data adapter.
        /// </summary>
        private void PopulateReleaseSetupDataAdapter()
        {
            // Initialize release setup data.
            ReleaseScriptData releaseScriptData = this.RetrieveReleaseScriptData();

            // Extract setup adapter settings for specific release connector.
            this.setupDataAdapter.DeserializeSettings(releaseScriptData.Settings);
            this.setupDataAdapter.UpdateBreakLineAfterDeserialize();

            // Populate connector  and version information.
            this.setupDataAdapter.ProgID = this.connectorInfo.SetupProgId;
            this.setupDataAdapter.ServicePackVersion = 1;

            // Populate batch class information.
            this.setupDataAdapter.BatchClassID = this.job.JobId;
            this.setupDataAdapter.BatchClassName = this.job.JobName;

            // Speciailty, if Original File Name is supported.
            this.setupDataAdapter.SupportOriginalFileNames = this.connectorInfo.SupportsOriginalFileName;

            // Populate indexing fields to setup data adapter.
            foreach (DalsaTix.Core.Model.Capture.Export.IndexField indexInformation in this.job.IndexFields)
            {
                IndexFieldAdapter indexAdapter = this.CreateIndexFieldAdapter(indexInformation);
                this.setupDataAdapter.IndexFields.Add(indexAdapter, indexAdapter.Name);
            }

            // Populate batch fields to setup data adapter.
            foreach (DalsaTix.Core.Model.Capture.Export.BatchField batchFieldInformation in this.job.BatchFields)
            {
                BatchFieldAdapter batchFieldAdapter = this.CreateBatchFieldAdapter(batchFieldInformation);
                this.setupDataAdapter.BatchFields.Add(batchFieldAdapter, batchFieldAdapter.Name);
            }
        }

        /// <summary>
        /// Saves the updated release setup data adapter data to configuration section of job.
        /// </summary>
        private void SaveReleaseSetupDataAdapter()
        {
            ReleaseScriptData releaseScriptData = this.RetrieveReleaseScriptData();

            // Extract data and save into configuration file.
            releaseScriptData.Settings = this.setupDataAdapter.SerializeSettings();
            // SkipFirstPage is copied onto the job as well as being serialized with the settings.
            this.job.DeleteFirstPageWhenReleasing = this.setupDataAdapter.SkipFirstPage;
        }

        /// <summary>
        /// Creates the index field adapter based on configuration data.
        /// </summary>
        /// <param name="index">Index field information.</param>
        /// <returns>Index field adapter data.</returns>
        private IndexFieldAdapter CreateIndexFieldAdapter(DalsaTix.Core.Model.Capture.Export.IndexField index)
        {
            IndexFieldAdapter fieldAdapter = new IndexFieldAdapter();
            fieldAdapter.FieldID = index.FieldId;
            fieldAdapter.Name = index.Name;
            fieldAdapter.TableName = index.TableName;
            fieldAdapter.FolderClassName = index.FolderClassName;
            fieldAdapter.FolderIndexFieldName = index.FolderIndexFieldName;
            // The checked cast throws OverflowException outside -32768..32767. For example, a
            // FieldType of 40000 fails instead of wrapping to a negative value.
            fieldAdapter.Type = checked((short)index.FieldType);
            fieldAdapter.FieldTypeLength = index.FieldTypeLength;
            fieldAdapter.FieldTypePrecision = index.FieldTypePrecision;
            fieldAdapter.FieldTypeScale = index.FieldTypeScale;

            return fieldAdapter;
        }

        /// <summary>
        /// Creates the batch field adapter information based on configuration data.
        /// </summary>
        /// <param name="batchField">Batch field configuration data.</param>
        /// <returns>Batch field adapter.</returns>
        private BatchFieldAdapter CreateBatchFieldAdapter(DalsaTix.Core.Model.Capture.Export.BatchField batchField)
        {
            BatchFieldAdapter fieldAdapter = new BatchFieldAdapter();
            fieldAdapter.Name = batchField.Name;
            // The checked cast throws OverflowException if FieldType does not fit in a short.
            fieldAdapter.Type = checked((short)batchField.FieldType);

            return fieldAdapter;
        }
    }
}
