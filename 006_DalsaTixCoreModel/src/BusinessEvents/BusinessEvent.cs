/*
 * Pairs an event definition with a VariableIdentity identifier and an integer Mode as a data
 * contract; both nested objects are created empty in the constructor and again before
 * deserialization, so neither starts out null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContractAttribute]
    public class BusinessEvent
    {
        #region Constructors

        /// <summary>
        /// Instantiates the class.
        /// </summary>
        public BusinessEvent()
        {
            this.Initialize();
        }

        #endregion

        #region DataMembers

        [DataMember]
        public EventDefinition EventDefinition { get; set; }

        [DataMember]
        public VariableIdentity EventIdentifier { get; set; }

        [DataMember]
        public int Mode { get; set; }

        #endregion

        #region Private members

        private void Initialize()
        {
            this.EventDefinition = new EventDefinition();
            this.EventIdentifier = new VariableIdentity();
        }

        /// <summary>
        /// Runs ahead of member assignment during deserialization, where the constructor is
        /// skipped.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
