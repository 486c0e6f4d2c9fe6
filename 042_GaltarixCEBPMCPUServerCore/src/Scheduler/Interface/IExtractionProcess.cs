using System.ServiceModel;

namespace Galtarix.Server.Scheduler.Interface
{
    /// <summary>
    /// The extraction process (ExtractionProcess.exe) that the scheduler starts and calls on a named pipe.
    /// </summary>
    [ServiceContract]
    public interface IExtractionProcess
    {
        /// <summary>Activates the engine's licences and settings and watches the scheduler process.</summary>
        [OperationContract]
        void InitializeProcess(ExtractionProcessInfo processSettings);

        /// <summary>Runs one task on the engine and returns it with its results.</summary>
        [OperationContract]
        SchedulerTask ProcessTask(SchedulerTask schedulerTask, bool emptyActivationCodes);

        [OperationContract]
        void SetNumberOfOCRProcesses(int numOfOcRs);

        /// <summary>Loads the task's project into the engine ahead of its tasks.</summary>
        [OperationContract]
        void LoadProject(SchedulerTask schedulerTask);

        [OperationContract]
        void UnloadProject();

        /// <summary>Stops the engine and ends the process.</summary>
        [OperationContract(IsOneWay = true)]
        void QuitProcess();
    }
}
