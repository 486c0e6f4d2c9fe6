/*
 * Turns a configured XML activity into an ordered list of parameters and runs the matching XML
 * node helper operation with them. DetermineMethodAndGetParameters picks a method number and
 * parameter count from the activity's action and target kind. One of the Get...Parameters builders
 * then appends parameters by position to the shared xmlInputVariables collection, and a
 * VariableReader resolves the values of parameters bound to variables. ExecuteXmlActivity calls
 * it, dispatches on the method number to an XmlNodeHelper call that reads the parameters by
 * position, and writes the helper's return value into the last slot. Parameters carrying a
 * variable id are then copied to the caller's output collection, so builders and dispatch must
 * agree on slot order, since only position links them.
 */
using System;

using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Xml;
using DalsaTix.Core.Variables;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Xml
{
    /// <summary>
    /// Holds one activity per instance. The parameter list built from it accumulates in the
    /// instance and is never cleared in this class, so the slot indexes used in ExecuteXmlActivity
    /// assume a single build on the instance.
    /// </summary>
    public class XmlActivityExecutor
    {
        #region Construciton and Instance Fields

        /// <summary>
        /// Source of every setting read by the builders and getters; set only by the one-argument
        /// constructor.
        /// </summary>
        private XmlActivity xmlActivityNode;

        /// <summary>
        /// Positional parameter list filled by SetupParam in call order; entry N here is argument N
        /// of the helper call chosen in ExecuteXmlActivity.
        /// </summary>
        private VariableCollection xmlInputVariables = new VariableCollection();
        
		#endregion

		#region Constructors
		
		public XmlActivityExecutor()
		{
		}

        public XmlActivityExecutor(XmlActivity xmlActivity)
        {
            this.xmlActivityNode = xmlActivity;
        }
		
		#endregion
		
		#region Public Methods
		
        /// <summary>
        /// Validates the identities, fills XmlActivityDetails with the helper method number and
        /// parameter count, builds the parameters, and then resolves the values of variable-bound
        /// parameters. variableCollection is optional: when it is null or empty, the filter is
        /// given no job variable collection.
        /// </summary>
        public XmlActivityDetails DetermineMethodAndGetParameters(JobIdentity jobIdentity, string associatedCaseId, string serverId, ProcessIdentity processIdentity, VariableCollection variableCollection)
        {
			// Arguments are checked before anything is appended, so a bad identity fails with the
			// parameter list untouched; variableCollection is not checked because null is handled
			// below.
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("associatedCaseId", associatedCaseId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("serverId", serverId);
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            XmlActivityDetails xmlDetails = new XmlActivityDetails();

            try
            {
                // NumberOfParameters starts at 0 and stays 0 when the action type or target kind
                // matches no case below.
                xmlDetails.ProgId = "ActiveWorkflow.AWXMLNodeHelper.1";
                xmlDetails.NumberOfParameters = 0;

                //decide the method to call and get the method requested parameter count
                XmlActionType actionType = (XmlActionType)this.xmlActivityNode.ActionType;
                // The action type picks Add, Delete or Modify, and each then switches on the
                // target kind. An action type outside these three appends no parameters and sets
                // no method number here, so ExecuteXmlActivity's switch makes no helper call.
                switch (actionType)
                {
                    case XmlActionType.Add:

                        Add(xmlDetails);
                        break;
                    case XmlActionType.Delete:

                        Delete(xmlDetails);
                        break;
                    case XmlActionType.Modify:

                        Modify(xmlDetails);
                        break;
                }

                VariableReader variableReader = new VariableReader();
                // A sub-job id, when present, replaces the job id as owner of the variables to
                // read, so values resolve against the sub-job.
                string jobID = jobIdentity.Id;

                if (!String.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    jobID = jobIdentity.SubJobId;
                }

                VariableFilter variableFilter = new VariableFilter();
                variableFilter.VariableIdentity = new VariableIdentity();
                variableFilter.VariableIdentity.OwnerId = jobID;
                variableFilter.JobIdentity = jobIdentity;
                variableFilter.AssociatedCase = new CaseIdentity();
                variableFilter.AssociatedCase.CaseId = associatedCaseId;
                variableFilter.ProcessIdentity = processIdentity;
                variableFilter.ServerId = serverId;

                // Caller variables are handed to the reader only when there is at least one, so an
                // empty collection behaves like null.
                if (variableCollection != null && variableCollection.Count > 0)
                {
                    variableFilter.UseJobVariableCollection = true;
                    variableFilter.JobVariableCollection = new JobVariableCollection();
                    variableFilter.JobVariableCollection.PopulateJobVariables(variableCollection);
                }

                // The reader works on a copy, and UpdateVariableValues carries its results back
                // into the instance list that ExecuteXmlActivity indexes.
                VariableCollection outputVariables = new VariableCollection();
                outputVariables.PopulateVariables(this.xmlInputVariables);
                variableReader.GetValuesForVariables(variableFilter, outputVariables, true, true, false, true, true, null, null, true);
                this.xmlInputVariables.UpdateVariableValues(outputVariables);

                // The instance list itself is exposed, so ExecuteXmlActivity's writes of helper
                // results also change this executor's state.
                xmlDetails.XmlInputParameters = this.xmlInputVariables;
            }
            catch (System.Exception)
            {
                throw;
            }

            return xmlDetails;
        }

        /// <summary>
        /// Builds parameters for the activity using the server id from GlobalSettings, calls the
        /// selected helper method, and adds variable-bound parameters to outputParameters. When
        /// outputParameters is null the helper still runs, but nothing is reported.
        /// </summary>
        public void ExecuteXmlActivity(JobIdentity jobIdentity, string associatedCaseId, ProcessIdentity processIdentity, VariableCollection inputVariables, VariableCollection outputParameters)
        {
            XmlNodeHelper xmlHelper = new XmlNodeHelper();

            string serverId = GlobalSettings.ServerId;
            XmlActivityDetails xmlDetails = DetermineMethodAndGetParameters(jobIdentity, associatedCaseId, serverId, processIdentity, inputVariables);

            // iPos walks the parameter list. C# evaluates arguments left to right, so the iPos++
            // in each argument yields 0, 1, 2 and so on in argument order, matching the order in
            // which the builder appended parameters.
            int iPos = 0;
            if (xmlDetails != null)
            {
                // Method numbers come from Add, Delete and Modify. Each case unboxes the short
                // expression-type slot and casts it to ExpressionType, casts the use-schema slot
                // to bool, and stores the result in the last slot, which held the source parameter
                // before the call.
                switch (xmlDetails.MethodNumber)
                {
                    // AddNode Method - takes 8 parameters
                    // returns true/false to GUID
                    case 7:
                        // AddNode slots: 0 expression, 1 name, 2 value, 3 expression type, 4
                        // namespace, 5 use schema, 6 schema, 7 source. The result replaces slot 7
                        // only after all eight arguments have been read.
                        xmlDetails.XmlInputParameters[7].Value = xmlHelper.AddNode(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                    // AddAttribute Method - takes 8 parameters
                    // returns true/false to GUID
                    case 9:
                        // AddAttribute uses the AddNode layout from GetAddNodeParameters, so slot
                        // 1 carries ValueName and slot 2 the value.
                        xmlDetails.XmlInputParameters[7].Value = xmlHelper.AddAttribute(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                    // AddXML - takes 7 parameters
                    // returns true/false to GUID
                    case 8:
                        // AddXml slots: 0 expression, 1 value, 2 expression type, 3 namespace, 4
                        // use schema, 5 schema, 6 source. With no name slot, the type and the flag
                        // move down one place and the result lands in slot 6.
                        xmlDetails.XmlInputParameters[6].Value = xmlHelper.AddXml(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                    // ModifyNode - 7 paramters
                    // returns true/false to GUID
                    case 12:
                        // ModifyNode uses the same seven-slot layout as AddXml, built by
                        // GetModifyNodeParameters.
                        xmlDetails.XmlInputParameters[6].Value = xmlHelper.UpdateNode(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                    // ModifyAttribute - takes 8 parameters
                    // returns true/false to GUID
                    case 13:
                        // ModifyAttribute uses the eight-slot AddNode layout, because Modify
                        // builds it with GetAddNodeParameters.
                        xmlDetails.XmlInputParameters[7].Value = xmlHelper.UpdateAttribute(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                    // DeleteNode - 6 parameters
                    // returns true/false to GUID
                    case 10:
                        // DeleteNode slots: 0 expression, 1 expression type, 2 namespace, 3 use
                        // schema, 4 schema, 5 source; no name or value is passed.
                        xmlDetails.XmlInputParameters[5].Value = xmlHelper.DeleteNode(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                    // DeleteAttribute - 7 parameters
                    // returns true/false to GUID
                    case 11:
                        // DeleteAttribute slots: 0 expression, 1 name, 2 expression type, 3
                        // namespace, 4 use schema, 5 schema, 6 source.
                        xmlDetails.XmlInputParameters[6].Value = xmlHelper.DeleteAttribute(xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (ExpressionType)(short)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), (bool)xmlDetails.XmlInputParameters[iPos++].Value, xmlDetails.XmlInputParameters[iPos++].Value.ToString(), xmlDetails.XmlInputParameters[iPos++].Value.ToString());
                        break;
                }

                //return the outputParamaters and update the job variables
                if (outputParameters != null && xmlDetails.XmlInputParameters != null && xmlDetails.XmlInputParameters.Count > 0)
                {
                    // Only parameters with a variable id are reported. SetupParameter keeps an id
                    // only when the literal text is empty, so a source given as a variable id
                    // returns the helper's result under that id, while a literal source text
                    // leaves the result unreported. For example, an AddNode source with id docVar
                    // and no text ends up as slot 7 with id docVar holding the result, and it is
                    // added here. Value or schema slots bound to variables are added as well.
                    foreach (Variable variable in xmlDetails.XmlInputParameters)
                    {
                        if (!String.IsNullOrEmpty(variable.Identity.Id))
                        {
                            outputParameters.Add(variable);
                        }
                    }
                }
            }
        }
		
		#endregion
		
		#region Private Methods
		
        /// <summary>
        /// Maps the target kind of an add to a method number and count, then builds the parameters.
        /// Node and Attribute share GetAddNodeParameters and XMLString uses GetAddXmlParameters;
        /// any other kind builds nothing.
        /// </summary>
        private void Add(XmlActivityDetails xmlDetails)
        {
            switch ((XmlActionOn)this.xmlActivityNode.ValueType)
            {
                // AddNode - Method takes 8 parameters, 
                // returns true/false to GUID
                case XmlActionOn.Node:

                    // The count equals the number of parameters the chosen builder appends, eight
                    // for GetAddNodeParameters.
                    xmlDetails.MethodNumber = 7;
                    xmlDetails.NumberOfParameters = 8;

                    GetAddNodeParameters();
                    break;

                // Add XML - takes 7 parameters, returns true/false to GUID
                case XmlActionOn.XMLString:

                    xmlDetails.MethodNumber = 8;
                    xmlDetails.NumberOfParameters = 7;

                    GetAddXmlParameters();
                    break;

                // AddAttribute - takes 8 parameters, returns true/false to GUID
                case XmlActionOn.Attribute:

                    xmlDetails.MethodNumber = 9;
                    xmlDetails.NumberOfParameters = 8;

                    GetAddNodeParameters();
                    break;
            }
        }

        /// <summary>
        /// Builds the seven AddXml parameters in slot order: expression, value, expression type,
        /// namespace, use schema, schema, source. ExecuteXmlActivity reads them by that order, so a
        /// new parameter must go at the same position in both places.
        /// </summary>
        private void GetAddXmlParameters()
        {
            // SetupParam casts these codes to VariableType; the names are the meaning this code
            // gives them.
            const short stringType = 8;
            const short longType = 2;
            const short booelanType = 11;

            // Parameters built directly with SetupParam get an empty id, so they are never
            // variable-bound and never reported as output.
            const string ERROR_VARID_PARAM = "";

            // A resolved expression variable overrides the explicit expression text below. The
            // expression id is always empty, so slot 0 always holds literal text.
            XmlExpression xmlExpression = GetXmlExpression();
            const String xmlExpressionID = "";
            string xmlExpressionText = GetXmlExpressionText();

            if (xmlExpression != null)
            {
                xmlExpressionText = xmlExpression.ExpressionText;
            }

            // throwError is set only for the expression. With no text from either source,
            // SetupParameter throws a VariableEmpty user exception and no helper runs.
            SetupParameter(xmlExpressionID, xmlExpressionText, stringType, true);

            //value to add
            string valueID = GetValueId();
            // Value text beats the value variable: when both are set, SetupParameter keeps the
            // text and drops the id.
            string valueText = GetValueText();

            SetupParameter(valueID, valueText, stringType, false);

            //expression type
            SetupParam(ERROR_VARID_PARAM, longType, GetXmlExpressionType());

            //expression namespace
            string expressionNamespace = GetXmlExpressionNamesapce();

            SetupParam(ERROR_VARID_PARAM, stringType, expressionNamespace);

            //use schema
            bool useSchema = GetXmlUseSchema();

            SetupParam(ERROR_VARID_PARAM, booelanType, useSchema);

            //schema text/location
            string schemaLocationID = GetXmlSchemaLocation();
            string schemaText = GetXmlSchemaText();

            // The schema falls back to the referenced expression only when the explicit location
            // and text are both empty; a single explicit field is enough to keep the explicit
            // schema.
            if (xmlExpression != null && string.IsNullOrEmpty(schemaLocationID) && string.IsNullOrEmpty(schemaText))
            {
                if (xmlExpression.SchemaVariable != null)
                {
                    schemaLocationID = xmlExpression.SchemaVariable.Id;
                }

                schemaText = xmlExpression.SchemaText;
            }

            SetupParameter(schemaLocationID, schemaText, stringType, false);

            //XML or source
            string sourceID = GetXmlId();
            string sourceText = GetXMLText();

            // The source uses the same fallback as the schema, taking the referenced expression's
            // source variable id and source path together.
            if (xmlExpression != null && string.IsNullOrEmpty(sourceID) && string.IsNullOrEmpty(sourceText))
            {
                if (xmlExpression.SourceVariable != null)
                {
                    sourceID = xmlExpression.SourceVariable.Id;
                }

                sourceText = xmlExpression.SourcePath;
            }

            // This last slot, slot 6 here, is overwritten with the helper's result in
            // ExecuteXmlActivity.
            SetupParameter(sourceID, sourceText, stringType, false);
        }

		/// <summary>
		/// Builds the eight-slot layout shared by AddNode, AddAttribute and ModifyAttribute:
		/// expression, name, value, expression type, namespace, use schema, schema, source. It
		/// differs from GetAddXmlParameters only by the name at slot 1.
		/// </summary>
		private void GetAddNodeParameters()
		{
            const short stringType = 8;
            const short longType = 2;
            const short booelanType = 11;

            const string ERROR_VARID_PARAM = "";

            XmlExpression xmlExpression = GetXmlExpression();
            const String xmlExpressionID = "";
            string xmlExpressionText = GetXmlExpressionText();
            if (xmlExpression != null)
            {
                xmlExpressionText = xmlExpression.ExpressionText;
            }

            SetupParameter(xmlExpressionID, xmlExpressionText, stringType, true);

            //node name
            string nodeName = GetName();

            // The name is always literal with an empty id, so it cannot be bound to a variable; an
            // unset ValueName passes an empty string.
            SetupParam(ERROR_VARID_PARAM, stringType, nodeName);

            //node text and id
            string nodeValueID = GetValueId();
            string nodeValueText = GetValueText();

            SetupParameter(nodeValueID, nodeValueText, stringType, false);

            //expression type
            SetupParam(ERROR_VARID_PARAM, longType, GetXmlExpressionType());

            //expression namespace
            string expressionNamespace = GetXmlExpressionNamesapce();

            SetupParam(ERROR_VARID_PARAM, stringType, expressionNamespace);

            //use schema
            bool useSchema = GetXmlUseSchema();

            SetupParam(ERROR_VARID_PARAM, booelanType, useSchema);

            //schema text/location
            string schemaLocationID = GetXmlSchemaLocation();
            string schemaText = GetXmlSchemaText();

            if (xmlExpression != null && string.IsNullOrEmpty(schemaLocationID) && string.IsNullOrEmpty(schemaText))
            {
                if (xmlExpression.SchemaVariable != null)
                {
                    schemaLocationID = xmlExpression.SchemaVariable.Id;
                }

                schemaText = xmlExpression.SchemaText;
            }

            SetupParameter(schemaLocationID, schemaText, stringType, false);

            //XML or source
            string sourceID = GetXmlId();
            string sourceText = GetXMLText();

            if (xmlExpression != null && string.IsNullOrEmpty(sourceID) && string.IsNullOrEmpty(sourceText))
            {
                if (xmlExpression.SourceVariable != null)
                {
                    sourceID = xmlExpression.SourceVariable.Id;
                }

                sourceText = xmlExpression.SourcePath;
            }

            // Slot 7 holds the source until ExecuteXmlActivity replaces its value with the helper
            // result.
            SetupParameter(sourceID, sourceText, stringType, false);
		}

        /// <summary>
        /// Resolves the activity's expression variable through GetXmlExpression(string), and
        /// returns null without a lookup when there is no expression variable or its id is empty.
        /// Each call does a fresh lookup; a build can reach it up to three times, directly and
        /// through GetXmlExpressionNamesapce and GetXmlExpressionType.
        /// </summary>
        private XmlExpression GetXmlExpression()
        {
            XmlExpression xmlExpression = null;

            if (xmlActivityNode.ExpressionVariable != null && !string.IsNullOrEmpty(this.xmlActivityNode.ExpressionVariable.Id))
            {
                xmlExpression = GetXmlExpression(this.xmlActivityNode.ExpressionVariable.Id);
            }

            return xmlExpression;
        }

        /// <summary>
        /// Returns the explicit expression text, or an empty string when there is no explicit
        /// expression or its text is null or empty, so callers never see null.
        /// </summary>
        private string GetXmlExpressionText()
        {
            string xmlExpressionText = string.Empty;

            if (xmlActivityNode.ExplicitExpression != null && !string.IsNullOrEmpty(xmlActivityNode.ExplicitExpression.ExpressionText))
            {
                xmlExpressionText = xmlActivityNode.ExplicitExpression.ExpressionText;
            }

            return xmlExpressionText;
        }

        /// <summary>
        /// GetName, GetValueText and GetValueId map null to an empty string, so SetupParameter and
        /// SetupParam always receive non-null strings.
        /// </summary>
        private string GetName()
        {
            return !String.IsNullOrEmpty(this.xmlActivityNode.ValueName) ? this.xmlActivityNode.ValueName : String.Empty;
        }

        private string GetValueText()
        {
            return !String.IsNullOrEmpty(this.xmlActivityNode.ValueText) ? this.xmlActivityNode.ValueText : String.Empty;
        }

        private string GetValueId()
        {
            return this.xmlActivityNode.ValueVariable != null && !String.IsNullOrEmpty(this.xmlActivityNode.ValueVariable.Id) ? this.xmlActivityNode.ValueVariable.Id : String.Empty;
        }

        /// <summary>
        /// Explicit namespace bindings win. Otherwise the referenced expression's bindings are
        /// used, and null bindings become an empty string.
        /// </summary>
        private string GetXmlExpressionNamesapce()
        {
            if (this.xmlActivityNode.ExplicitExpression != null && !String.IsNullOrEmpty(this.xmlActivityNode.ExplicitExpression.NamespaceBindings))
            {
                return this.xmlActivityNode.ExplicitExpression.NamespaceBindings;
            }

            XmlExpression xmlExpression = GetXmlExpression();
            if (xmlExpression != null)
            {
                return xmlExpression.NamespaceBindings ?? string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Use schema comes only from the explicit expression. Unlike namespace and expression
        /// type, it does not consult the referenced expression, so a referenced expression alone
        /// yields false.
        /// </summary>
        private bool GetXmlUseSchema()
        {
            return this.xmlActivityNode.ExplicitExpression != null && this.xmlActivityNode.ExplicitExpression.UseSchema ? this.xmlActivityNode.ExplicitExpression.UseSchema : false;
        }

        /// <summary>
        /// This getter and the three after it read only the explicit expression, and return an
        /// empty string when it or the field is missing. The builders apply the
        /// referenced-expression fallback themselves, and only when both the id and the text of a
        /// pair are empty.
        /// </summary>
        private string GetXmlSchemaText()
        {
            return this.xmlActivityNode.ExplicitExpression != null && !String.IsNullOrEmpty(this.xmlActivityNode.ExplicitExpression.SchemaText) ? this.xmlActivityNode.ExplicitExpression.SchemaText : String.Empty;
        }

        private string GetXmlSchemaLocation()
        {
            return this.xmlActivityNode.ExplicitExpression != null && this.xmlActivityNode.ExplicitExpression.SchemaVariable != null && !String.IsNullOrEmpty(this.xmlActivityNode.ExplicitExpression.SchemaVariable.Id) ? this.xmlActivityNode.ExplicitExpression.SchemaVariable.Id : String.Empty;
        }

        private string GetXmlId()
        {
            return this.xmlActivityNode.ExplicitExpression != null && this.xmlActivityNode.ExplicitExpression.SourceVariable != null && !String.IsNullOrEmpty(this.xmlActivityNode.ExplicitExpression.SourceVariable.Id) ? this.xmlActivityNode.ExplicitExpression.SourceVariable.Id : String.Empty;
        }

        private string GetXMLText()
        {
            return this.xmlActivityNode.ExplicitExpression != null && !String.IsNullOrEmpty(this.xmlActivityNode.ExplicitExpression.SourcePath) ? this.xmlActivityNode.ExplicitExpression.SourcePath : String.Empty;
        }

        /// <summary>
        /// Without an explicit expression the referenced expression variable's type is used, and
        /// 0 when there is neither.
        /// </summary>
        private short GetXmlExpressionType()
        {
            // An explicit expression that is present wins even when its type is 0.
            if (this.xmlActivityNode.ExplicitExpression != null)
            {
                return this.xmlActivityNode.ExplicitExpression.ExpressionType;
            }

            XmlExpression xmlExpression = GetXmlExpression();
            return xmlExpression != null ? xmlExpression.ExpressionType : (short)0;
        }

        /// <summary>
        /// Turns an id and text pair into one parameter, and text wins over id. Id x with text y
        /// gives an empty id and value y. Id x with no text gives id x and an empty value. Both
        /// empty gives an empty parameter, or a VariableEmpty user exception when throwError is
        /// set. Exactly one parameter is appended unless it throws, which keeps the slot count
        /// fixed.
        /// </summary>
        private void SetupParameter(string variableId, string variableValue, short variableType, bool throwError)
        {
            const string ERROR_VARID = "";
            const string ERROR_VARTEXT = "";

            if (string.IsNullOrEmpty(variableId) && string.IsNullOrEmpty(variableValue))
            {
                if (throwError)
                {
                    // Thrown before any SetupParam; the expression is the first slot in every
                    // builder, so that builder has appended nothing yet.
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariableEmpty, null);
                }

                SetupParam(ERROR_VARID, variableType, ERROR_VARTEXT);
            }
            else
            {
                if (string.IsNullOrEmpty(variableValue))
                {
                    SetupParam(variableId, variableType, ERROR_VARTEXT);
                }
                else
                {
                    SetupParam(ERROR_VARID, variableType, variableValue);
                }
            }
        }

        /// <summary>
        /// Appends one parameter, and its position in xmlInputVariables is its argument index in
        /// the helper call, so calls must stay in slot order.
        /// </summary>
        private void SetupParam(string id, short type, object value)
        {
            Variable variable = new Variable();
            variable.Identity.Id = id;
            // The short code is cast directly to VariableType, so the codes used by the builders
            // must match that enum's values.
            variable.VariableType = (VariableType)type;
            variable.Value = value;

            this.xmlInputVariables.Add(variable);
        }

        /// <summary>
        /// Delete handles Node and Attribute only; an XMLString target or any other kind builds no
        /// parameters.
        /// </summary>
        private void Delete(XmlActivityDetails xmlDetails)
        {
            switch ((XmlActionOn)this.xmlActivityNode.ValueType)
            {
                // DeleteNode - takes 6 parameters, has return value, GUID
                case XmlActionOn.Node:

                    xmlDetails.MethodNumber = 10;
                    xmlDetails.NumberOfParameters = 6;

                    GetDeleteNodeParameters();
                    break;
                // DeleteAttribute - takes 7 parameters, has return value - GUID
                case XmlActionOn.Attribute:

                    xmlDetails.MethodNumber = 11;
                    xmlDetails.NumberOfParameters = 7;

                    GetDeleteAttributeParameters();
                    break;
            }
        }

        /// <summary>
        /// Builds the six DeleteNode slots: expression, expression type, namespace, use schema,
        /// schema, source. With no value or name, the expression type sits in slot 1.
        /// </summary>
        private void GetDeleteNodeParameters()
        {
            const short stringType = 8;
            const short longType = 2;
            const short booelanType = 11;

            const string ERROR_VARID_PARAM = "";

            XmlExpression xmlExpression = GetXmlExpression();
            const String xmlExpressionID = "";
            string xmlExpressionText = GetXmlExpressionText();
            if (xmlExpression != null)
            {
                xmlExpressionText = xmlExpression.ExpressionText;
            }

            SetupParameter(xmlExpressionID, xmlExpressionText, stringType, true);

            //expression type
            SetupParam(ERROR_VARID_PARAM, longType, GetXmlExpressionType());

            //expression namespace
            string expressionNamespace = GetXmlExpressionNamesapce();

            SetupParam(ERROR_VARID_PARAM, stringType, expressionNamespace);

            //use schema
            bool useSchema = GetXmlUseSchema();

            SetupParam(ERROR_VARID_PARAM, booelanType, useSchema);

            //schema text/location
            string schemaLocationID = GetXmlSchemaLocation();
            string schemaText = GetXmlSchemaText();

            if (xmlExpression != null && string.IsNullOrEmpty(schemaLocationID) && string.IsNullOrEmpty(schemaText))
            {
                if (xmlExpression.SchemaVariable != null)
                {
                    schemaLocationID = xmlExpression.SchemaVariable.Id;
                }

                schemaText = xmlExpression.SchemaText;
            }

            SetupParameter(schemaLocationID, schemaText, stringType, false);

            //XML or source
            string sourceID = GetXmlId();
            string sourceText = GetXMLText();

            if (xmlExpression != null && string.IsNullOrEmpty(sourceID) && string.IsNullOrEmpty(sourceText))
            {
                if (xmlExpression.SourceVariable != null)
                {
                    sourceID = xmlExpression.SourceVariable.Id;
                }

                sourceText = xmlExpression.SourcePath;
            }

            SetupParameter(sourceID, sourceText, stringType, false);
        }

        /// <summary>
        /// Builds the seven DeleteAttribute slots: the DeleteNode layout with the name inserted at
        /// slot 1.
        /// </summary>
        private void GetDeleteAttributeParameters()
        {
            const short stringType = 8;
            const short longType = 2;
            const short booelanType = 11;

            const string ERROR_VARID_PARAM = "";

            XmlExpression xmlExpression = GetXmlExpression();
            const String xmlExpressionID = "";
            string xmlExpressionText = GetXmlExpressionText();
            if (xmlExpression != null)
            {
                xmlExpressionText = xmlExpression.ExpressionText;
            }

            SetupParameter(xmlExpressionID, xmlExpressionText, stringType, true);

            //node name
            string nodeName = GetName();

            // ValueName is passed as literal text in slot 1, which moves every later slot down by
            // one compared with DeleteNode.
            SetupParam(ERROR_VARID_PARAM, stringType, nodeName);

            //expression type
            SetupParam(ERROR_VARID_PARAM, longType, GetXmlExpressionType());

            //expression namespace
            string expressionNamespace = GetXmlExpressionNamesapce();

            SetupParam(ERROR_VARID_PARAM, stringType, expressionNamespace);

            //use schema
            bool useSchema = GetXmlUseSchema();

            SetupParam(ERROR_VARID_PARAM, booelanType, useSchema);

            //schema text/location
            string schemaLocationID = GetXmlSchemaLocation();
            string schemaText = GetXmlSchemaText();

            if (xmlExpression != null && string.IsNullOrEmpty(schemaLocationID) && string.IsNullOrEmpty(schemaText))
            {
                if (xmlExpression.SchemaVariable != null)
                {
                    schemaLocationID = xmlExpression.SchemaVariable.Id;
                }

                schemaText = xmlExpression.SchemaText;
            }

            SetupParameter(schemaLocationID, schemaText, stringType, false);

            //XML or source
            string sourceID = GetXmlId();
            string sourceText = GetXMLText();

            if (xmlExpression != null && string.IsNullOrEmpty(sourceID) && string.IsNullOrEmpty(sourceText))
            {
                if (xmlExpression.SourceVariable != null)
                {
                    sourceID = xmlExpression.SourceVariable.Id;
                }

                sourceText = xmlExpression.SourcePath;
            }

            SetupParameter(sourceID, sourceText, stringType, false);
        }

        /// <summary>
        /// Modify handles Node and Attribute; an XMLString target builds nothing. ModifyAttribute
        /// uses GetAddNodeParameters, so it receives the same eight slots as AddNode.
        /// </summary>
        private void Modify(XmlActivityDetails xmlDetails)
        {
            switch ((XmlActionOn)this.xmlActivityNode.ValueType)
            {
                // ModifyNode - takes 7 parameters, has return value - GUID
                case XmlActionOn.Node:

                    xmlDetails.MethodNumber = 12;
                    xmlDetails.NumberOfParameters = 7;

                    GetModifyNodeParameters();
                    break;
                
                // ModifyAttribute - takes 8 parameters like AddNode, has return value - GUID
                case XmlActionOn.Attribute:

                    xmlDetails.MethodNumber = 13;
                    xmlDetails.NumberOfParameters = 8;

                    GetAddNodeParameters();
                    break;
            }
        }

        /// <summary>
        /// Builds the seven ModifyNode slots in the AddXml order: expression, value, expression
        /// type, namespace, use schema, schema, source.
        /// </summary>
        private void GetModifyNodeParameters()
        {
            const short stringType = 8;
            const short longType = 2;
            const short booelanType = 11;

            const string ERROR_VARID_PARAM = "";

            XmlExpression xmlExpression = GetXmlExpression();
            const String xmlExpressionID = "";
            string xmlExpressionText = GetXmlExpressionText();
            if (xmlExpression != null)
            {
                xmlExpressionText = xmlExpression.ExpressionText;
            }

            SetupParameter(xmlExpressionID, xmlExpressionText, stringType, true);

            //value to modify
            string valueID = GetValueId();
            string valueText = GetValueText();

            // The new value follows SetupParameter's rule: literal text beats a value variable id,
            // and an id alone keeps the id with an empty value.
            SetupParameter(valueID, valueText, stringType, false);

            //expression type
            SetupParam(ERROR_VARID_PARAM, longType, GetXmlExpressionType());

            //expression namespace
            string expressionNamespace = GetXmlExpressionNamesapce();

            SetupParam(ERROR_VARID_PARAM, stringType, expressionNamespace);

            //use schema
            bool useSchema = GetXmlUseSchema();

            SetupParam(ERROR_VARID_PARAM, booelanType, useSchema);

            //schema text/location
            string schemaLocationID = GetXmlSchemaLocation();
            string schemaText = GetXmlSchemaText();

            if (xmlExpression != null && string.IsNullOrEmpty(schemaLocationID) && string.IsNullOrEmpty(schemaText))
            {
                if (xmlExpression.SchemaVariable != null)
                {
                    schemaLocationID = xmlExpression.SchemaVariable.Id;
                }

                schemaText = xmlExpression.SchemaText;
            }

            SetupParameter(schemaLocationID, schemaText, stringType, false);

            //XML or source
            string sourceID = GetXmlId();
            string sourceText = GetXMLText();

            if (xmlExpression != null && string.IsNullOrEmpty(sourceID) && string.IsNullOrEmpty(sourceText))
            {
                if (xmlExpression.SourceVariable != null)
                {
                    sourceID = xmlExpression.SourceVariable.Id;
                }

                sourceText = xmlExpression.SourcePath;
            }

            SetupParameter(sourceID, sourceText, stringType, false);
        }

        /// <summary>
        /// Looks up the expression variable in the process that owns the activity and returns its
        /// Expression, or null when the reader finds no variable. Each lookup creates its own
        /// VariableReader.
        /// </summary>
        private XmlExpression GetXmlExpression(string expressionId)
        {
            VariableReader variableReader = new VariableReader();
            VariableIdentity variableIdentity = new VariableIdentity();
            variableIdentity.Id = expressionId;

            XmlExpressionVariable xmlExpressionVarialbe = variableReader.GetXmlExpressionVariableDetails(xmlActivityNode.Process.Identity, variableIdentity, false);
            if (xmlExpressionVarialbe != null)
            {
                return xmlExpressionVarialbe.Expression;
            }

            return null;
        }
		#endregion
    }
}
