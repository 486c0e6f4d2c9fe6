/*
 * Data contract holding process initialization data, a Synchronous flag, a variable collection,
 * the identities of output variables and a ShowSpecificOutputVariables flag.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Variables;

    [DataContract]
    public class ProcessExtraData
    {
        #region Constructors

        public ProcessExtraData()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region public properties

        [DataMember]
        public ProcessInitialization ProcessInitialization { get; set; }

        [DataMember]
        public bool Synchronous { get; set; }

        [DataMember]
        public VariableCollection Variables { get; set; }

        [DataMember]
        public VariableIdentityCollection OutputVariables { get; set; }

        [DataMember]
        public bool ShowSpecificOutputVariables { get; set; }


        #endregion public properties

        #region Private methods
        /// <summary>
        /// Creates ProcessInitialization and Variables so they exist on a new instance and on a
        /// deserialized one whose payload lacks them; OutputVariables is not created here, so it
        /// stays null unless assigned or supplied by the payload.
        /// </summary>
        private void Initialize()
        {
            this.ProcessInitialization = new ProcessInitialization();
            this.Variables = new VariableCollection();
        }
        #endregion Private methods
        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
