/*
 * Validates a folder by evaluating a server-side business rule and reporting the outcome as a
 * ReviewValidationResult. Each configured input is either an inline literal or the Id of a runtime
 * field. GetFieldsBeingUsed exposes those Ids. Validate fills the rule inputs from the supplied
 * fields and calls IServerService.EvaluateBusinessRule through a factory that is disposed when
 * done. The first Bool output sets ReviewValid, and when it is false the first String output
 * becomes ErrorDescription.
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
    public class BusinessRuleFolderValidator : FolderValidator
    {
        #region Constructors

        /// <summary>
        /// A newly constructed validator has a fresh identity and an empty input list, so
        /// enumerating inputs needs no null check before configuration.
        /// </summary>
        public BusinessRuleFolderValidator()
        {
            Identity = new ValidatorIdentity();
            BusinessRuleValidatorInputs = new BusinessRuleValidatorInputCollection();
        }

        #endregion

        #region Properties


        /// <summary>
        /// Rule evaluated on the server; its Version is set to 0 by Validate before each call,
        /// replacing any stored version.
        /// </summary>
        [DataMember]
        public BusinessRuleIdentity BusinessRule { get; set; }

        /// <summary>
        /// Inline inputs hold their literal in Value; all other inputs hold the Id of the runtime
        /// field to read.
        /// </summary>
        [DataMember]
        public BusinessRuleValidatorInputCollection BusinessRuleValidatorInputs { get; set; }

        #endregion


        #region Methods


        /// <summary>
        /// Adds an Id for every non-inline input with a non-null Value, using invariant-culture
        /// conversion so the Ids equal those matched in PopulateBusinessRuleInputs; duplicates are
        /// kept.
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
        /// Resolving inputs happens before the channel is created, and the using block disposes the
        /// factory on both normal exit and exceptions.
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
                // Throws InvalidOperationException when no Bool output is returned.
                BusinessRuleOutput businessRuleOutput = businessRuleOutputs.First(x => x.Type == SimpleVariableType.Bool);
                // Throws if that output's Value is null or not a bool.
                reviewValidationResult.ReviewValid = (bool)businessRuleOutput.Value;
                if (!reviewValidationResult.ReviewValid)
                {
                    // Fetched only on failure and throws if no String output exists; when the rule
                    // passes, ErrorDescription stays at the empty string set by the
                    // ReviewValidationResult constructor.
                    businessRuleOutput = businessRuleOutputs.First(x => x.Type == SimpleVariableType.String);
                    reviewValidationResult.ErrorDescription = (string)businessRuleOutput.Value;
                }
            }

            return reviewValidationResult;
        }

        /// <summary>
        /// Produces one BusinessRuleInput per configured input, keeping order, name and type. For a
        /// field-backed input the first field whose Id equals the converted Value supplies the
        /// value; an unmatched Id still yields an input, with Value at its default. Example: Value
        /// 15, not inline, reads the field with Id "15".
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
                    // Inline values are passed through as stored, with no conversion to Type.
                    businessRuleInput.Value = businessRuleValidatorInput.Value;
                }
                businessRuleInputs.Add(businessRuleInput);
            }
            return businessRuleInputs;
        }

        #endregion
    }
}
