/*
 * Works out which input variables an activity also returns, from the activity's parameter mapping
 * XML. Both public overloads choose the mapping XML from whichever activity kind is present, then
 * hand it to ProcessParameterXml. That method picks the return or by-reference parameter element.
 * PopulateOutputVariables then copies every input variable named in that element's FIELD
 * attributes into the output collection. Only the node overload also takes those variables out of
 * the inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;

namespace DalsaTix.Core.Activities
{
    public static class ParameterXmlHelper
    {
        public static void ProcessInputOutputVariables(JobActivity jobActivity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);

			string paramMappingXml = string.Empty;

            // The DotNetActivity mapping wins when both kinds are set. If neither is set, the
            // empty string makes the processing step a no-op.
            if (jobActivity.DotNetActivity != null)
			{
				paramMappingXml = jobActivity.DotNetActivity.ParamsMappingXML;
			}
            else if (jobActivity.WebServiceActivity != null)
            {
                paramMappingXml = jobActivity.WebServiceActivity.ParamsMappingXML;
            }
            // Passes false, so the job activity's input variables stay untouched.
            ProcessParameterXml(paramMappingXml, jobActivity.InputOutputVariables.InputVariables, jobActivity.InputOutputVariables.OutputVariables, false);
		}
		
		#region Processing InputOutput Variables
		
        public static void ProcessInputOutputVariables(DalsaTix.Core.Model.Nodes.Node node, ActivityNode activityNode)
        {
            ArgumentValidator.ValidateForNotNull("activityNode", activityNode);
            ArgumentValidator.ValidateForNotNull("node", node);

            DotNetActivity dotNetActivity = node as DotNetActivity;

			string paramMappingXml = string.Empty;

			// Falls back to the web service summary when the node is not a .NET activity or its
			// mapping is null. If neither yields XML, the empty string skips processing.
			if (dotNetActivity != null && dotNetActivity.ParamsMappingXML != null)
			{
				paramMappingXml = dotNetActivity.ParamsMappingXML;
			}
            else
            {
                WebServiceActivity webServiceActivity = node as WebServiceActivity;
                if (webServiceActivity != null && webServiceActivity.WebServiceActivitySummary != null && webServiceActivity.WebServiceActivitySummary.ParamsMappingXML != null)
                {
                    paramMappingXml = webServiceActivity.WebServiceActivitySummary.ParamsMappingXML;
                }
            }
			// Passes true, so variables found in the return element are also removed from the
			// node's inputs.
			ProcessParameterXml(paramMappingXml, activityNode.InputVariables, activityNode.OutputVariables, true);
		}

        private static void ProcessParameterXml(string parameterXml, VariableCollection inputVariables, VariableCollection outputVariables, bool removeInputVariables)
		{
			if (!string.IsNullOrEmpty(parameterXml))
			{
				XmlDocument xmlDoc = new XmlDocument();
				// Clearing the resolver stops LoadXml from fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(parameterXml);
				// The path is relative to the document, so the root must be named parameters. Only
				// the first matching param is used, and its OuterXml includes the param tag's own
				// attributes.
				XmlNodeList xmlNodeList = xmlDoc.SelectNodes("parameters/param[@direction='ret']");
				if (xmlNodeList != null && xmlNodeList.Count > 0)
				{
					PopulateOutputVariables(xmlNodeList[0].OuterXml, inputVariables, outputVariables, removeInputVariables);
				}
				else
				{
					// Falls back to the first by-reference param. Here only its InnerXml is
					// searched, so attributes on the param tag itself are not matched.
					xmlNodeList = xmlDoc.SelectNodes("parameters/param[@direction='ref']");
					if (xmlNodeList != null && xmlNodeList.Count > 0)
					{
						PopulateOutputVariables(xmlNodeList[0].InnerXml, inputVariables, outputVariables, removeInputVariables);
					}
				}
			}
		}

        /// <summary>
        /// The match is a case-insensitive substring test. For example, a variable with Id "amount"
        /// matches text containing field="AMOUNT".
        /// </summary>
        private static void PopulateOutputVariables(string returnText, VariableCollection inputVariables, VariableCollection outputVariables, bool removeInputVariables)
		{
			if (!string.IsNullOrEmpty(returnText))
			{
				//Add the valid input variables present in the returnText to outputVariables
                foreach(Variable variable in inputVariables)
                {
                    if (returnText.ToUpperInvariant().Contains("FIELD=\"" + variable.Identity.Id.ToUpperInvariant() + "\""))
					{
                        outputVariables.AddUniqueVariable(variable);
					}
				}
				
                //Remove the output variables from the input variable collection because these will not process the method
                if (removeInputVariables)
				{
                    // Removes every variable now in outputVariables, including any that were there
                    // before this call.
                    foreach(Variable variable in outputVariables)
					{
                        inputVariables.Remove(variable);
					}
				}
			}
		}

		#endregion

	}
}
