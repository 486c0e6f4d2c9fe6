////begin using
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

////end using

namespace DalsaTix.Core.Model.BusinessRules
{
    [DataContract]
    public class DecisionTable
    {
        #region Constructor

        public DecisionTable()
        {
            Initialize();
        }

        #endregion Constructor
        #region Properties
	
        /// <summary>
        /// Auto-properties with public setters, so any of these can still be set to null after
        /// construction.
        /// </summary>
        [DataMember]
        public DecisionTableConditionCollection DecisionTableConditions { get; set; }
	        
        [DataMember]
        public DecisionTableData DecisionTableData { get; set; }
        
        [DataMember]
        public ProcessData ProcessData { get; set; }
        
        [DataMember]
        public VariableCollection Variables { get; set; }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Gives the table empty conditions, process data, variables and table data, so a fresh or
        /// deserialized table has no null parts; incoming data replaces each instance wholesale.
        /// </summary>
        private void Initialize()
        {

            this.DecisionTableConditions = new DecisionTableConditionCollection();
            this.ProcessData = new ProcessData();
            this.Variables = new VariableCollection();
            this.DecisionTableData = new DecisionTableData();

        }
        #endregion Methods
        #region Event Handlers
        /// <summary>
        /// Needed because deserialization skips the constructor; without it, members absent from
        /// the data would stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize(); 
        }
        #endregion Event Handlers
    }
}
