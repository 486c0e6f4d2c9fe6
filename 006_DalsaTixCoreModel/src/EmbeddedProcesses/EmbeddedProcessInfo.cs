using System;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.SwimLanes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common;
using System.Globalization;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Users;
using System.Linq;

namespace DalsaTix.Core.Model.EmbeddedProcesses
{
    /// <summary>
    /// Class representing information about the embedded process invocation consisting
    /// of the action taken on the embedded process invocation and the count of embedded 
    /// processes invoked from the process
    /// </summary>
    [DataContract]
    public class EmbeddedProcessInfo
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public EmbeddedProcessInfo()
        {
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the count of embedded processes invoked from the process.
        /// </summary>
        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the action taken on embedded process invocation.
        /// </summary>
        [DataMember]
        public short Action { get; set; }

        /// <summary>
        /// Gets or sets whether the transfer to embedded AWR has taken place.
        /// </summary>
        [DataMember]
        public bool AWRSatisfied { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Method to convert the object to string representation
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
           // Invariant culture keeps the format stable, e.g. "EmbeddedProcessCount:2, Action:0,
           // AWRSatisfied:False".
           return string.Format(CultureInfo.InvariantCulture, "EmbeddedProcessCount:{0}, Action:{1}, AWRSatisfied:{2}", EmbeddedProcessCount, Action, AWRSatisfied);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to initialize state of the properties in the class.
        /// </summary>
        private void Initialize()
        {
            // All three members start at zero or false. The values match the type defaults, but
            // they are set explicitly so that OnDeserializing restores the same state.
            EmbeddedProcessCount = 0;
            Action = 0;
            AWRSatisfied = false;
        }

        /// <summary>
        /// Method to initialize state of the properties in the class after deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before member values are filled, because the data-contract serializer
            // skips the constructor. Any member absent from the payload ends up zero or false.
            Initialize();
        }

        #endregion
    }
}
