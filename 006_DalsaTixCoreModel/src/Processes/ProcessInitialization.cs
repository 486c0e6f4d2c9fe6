/*
 * Carries the inputs for starting a process. The constructor and the deserialization hook both
 * call Initialize. New and deserialized instances therefore start with an empty variable
 * collection, a fresh JobIdentity and Evaluate set to true, while StartDate stays null unless set.
 */
using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessInitialization
    {
        public ProcessInitialization()
        {
            Initialize();
        }

        #region Public Properties

        [DataMember]
        public JobVariableCollection InputVariables { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public bool Evaluate { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            InputVariables = new JobVariableCollection();
            Evaluate = true;
            JobIdentity = new JobIdentity();
        }

        #endregion

        #region Serialization Methods

        /// <summary>
        /// Data contract deserialization runs no constructor. Without this hook, members absent
        /// from the data would leave Evaluate false and the references null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
