using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A ReportingEscalationSettings object models each reporting escalation setting.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="Required")]
    [DataContract(Name = "ReportingEscalationSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportingEscalationSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ReportingEscalationSettings>
    {
        /// <summary>
        /// Instantiates a new object with default values.
        /// </summary>
        public ReportingEscalationSettings()
        {
            // EscalationProcess is created here so that ConvertFromCoreModel can load into it
            // without a null check. If the property is set to null later, that load throws.
            EscalationProcess = new ProcessIdentity();
        }
        /// <summary>
        /// Get or Sets the maximum inrease of pending documents.
        /// </summary>
        [DataMember(Name = "MaxSingleIncrease",
                   Order = 0,
                   IsRequired = false)]
        public Int32 MaxSingleIncrease { get; set; }
        
        /// <summary>
        /// Get or Sets the number of consecutive increases of pending documents.
        /// </summary>
        [DataMember(Name = "ConsecutiveIncreases",
                   Order = 1,
                   IsRequired = false)]
        public Int16 ConsecutiveIncreases { get; set; }
        
        /// <summary>
        /// Get or Sets the escalation process that runs in event of escalation conditions.
        /// </summary>
        [DataMember(Name = "EscalationProcess",
                   Order = 2,
                   IsRequired = false)]
        public ProcessIdentity EscalationProcess { get; set; }

        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object. 
        /// </summary>
        /// <remarks>
        /// Per .NET documentation, Implementers of this interface can choose to store additional data during serialization with this field.
        /// See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx for details.
        /// </remarks>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public Methods
		/// <summary>
        /// Converts the SDK object to a core model object that can be used
        /// by the Capture Engine.
        /// </summary>
        /// <returns>A core object that corresponds to this SDK object.</returns>
		public DalsaTix.Core.Model.Capture.ReportingEscalationSettings ConvertToCoreModel()
		{
            DalsaTix.Core.Model.Capture.ReportingEscalationSettings coreResult = new DalsaTix.Core.Model.Capture.ReportingEscalationSettings();

            // Neither count is range checked, so zero or negative values reach the engine
            // unchanged.
            coreResult.MaxSingleIncrease = this.MaxSingleIncrease;
            coreResult.ConsecutiveIncreases = this.ConsecutiveIncreases;
            
            // A null escalation process is skipped, and the core property keeps its constructor
            // default.
            if (this.EscalationProcess != null)
            {
                coreResult.EscalationProcess = this.EscalationProcess.ConvertToCoreModel();
            }

            return coreResult;
		}

        /// <summary>
        /// Loads the SDK object from a core model object.
        /// </summary>
        /// <param name="coreModelObject">
        /// A capture engine reportin escalation settings object.
        /// </param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ReportingEscalationSettings coreModelObject)
		{
			  // The argument is validated before any field is written.
			  ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

              this.MaxSingleIncrease = coreModelObject.MaxSingleIncrease;
              this.ConsecutiveIncreases = coreModelObject.ConsecutiveIncreases;
              // When the core process is null, the existing identity is kept, not cleared. The
              // call below assumes this.EscalationProcess is not null, which holds only while the
              // constructor's instance or another non-null value is in place.
              if (coreModelObject.EscalationProcess != null)
              {
                  this.EscalationProcess.ConvertFromCoreModel(coreModelObject.EscalationProcess);
              }
		}
        #endregion
    }
}
