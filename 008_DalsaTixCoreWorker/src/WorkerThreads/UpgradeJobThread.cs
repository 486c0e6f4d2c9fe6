using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Worker.Workers;
using System;

namespace DalsaTix.Core.Worker.WorkerThreads
{
    /// <summary>
    /// Provides the thead to process Job upgrade
    /// Read documentation for General webservice system tasks
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
    public class UpgradeJobThread : CriticalSectionThread
    {
        /// <summary>
        /// Provides the thead to process Job upgrade
        /// Read documentation for General webservice system tasks
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        private object data1;

        /// <summary>
        /// Provides the thead to process Job upgrade
        /// Read documentation for General webservice system tasks
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:Correct spelling in method name", Justification = "For Now no change in method name")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        private object threadData2;

        #region Constructors
        /// <summary>
        /// Provides the thead to process Job upgrade
        /// Read documentation for General webservice system tasks
        /// </summary>
        /// <param name="threadPoolName"></param>
        public UpgradeJobThread(string threadPoolName)
        {
            this.ThreadPoolName = threadPoolName;
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// This Run function is called by the Thread and passes the control to the threadTask
        /// function
        /// </summary>
        /// <returns>None</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch all exceptions")]
        public override void Run()
        {
            try
            {
                //Set tenant info to the thread
                if (this.SystemWorkerTask != null && this.SystemWorkerTask.TenantIdentity != null)
                {
                    // Tenant and environment are set before the work starts so the upgrade runs
                    // under this task's tenant; without a tenant identity the earlier values stay
                    // in place.
                    TenantWorkerSettings.TenantCode = this.SystemWorkerTask.TenantIdentity.Code;
                    TenantWorkerSettings.EnvironmentName = this.SystemWorkerTask.EnvironmentName;
                }

                // Only a JobUpgradeWorker is run; any other data1 makes Run do nothing.
                if (this.data1 is JobUpgradeWorker)
                {
                    ((JobUpgradeWorker)this.data1).DoWork(new TimeSpan(0, 0, this.SystemWorkerTask.IntervalPeriodInSeconds));
                }
            }
            catch (System.Exception e)
            {
                // Every exception is handed to central handling so the thread keeps running.
                ExceptionHandler.ProcessException(true, e);
            }
        }

        /// <summary>
        /// Seting upgrade thead data
        /// Read documentation for General webservice system tasks
        /// </summary>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <param name="currentWorkerTask"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public override void SetData(object data1, object data2, WorkerTask currentWorkerTask)
        {
            // The thread is made unavailable first so the pool cannot hand it out while its data
            // is being changed.
            this.MakeThreadUnavailable();

            this.data1 = data1;
            this.threadData2 = data2;
            // Run reads the tenant, environment and interval from this task, so it must be set
            // before Run is called.
            this.SystemWorkerTask = currentWorkerTask;

            //strip out tenant code
            if (currentWorkerTask != null && currentWorkerTask.TenantIdentity != null)
            {
                // TenantCode changes only when a tenant identity is present; otherwise the value
                // from the previous use remains.
                this.TenantCode = currentWorkerTask.TenantIdentity.Code;
            }
        }

        /// <summary>
        /// Checks whether the given thread is identical
        /// </summary>
        /// <param name="threadInfo"></param>
        /// <returns></returns>
        public override bool Identify(object threadInfo)
        {
            bool isIdentical = false;

            if (threadInfo != null)
            {
                // Both values are cast with as and used without a null check, so threadInfo and
                // data1 are expected to be JobUpgradeWorker instances.
                JobUpgradeWorker info1 = threadInfo as JobUpgradeWorker;
                JobUpgradeWorker info2 = this.data1 as JobUpgradeWorker;
                // Two workers match only when both have a task identity and the ids are equal; a
                // missing identity on either side never matches.
                if (info1.SystemWorkerTask != null && info1.SystemWorkerTask.Identity != null
                    && info2.SystemWorkerTask != null && info2.SystemWorkerTask.Identity != null
                    && info1.SystemWorkerTask.Identity.Id == info2.SystemWorkerTask.Identity.Id)
                {
                    isIdentical = true;
                }
            }

            return isIdentical;
        }
        #endregion
    }
}
