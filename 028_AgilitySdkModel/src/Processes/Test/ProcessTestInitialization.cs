using Agility.Common.Validation;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.States;
using System.Runtime.Serialization;
using CoreProcessTestInitialization = DalsaTix.Core.Model.Processes.Test.ProcessTestInitialization;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Holds the state of the Process engine on Pause/ACP Query/Saving test cases. 
    /// </summary>
    [DataContract(Name = "ProcessTestInitialization", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessTestInitialization : IExtensibleDataObject, ICoreModelConvertible<CoreProcessTestInitialization>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ProcessTestInitialization()
        {
            // These defaults give serialization and ConvertToCoreModel non-null members when
            // nothing else is assigned.
            CaseEvents = new EventIdentityCollection();
            CaseStates = new StateIdentityCollection();
            CaseVariables = new ProcessTestVariableCollection();
            InitializationVariables = new ProcessTestVariableCollection();
            ServerVariables = new ProcessTestVariableCollection();
        }

        /// <summary>
        /// Contains the initialization variable objects and their runtime value.
        /// </summary>
        [DataMember(Name = "InitializationVariables", Order = 0, IsRequired = false)]
        public ProcessTestVariableCollection InitializationVariables { get; set; }

        /// <summary>
        /// Contains the case variable objects and their runtime value. 
        /// </summary>
        [DataMember(Name = "CaseVariables", Order = 1, IsRequired = false)]
        public ProcessTestVariableCollection CaseVariables { get; set; }

        /// <summary>
        /// Contains the Service variable objects and their runtime value.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 2, IsRequired = false)]
        public ProcessTestVariableCollection ServerVariables { get; set; }

        /// <summary>
        /// Contains the list of all the states in the Process Instance that a case (Test) has passed through.
        /// </summary>
        [DataMember(Name = "CaseStates", Order = 3, IsRequired = false)]
        public StateIdentityCollection CaseStates { get; set; }

        /// <summary>
        /// Contains the list of all the events in the Process Instance that a case (Test) has passed through.
        /// </summary>
        [DataMember(Name = "CaseEvents", Order = 4, IsRequired = false)]
        public EventIdentityCollection CaseEvents { get; set; }

        #region Extension Data

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        // Galtarix SDK Extension Points
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Extension Data

        #region Core Model Conversion

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public CoreProcessTestInitialization ConvertToCoreModel()
        {
            // The null checks below skip members a caller has cleared, so the core object keeps
            // its own defaults for them.
            CoreProcessTestInitialization internalModelObject = new CoreProcessTestInitialization();
            if (InitializationVariables != null)
            {
                // Filling in place needs the core constructor to have created each target
                // collection.
                InitializationVariables.ConvertCollectionToCoreModel(internalModelObject.InitializationVariables);
            }

            if (CaseVariables != null)
            {
                CaseVariables.ConvertCollectionToCoreModel(internalModelObject.CaseVariables);
            }

            if (ServerVariables != null)
            {
                ServerVariables.ConvertCollectionToCoreModel(internalModelObject.ServerVariables);
            }

            if (CaseStates != null)
            {
                CaseStates.ConvertCollectionToCoreModel(internalModelObject.CaseStates);
            }

            if (CaseEvents != null)
            {
                CaseEvents.ConvertCollectionToCoreModel(internalModelObject.CaseEvents);
            }

            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreProcessTestInitialization coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each member gets a fresh collection before filling, so earlier contents are dropped
            // rather than merged, and a member that is null locally still works.
            if (coreModelObject.InitializationVariables != null)
            {
                InitializationVariables = new ProcessTestVariableCollection();
                InitializationVariables.ConvertFromCoreModel(coreModelObject.InitializationVariables);
            }

            if (coreModelObject.CaseVariables != null)
            {
                CaseVariables = new ProcessTestVariableCollection();
                CaseVariables.ConvertFromCoreModel(coreModelObject.CaseVariables);
            }

            if (coreModelObject.ServerVariables != null)
            {
                ServerVariables = new ProcessTestVariableCollection();
                ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }

            // When a core collection is null, the local one is kept as it is, which is usually the
            // empty default from the constructor.
            if (coreModelObject.CaseStates != null)
            {
                CaseStates = new StateIdentityCollection();
                CaseStates.ConvertFromCoreModel(coreModelObject.CaseStates);
            }

            if (coreModelObject.CaseEvents != null)
            {
                CaseEvents = new EventIdentityCollection();
                CaseEvents.ConvertFromCoreModel(coreModelObject.CaseEvents);
            }
        }

        #endregion Core Model Conversion
    }
}
