using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// A work type field of a job with its value, as the REST job summary carries it.
    /// </summary>
    [DataContract]
    public class WorkTypeField
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// The work type fields of a job, as the REST job summary carries them.
    /// </summary>
    [CollectionDataContract]
    public class WorkTypeFieldCollection : DalsaTix.Core.Model.BaseCollection<WorkTypeField>
    {
        /// <summary>
        /// Adds one field per work queue definition field of the SDK job summary; a null collection adds none.
        /// </summary>
        public void PopulateRestWorkTypeFieldCollection(Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldCollection sdkFields)
        {
            if (sdkFields != null)
            {
                foreach (Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionField sdkField in sdkFields)
                {
                    this.Add(new WorkTypeField()
                    {
                        Name = sdkField.Name,
                        DisplayName = sdkField.DisplayName,
                        Value = sdkField.Value,
                    });
                }
            }
        }
    }
}
