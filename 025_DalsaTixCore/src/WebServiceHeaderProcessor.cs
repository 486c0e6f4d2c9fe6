/*
 * Adds configured HTTP headers to outgoing web service calls. For non-WCF proxies, it edits a
 * CodeDom compile unit before compilation. It adds a public HTTPHeaders field and a GetWebRequest
 * override to each class whose single base type is a listed System.Web.Services client protocol,
 * and it adds the assembly references that generated code needs. At run time,
 * PopulateWebServiceHeaders either stores the headers in that generated field by reflection, or,
 * for WCF, opens an OperationContextScope on the channel and attaches an
 * HttpRequestMessageProperty. Generation must come before the reflection path, because that path
 * finds the HTTPHeaders field by name.
 */
using System;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Reflection;

using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using ModelReferencesWebServices = DalsaTix.Core.Model.References.WebServices;
using ScriptingDotNetAssembly = DalsaTix.Scripting.DotNetAssembly;

namespace DalsaTix.Core
{
    /// <summary>
    /// This Class Contains Methods pertaining to process http headers and 
    /// generate code for a web service call.
    /// </summary>
    public class WebServiceHeaderProcessor
    {
        /// <summary>
        /// Only the first namespace of the compile unit is read and changed, so a unit with no
        /// namespaces fails at the Namespaces[0] lookup.
        /// </summary>
        public void GenerateNonWcfServiceRequestCode(CodeCompileUnit codeCompileUnit,
                                                     CompilerParameters options)
        {
            ArgumentValidator.ValidateForNotNull("codeCompileUnit", codeCompileUnit);
            ArgumentValidator.ValidateForNotNull("options", options);

            CodeCompileUnit codeUnit = codeCompileUnit;
            // The generated snippet names HttpWebRequest without a namespace, so System.Net must
            // be imported for it to compile.
            codeUnit.Namespaces[0].Imports.Add(new CodeNamespaceImport("System.Net"));
            codeUnit.Namespaces[0].Imports.Add(new CodeNamespaceImport("DalsaTix.Core.Model.References.WebServices"));

            // One CodeMemberField instance is added to every qualifying class; CodeDom emits a
            // separate field declaration in each class.
            CodeMemberField codeHTTPHeader = new CodeMemberField();
            codeHTTPHeader.Attributes = MemberAttributes.Public;
            codeHTTPHeader.Name = "HTTPHeaders";
            codeHTTPHeader.Type = new CodeTypeReference(typeof(ModelReferencesWebServices.HttpHeaderCollection));
            codeHTTPHeader.Comments.Add(new CodeCommentStatement("The HTTP Headers to be used in GetWebRequest method."));

            foreach (CodeTypeDeclaration type in codeUnit.Namespaces[0].Types)
            {
                if (IsValidServiceClass(type))
                    type.Members.Add(codeHTTPHeader);
            }

            // Create methods for follwing parameters
            CodeParameterDeclarationExpression param_uri = new
                CodeParameterDeclarationExpression();
            param_uri.Name = "uri";
            param_uri.Type = new CodeTypeReference("System.Uri");

            // The snippet is compiled verbatim as the override's body. It calls the base
            // GetWebRequest, sets the connection limit from application settings, then replaces or
            // adds each header from HTTPHeaders. The indexer is used for a name that is already
            // present, because WebHeaderCollection.Add would append the new value to the old one.
            // HTTPHeaders must be assigned before the proxy issues a request, or the foreach
            // reaches a null collection.
            StringBuilder stmt1 = new StringBuilder();

            stmt1.AppendLine("HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(uri);");
            stmt1.AppendLine("request.ServicePoint.ConnectionLimit = DalsaTix.Common.Configuration.ApplicationSettings.OutgoingHttpConnectionLimit;");
            stmt1.AppendLine("foreach(DalsaTix.Core.Model.References.WebServices.HttpHeader header in HTTPHeaders)");
            stmt1.AppendLine("{");
            stmt1.AppendLine("if (request.Headers[header.Name] != null)");
            stmt1.AppendLine("{");
            stmt1.AppendLine("request.Headers[header.Name] = header.Value;");
            stmt1.AppendLine("}");
            stmt1.AppendLine("else");
            stmt1.AppendLine("{");
            stmt1.AppendLine("request.Headers.Add(header.Name,header.Value);");
            stmt1.AppendLine("}");
            stmt1.AppendLine("}");
            stmt1.AppendLine("return request;");

            CodeSnippetStatement snippet1 = new CodeSnippetStatement(stmt1.ToString());
            CodeMemberMethod getRequest = new CodeMemberMethod();
            getRequest.Statements.Add(snippet1);
            getRequest.Name = "GetWebRequest";
            getRequest.ReturnType = new CodeTypeReference("System.Net.WebRequest");
            // Override with Family emits "protected override", matching the protected virtual
            // GetWebRequest(Uri) of the web client protocol base classes, so the signature must
            // stay as is.
            getRequest.Attributes = MemberAttributes.Override | MemberAttributes.Family;

            getRequest.Parameters.Add(param_uri);

            foreach (CodeTypeDeclaration type in codeUnit.Namespaces[0].Types)
            {
                if (IsValidServiceClass(type))
                    type.Members.Add(getRequest);
            }


            // These references let the compiled proxy resolve HttpWebRequest, the settings class
            // and the HttpHeader types that the snippet names.
            options.ReferencedAssemblies.Add("System.Net.dll");
            //below check is needed for .Net 4.5 framework.
            options.ReferencedAssemblies.Add("System.Net.Http.dll");
            // The generated proxy must reference these assemblies for the types named in the
            // snippet to resolve.
            options.ReferencedAssemblies.Add(FileAccessor.GetAssemblyReferencePath("DalsaTix.Common.dll"));
            options.ReferencedAssemblies.Add(FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.Model.dll"));
        }


        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#",
        Justification = "PopulateWcfServiceHeaders creates new object of contextScope so should be passed by reference")]
        public void PopulateWebServiceHeaders(
            ScriptingDotNetAssembly.AssemblyMethodParameters methodParameters,
            ModelReferencesWebServices.WebServiceSettingsEntity webServiceSettings,
            ref OperationContextScope contextScope,
            bool wcfEnabled)
        {
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);
            ArgumentValidator.ValidateForNotNull("webServiceSettings", webServiceSettings);
            if (wcfEnabled)
            {
                PopulateWcfServiceHeaders(methodParameters, webServiceSettings, ref contextScope);
            }
            else
            {
                PopulateNonWcfServiceHeaders(methodParameters, webServiceSettings);
            }
        }
        /// <summary>
        /// Checks if a class is valid WebService implementation class.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool IsValidServiceClass(CodeTypeDeclaration type)
        {
            bool flag = false;

            // A class qualifies only if it has exactly one base type and that type is a listed
            // protocol. For example, a class declared as ":
            // System.Web.Services.Protocols.SoapHttpClientProtocol" matches, but the same class
            // with an extra interface has two base types and is skipped.
            if (type.IsClass && type.BaseTypes != null && type.BaseTypes.Count == 1 && CheckServiceClassImplementsWebClientProtocol(type.BaseTypes[0].BaseType))
                flag = true;

            return flag;
        }

        /// <summary>
        /// The entries are full type names because they are compared with
        /// CodeTypeReference.BaseType, so a short name such as "SoapHttpClientProtocol" would not
        /// match.
        /// </summary>
        private string[] webServiceClientProtocols = new string[] {
                                                        "System.Web.Services.Protocols.HttpWebClientProtocol",
                                                        "System.Web.Services.Protocols.SoapHttpClientProtocol",
                                                        "System.Web.Services.Protocols.HttpSimpleClientProtocol",
                                                        "System.Web.Services.Protocols.DiscoveryClientProtocol",
                                                        "System.Web.Services.Protocols.HttpGetClientProtocol",
                                                        "System.Web.Services.Protocols.HttpPostClientProtocol"};

        /// <summary>
        /// Checks if a class is a valid ClientProtocol Class.
        /// </summary>
        /// <param name="clientProtocol"></param>
        /// <returns></returns>
        private bool CheckServiceClassImplementsWebClientProtocol(string clientProtocol)
        {
            // Both sides are upper-cased with the invariant culture, which makes the match
            // case-insensitive without depending on the current culture.
            return (Array.Exists<string>(this.webServiceClientProtocols, delegate(string x)
            { return x.ToUpperInvariant() == clientProtocol.ToUpperInvariant(); }));
        }

        /// <summary>
        /// Populates Non Wcf ServiceRequest Headers.
        /// </summary>
        /// <param name="methodParameters"></param>
        /// <param name="webServiceSettings"></param>
        private void PopulateNonWcfServiceHeaders(
            ScriptingDotNetAssembly.AssemblyMethodParameters methodParameters,
            ModelReferencesWebServices.WebServiceSettingsEntity webServiceSettings)
        {
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);
            ArgumentValidator.ValidateForNotNull("webServiceSettings", webServiceSettings);

            // GetField finds only a public field, which the generated HTTPHeaders field is. If the
            // created object's type lacks that field, GetField returns null and SetValue cannot be
            // called.
            methodParameters.ProcessedVariables.AssemblyType
                .GetField("HTTPHeaders").SetValue(methodParameters.ProcessedVariables.ObjCreated, webServiceSettings.HttpHeaders);
        }

        /// <summary>
        /// Populates Wcf ServiceRequest Headers.
        /// </summary>
        /// <param name="methodParameters"></param>
        /// <param name="webServiceSettings"></param>
        /// <param name="contextScope"></param>
        private void PopulateWcfServiceHeaders(
            ScriptingDotNetAssembly.AssemblyMethodParameters methodParameters,
            ModelReferencesWebServices.WebServiceSettingsEntity webServiceSettings,
            ref OperationContextScope contextScope)
        {
            ArgumentValidator.ValidateForNotNull("methodParameters", methodParameters);
            ArgumentValidator.ValidateForNotNull("webServiceSettings", webServiceSettings);

            // ObjCreated must be a WCF client channel, since the cast to IContextChannel fails
            // otherwise. Creating the scope makes it OperationContext.Current, which the
            // assignment below relies on.
            contextScope = new OperationContextScope(
                (IContextChannel)methodParameters.ProcessedVariables.ObjCreated);

            if (contextScope != null)
            {
                HttpRequestMessageProperty httpRequestProperty = new HttpRequestMessageProperty();

                foreach (ModelReferencesWebServices.HttpHeader httpHeader
                    in webServiceSettings.HttpHeaders)
                {
                    // This follows the same replace-or-add rule as the generated GetWebRequest, so
                    // a header name listed twice keeps its last value.
                    if (httpRequestProperty.Headers[httpHeader.Name] != null)
                        httpRequestProperty.Headers[httpHeader.Name] = httpHeader.Value;
                    else
                        httpRequestProperty.Headers.Add(httpHeader.Name, httpHeader.Value);
                }
                // Storing the property under HttpRequestMessageProperty.Name lets the HTTP
                // transport apply these headers to messages sent while this scope is current.
                OperationContext.Current.OutgoingMessageProperties[
                    HttpRequestMessageProperty.Name] = httpRequestProperty;
            }
        }

        /// <summary>
        /// Copies headers straight onto an existing HttpWebRequest, with no code generation or
        /// context scope. Headers other than Content-Type go through Headers.Add, so they must be
        /// ones that the Headers collection accepts.
        /// </summary>
        public void PopulateRestServiceHeaders(
            System.Net.HttpWebRequest request,
            ModelReferencesWebServices.HttpHeaderCollection httpHeaders)
        {
            ArgumentValidator.ValidateForNotNull("request", request);
            ArgumentValidator.ValidateForNotNull("httpHeaders", httpHeaders);

            foreach (var header in httpHeaders)
            {
                // HttpWebRequest rejects Content-Type in its Headers collection, so that header
                // must be set through the ContentType property. The comparison is case-insensitive,
                // so "content-type" is also set through that property.
                if (string.Equals(header.Name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    request.ContentType = header.Value;
                else
                    request.Headers.Add(header.Name, header.Value);
            }
        }
    }
}
