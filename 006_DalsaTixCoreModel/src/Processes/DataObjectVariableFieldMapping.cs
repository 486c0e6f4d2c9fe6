/*
 * Data contract linking a data object variable field, by its identifier, to the identifier of the
 * variable it is mapped to; both ends are plain strings, and nothing here checks that either
 * identifier exists.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DataObjectVariableFieldMapping
    {

        #region Constructors

        public DataObjectVariableFieldMapping()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public string DataObjectVariableFieldId { get; set; }

        [DataMember]
        public string MappedVariableId { get; set; }

        #endregion Public properties

        #region Private methods
        private void Initialize()
        {

        }
        #endregion Private methods
        #region item serialization methods

        /// <summary>
        /// Repeats the constructor's Initialize call for deserialized instances, which the
        /// serializer creates without a constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
