using System;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Server;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Worker.ThreadPools {

    /// <summary>
    /// Object for data associated with a queue
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented",
            Justification = "Do not want to document helper methods")]
    public class QueueRequest {

    #region Fields

        private Object data1;
        private Object data2;
        private WorkerTask workerTask;
        private Int32 priority;

    #endregion

    #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public QueueRequest() {
        }

    #endregion

    #region Properties

        /// <summary>
        /// Data field
        /// </summary>
        public Object Data1 {
            get { return this.data1; }
            set { this.data1 = value; }
        }

        /// <summary>
        /// WorkerTask data field
        /// </summary>
        public WorkerTask WorkerTask {
            get { return this.workerTask; }
            set { this.workerTask = value; }
        }

        /// <summary>
        /// Priority rank for this request
        /// </summary>
        public int Priority {
            get { return this.priority; }
            set { this.priority = value; }
        }

        /// <summary>
        /// Number of seconds allowed before it times-out
        /// </summary>
        public Int32? TimeoutInSeconds { get; set; }

        /// <summary>
        /// Data2 field
        /// </summary>
        public Object Data2 {
            get { return this.data2; }
            set { this.data2 = value; }
        }

    #endregion

        
    }

}
