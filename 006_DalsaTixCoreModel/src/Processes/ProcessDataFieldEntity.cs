/*
 * Data contract holding one data field entity alongside a collection of data field entities, both
 * created empty by the constructor and again before deserialization.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessDataFieldEntity
    {
        public ProcessDataFieldEntity()
        {
            Initialize();
        }
        #region Properties

        [DataMember]
        public DataFieldEntity Field { set; get; }
        [DataMember]
        public DataFieldEntityCollection List { set; get; }
        #endregion

        private void Initialize ()
        {
                Field = new DataFieldEntity();
                List = new DataFieldEntityCollection();
        }

        /// <summary>
        /// The data contract serializer does not run the constructor, so this hook is what gives
        /// deserialized instances their empty Field and List.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
