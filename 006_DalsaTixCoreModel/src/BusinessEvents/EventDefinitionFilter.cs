/*
 * Carries search criteria for event definitions as a data contract: a category identity, free
 * search text and a resource identity. Only CategoryIdentity is pre-created, in the constructor
 * and again before deserialization; SearchText and ResourceIdentity stay null until set, so
 * readers must check them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContractAttribute]
    public class EventDefinitionFilter
    {
        #region Constructors

        /// <summary>
        /// Instantiates the class.
        /// </summary>
        public EventDefinitionFilter()
        {
            this.Initialize();
        }

        #endregion

        #region DataMembers

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        #endregion

        #region Private members

        private void Initialize()
        {
            this.CategoryIdentity = new CategoryIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
