/*
 * Validates a document by evaluating a server-side business rule. Each configured input either
 * carries a literal value (inline) or holds the Id of a runtime field. GetFieldsBeingUsed reports
 * those field Ids. Validate resolves every input against the supplied fields and sends them to
 * IServerService.EvaluateBusinessRule over a channel from a factory that is disposed afterwards.
 * The first Bool output decides validity, and on failure the first String output becomes the error
 * description.
 */
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class BusinessRuleDocumentValidator : DocumentValidator
    {
        #region Constructors

        /// <summary>
        /// A newly constructed validator has a fresh identity and an empty input list, so
        /// GetFieldsBeingUsed and Validate can enumerate inputs before any are added.
        /// </summary>
        public BusinessRuleDocumentValidator()
        {
            Identity = new ValidatorIdentity();
            BusinessRuleValidatorInputs = new BusinessRuleValidatorInputCollection();
        }

        #endregion

        #region Properties


        /// <summary>
        /// Identifies the rule sent to the server; Validate sets its Version to 0 before each
        /// evaluation, so any version stored here is overwritten at that point.
        /// </summary>
        [DataMember]
        public BusinessRuleIdentity BusinessRule { get; set; }

        /// <summary>
        /// Ordered list of rule inputs; for an inline input Value is the literal to send, otherwise
        /// Value holds the Id of the runtime field to read.
        /// </summary>
        [DataMember]
        public BusinessRuleValidatorInputCollection BusinessRuleValidatorInputs { get; set; }

        #endregion


        #region Methods


        /// <summary>
        /// Only non-inline inputs with a non-null Value contribute, each converted to a string with
        /// the invariant culture so the Ids match what PopulateBusinessRuleInputs looks up; this
        /// loop does not skip repeats, so two inputs naming one field give two entries.
        /// </summary>
        public override RuntimeFieldCollection GetFieldsBeingUsed()
        {
            RuntimeFieldCollection runtimeFields = new RuntimeFieldCollection();
            foreach (BusinessRuleValidatorInput businessRuleValidatorInput in this.BusinessRuleValidatorInputs)
            {
                if (businessRuleValidatorInput.IsInline == false && businessRuleValidatorInput.Value != null)
                {
                    runtimeFields.Add(new RuntimeField { Id = Convert.ToString(businessRuleValidatorInput.Value, CultureInfo.InvariantCulture) });
                }
            }
            return runtimeFields;
        }

        /// <summary>
        /// Inputs are resolved before the factory is opened, and the using block disposes the
        /// factory even when the service call or the output lookups throw.
        /// </summary>
        public override ReviewValidationResult Validate(RuntimeFieldCollection allFields)
        {
            ReviewValidationResult reviewValidationResult = new ReviewValidationResult();
            BusinessRuleInputCollection businessRuleInputs = PopulateBusinessRuleInputs(allFields);
            using (CoreServiceChannelFactory<IServerService> coreServerServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = coreServerServiceChannelFactory.CreateChannel();
                this.BusinessRule.Version = 0;
                BusinessRuleOutputCollection businessRuleOutputs = serverService.EvaluateBusinessRule(GlobalSettings.SystemSessionId, this.BusinessRule, businessRuleInputs, false, DataFormat.Xml, false);
                // First throws InvalidOperationException when the rule returns no Bool output; the
                // exception reaches the caller.
                BusinessRuleOutput businessRuleOutput = businessRuleOutputs.First(x => x.Type == SimpleVariableType.Bool);
                // The cast throws if the Bool output's Value is null or not a bool.
                reviewValidationResult.ReviewValid = (bool)businessRuleOutput.Value;
                if (!reviewValidationResult.ReviewValid)
                {
                    // Read only on failure, and this First also throws if no String output exists;
                    // a passing result keeps the empty ErrorDescription set by the
                    // ReviewValidationResult constructor.
                    businessRuleOutput = businessRuleOutputs.First(x => x.Type == SimpleVariableType.String);
                    reviewValidationResult.ErrorDescription = (string)businessRuleOutput.Value;
                }
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Builds one BusinessRuleInput per configured input, in the same order, copying name and
        /// type. A field-backed input takes the Value of the first field whose Id equals its
        /// converted Value; if none matches, the input is still added with Value left at its
        /// default. Example: a non-inline input with Value 42 reads the field whose Id is "42".
        /// </summary>
        private BusinessRuleInputCollection PopulateBusinessRuleInputs(RuntimeFieldCollection allFields)
        {
            BusinessRuleInputCollection businessRuleInputs = new BusinessRuleInputCollection();
            foreach (var businessRuleValidatorInput in this.BusinessRuleValidatorInputs)
            {
                BusinessRuleInput businessRuleInput = new BusinessRuleInput();
                businessRuleInput.Name = businessRuleValidatorInput.BusinessRuleInputName;
                businessRuleInput.Type = businessRuleValidatorInput.Type;
                if (businessRuleValidatorInput.IsInline == false)
                {
                    var arrayLocalField = allFields.FirstOrDefault(x => x.Id == Convert.ToString(businessRuleValidatorInput.Value, CultureInfo.InvariantCulture));
                    if (arrayLocalField != null)
                    {
                        businessRuleInput.Value = arrayLocalField.Value;
                    }
                }
                else
                {
                    // Inline values pass through as stored, with no conversion to the declared
                    // Type.
                    businessRuleInput.Value = businessRuleValidatorInput.Value;
                }
                businessRuleInputs.Add(businessRuleInput);
            }
            return businessRuleInputs;
        }

        #endregion
    }
}
