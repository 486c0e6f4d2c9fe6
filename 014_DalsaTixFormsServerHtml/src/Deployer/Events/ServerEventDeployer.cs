using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;

using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Deployer.Events {
    /// <summary>
    /// A server event deployer class to deploy a form action's server and client code
    /// </summary>
    public class ServerEventDeployer {
        /// <summary>
        /// The form is passed to parameter deployers and the mappings helper. It is not checked for
        /// null.
        /// </summary>
        private Form form;

        #region R868_2_Constants
        /// <summary>
        /// Both the entry log and the exit log write this statement into the generated code, with
        /// the action name followed by the current tick count.
        /// </summary>
        private const string LogTime = "DalsaTix.Common.Logging.Logger.LogMessage(\"{0} \" + DateTime.Now.Ticks,DalsaTix.Common.Logging.LogCategory.Information);";
        private const string EventSignature = "private EventOutputData {0}(EventInputData inputData)";
        private const string ServerEventExecutorDeclaration = "ServerEventExecutor serverEventExecutor = new ServerEventExecutor();";
        private const string InitParametersComment = "// Initialise the parameters";
        private const string CLRInputs = "object[,] CLRCompInputs = new object[3, @NoOfParams@];";
        private const string NumberOfParamsPlaceholder = "NoOfParams";
        private const string RetParamComment = "// Initialise the return parameter";
        private const string RetParamDeclaration = "object CLRCompOutputs = null;";
        private const string ServerEventInfoDeclaration = "ServerEventInfo serverEventInfo = new ServerEventInfo();";
        private const string EventExecutionUseProxy = "serverEventInfo.UseDefaultProxy = {0};";
        private const string EventExecutionAssemblyLocation = "serverEventInfo.AssemblyLocation = AssemblyLocation.{0};";
        private const string ProxyPathTemplate = "<?xml version='1.0' encoding='utf-16'?><WebServiceInfo xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'><WebServiceID>{0}</WebServiceID><WebServiceName>{1}</WebServiceName><ProxiesPath>{2}</ProxiesPath></WebServiceInfo>";
        private const string EventExecuteAssemblyName = "serverEventInfo.AssemblyName = @\"{0}\";";
        private const string EventDuplicateEventNo = "serverEventInfo.DuplicateMethodNo = {0};";
        private const string DefaultEventDuplicateEventNo = "1";
        private const string EventExecutionClassName = "serverEventInfo.ClassName = \"{0}\";";
        private const string EventExecutionMethodName = "serverEventInfo.MethodName = \"{0}\";";
        private const string EventExecutionPropertyInfo = "serverEventInfo.PropertyInfo = {0};";
        private const string EventExecutionParamXml = "serverEventInfo.ParameterXml = \"{0}\";";
        private const string CLRCompInputs = "serverEventInfo.CLRCompInputs = CLRCompInputs;";
        private const string ServerEventExecutorExecute = "CLRCompOutputs = serverEventExecutor.ExecuteEvent(serverEventInfo);";
        private const string EventExecutionHelperProcessOutputs = "EventOutputData evtentOutputData = serverEventExecutor.ProcessOutput(CLRCompOutputs);";
        private const string EventExecutionHelperReturnOutputsWithoutProcessing = "EventOutputData evtentOutputData = serverEventExecutor.ProcessOutputAsObject(CLRCompOutputs);";
        private const string ReturnValue = "return evtentOutputData;";
        private const string ClientSideEventSignature = "var serverEvent_{0} = function ()";
        private const string InputDataComment = "// Set up the InputData for the event";
        private const string EventInputNameReturn = "return event{0}InputData;";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string DefaultVariable ="\t\t\t\t { "+Environment.NewLine +
                                                 "\t\t\t\t\t var defaultLanguage = true; ";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string FunctionCallConditionLevel1 = "\t\t\t\t\t if (Forms.Common.Lang.locale == '{0}') "+Environment.NewLine +
                                                              "\t\t\t\t\t {{ "+Environment.NewLine +
                                                              "\t\t\t\t\t\t {1} "+Environment.NewLine  +
                                                              "\t\t\t\t\t\t defaultLanguage = false; "+Environment.NewLine    +
                                                              "\t\t\t\t\t }} ";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string FunctionCallConditionLevel2 = "\t\t\t\t\t if (Forms.Common.Lang.locale2 == '{0}' && defaultLanguage) "+Environment.NewLine +
                                                              "\t\t\t\t\t {{ "+Environment.NewLine +
                                                              "\t\t\t\t\t\t {1} "+Environment.NewLine  +
                                                              "\t\t\t\t\t\t defaultLanguage = false; "+Environment.NewLine    +
                                                              "\t\t\t\t\t }} ";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string FunctionCallDefault = "\t\t\t\t\t if (defaultLanguage) " + Environment.NewLine +
                                                          "\t\t\t\t\t {{ " + Environment.NewLine +
                                                          "\t\t\t\t\t\t {0} " + Environment.NewLine +
                                                          "\t\t\t\t\t }} " + Environment.NewLine +
                                                          "\t\t\t\t }} ";

        private readonly string EventInputDataDeclare = "var event{0}InputData = Ext.create('Forms.Events.EventInputData', {{}}); " + Environment.NewLine;
        private readonly string EventInputDataSetName = "event{0}InputData.setEventName('{0}'); " + Environment.NewLine;
        /// <summary>
        /// The first placeholder names the input-data variable; the second names the serverEvent_
        /// function to call, which may be language-suffixed.
        /// </summary>
        private readonly string ServerMethodEventInputs = "event{0}InputData = serverEvent_{1}();" + Environment.NewLine;

        #endregion
        /// <summary>
        /// Initializes a new instance of the ServerEventDeployer class.
        /// </summary>
        /// <param name="form">The form</param>
        public ServerEventDeployer(Form form)
        {
            this.form = form;
        }

        /// <summary>
        /// Deploy code to handle a server event for a specified form action
        /// </summary>
        /// <param name="codeGenerator">The code generator to be used</param>
        /// <param name="formAction">The form action</param>
        /// <param name="sessionVariables">The session variables</param>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="LogMessage", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "LogCategory", Justification="ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.CodeGenerators.CSharpCodeGenerator.Append(System.String)", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DateTime", Justification="ok")]
        public void GenerateServerSideEventMethod(CSharpCodeGenerator codeGenerator, FormAction formAction, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formAction", formAction);

            // The generated server method is named "Method_" plus the action name, with
            // ReplaceCharacters applied so the result is a usable identifier.
            codeGenerator.StartMethod(String.Format(CultureInfo.InvariantCulture, EventSignature, GeneralConstants.ReplaceCharacters("Method_" + formAction.Identity.Name)));            

            codeGenerator.AddNewLine();

            // All the generated statements below sit inside this try block. The catch block and
            // the method end are keyed by the action name.
            codeGenerator.TryBlock(IndentLevel.Four);

            codeGenerator.AddCodeStatement(ServerEventExecutorDeclaration, IndentLevel.Five);
            codeGenerator.AddNewLine();
            // Logs the action name together with DateTime.Now.Ticks when the generated method
            // starts. A matching log line is written before the return.
            codeGenerator.Append(String.Format(CultureInfo.InvariantCulture, LogTime, formAction.Identity.Name));

            //Generate the CLR inputs to the server executor
            this.GenerateCLRInputs(codeGenerator, formAction);

            //Initialise the output object
            this.InitialiseOutputObject(codeGenerator);                    

            //Generate the server event info object by populating it with the CLR inputs, the outputs object to be populated and also 
            //the event settings required for the event execution
            this.PopulateServerEventInfo(codeGenerator, formAction, sessionVariables);

            //Process the serverside event executor and populate the ouputs object with the outputs from the event itself
            this.CallServerEventExecutor(codeGenerator);

            // This must come after CallServerEventExecutor, because the generated statements read
            // the CLRCompOutputs that the executor call assigns.
            this.ProcessReturnParameter(codeGenerator, formAction);

            codeGenerator.AddNewLine();

            codeGenerator.CatchBlock(formAction.Identity.Name, IndentLevel.Four);

            codeGenerator.AddNewLine();

            codeGenerator.EndMethod(formAction.Identity.Name);
        }

        /// <summary>
        /// Deploy code to handle a client event for a specified form action
        /// </summary>
        /// <param name="codeGenerator">The code generator to be used</param>
        /// <param name="formEvent">The form action</param>
        public void GenerateClientSideEventMethod(JavaScriptCodeGenerator codeGenerator, FormAction formEvent)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);

            codeGenerator.StartMethod(String.Format(CultureInfo.InvariantCulture, ClientSideEventSignature, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name)), IndentLevel.Two);

            codeGenerator.AddCommentStatement(InputDataComment, IndentLevel.Three);

            // The JavaScript variable is named event<Name>InputData, and the same name is returned
            // below and assigned by ServerMethodEventInputs in the call-site code.
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventInputDataDeclare, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name)), IndentLevel.Three);
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventInputDataSetName, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name)), IndentLevel.Three);

            //Process the parameters of the method
            ProcessParametersClientSide(codeGenerator, formEvent);

            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventInputNameReturn, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name)), IndentLevel.Three);
            // The signature text is passed again so the generator can match and close the function
            // that StartMethod opened.
            codeGenerator.EndMethod(String.Format(CultureInfo.InvariantCulture, ClientSideEventSignature, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name)), IndentLevel.Two);
        }

        /// <summary>
        /// Deploy code to call the client side javascript method for a specified form action
        /// </summary>
        /// <param name="codeGenerator">The code generator to be used</param>
        /// <param name="formEvent">The form action</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This is fine here")]
        public void GenerateClientSideMethodCall(JavaScriptCodeGenerator codeGenerator, FormAction formEvent)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            //Generate the client side method call bit
            codeGenerator.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            string methodName = GeneralConstants.ReplaceCharacters(formEvent.Identity.Name);
            foreach (EventLanguage language in formEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    // First pass writes one guarded call per non-"Default" language, tested
                    // against the full locale; each match clears defaultLanguage, so a later
                    // full-locale match overwrites the input data set by an earlier one in the
                    // generated script.
                    codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(),
                        String.Format(CultureInfo.InvariantCulture, ServerMethodEventInputs, methodName, methodName + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
                }
            }
            // Second pass repeats the same languages against locale2, but each test also requires
            // defaultLanguage, so it only runs when no full-locale branch matched. Moving this
            // loop ahead of the first would let the broader locale2 win.
            foreach (EventLanguage language in formEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), 
                        String.Format(CultureInfo.InvariantCulture, ServerMethodEventInputs, methodName, methodName + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
                }
            }

            // Falls back to the unsuffixed serverEvent_ function when no language branch matched.
            // This template also closes the brace opened by DefaultVariable, so it must always be
            // written last, even when Languages is empty.
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallDefault, String.Format(CultureInfo.InvariantCulture, ServerMethodEventInputs, methodName, methodName)), IndentLevel.Zero);
        }

        /// <summary>
        /// Generates the Input Parameter declarations, client outputs and any local variable initialisation
        /// </summary>
        /// <param name="codeGenerator">The code generator to be used</param>
        /// <param name="formEvent">The form action or form event action</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId="CLR", Justification="The method name correctly describes the purpose")]
        public void GenerateCLRInputs(CSharpCodeGenerator codeGenerator, FormAction formEvent)
        {            
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);

            codeGenerator.AddCommentStatement(InitParametersComment, IndentLevel.Five);
            // The first dimension of 3 is fixed in the template. Only the second dimension,
            // @NoOfParams@, is replaced later.
            codeGenerator.AddCodeStatement(CLRInputs, IndentLevel.Five);

            int iCount = 0;
            ParameterDeployer parameterDeployer;
            foreach (Parameter param in formEvent.Method.Parameters)
            {
                parameterDeployer = new ParameterDeployer(param);
                // Each deployer receives the running column index and returns the next free one,
                // so the parameters must be processed in this order and the result carried
                // forward.
                iCount = parameterDeployer.ProcessParameterServerSide(codeGenerator, formEvent, iCount,form);    
            }
            
            // The array size is written as a placeholder and only filled here, once every
            // parameter has been processed. iCount is the total handed back by the parameter
            // deployers, not the number of parameters, so each deployer may reserve any number of
            // columns.
            codeGenerator.UpdatePlaceholder(NumberOfParamsPlaceholder, iCount.ToString(CultureInfo.InvariantCulture));            
        }
        #region HelperFunctions

        /// <summary>
        /// Initialise the output of the code action as per the number of parameters
        /// </summary>
        /// <param name="codeGenerator">The code generator to be used</param>
        private void InitialiseOutputObject(CSharpCodeGenerator codeGenerator)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);

            codeGenerator.AddCommentStatement(RetParamComment, IndentLevel.Five);

            codeGenerator.AddCodeStatement(RetParamDeclaration, IndentLevel.Five);
        }
        /// <summary>
        /// Initialise the serverside event info object and add its parameters
        /// </summary>
        /// <param name="codeGenerator">The code generator to be used</param>
        /// <param name="formEvent">The form event</param>
        /// <param name="sessionVariables">The session variables</param>
        private void PopulateServerEventInfo(CSharpCodeGenerator codeGenerator, FormAction formEvent, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);

            codeGenerator.AddCodeStatement(ServerEventInfoDeclaration, IndentLevel.Five);
            codeGenerator.AddNewLine();

            SetAssemblyLocation(codeGenerator, formEvent);

            SetAssemblyName(codeGenerator, formEvent);

            // The class and method names are inserted without escaping inside quoted literals.
            SetAssemblyClassName(codeGenerator, formEvent.Method.ClassName);

            SetAssemblyMethodName(codeGenerator, formEvent.Method.Name);

            SetParametersXml(codeGenerator, formEvent.Method.Parameters, sessionVariables);

            SetDuplicateMethodNo(codeGenerator, formEvent);

            SetPropertyInfo(codeGenerator);

            // The generated statement refers to the local CLRCompInputs array, so
            // GenerateCLRInputs must already have run within the same generated method.
            SetCLRCompInputs(codeGenerator);
        }

        /// <summary>
        /// Deploy code to execute the event through the serverside event executor
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        private void CallServerEventExecutor(CSharpCodeGenerator codeGenerator)
        {
            codeGenerator.AddCodeStatement(ServerEventExecutorExecute, IndentLevel.Five);
        }

        /// <summary>
        /// Setup the serverside event info object with the location of the assembly
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="formEvent">The current form event being serialised</param>
        private void SetAssemblyLocation(CSharpCodeGenerator codeGenerator, FormAction formEvent)
        {
            // Web-service calls always load from LocalCache through the default proxy. Other
            // actions use the method's own load type and no proxy.
            if (formEvent.Identity.ActionType == FormActionType.WebService)
            {
                codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionAssemblyLocation, AssemblyLocation.LocalCache), IndentLevel.Five);

                codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionUseProxy, "true"), IndentLevel.Five);
            }
            else
            {
                codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionAssemblyLocation, formEvent.Method.AssemblyLoadType), IndentLevel.Five);

                codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionUseProxy, "false"), IndentLevel.Five);
            }
        }

        /// <summary>
        /// Setup the serverside event info object with the name of the assembly
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="formEvent">The current form event being serialised</param>
        private void SetAssemblyName(CSharpCodeGenerator codeGenerator, FormAction formEvent)
        {
            string sPath = string.Empty;
            if (formEvent.Identity.ActionType == FormActionType.WebService)

            {                
                //If it is a web service then initialise with the webservice needed
                WebServiceAction webServiceAction = formEvent as WebServiceAction;
                string webserviceId = webServiceAction.Id;
                string webserviceName = webServiceAction.Name;
                string baseProxiesPath = FileAccessor.GetOutputFolder;    
                // The folder is appended directly after the output folder with a leading
                // backslash, so GetOutputFolder is expected to have no trailing separator.
                baseProxiesPath += @"\Generated Assemblies\Webservice Proxies\";  

                // For web services, AssemblyName holds a WebServiceInfo XML fragment rather than
                // an assembly name. The values are inserted without XML escaping.
                sPath = String.Format(CultureInfo.InvariantCulture, ProxyPathTemplate, webserviceId, webserviceName, baseProxiesPath);              
            }
            else
            {
                sPath = formEvent.Method.AssemblyName;
            }

            // The generated value is a verbatim @"..." literal, so backslashes in paths need no
            // escaping. A double quote in sPath would end the literal early.
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecuteAssemblyName, sPath), IndentLevel.Five);
        }

        /// <summary>
        /// Setup the serverside event info object with the class name of the assembly
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="assemblyClassName">The name of the class to be executed</param>
        private void SetAssemblyClassName(CSharpCodeGenerator codeGenerator, string assemblyClassName)
        {
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionClassName, assemblyClassName), IndentLevel.Five);
        }

        /// <summary>
        /// Setup the serverside event info object with the method name of the assembly
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="assemblyMethodName">The name of the method to be executed</param>
        private void SetAssemblyMethodName(CSharpCodeGenerator codeGenerator, string assemblyMethodName)
        {
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionMethodName, assemblyMethodName), IndentLevel.Five);
        }

        /// <summary>
        /// Deploy code to set the duplicate method number of the event's method
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="formEvent">The form event</param>
        private void SetDuplicateMethodNo(CSharpCodeGenerator codeGenerator, FormAction formEvent)
        {
            // NetCode actions always get the default duplicate number "1". Every other type passes
            // the method's DupMethodNo through.
            if (formEvent.Identity.ActionType != FormActionType.NetCode)
            {
                codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventDuplicateEventNo, formEvent.Method.DupMethodNo.ToString(CultureInfo.InvariantCulture)), IndentLevel.Five);
            }
            else
            {
                codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventDuplicateEventNo, DefaultEventDuplicateEventNo), IndentLevel.Five);
            }            
        }

        /// <summary>
        /// Setup the serverside event info object with the property info name of the event
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>        
        private void SetPropertyInfo(CSharpCodeGenerator codeGenerator)
        {
            // PropertyInfo is always generated as 0.
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionPropertyInfo, "0"), IndentLevel.Five);
        }

        /// <summary>
        /// Setup the serverside event info object with the component inputs(Inputs for any component in the form that has events attached)
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        private void SetCLRCompInputs(CSharpCodeGenerator codeGenerator)
        {
            codeGenerator.AddCodeStatement(CLRCompInputs, IndentLevel.Five);
        }

        /// <summary>
        /// Setup the serverside event info object with the parameters needed for the event to be run
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="parameters">The input parameter collection</param>
        /// <param name="sessionVariables">The session variables</param>
        private void SetParametersXml(CSharpCodeGenerator codeGenerator, ParameterCollection parameters, SessionVariableCollection sessionVariables)
        {
            ParameterMappingsHelper helper = new ParameterMappingsHelper(this.form);
            string sParametersXml = helper.RetrieveParameterXml(parameters,sessionVariables);
            // Backslashes are escaped first, and double quotes after. Doing it the other way round
            // would double the backslashes added for the quotes. The result goes into a regular
            // quoted C# literal in the generated code.
            sParametersXml = sParametersXml.Replace(@"\", @"\\");
            sParametersXml = sParametersXml.Replace("\"", "\\\"");
            codeGenerator.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, EventExecutionParamXml, sParametersXml), IndentLevel.Five);
        }

        /// <summary>
        /// Process the return value from the event call amd 
        /// parse it as per the event to get the output values
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="formAction">The form event action</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.CodeGenerators.CSharpCodeGenerator.Append(System.String)", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="DateTime", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="LogMessage", Justification="ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="LogCategory", Justification="ok")]
        private void ProcessReturnParameter(CSharpCodeGenerator codeGenerator, FormAction formAction)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formAction", formAction);

            codeGenerator.AddNewLine();

            // This choice decides whether the raw outputs go through ProcessOutput or are wrapped
            // as a single object without processing.
            if (formAction.ReturnOutputsWithoutProcessing)
            {
                codeGenerator.AddCodeStatement(EventExecutionHelperReturnOutputsWithoutProcessing, IndentLevel.Five);
            }
            else
            {
                codeGenerator.AddCodeStatement(EventExecutionHelperProcessOutputs, IndentLevel.Five);
            }

            codeGenerator.AddNewLine();
            // A second timestamp log, which pairs with the one written at method entry and bounds
            // the call's duration in ticks.
            codeGenerator.Append(String.Format(CultureInfo.InvariantCulture, LogTime, formAction.Identity.Name));

            codeGenerator.AddCodeStatement(ReturnValue, IndentLevel.Five);
        }  
    

        #endregion HelperFunctions

      
        #region ClientSideProcessing

        /// <summary>
        /// Process parameters for client side event handlers
        /// </summary>
        /// <param name="codeGenerator">The code generator object</param>
        /// <param name="formEvent">The form action event</param>
        private void ProcessParametersClientSide(JavaScriptCodeGenerator codeGenerator, FormAction formEvent)
        {
            //Process the input parameters according to the parameter type.                        
            ParameterDeployer parameterDeployer;
            foreach (Parameter param in formEvent.Method.Parameters)
            {
                parameterDeployer = new ParameterDeployer(param);
                parameterDeployer.ProcessParameterClientSide(codeGenerator, formEvent, this.form);
            }                                                
        }

        #endregion ClientSideProcessing
    }
}
