/*
 * Builds job variables for a batch import by writing an imported Batch's field values and expected
 * totals onto the matching variables of a process fetched through a process service channel. The
 * constructor opens that channel. Unless the mode is NoFieldMapping, the constructor also keeps
 * the batch and looks up its process identity by the batch class name. GetProcessFields then reads
 * the kept batch, matches names without regard to case, and collects every name it cannot match.
 * The import mode decides whether those misses are only logged or also end the import with an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.MessageConnector
{
    public class ImportBatch
    {
        private ProcessIdentity processIdentity;
        private IProcessService processService;
        private GaltarixXmlImportMode galtarixXmlImportMode;

        //// WCF channel
        private CoreServiceChannelFactory<IProcessService> channelProcessFactory;

        /// <summary>
        /// Set only by the constructor and read by GetProcessFields. It stays null when the mode is
        /// NoFieldMapping or when the batch passed in is null.
        /// </summary>
        private Batch batchObject;

        /// <summary>
        /// Batch Import Job Batch Constructor
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="galtarixXmlImportMode"></param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "galtarix", Justification = "OK")]
        public ImportBatch(Batch batch, GaltarixXmlImportMode galtarixXmlImportMode)
        {
            // The channel is opened before the mode check, so even a NoFieldMapping instance holds
            // a factory that the finalizer later disposes.
            this.channelProcessFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory();
            this.processService = channelProcessFactory.CreateChannel();
            this.galtarixXmlImportMode = galtarixXmlImportMode;

            // In this mode nothing else is stored, so batchObject and processIdentity stay null.
            // GetProcessFields returns early in the same mode, so it never reads them.
            if (this.galtarixXmlImportMode == GaltarixXmlImportMode.NoFieldMapping)
            {
                return;
            }

            if (batch != null)
            {
                batchObject = batch;

                // Without a class name no lookup is made, and ProcessIdentity stays null until it
                // is set through the property.
                if (!string.IsNullOrEmpty(batchObject.BatchClassName))
                {
                    ProcessIdentity pId = new ProcessIdentity();
                    pId.Name = batchObject.BatchClassName;
                    processIdentity = processService.GetProcessIdentity(GlobalSettings.SystemSessionId, pId);
                }
            }
        }

        /// <summary>
        ///  Destructor
        /// </summary>
        ~ImportBatch()
        {
            if (channelProcessFactory != null)
            {
                channelProcessFactory.Dispose();
            }
        }

        /// <summary>
        /// Auto-property with its own storage. It is not tied to batchObject, so setting it does
        /// not change what GetProcessFields maps.
        /// </summary>
        public Batch BatchObject
        { 
            get; 
            set; 
        }

        public ProcessIdentity ProcessIdentity
        {
            get 
            { 
                return processIdentity; 
            }
            
            set
            { 
                processIdentity = value; 
            }
        }

        /// <summary>
        /// Get Process Fields
        /// </summary>
        /// <param name="processId"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportBatch.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public JobVariableCollection GetProcessFields(ProcessIdentity processId)
        {
            JobVariableCollection fieldCollection = new JobVariableCollection();
            List<string> warningMessages = new List<string>();

            // Returns the empty collection without calling the service.
            if (this.galtarixXmlImportMode == GaltarixXmlImportMode.NoFieldMapping)
            {
                return fieldCollection;
            }

            try
            {
                // The process is fetched by the identity passed in, not by the processIdentity
                // field. If it comes back null, both loops are skipped and an empty collection is
                // returned with no warning.
                Process process = processService.GetProcess(GlobalSettings.SystemSessionId, processId, false);

                //// Get new variables from the xml batch, save those in the SetJobVariable list of JobVariable
                //// In Batch processing job, we have 3 types of scenario. 
                //// 1, BatchField value (Fields node), 
                //// 2, expected total value (ExpectedTotals node), 
                //// 3, runtime parameters value (PassThroughFields node), those values we need to override the background process fields.
                if (batchObject.BatchFields != null && process != null)
                {
                    //// for each field, we need to validate each field and retrieve the variable from background process and override the value
                    foreach (BatchField processXmlfield in batchObject.BatchFields)
                    {
                        // Names match ordinally, ignoring case, so a field named "amount" sets a
                        // variable named "Amount". The first matching variable is used.
                        Variable variable = process.Variables.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Identity.Name, processXmlfield.Name));

                        // Unmatched names are collected instead of failing at once, so every miss
                        // from both lists is reported in one message.
                        if (variable == null)
                        {
                            warningMessages.Add(processXmlfield.Name);
                            continue;
                        }

                        // The value is written onto the process's own Variable object, and then a
                        // JobVariable is built from it.
                        variable.Value = processXmlfield.Value;
                        fieldCollection.Add(new JobVariable(variable));
                    }
                }

                // Expected totals go through the same lookup after the fields, so a name that
                // appears in both lists produces two entries in the collection.
                if (batchObject.ExpectedBatchTotals != null && batchObject.ExpectedBatchTotals.Length > 0 && process != null)
                {
                    foreach (ExpectedBatchTotal expectedTotal in batchObject.ExpectedBatchTotals)
                    {
                        Variable variable = process.Variables.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Identity.Name, expectedTotal.Name));

                        if (variable == null)
                        {
                            warningMessages.Add(expectedTotal.Name);
                            continue;
                        }

                        variable.Value = expectedTotal.Value;
                        fieldCollection.Add(new JobVariable(variable));
                    }
                }

                if (warningMessages.Count > 0)
                {
                    // For example, missing names A and B give "Cannot find process variables to
                    // map : A,B".
                    string message = "Cannot find process variables to map : " + string.Join(",", warningMessages.ToArray());

                    Logger.LogMessage(message, LogCategory.Warning);
                    // In MapFieldsAndIgnoreMismatch only the warning is logged and the partial
                    // collection is returned. Every other mode is passed to
                    // ThrowXmlMappingException, which decides whether to throw.
                    if (galtarixXmlImportMode != GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
                    {
                        ThrowXmlMappingException(message);
                    }
                }

                return fieldCollection;
            }
            catch (UserException)
            {
                // UserExceptions pass through unchanged so they are not wrapped a second time.
                // This includes the one raised when a mismatch is rejected.
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other failure is logged as an error, wrapped in a new UserException, handed
                // to ExceptionHandler and then thrown. This covers a service fault, or a null
                // batch while mapping is on.
                StringBuilder text = new StringBuilder("An exception has been thrown during batch field processing " + ex.Message);
                Logger.LogMessage(text.ToString(), LogCategory.Error);
                UserException newEx = ExceptionHandler.CreateUserException(text.ToString());
                ExceptionHandler.ProcessException(true, newEx);
                throw newEx;
            }
        }

        private void ThrowXmlMappingException(string message)
        {
            // Reject mode ends the import with a UserException. A mode that neither check matches
            // returns without throwing, which leaves the logged warning as the only effect.
            if (galtarixXmlImportMode == GaltarixXmlImportMode.MapFieldsAndRejectOnMismatch)
            {
                throw new UserException(message);
            }

            if (galtarixXmlImportMode == GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
            {
                throw new XmlMappingException(message);
            }
        }
    }
}
