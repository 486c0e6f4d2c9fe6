namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.ServiceModel;
    using Galtarix.CEBPM.CPUServer.Common;
    using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
    using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
    using Galtarix.CEBPM.ProcessingService.Interfaces;

    /// <summary>
    /// Represents CSPP (Capture server processing power).
    /// </summary>
    public class ProcessingServiceProcess : ServiceProcess<ICSPPService>
    {
        #region Constants

        /// <summary>
        /// Specified process name.
        /// </summary>
        public const string ProcessName = "Galtarix.CEBPM.ProcessingService.Host";

        /// <summary>
        /// Template to make a pipename specific.
        /// </summary>
        private const string PipeNameTemplate = "net.pipe://localhost/processingService-{0}";
        #endregion Constants

        #region Private fields

        private static readonly Logger Logger = Logger.GetAssemblyLogger<ProcessingServiceProcess>();
        /// <summary>
        /// The path is static, so every instance uses the path given to the most recent
        /// constructor.
        /// </summary>
        private static string _processPath;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the 'ProcessingServiceProcess' class.
        /// </summary>
        /// <param name="slotId">The slot id.</param>
        /// <param name="processPath">Full process path.</param>
        public ProcessingServiceProcess(int slotId, string processPath)
        {
            // Both null and empty paths are rejected, each with ArgumentNullException.
            if (string.IsNullOrEmpty(processPath))
            {
                throw new ArgumentNullException("processPath");
            }

            SlotId = slotId;
            _processPath = processPath;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the slot id.
        /// </summary>
        /// <value>
        /// The slot id.
        /// </value>
        public int SlotId { get; protected set; }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Quits the process if it isn't busy.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
        public void QuitProcess()
        {
            // After the fields are reset this checks false, so a second call does nothing.
            if (Process.IsConnected)
            {
                if (Process.ServiceInterface != null)
                {
                    try
                    {
                        // The helper is asked to exit by itself first; a failure here still goes
                        // on to the wait and kill.
                        Process.ServiceInterface.ExitHostProcess();
                    }
                    catch
                    {
                        // No handling here, just close the process no matter what
                    }
                }

                AsyncWaitProcessCloseOrKill(Process.WindowsProcess);

                // Reset the fields
                Process.ServiceInterface = null;
                Process.WindowsProcess = null;
            }
        }

        /// <summary>
        /// Processes the barcode task.
        /// </summary>
        /// <param name="barcodeTask">The barcode task.</param>
        /// <returns>The barcode result.</returns>
        public BarcodeResult ProcessBarcodeTask(BarcodeDetectionTask barcodeTask)
        {
            return RunTaskExecution(() =>
            {
                // The stream is rewound before each attempt, so a retry after a restart sends the
                // whole data again.
                ResetStream(barcodeTask.Data);
                return Process.ServiceInterface.DetectBarcode(barcodeTask);
            });
        }

        /// <summary>
        /// Processes the image enhancement task.
        /// </summary>
        /// <param name="enhanceImageTask">The enhance image task.</param>
        /// <returns>The enhancement result.</returns>
        public EnhancementResult ProcessImageEnhancementTask(EnhanceImageTask enhanceImageTask)
        {
            return RunTaskExecution(() =>
            {
                ResetStream(enhanceImageTask.Data);
                return Process.ServiceInterface.ProcessImage(enhanceImageTask);
            });
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Creates the process information for the CSPP process.
        /// </summary>
        /// <returns>
        /// Structure with information about process to be created.
        /// </returns>
        protected override ProcessInformation<ICSPPService> CreateProcessInformation()
        {
            // Create unique string to identify that we create a right pipe
            Guid processGuid = Guid.NewGuid();

            // Create pipename specific to concrete process
            string connectionPipeUrl = string.Format(CultureInfo.InvariantCulture, PipeNameTemplate, processGuid);

            // Mutex name depends on process to be run.
            string mutexName = connectionPipeUrl;

            // The arguments are joined by spaces with no quoting, so the temp folder path must not
            // contain spaces. The last one is this server's process id, which the host watches to
            // exit with it.
            string commandLineArguments = connectionPipeUrl + " " +
                                          Singleton<TenantFileSystem>.Instance.TempCSPPFolder + " " +
                                          System.Diagnostics.Process.GetCurrentProcess().Id;

            Logger.LogVerbose("Command line arguments for CSPS: {0}", commandLineArguments);

            // The executable is checked here, so each restart fails early if the file has been
            // removed.
            if (!File.Exists(_processPath))
            {
                throw new CPUServerException(string.Format(CultureInfo.InvariantCulture, "There is no cspp service executable at path: {0}", _processPath));
            }

            var processInformation = new ProcessInformation<ICSPPService>
                {
                    ProcessFullPath = _processPath,
                    CommandLineArguments = commandLineArguments,
                    ConnectionPipeUrl = connectionPipeUrl,
                    ConnectionStatusMutex = mutexName
                };

            return processInformation;
        }

        /// <summary>
        /// Detects if the exception is really fatal to the service, e.g. whether the service shold be restarted.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>
        /// True if service needds to be killed and started from scratch.
        /// </returns>
        protected override bool IsExceptionIsServiceFatal(Exception exception)
        {
            // Invalid data type faults come from the input, not from the process, so there is no
            // restart.
            if (exception is FaultException<InvalidDataTypeFault>)
            {
                // Do nothing for this type of faults
                return false;
            }

            // Processing faults are not fatal unless the message reports running out of memory;
            // anything else counts as fatal and restarts the process.
            if (exception is FaultException<ProcessingServiceFault> && !exception.Message.Contains("Cannot allocate enough memory for processing"))
            {
                // Report currency has reported some weird processing error, unfortunately, we have to crash the process
                // Other processing service faults are to be ignored.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the service channel to be connected to established process and initializes it.
        /// </summary>
        /// <param name="procInfo">Already initialized process information.</param>
        /// <returns>
        /// Channel for service communication.
        /// </returns>
        protected override ICSPPService CreateServiceChannelAndInitialize(ProcessInformation<ICSPPService> procInfo)
        {
            // The binding is read from the configuration section named processingServiceBinding
            // and throws if it is missing.
            var binding = new NetNamedPipeBinding("processingServiceBinding");
            var factory = new ChannelFactory<ICSPPService>(binding, new EndpointAddress(procInfo.ConnectionPipeUrl));

            // A new channel factory is made for each process and is not kept after the channel is
            // created.
            return factory.CreateChannel();
        }

        private static void ResetStream(Stream stream)
        {
            // Streams that cannot seek are left where they are, so a retry may send them only in
            // part.
            if (stream != null && stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        #endregion Private methods
    }
}
