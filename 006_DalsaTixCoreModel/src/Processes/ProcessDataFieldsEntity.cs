/*
 * Data contract wrapping one collection of process data field entities, created empty by the
 * constructor and by the pre-deserialization hook.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessDataFieldsEntity
    {
        public ProcessDataFieldsEntity()
        {
            Initialize();
        }
        #region Properties

        [DataMember]
        public ProcessDataFieldEntityCollection Fields { get; set; }
        #endregion

        private void Initialize()
        {
            Fields = new ProcessDataFieldEntityCollection();
        }
        /// <summary>
        /// Runs Initialize because deserialization bypasses the constructor; Fields stays an empty
        /// collection if the payload omits it.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
