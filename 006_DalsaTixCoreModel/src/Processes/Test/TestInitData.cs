/*
 * Bundles the starting data for a test run: initialization, case and server variable values, the
 * case state, event counts, case reference, capture data and job owner. Only the constructor calls
 * Initialize, and there is no OnDeserializing hook. So an instance built by the data contract
 * serializer gets no defaults, and members missing from the payload stay null.
 */
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes.Test
{
    [DataContract()]
    public class TestInitData
    {
        #region TestInitData

        public TestInitData()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the specified new TestInitData.
        /// </summary>
        private void Initialize()
        {
            InitializationVariables = new VariableValueCollection();
            CaseVariables = new VariableValueCollection();
            ServerVariables = new VariableValueCollection();
            CaseStateIdentity = new StateIdentity();
            CaseEvents = new EventCountCollection();
            CaseRef = string.Empty;
            CaptureData = new CaptureDataCollection();
        }

        #endregion

        #region Properties

        [DataMember()]
        public VariableValueCollection InitializationVariables { get; set; }

        [DataMember()]
        public VariableValueCollection CaseVariables { get; set; }

        [DataMember()]
        public VariableValueCollection ServerVariables { get; set; }

        [DataMember()]
        public StateIdentity CaseStateIdentity { get; set; }

        [DataMember()]
        public EventCountCollection CaseEvents { get; set; }

        [DataMember()]
        public string CaseRef { get; set; }

        [DataMember()]
        public CaptureDataCollection CaptureData { get; set; }

        /// <summary>
        /// Initialize leaves this null, unlike every other member, which gets an empty collection,
        /// a new StateIdentity or an empty string.
        /// </summary>
        [DataMember()]
        public ResourceIdentity JobOwner { get; set; }

        #endregion
    }
}
