/*
 * Converts a RESTful-service form action between the SDK data contract and the core model,
 * rewriting the rule scripts held in the method's Uri and Request parameter members along the way.
 * Going to the core model, each non-empty value that Rule.TryParseRuleText accepts is replaced
 * with SerializeRuleToNewFormat output. Coming from the core model, each non-empty value is read
 * with XmlSerializer into a core Rule, converted to an SDK Rule and stored as JSON. Both rewrites
 * run after Method has been converted, because they edit that method's parameter members in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Restful;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Rules;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "RestfulServiceAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RestfulServiceAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        #region Data Members

        #region Member fields
        /// <summary>
        /// These are the backing fields for Id and Name, which are copied unchanged in both
        /// conversion directions.
        /// </summary>
        private string id;
        private string name;
        #endregion

        #region Data Contract Members

        /// <summary>
        /// As a plain DataMember with no Name or Order, it is serialized under the property name in
        /// default member ordering.
        /// </summary>
        [DataMember]
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        #endregion


        #endregion

        /// <summary>
        /// Id and Name are copied first, then the shared fields. Identity and Method must be
        /// non-null, because both are converted without a check.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.RestfulServiceAction restfulServiceActionCoreModel;
            restfulServiceActionCoreModel = new DalsaTix.Core.Model.Forms.Events.RestfulServiceAction();
            restfulServiceActionCoreModel.Id = Id;
            restfulServiceActionCoreModel.Name = Name;
            restfulServiceActionCoreModel.Identity = this.Identity.ConvertToCoreModel();
            restfulServiceActionCoreModel.Method = this.Method.ConvertToCoreModel();
            // This must follow the Method conversion, because it rewrites parameter member values
            // inside restfulServiceActionCoreModel.Method.
            ConvertRuleScriptJsonToXML(restfulServiceActionCoreModel.Method);
            restfulServiceActionCoreModel.Description = this.Description;
            restfulServiceActionCoreModel.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            if (this.Languages != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage model in (List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)this.Languages.ConvertToCoreModel())
                {
                    if (restfulServiceActionCoreModel.Languages == null)
                    {
                        restfulServiceActionCoreModel.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    ((List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)restfulServiceActionCoreModel.Languages).Add(model);
                }
            }
            return restfulServiceActionCoreModel;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Callers must pass a core RestfulServiceAction. For any other subtype the cast yields
            // null and the next line throws.
            DalsaTix.Core.Model.Forms.Events.RestfulServiceAction restfulCoreModel = coreModelObject as DalsaTix.Core.Model.Forms.Events.RestfulServiceAction;
            this.Languages.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Events.EventLanguage>)restfulCoreModel.Languages);
            this.Identity.ConvertFromCoreModel(restfulCoreModel.Identity);
            this.Method.ConvertFromCoreModel(restfulCoreModel.Method);
            // This runs on this.Method only after it has been filled, turning the XML rule text in
            // its Uri and Request members into JSON.
            ConvertRuleScriptXMLToJson(this.Method);
            this.Description = restfulCoreModel.Description;
            this.ExcludeFromVariablesDeployedForm = restfulCoreModel.ExcludeFromVariablesDeployedForm;
            this.Id = restfulCoreModel.Id;
            this.Name = restfulCoreModel.Name;
        }

        private void ConvertRuleScriptJsonToXML(DalsaTix.Core.Model.DotNet.Method methodArg)
        {
            DalsaTix.Core.Model.DotNet.ParameterCollection lstParams = new DalsaTix.Core.Model.DotNet.ParameterCollection();
            // lstParams is the method's own parameter collection, so the values changed below
            // alter the method that was passed in.
            lstParams = methodArg.Parameters;
            // With no parameters, nothing is looked up or rewritten.
            if (lstParams.Count > 0)
            {
                DalsaTix.Core.Model.DotNet.MemberCollection restfulParameters = null;
                DalsaTix.Core.Model.DotNet.Member MemberUri = null;
                DalsaTix.Core.Model.DotNet.Member MemberRequest = null;

                // The three references start as null, so any that the helper leaves unassigned are
                // skipped by the checks below.
                RestfulServiceHelper.GetRestfulParamMembers(lstParams, ref restfulParameters, ref MemberRequest, ref MemberUri);

                if (MemberUri != null && !string.IsNullOrEmpty(MemberUri.Value))
                {
                    Rule serviceUriRuleJson = new Rule();
                    // A value that fails to parse is left as it is; only successfully parsed rules
                    // are re-serialized.
                    if (Rule.TryParseRuleText(MemberUri.Value, ref serviceUriRuleJson))
                        MemberUri.Value = serviceUriRuleJson.SerializeRuleToNewFormat(serviceUriRuleJson);
                }

                if (MemberRequest != null && !string.IsNullOrEmpty(MemberRequest.Value))
                {
                    Rule serviceRequestRuleJson = new Rule();
                    if (Rule.TryParseRuleText(MemberRequest.Value, ref serviceRequestRuleJson))
                        MemberRequest.Value = serviceRequestRuleJson.SerializeRuleToNewFormat(serviceRequestRuleJson);

                }
            }

        }
        /// <summary>
        /// This is the SDK-side counterpart of the rewrite above. Each non-empty member value must
        /// be XML for the core Rule type. A value that does not deserialize makes XmlSerializer
        /// throw, which aborts the whole conversion.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void ConvertRuleScriptXMLToJson(Agility.Sdk.Model.DotNet.Method methodArg)
        {
            Agility.Sdk.Model.DotNet.ParameterCollection lstParams = new Agility.Sdk.Model.DotNet.ParameterCollection();
            lstParams = methodArg.Parameters;
            if (lstParams.Count > 0)
            {
                // ExtractMember locates the member and handles both the restfulService and
                // restfulServiceInput parameter layouts.
                Agility.Sdk.Model.DotNet.Member MemberUri = ExtractMember(lstParams, "Uri");
                if (MemberUri != null && !string.IsNullOrEmpty(MemberUri.Value))
                {
                    Rule serviceUriRule = new Rule();
                    DalsaTix.Core.Model.Rules.Rule serviceUriRuleCore = new DalsaTix.Core.Model.Rules.Rule();

                    using (TextReader reader = new StringReader(MemberUri.Value))
                    {
                        // The serializer is built for the core Rule type, so the text must match
                        // that type's XML shape.
                        XmlSerializer xmlSerializer = new XmlSerializer(serviceUriRuleCore.GetType());
                        serviceUriRuleCore = (DalsaTix.Core.Model.Rules.Rule)xmlSerializer.Deserialize(reader);
                    }

                    serviceUriRule.ConvertFromCoreModel(serviceUriRuleCore);
                    // The SDK Rule, not the core one, is serialized with Json.NET, so the JSON
                    // follows the SDK Rule's public properties.
                    MemberUri.Value = JsonConvert.SerializeObject(serviceUriRule);
                }

                // Request is handled independently of Uri, so one member can be rewritten while
                // the other is empty and left alone.
                Agility.Sdk.Model.DotNet.Member MemberRequest = ExtractMember(lstParams, "Request");
                if (MemberRequest != null  && !string.IsNullOrEmpty(MemberRequest.Value))
                {
                    Rule serviceRequestRuleSDk = new Rule();
                    DalsaTix.Core.Model.Rules.Rule serviceRequestRuleCore = new DalsaTix.Core.Model.Rules.Rule();
                    
                    using (TextReader reader = new StringReader(MemberRequest.Value))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(serviceRequestRuleCore.GetType());
                        serviceRequestRuleCore = (DalsaTix.Core.Model.Rules.Rule)xmlSerializer.Deserialize(reader);
                    }

                    serviceRequestRuleSDk.ConvertFromCoreModel(serviceRequestRuleCore);
                    MemberRequest.Value = JsonConvert.SerializeObject(serviceRequestRuleSDk);
                    
                }
            }
        }
        /// <summary>
        /// Returns the named member, first from the members of a parameter called restfulService,
        /// otherwise from the sub-members of the first member of a restfulServiceInput parameter.
        /// For example, parameters [restfulService{Uri, Request}] with memberName Uri return that
        /// Uri member. A restfulService parameter with no members returns null without trying the
        /// fallback.
        /// </summary>
        private Agility.Sdk.Model.DotNet.Member ExtractMember(Agility.Sdk.Model.DotNet.ParameterCollection paramsCollection, string memberName)
        {
            Agility.Sdk.Model.DotNet.Member memToReturn = null;
            Agility.Sdk.Model.DotNet.Parameter parameter = paramsCollection.Find((param) => param.Name == "restfulService");
            if (parameter != null && parameter.Member != null && parameter.Member.Count > 0)
            {
                memToReturn = parameter.Member.Find((item) => item.Name == memberName);
            }

            if (parameter == null)
            {
                // Older versions keep the members under the restfulServiceInput parameter.
                parameter = paramsCollection.Find(param => param.Name == "restfulServiceInput");
                // The fallback expects a restfulServiceInput parameter with at least one member;
                // without one, this line throws instead of returning null.
                memToReturn = parameter.Member[0].SubMember.Find(item => item.Name == memberName);
            }

            return memToReturn;
        }
    }
}
