using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Attachments;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.SwimLanes;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using System;
using System.Runtime.Serialization;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Exception
{
    /// <summary>
    /// Class representing information about a custom exception for display at the client
    /// </summary>
    [DataContract]
    public class CustomExceptionSummary
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomExceptionSummary()
        {
            // Members are given their defaults here; the deserialization hook below repeats this,
            // because the data-contract serializer does not call the constructor.
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the Exception code selected to be raised
        /// </summary>
        [DataMember]
        public string ExceptionCode { get; set; }

        /// <summary>
        ///  Id of the Exception map
        /// </summary>
        [DataMember]
        public string MapId { get; set; }

        /// <summary>
        ///  Name of the Exception map
        /// </summary>
        [DataMember]
        public string MapName { get; set; }

        /// <summary>
        ///  Whether the Exception is Declared in this map or pointing to another server level map containing this exception
        /// </summary>
        [DataMember]
        public bool ServerLevel { get; set; }

        /// <summary>
        ///  Version no of the exception map
        /// </summary>
        [DataMember]
        public double MapVersion { get; set; }

        /// <summary>
        /// Exception event parameters
        /// </summary>
        [DataMember]
        public VariableValueCollection ExceptionParameters
        {
            get
            {
                return exceptionParameters;
            }
            set
            {
                exceptionParameters = value;
            }
        }
        /// <summary>
        /// Gets or sets the process which raised this event
        /// </summary>
        [DataMember]
        public string OwnerProcessId { get; set; }

        /// <summary>
        /// Initialization Variable collection for somple type
        /// </summary>
        [DataMember]
        public VariableCollection InitializationVariables
        {
            get
            {
                return initializationVariables;
            }
            set
            {
                initializationVariables = value;
            }
        }

        /// <summary>
        /// Defines where the exception was raised from
        /// </summary>
        [DataMember]
        public JobRaisedBy RaisedBy { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Method to initialize state of the properties in the class.
        /// </summary>
        private void Initialize()
        {
            // The two collections start empty rather than null, so callers can add to them or
            // enumerate them without a null check. The string members and MapVersion are not reset
            // and stay null or 0 when not set.
            exceptionParameters = new VariableValueCollection();
            initializationVariables = new VariableCollection();
            // RaisedBy starts as JobRaisedBy.None, so a summary that was never assigned a source
            // still has a defined value.
            RaisedBy = JobRaisedBy.None;
        }

        /// <summary>
        /// Method to initialize state of the properties in the class after deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data-contract serializer runs this before it fills members, and it skips the
            // constructor. Any collection missing from the payload is therefore still an empty
            // instance instead of null.
            Initialize();
        }

        #endregion

        #region Private Variables

        private VariableValueCollection exceptionParameters;
        private VariableCollection initializationVariables;
        #endregion
    }
}
