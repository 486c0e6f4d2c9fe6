using Agility.Common.Validation;
using Agility.Sdk.Model.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.States;
using System.Runtime.Serialization;
using CoreTestInitData = DalsaTix.Core.Model.Processes.Test.TestInitData;
using CoreCaptureData = DalsaTix.Core.Model.Processes.Test.CaptureData;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Provides additional information about the test.
    /// </summary>
    [DataContract(Name = "TestInitData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestInitData : IExtensibleDataObject, ICoreModelConvertible<CoreTestInitData>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TestInitData()
        {
            // Every collection and identity starts non-null so that ConvertFromCoreModel can fill
            // them in place without first checking for null.
            InitializationVariables = new ProcessTestVariableCollection();
            CaseVariables = new ProcessTestVariableCollection();
            ServerVariables = new ProcessTestVariableCollection();
            CaseStateIdentity = new StateIdentity();
            CaseEvents = new EventCountCollection();
            // CaseRef starts empty rather than null, but ConvertFromCoreModel copies the core
            // value over it, so it can still become null.
            CaseRef = string.Empty;
            CaptureData = new CaptureDataCollection();
            JobOwner = new ResourceIdentity();
        }

        /// <summary>
        /// Initialization variables which will available when the process starts.
        /// </summary>
        [DataMember(Name = "InitializationVariables", Order = 0, IsRequired = false)]
        public ProcessTestVariableCollection InitializationVariables { get; set; }

        /// <summary>
        /// Variables available to the case at the point where the test starts.
        /// </summary>
        [DataMember(Name = "CaseVariables", Order = 1, IsRequired = false)]
        public ProcessTestVariableCollection CaseVariables { get; set; }

        /// <summary>
        /// Server variables available to the case at the point where the test starts.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 2, IsRequired = false)]
        public ProcessTestVariableCollection ServerVariables { get; set; }

        /// <summary>
        /// The state the case is in when the test starts
        /// </summary>
        [DataMember(Name = "CaseStateIdentity", Order = 3, IsRequired = false)]
        public StateIdentity CaseStateIdentity { get; set; }

        /// <summary>
        /// The events selected for the case.
        /// </summary>
        [DataMember(Name = "CaseEvents", Order = 4, IsRequired = false)]
        public EventCountCollection CaseEvents { get; set; }

        /// <summary>
        /// The 'user specified' case ID.
        /// </summary>
        [DataMember(Name = "CaseRef", Order = 5, IsRequired = false)]
        public string CaseRef { get; set; }

        /// <summary>
        /// The data captured at least once by the case.
        /// </summary>
        [DataMember(Name = "CaptureData", Order = 6, IsRequired = false)]
        public CaptureDataCollection CaptureData { get; set; }

        /// <summary>
        /// Identifies the resource used as the owner of the job that contains the case created for the test.
        /// </summary>
        [DataMember(Name = "JobOwner", Order = 7, IsRequired = false)]
        public ResourceIdentity JobOwner { get; set; }


        #region Extension Data

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Extension Data

        #region Core Model Conversion

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public CoreTestInitData ConvertToCoreModel()
        {
            // Any member left null here is skipped and keeps whatever default the core constructor
            // gives it.
            var internalModelObject = new CoreTestInitData();
            if (InitializationVariables != null)
            {
                // The core object's own collections are filled in place, so the core constructor
                // must already have created them.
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

            if (CaseStateIdentity != null)
            {
                // Single identities are replaced with a fresh core object, unlike the collections,
                // which are filled in place.
                internalModelObject.CaseStateIdentity = CaseStateIdentity.ConvertToCoreModel();
            }

            if (CaseEvents != null)
            {
                CaseEvents.ConvertCollectionToCoreModel(internalModelObject.CaseEvents);
            }

            if (CaptureData != null)
            {
                CaptureData.ConvertCollectionToCoreModel(internalModelObject.CaptureData);
            }

            if (JobOwner != null)
            {
                internalModelObject.JobOwner = JobOwner.ConvertToCoreModel();
            }

            // CaseRef is copied even when null, so a null here reaches the core model unchanged.
            internalModelObject.CaseRef = CaseRef;
            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestInitData coreModelObject)
        {
            // Conversion fills the existing members rather than creating new ones, so it relies on
            // the constructor having set them.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.InitializationVariables != null)
            {
                // If a caller has set one of these members to null, this call throws even though
                // the core value is present.
                InitializationVariables.ConvertFromCoreModel(coreModelObject.InitializationVariables);
            }
            // A null collection in the core model leaves the local member as it was, rather than
            // clearing it.
            if (coreModelObject.CaseVariables != null)
            {
                CaseVariables.ConvertFromCoreModel(coreModelObject.CaseVariables);
            }
            if (coreModelObject.ServerVariables != null)
            {
                ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }
            if (coreModelObject.CaseStateIdentity != null)
            {
                CaseStateIdentity.ConvertFromCoreModel(coreModelObject.CaseStateIdentity);
            }
            if (coreModelObject.CaseEvents != null)
            {
                CaseEvents.ConvertFromCoreModel(coreModelObject.CaseEvents);
            }
            if (coreModelObject.CaptureData != null)
            {
                CaptureData.ConvertFromCoreModel(coreModelObject.CaptureData);
            }
            if (coreModelObject.JobOwner != null)
            {
                JobOwner.ConvertFromCoreModel(coreModelObject.JobOwner);
            }
            // CaseRef has no null guard, so a null core value overwrites the empty default.
            CaseRef = coreModelObject.CaseRef;
        }

        #endregion Core Model Conversion
    }
}
