/*
 * Reports the outcome of a robot run: execution time, an output value and a status string.
 * Initialize runs from the constructor and before deserialization. It sets both strings to empty
 * and the time to zero.
 */
namespace DalsaTix.Core.Model.QuickRPA
{
    #region namespaces

    using System;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class RPARobotResult
    {
        public RPARobotResult()
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Int16 limits the value to the range -32768 to 32767.
        /// </summary>
        [DataMember]
        public Int16 ExecutionTime { get; set; }

        [DataMember]
        public String OutputValue { get; set; }

        [DataMember]
        public string Status { get; set; }
        #endregion

        #region Private Methods 

        private void Initialize()
        {
            Status = String.Empty;
            OutputValue = String.Empty;
            ExecutionTime = 0;
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
