using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
  /// <summary>
  /// This class holds all the process information.
  /// </summary>
  /// <typeparam name="T">T is either the transformation processor (e.g. TransformationProcessor) or the engine (e.g. IOutputProcess). See OutputProcessorPool and TransformationProcessorPool implementation for more insight.</typeparam>
  /// <remarks>This is part of the Process Pool implementation for the CPU Server.</remarks>
  public class ProcessInformation<T> where T : class
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessInformation&lt;T&gt;"/> class.
    /// </summary>
    public ProcessInformation()
    {
    }

    /// <summary>
    /// Gets or sets the process as defined by the System.Diagnostics.Process class.
    /// </summary>
    public Process WindowsProcess { get; set; }

    /// <summary>
    /// Gets or sets the connection pipe URL for the above process where the instance of T listens.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Url would be generated and used as string for some time in code.")]
    public string ConnectionPipeUrl { get; set; }

    /// <summary>
    /// Gets or sets the global mutex that is used synchronized first-time handshake between CPU server and the process.
    /// </summary>
    public string ConnectionStatusMutex { get; set; }

    /// <summary>
    /// Gets or sets the command line arguments listed as the URL of the connection pipe and the global mutex name.
    /// </summary>
    public string CommandLineArguments { get; set; }

    /// <summary>
    /// Gets or sets the full path to the process executable.
    /// </summary>
    public string ProcessFullPath { get; set; }

    /// <summary>
    /// Gets or sets the service interface (an T instance) that is used to command the processor.
    /// </summary>
    public T ServiceInterface { get; set; }

    /// <summary>
    /// Gets a value indicating whether both, the process and the service is up and the process has a connection to CPUServer.
    /// </summary>
    public bool IsConnected
    {
      // Both references are nulled together when a worker is quit, which is what turns this false
      // afterwards.
      get
      {
        // Only the service channel and process object are checked, so this can be true after the
        // process has exited or the channel has faulted; the handshake mutex and pipe URL play no
        // part in it.
        return
          this.ServiceInterface != null &&
          this.WindowsProcess != null;
      }
    }

    /// <summary>
    /// Prestart validation of the process information.
    /// </summary>
    [Conditional("DEBUG")]
    public void ValidatePrestartState()
    {
    }
  }
}
