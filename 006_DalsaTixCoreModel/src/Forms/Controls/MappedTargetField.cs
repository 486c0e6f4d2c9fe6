/*
 * Describes a mapped target field by name and MappedTargetType, plus an IsConsumeItem flag, for
 * data-contract serialization. Initialize runs both from the constructor and from the
 * OnDeserializing callback. Any defaults placed there therefore apply equally to new and
 * deserialized instances.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class MappedTargetField
    {
        private string fieldName;
        private MappedTargetType fieldType;
        private bool isConsumeItem;

        public MappedTargetField()
        {
            Initialize();
        }

        [DataMember]
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        [DataMember]
        public MappedTargetType FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }

        [DataMember]
        public bool IsConsumeItem
        {
            get { return isConsumeItem; }
            set { isConsumeItem = value; }
        }

        private void Initialize()
        {

        }
        /// <summary>
        /// DataContractSerializer skips constructors, so this callback is the only place setup runs
        /// for deserialized objects.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
