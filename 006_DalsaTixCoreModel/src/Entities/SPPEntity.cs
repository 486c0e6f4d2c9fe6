using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntity
    {
        [DataMember]
        public DalsaTix.Core.Model.Processes.ProcessDataFieldsEntity DataFieldsEntity { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.Sections.SectionsEntity Sections { get; set; }

        [DataMember]
        public StringMappingsEntity StringMappings { get; set; }

        [DataMember]
        public DalsaTix.Core.Model.DAS.@event[] Events { get; set; }

        /// <summary>
        /// Gets the storage slot (1 to 3, the KEYFIELD1..3 columns) of the given key field (1-based,
        /// in field order). Key fields are stored as the instance writer stores them: a unique key
        /// field in slot 1, non-unique ones in slot 2 and then slot 3. A key field index the entity
        /// does not have maps to the slot of the same number.
        /// </summary>
        /// <summary>
        /// Tells whether at least one field of the entity is a key field.
        /// </summary>
        public bool IsKeyFieldSpecified()
        {
            if (this.DataFieldsEntity == null || this.DataFieldsEntity.Fields == null)
            {
                return false;
            }

            foreach (DalsaTix.Core.Model.Processes.ProcessDataFieldEntity fieldEntity in this.DataFieldsEntity.Fields)
            {
                if (fieldEntity.Field != null && fieldEntity.Field.Constraints != null && fieldEntity.Field.Constraints.IsKeyField)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetKeyFieldStorageIndex(int keyFieldIndex)
        {
            int keyFieldCount = 0;
            int nonUniqueCount = 0;
            if (this.DataFieldsEntity != null && this.DataFieldsEntity.Fields != null)
            {
                foreach (DalsaTix.Core.Model.Processes.ProcessDataFieldEntity fieldEntity in this.DataFieldsEntity.Fields)
                {
                    if (fieldEntity.Field == null || fieldEntity.Field.Constraints == null || !fieldEntity.Field.Constraints.IsKeyField)
                    {
                        continue;
                    }

                    keyFieldCount++;
                    int storageIndex = fieldEntity.Field.Constraints.IsUnique ? 1 : ++nonUniqueCount + 1;
                    if (keyFieldCount == keyFieldIndex)
                    {
                        return storageIndex;
                    }
                }
            }

            return keyFieldIndex;
        }
    }
}
