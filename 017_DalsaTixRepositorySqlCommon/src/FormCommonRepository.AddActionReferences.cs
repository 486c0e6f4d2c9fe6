/*
 * Records the references a saved form holds to other server items (web and REST services, custom
 * services, assemblies, generative AI providers, integration sites, redirect target forms,
 * business rules, global variables, queries and generation settings), and writes the form's
 * ACCESS_TOKEN security rows. The per-action methods share a NameValuePairCollection supplied by
 * the caller, which acts as a duplicate filter. Each entry pairs a referenced id (or, for AI
 * providers, a provider name) with a form factor string. A reference is written only when that
 * pair is absent, and the pair is added right after, so repeated calls for the same collection
 * write each pair at most once. The global variable, query and generation setting methods do not
 * use that collection; the first two take form factor and association info from each association.
 * AddFormSecurityData inserts a default permission row for a fixed resource id, then one row per
 * other resource, and wraps database errors.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Threading;
using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Repository object for forms.
    /// </summary>
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        

        /// <summary>
        /// Switches on the action type to find the item the action calls, resolve or generate its
        /// id, and write one form reference per id and form factor. Action types not named in the
        /// switch add nothing. isUpgrade is passed through to AddOrUpdateFormReference, and
        /// formFactor (All when omitted) supplies the Value half of every duplicate-filter key.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void AddFormReferencesForActions(Form form, NameValuePairCollection nameValuePairs, FormAction formAction, bool isUpgrade, FormTargetDevice formFactor = FormTargetDevice.All)
        {
            switch (formAction.Identity.ActionType)
            {
                case FormActionType.WebService:
                    // The web service identity is looked up from the method's AssemblyName; when
                    // that lookup yields no id, a fresh GUID is assigned so a reference row is
                    // still written under some key.
                    WebServiceIdentity identity = GetWebServiceIdentityFromAction(formAction.Method.AssemblyName);
                    if (string.IsNullOrEmpty(identity.Id))
                    {
                        identity.Id = BinaryConverter.GenerateGuid();
                    }

                    // Duplicate filter: with formFactor All, the first action calling service X
                    // adds pair (X, "All") and writes the reference; a second action calling X
                    // finds that pair and is skipped.
                    if (nameValuePairs.FirstOrDefault(item => item.Name == identity.Id && item.Value == formFactor.ToString()) == null)
                    {
                        AddOrUpdateFormReference(form.FormIdentity, identity.Id, FormReferenceType.ExternalWebService, formAction.Method.AssemblyName, true, isUpgrade,formFactor);
                        nameValuePairs.Add(new NameValuePair { Name = identity.Id, Value = formFactor.ToString()});
                    }
                    break;
                case FormActionType.RESTfulService:
                    // The as-cast yields null for any other action subtype, and the block also
                    // requires a non-null identity id; otherwise the branch adds nothing.
                    RestfulServiceAction restfulServiceAction = formAction as RestfulServiceAction;
                    if (restfulServiceAction != null && restfulServiceAction.Identity != null && restfulServiceAction.Identity.Id != null)
                    {

                        string assemblyName = string.Empty;

                        // Parameters are scanned in order and the loop stops at the first one
                        // named restfulService or restfulServiceInput. The first shape holds
                        // WebServiceName directly among its members, while the second nests it
                        // under a RestfulService member. If neither is found or the name is empty,
                        // assemblyName stays empty and no reference is written.
                        foreach (var item in restfulServiceAction.Method.Parameters)
                        {
                            if (item.Name == "restfulService")
                            {
                                Member webServiceName = item.Member.FirstOrDefault(innerMember => innerMember.Name == "WebServiceName");
                                if (webServiceName != null && !string.IsNullOrEmpty(webServiceName.Value))
                                {
                                    assemblyName = webServiceName.Value;
                                }
                                break;
                            }
                            else if (item.Name == "restfulServiceInput")
                            {
                                Member webServiceName = item.Member.Find(x => x.Name == "RestfulService").SubMember.FirstOrDefault(innerMember => innerMember.Name == "WebServiceName");
                                if (webServiceName != null && !string.IsNullOrEmpty(webServiceName.Value))
                                {
                                    assemblyName = webServiceName.Value;
                                }
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(assemblyName))
                        {
                            // Resolved like the web service branch, except the lookup key is the
                            // service name read from the parameters rather than the method's
                            // AssemblyName.
                            WebServiceIdentity restIdentity = GetWebServiceIdentityFromAction(assemblyName);
                            if (string.IsNullOrEmpty(restIdentity.Id))
                            {
                                restIdentity.Id = BinaryConverter.GenerateGuid();
                            }

                            if (nameValuePairs.FirstOrDefault(item => item.Name == restIdentity.Id && item.Value == formFactor.ToString()) == null)
                            {
                                AddOrUpdateFormReference(form.FormIdentity, restIdentity.Id, FormReferenceType.ExternalWebService, assemblyName, true, isUpgrade, formFactor);
                                nameValuePairs.Add(new NameValuePair { Name = restIdentity.Id, Value = formFactor.ToString()});
                            }
                        }
                        
                    }
                    break;
                case FormActionType.CallWCFService:
                    // The custom service id is taken from the first member of the
                    // customServiceIdentity parameter. The fallback is the first sub-member of the
                    // first member of customServiceExecutionData, used only when the first source
                    // gives null or empty.
                    CustomServiceAction serviceAction = formAction as CustomServiceAction;
                    var customServiceId = string.Empty;
                    Parameter customServiceIdentityType = serviceAction.Method.Parameters.FirstOrDefault(item => item.Name == "customServiceIdentity" );
                    if (customServiceIdentityType != null && customServiceIdentityType.Member != null && customServiceIdentityType.Member.Count > 0)
                    {
                        customServiceId = customServiceIdentityType.Member[0].Value;
                    }

                    if (string.IsNullOrEmpty(customServiceId))
                    {
                        Parameter customServiceExecutionDataType = serviceAction.Method.Parameters.FirstOrDefault(item => item.Name == "customServiceExecutionData");
                        if (customServiceExecutionDataType != null && customServiceExecutionDataType.Member != null && customServiceExecutionDataType.Member.Count > 0)
                        {
                            customServiceId = customServiceExecutionDataType.Member[0].SubMember[0].Value;
                        }
                    }

                    if (!string.IsNullOrEmpty(customServiceId))
                    {
                        if (nameValuePairs.FirstOrDefault(item => item.Name == customServiceId && item.Value == formFactor.ToString()) == null)
                        {
                            // Written with AddFormReference rather than AddOrUpdateFormReference,
                            // so isUpgrade plays no part, and the name and association info are
                            // empty.
                            AddFormReference(form.FormIdentity, customServiceId, FormReferenceType.CustomService, string.Empty, true, string.Empty, formFactor);
                            nameValuePairs.Add(new NameValuePair { Name = customServiceId, Value = formFactor.ToString() });
                        }
                    }
                    
                    break;
                case FormActionType.CallCustomCode:
                    // The assembly reference id is resolved in three steps, each tried only when
                    // the previous one returned null or empty: the asset repository's id for an
                    // Assembly asset of that name, then the server's .NET reference id, then a new
                    // GUID.
                    DotNetAction action = formAction as DotNetAction;
                    AssetCommonRepository assetRepository = new AssetCommonRepository();
                    string referenceId = assetRepository.GetAssetId(new AssetIdentity {Name = action.Method.AssemblyName, AssetType = AssetType.Assembly, AutomaticallyPopulate = false });

                    if (string.IsNullOrEmpty(referenceId))
                    {
                        ServerCommonRepository serverRepository = new ServerCommonRepository();
                        referenceId = serverRepository.GetDotNetReferenceId(action.Method.AssemblyName);
                    }

                    if(string.IsNullOrEmpty(referenceId))
                    {
                        referenceId = BinaryConverter.GenerateGuid();
                    }

                    if (nameValuePairs.FirstOrDefault(item => item.Name == referenceId && item.Value == formFactor.ToString()) == null)
                    {
                        AddOrUpdateFormReference(form.FormIdentity, referenceId, FormReferenceType.Assembly, action.Method.AssemblyName, true, isUpgrade,formFactor);
                        nameValuePairs.Add(new NameValuePair { Name = referenceId,Value = formFactor.ToString() });
                    }
                    break;
                case FormActionType.GenerativeAI:
                    // Every parameter named inputs (any letter case) is read for an AIProviderName
                    // member. Unlike the other branches, the duplicate-filter key uses the
                    // provider name, while the reference itself is written under a newly generated
                    // GUID.
                    GenerativeAIAction generativeAIAction = formAction as GenerativeAIAction;
                    foreach (Parameter genParam in generativeAIAction.Method.Parameters)
                    {
                        if (genParam.Name.Equals("inputs", StringComparison.OrdinalIgnoreCase))
                        {
                            string genAIProviderName = string.Empty; 
                            Member member = genParam.Member.Find(x => x.Name.Equals("AIProviderName", StringComparison.OrdinalIgnoreCase));
                            if (member != null && !string.IsNullOrEmpty(member.Value))
                            {
                                genAIProviderName = member.Value;
                            }

                            if (!String.IsNullOrEmpty(genAIProviderName))
                            {
                                // The GUID is generated before the filter check, so the same
                                // provider used by two actions on one form factor leads to one
                                // reference; the second GUID is discarded.
                                string genAIProviderId = BinaryConverter.GenerateGuid();
                                if (nameValuePairs.FirstOrDefault(item => item.Name == genAIProviderName && item.Value == formFactor.ToString()) == null)
                                {
                                    AddOrUpdateFormReference(form.FormIdentity, genAIProviderId, FormReferenceType.GenerativeAIProvider, genAIProviderName, true,isUpgrade, formFactor);
                                    nameValuePairs.Add(new NameValuePair { Name = genAIProviderName, Value = formFactor.ToString() });
                                }
                            }
                        }
                    }
                    break;

                case FormActionType.Kapow:
                    KapowAction kapowAction = formAction as KapowAction;
                    // Guards the block in the same way as the REST branch: the cast must succeed
                    // and the identity id must be non-null.
                    if (kapowAction != null && kapowAction.Identity != null && kapowAction.Identity.Id != null)
                    {
                        string robotId = string.Empty;

                        // robotId is read from the Name sub-member of the IntegrationSiteIdentity
                        // member of the first robotSettings parameter. If several Name sub-members
                        // exist, the last one wins; if none exists, robotId stays empty and is
                        // still written as the reference name.
                        foreach (Parameter param in kapowAction.Method.Parameters)
                        {
                            if (param.Name == "robotSettings")
                            {
                                foreach (Member member in param.Member)
                                {
                                    if (member.Name == "IntegrationSiteIdentity")
                                    {
                                        foreach (Member innerMember in member.SubMember)
                                        {
                                            if (innerMember.Name == "Name")
                                            {
                                                robotId = innerMember.Value;
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        }

                        // Null ids were excluded above, so this replaces only an empty id. The
                        // generated GUID is written back onto the action's own identity, which
                        // changes the action object the caller holds.
                        if (string.IsNullOrEmpty(kapowAction.Identity.Id))
                        {
                            kapowAction.Identity.Id = BinaryConverter.GenerateGuid();
                        }

                        if (nameValuePairs.FirstOrDefault(item => item.Name == kapowAction.Identity.Id && item.Value == formFactor.ToString()) == null)
                        {
                            AddOrUpdateFormReference(form.FormIdentity, kapowAction.Identity.Id, FormReferenceType.KapowChannelIntegrationSite, robotId, true, isUpgrade, formFactor);
                            nameValuePairs.Add(new NameValuePair { Name = kapowAction.Identity.Id, Value = formFactor.ToString()});
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Reports whether the custom services used by the form for the given device include one
        /// with this id. It builds a new CustomActivityTypeCommonRepository on each call, and ids
        /// are compared with ordinal string equality.
        /// </summary>
        private bool isCustomServiceActionAddedAsReferenceforFormFactor(string customserviceId, FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            bool result = false;
            CustomActivityTypeCommonRepository customActivityTypeCommonRepository = new CustomActivityTypeCommonRepository();
            if (customActivityTypeCommonRepository.GetCustomServicesUsedInforms(formIdentity, formTargetDevice).FirstOrDefault(service => service.Id == customserviceId) != null)
            {
                result = true;
            }
            return result;
        }

        private void AddReferenceForRedirect(Form form, NameValuePairCollection nameValuePairs, FormAction formAction, FormTargetDevice formTargetDevice)
        {
            // Only redirects to an internal form produce a reference. The key is the target form's
            // id plus the device, and the reference type is Form.
            RedirectAction redirectAction = formAction as RedirectAction;
            if (redirectAction != null && redirectAction.Redirect != null && redirectAction.Redirect.InternalRedirectFormIdentity != null)
            {
                if (nameValuePairs.FirstOrDefault(item => item.Name == redirectAction.Redirect.InternalRedirectFormIdentity.Id && item.Value == formTargetDevice.ToString()) == null)
                {
                    AddFormReference(form.FormIdentity, redirectAction.Redirect.InternalRedirectFormIdentity.Id, FormReferenceType.Form, string.Empty, true, "", formTargetDevice);
                    nameValuePairs.Add(new NameValuePair { Name = redirectAction.Redirect.InternalRedirectFormIdentity.Id, Value = formTargetDevice.ToString()});
                }
            }
        }
        /// <summary>
        /// The business rule id comes from one of two parameter shapes. In the first,
        /// evaluateBusinessRuleData's first member must be named businessRuleIdentity (compared
        /// case-insensitively through ToUpperInvariant), and the id is its first sub-member. In the
        /// second, a businessRuleIdentity parameter's first member value is the id.
        /// </summary>
        private void AddFormReferenceForBusinessRule(Form form, NameValuePairCollection nameValuePairs, FormAction formAction, FormTargetDevice formTargetDevice)
        {
            BusinessRuleAction action = formAction as BusinessRuleAction;

            Parameter parameter = action.Method.Parameters.FirstOrDefault(param => param.Name == "evaluateBusinessRuleData");

            if (parameter != null && parameter.Member != null && parameter.Member.Count > 0)
            {
                if (parameter.Member[0].Name.ToUpperInvariant() == ("businessRuleIdentity").ToUpperInvariant() && parameter.Member[0].SubMember != null && parameter.Member[0].SubMember.Count > 0)
                {
                    string businessRuleId = parameter.Member[0].SubMember[0].Value;
                    if (nameValuePairs.FirstOrDefault(item => item.Name == businessRuleId && item.Value == formTargetDevice.ToString()) == null)
                    {
                        AddFormReference(form.FormIdentity, businessRuleId, FormReferenceType.BusinessRule, string.Empty, true, "", formTargetDevice);
                        nameValuePairs.Add(new NameValuePair { Name = businessRuleId, Value = formTargetDevice.ToString() });
                    }
                }
            }
            else
            {
                // The else branch runs only when evaluateBusinessRuleData is absent or has no
                // members. If it exists with members but its first member has another name, or has
                // no sub-members, no reference is written at all.
                Parameter businessruleparameter = action.Method.Parameters.FirstOrDefault(item => item.Name == "businessRuleIdentity");
                if (businessruleparameter != null && businessruleparameter.Member!= null && businessruleparameter.Member.Count > 0)
                {
                    string businessRuleId = businessruleparameter.Member[0].Value;
                    if (nameValuePairs.FirstOrDefault(item => item.Name == businessRuleId && item.Value == formTargetDevice.ToString()) == null)
                    {
                        AddFormReference(form.FormIdentity, businessRuleId, FormReferenceType.BusinessRule, string.Empty, true, "", formTargetDevice);
                        nameValuePairs.Add(new NameValuePair { Name = businessRuleId, Value = formTargetDevice.ToString() });
                    }
                }
            }

            
            
        }

        /// <summary>
        /// Updates a FormReference table based upon the supplied form's global variable references.
        /// </summary>
        /// <param name="form">
        /// Form being saved.
        /// </param>
        private void AddGlobalVariableFormReferences(Form form)
        {
            // Establish any references to server global variables to prevent
            // deletion of those variables without the form being removed as well.
            SessionVariableAssociationCollection globalVariablesAssociated = form.GetSessionVariablesAssociatedWithAllFormVariants();

            // The server's variable list is fetched only when at least one association exists.
            // Each association is matched by name through FindVariable, and associations with no
            // matching server variable are skipped. There is no duplicate filter here; form factor
            // and association info come from each association.
            if (globalVariablesAssociated.Count() > 0)
            {
                SessionVariableCollection variables = RepositoryFactory.CreateVariableRepository().GetSessionVariables(null);

                foreach (SessionVariableAssociation association in globalVariablesAssociated)
                {
                    SessionVariable globalVariable = variables.FindVariable(association.Name);

                    if (globalVariable != null)
                    {
                        AddFormReference(form.FormIdentity, globalVariable.Identity.Id, FormReferenceType.GlobalVariable, string.Empty, true, association.AssociationInfo, association.FormFactor);
                    }
                }
            }
        }

		/// <summary>
        /// Updates a FormReference table based upon the supplied form's query references.
		/// </summary>
		/// <param name="form">
		/// Form being saved.
		/// </param>
        private void AddQueryFormReference(Form form)
        {
            // Establish any references to server queries to prevent
            // deletion of those queries without the form being removed as well.
            QueryAssociationCollection queryCollection = form.GetQueriesAssociatedWithFormVariants;

            // Writes one QueryGenerationSetting reference per association, with no duplicate
            // filtering, so two associations naming the same query produce two AddFormReference
            // calls.
            foreach (QueryAssociation queryFormAssociation in queryCollection)
            {
                AddFormReference(form.FormIdentity, queryFormAssociation.QueryIdentity.Id, FormReferenceType.QueryGenerationSetting, string.Empty, true, queryFormAssociation.AssociationInfo, queryFormAssociation.FormFactor);
            }
        }

        /// <summary>
		/// Updates a FormReference table based upon the supplied form's generation settings.
		/// </summary>
		/// <param name="form">
		/// Form being saved.
		/// </param>
        private void AddProcessReference(Form form)
        {
            // A form without generation settings gets no reference. The call passes no form factor
            // argument, so the parameter's default in AddFormReference applies.
            if(form.FormGenerationSettings != null)
            {
                AddFormReference(form.FormIdentity, form.FormGenerationSettings.Identity.Id, FormReferenceType.FormGenerationSetting, string.Empty, true, "");
            }
        }
        
        private void UpgradeLoadBatch(Form form)
        {
            // Delegates the upgrade to CaptureFormBuilder, which receives and works on the same
            // form instance.
            CaptureFormBuilder captureFormBuilder = new CaptureFormBuilder();
            captureFormBuilder.UpgradeLoadBatchAction(form);
        }

        /// <summary>
        /// Save form security settings
        /// </summary>
        /// <param name="form">form instance</param>
        private void AddFormSecurityData(Form form)
        {
            // A null form throws here, before any database command is built.
            ArgumentValidator.ValidateForNotNull("form", form);
            try
            {
                // add security settings
                if (form.Resources != null)
                {
                    // in these settings, we will consider global permission as refernce and override it with form settings for individual resources

                    const string Query = @"INSERT INTO ACCESS_TOKEN 
                                    (OWNER_ID, ACCESS_TYPE, VERSION, RESOURCE_ID, SERVER_ID, PERMISSION_TYPE)
                               VALUES 
                                    (@FormId, @AccessType, @Version, @ResourceId, @ServerId, @PermissionType)";

                    // One accessor on the main database is reused for the default row and every
                    // resource row; each row is sent by its own ExecuteNonQuery call.
                    DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString);
                    DatabaseCommand command = accessor.GetSqlStringCommand(Query);

                    // String ids are converted to bytes for the Binary columns, and the form
                    // version is bound as Decimal. All rows share the form id, version, access
                    // type and server id.
                    accessor.AddInParameter(command, "@FormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                    accessor.AddInParameter(command, "@Version", System.Data.DbType.Decimal, form.FormIdentity.Version);
                    accessor.AddInParameter(command, "@AccessType", System.Data.DbType.Int16, (short)PermissionTargetType.Form);
                    // The default row is written under this fixed resource id literal; the
                    // resource loop below skips that same id so it never gets a second row.
                    accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD15"));
                    accessor.AddInParameter(command, "@ServerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                    // The default row is Allow when AllowAnyone or AllowByDefault is set, and Deny
                    // only when both are false. No rows at all are written when Resources is null.
                    if (form.AllowAnyone)
                    {
                        accessor.AddInParameter(command, "@PermissionType", System.Data.DbType.Int16, (short)PermissionType.Allow);
                    }
                    else if (form.AllowByDefault)
                    {
                        accessor.AddInParameter(command, "@PermissionType", System.Data.DbType.Int16, (short)PermissionType.Allow);
                    }
                    else
                    {
                        accessor.AddInParameter(command, "@PermissionType", System.Data.DbType.Int16, (short)PermissionType.Deny);
                    }
                    
                    accessor.ExecuteNonQuery(command);

                    //now insert individual resource
                    if (form.Resources != null && form.Resources.Count > 0)
                    {
                        // Each listed resource gets a row that overrides the default. Example:
                        // with AllowByDefault true and resources [R1], the default row is Allow
                        // and R1 gets Deny. With both flags false, the default is Deny and R1 gets
                        // Allow.
                        foreach (ResourceIdentity resource in form.Resources)
                        {
                            // The comparison ignores case, so the fixed id in any letter case is
                            // skipped.
                            if (string.Compare(resource.Id, "7DF43CCDF24611D2804B00104B71BD15", StringComparison.OrdinalIgnoreCase) != 0)
                            {                               

                                // A new command is built for each resource, because the previous
                                // command already has every parameter bound.
                                command = accessor.GetSqlStringCommand(Query);

                                accessor.AddInParameter(command, "@FormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                                accessor.AddInParameter(command, "@Version", System.Data.DbType.Decimal, form.FormIdentity.Version);
                                accessor.AddInParameter(command, "@AccessType", System.Data.DbType.Int16, (short)PermissionTargetType.Form);
                                accessor.AddInParameter(command, "@ResourceId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                                accessor.AddInParameter(command, "@ServerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

                                // Only AllowByDefault decides the per-resource value. With
                                // AllowAnyone true and AllowByDefault false, both the default row
                                // and each resource row are Allow.
                                if (form.AllowByDefault)
                                {
                                    accessor.AddInParameter(command, "@PermissionType", System.Data.DbType.Int16, (short)PermissionType.Deny);
                                }
                                else
                                {
                                    accessor.AddInParameter(command, "@PermissionType", System.Data.DbType.Int16, (short)PermissionType.Allow);
                                }

                                accessor.ExecuteNonQuery(command);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Only DbException is wrapped, becoming a system exception with
                // DatabaseLayerError. Any other exception from the conversions or settings passes
                // through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerError, ex);
            }
        }
    }
}
