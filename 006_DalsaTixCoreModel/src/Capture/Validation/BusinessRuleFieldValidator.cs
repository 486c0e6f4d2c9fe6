/*
 * Validates one field by evaluating a server-side business rule and returning a plain bool. Each
 * configured input is either an inline literal or the Id of a runtime field. GetFieldsBeingUsed
 * lists those Ids. Validate resolves the inputs from the supplied fields and calls
 * IServerService.EvaluateBusinessRule through a factory disposed after use. The first Bool output
 * is the result, and on failure the first String output is written to the inherited ErrorMessage.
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
    public class BusinessRuleFieldValidator : FieldValidator
    {
        #region Constructors

        /// <summary>
        /// A newly constructed validator starts with a fresh identity and an empty input list, so
        /// the loops over inputs work before any are configured.
        /// </summary>
        public BusinessRuleFieldValidator()
        {
            Identity = new ValidatorIdentity();
            BusinessRuleValidatorInputs = new BusinessRuleValidatorInputCollection();
        }

        #endregion

        #region Properties


        /// <summary>
        /// Rule sent to the server; Validate overwrites its Version with 0 before every evaluation.
        /// </summary>
        [DataMember]
        public BusinessRuleIdentity BusinessRule { get; set; }

        /// <summary>
        /// For an inline input Value is the literal passed to the rule; for any other input Value
        /// is the Id of the runtime field whose value is passed.
        /// </summary>
        [DataMember]
        public BusinessRuleValidatorInputCollection BusinessRuleValidatorInputs { get; set; }

        #endregion


        #region Methods


        /// <summary>
        /// Reports field Ids only for non-inline inputs whose Value is non-null, converted with the
        /// invariant culture to match the lookup in PopulateBusinessRuleInputs; repeated Ids are
        /// added again, not skipped.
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
        /// Inputs are built before the service is contacted; the using block disposes the factory
        /// whether the evaluation succeeds or throws.
        /// </summary>
        public override bool Validate(RuntimeFieldCollection allFields)
        {
            bool reviewValidationResult = true;
            BusinessRuleInputCollection businessRuleInputs = PopulateBusinessRuleInputs(allFields);
            using (CoreServiceChannelFactory<IServerService> coreServerServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = coreServerServiceChannelFactory.CreateChannel();
                this.BusinessRule.Version = 0;
                BusinessRuleOutputCollection businessRuleOutputs = serverService.EvaluateBusinessRule(GlobalSettings.SystemSessionId, this.BusinessRule, businessRuleInputs, false, DataFormat.Xml, false);
                // Enumerable.First throws InvalidOperationException if the rule returns no Bool
                // output.
                BusinessRuleOutput businessRuleOutput = businessRuleOutputs.First(x => x.Type == SimpleVariableType.Bool);
                // The cast throws when the Bool output's Value is null or of another type.
                reviewValidationResult = (bool)businessRuleOutput.Value;
                if (!reviewValidationResult)
                {
                    // Looked up only when the rule fails; a missing String output throws here. On
                    // success ErrorMessage is not touched and keeps whatever it held before.
                    businessRuleOutput = businessRuleOutputs.First(x => x.Type == SimpleVariableType.String);
                    ErrorMessage = (string)businessRuleOutput.Value;
                }
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Returns one BusinessRuleInput per configured input in order, with name and type copied.
        /// A non-inline input receives the Value of the first field in allFields whose Id equals
        /// its converted Value, or no value when nothing matches. Example: Value 7, not inline,
        /// reads the field with Id "7".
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
                    // Inline literals are copied as stored, without conversion to Type.
                    businessRuleInput.Value = businessRuleValidatorInput.Value;
                }
                businessRuleInputs.Add(businessRuleInput);
            }
            return businessRuleInputs;
        }

        #endregion
    }
}
