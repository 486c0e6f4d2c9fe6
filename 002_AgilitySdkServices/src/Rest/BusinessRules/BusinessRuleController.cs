/*
 * Exposes an HTTP POST endpoint that runs a business rule through a service channel and returns
 * the rule's outputs. The request body gives a rule id or name and a list of inputs. These are
 * converted into the service model's runtime identity and input collection. The call is then made
 * with the API key taken from the Authorization header. Each returned output is copied into the
 * REST output model with its value converted to a string, and any exception raised during this
 * becomes an error response instead.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Web.Http;
using Agility.Common.Validation;
using Newtonsoft.Json;
using Swashbuckle.Swagger.Annotations;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Rest.Variables;
using BusinessRuleInput = Agility.Sdk.Model.BusinessRules.BusinessRuleInput;
using BusinessRuleInputCollection = Agility.Sdk.Model.BusinessRules.BusinessRuleInputCollection;
using BusinessRuleOutput = Agility.Sdk.Model.BusinessRules.BusinessRuleOutput;
using BusinessRuleOutputCollection = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleOutputCollection;
using BusinessRuleExecution = Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleExecution;

namespace Agility.Sdk.Services.Rest.BusinessRules
{
    /// <summary>
    /// Tells Json.NET not to write type name metadata for items when this object is serialized.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class BusinessRuleController : BaseApiController
    {
        #region API Methods

        [HttpPost]
        [Route("services/sdk/v1/businessrules/execute")]
        [SwaggerResponse(HttpStatusCode.OK, "BusinessRule Executed Successfully", Type = typeof(BusinessRuleOutputCollection))]
        [SwaggerResponse(HttpStatusCode.BadRequest, "Input Data is Invalid")]
        [SwaggerResponse(HttpStatusCode.Forbidden, "Unauthorized")]
        [SwaggerResponse(HttpStatusCode.InternalServerError, "Internal server error")]
        public HttpResponseMessage ExecuteBusinessRule([FromBody][Required] BusinessRuleExecution businessRuleExecution)
        {
            // This check runs before the try block, so a missing body is not caught here and does
            // not go through CreateErrorResponse.
            ArgumentValidator.ValidateForNotNull("businessRuleExecution", businessRuleExecution);
            BusinessRuleOutputCollection businessRuleOutputCollection = new BusinessRuleOutputCollection();
            try
            {
                // Id and name are passed through unchanged; this code does not check whether
                // either one is null.
                var businessRuleRuntimeIdentity = GetBusinessRuleRuntimeIdentity(businessRuleExecution.RuleId, businessRuleExecution.RuleName);
                // A null RuleInputs makes the foreach in GetBusinessRuleInputCollection throw, and
                // the catch below turns that into an error response.
                var businessRuleInputCollection = GetBusinessRuleInputCollection(businessRuleExecution.RuleInputs);
                var apiKey = RetrieveApiKeyFromHeader("Authorization");

                // The using block disposes the channel factory once the call and the output
                // conversion have finished; the channel itself is created inline on the next line.
                using (var channelFactory = SdkServicesCommunicator.CreateSdkBusinessRuleServiceChannelFactory())
                {

                    var businessRuleOutputValues = channelFactory.CreateChannel().ExecuteBusinessRule(apiKey, businessRuleRuntimeIdentity, businessRuleInputCollection);


                    foreach (BusinessRuleOutput businessRuleOutputValue in businessRuleOutputValues)
                    {
                        var businessRuleOutput = new Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleOutput()
                        {
                            Name = businessRuleOutputValue.Name,
                            Type = businessRuleOutputValue.Type,
                            Value = Agility.Sdk.Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(businessRuleOutputValue.Value)
                        };

                        // Outputs are added in the order the service returned them.
                        businessRuleOutputCollection.Add(businessRuleOutput);
                    }
                }
            }
            catch (Exception ex)
            {
                // This covers failures from header retrieval, channel creation and the remote call
                // alike.
                return this.CreateErrorResponse(ex);
            }
            return this.CreateResponse(businessRuleOutputCollection);
        }

        #endregion

        #region Private Methods

        private static BusinessRuleRuntimeIdentity GetBusinessRuleRuntimeIdentity(string Id, string Name)
        {
            BusinessRuleRuntimeIdentity businessRuleRuntimeIdentity = new BusinessRuleRuntimeIdentity()
            {
                Id = Id,
                Name = Name
            };
            return businessRuleRuntimeIdentity;
        }

        /// <summary>
        /// Maps each REST input to a service model input one-for-one, copying Value as-is with no
        /// conversion, unlike outputs. An empty input list yields an empty collection.
        /// </summary>
        private static BusinessRuleInputCollection GetBusinessRuleInputCollection(Agility.Sdk.Model.Rest.BusinessRules.BusinessRuleInputCollection businessRuleInputCollection)
        {
            Model.BusinessRules.BusinessRuleInputCollection businessRuleInputs = new BusinessRuleInputCollection();
            foreach (var businessRuleInputCol in businessRuleInputCollection)
            {
                BusinessRuleInput businessRuleInputValues = new BusinessRuleInput()
                {
                    Name = businessRuleInputCol.Name,
                    Type = businessRuleInputCol.Type,
                    Value = businessRuleInputCol.Value
                };

                businessRuleInputs.Add(businessRuleInputValues);
            }

            return businessRuleInputs;
        }

        #endregion
    }
}
