#region Using Directives

using System;
using System.Globalization;
using System.Web;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;

#endregion

namespace DalsaTix.FormsServer.Html.Forms
{
	/// <summary>
	/// This class converts all <see cref="FormVariable"/> of a <see cref="Form"/> in to client side code.
	/// </summary>
	public class FormVariablesDeployer
	{
		#region Private Constants

		private readonly string FormVariableJS =
			"\t\t\tthisForm.formVariables.addFormVariable('@Name@','@Type@', @Value@); ";

		private readonly string formVariableInitializationJS = "\t\t\tthisForm.formVariables.updateFormVariable('@Name@', @Value@);";

		#endregion

		#region Private Members

		/// <summary>
		/// The form which contain all the form variables to be deployed.
		/// </summary>
		private Form form;

		private readonly string DateValueJS = "Ext.Date.parse('{0}','Y-m-d')";		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FormVariablesDeployer"/> class.
		/// </summary>
		/// <param name="form">The form whose form variables are to be deployed.</param>
		public FormVariablesDeployer(Form form)
		{
			this.form = form;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// This method converts all form variables in to client side code.
		/// </summary>
		/// <returns>Returns a server variable containing client side code for all form variables.</returns>
		public FormDeployerOutput Deploy()
		{
			var result = new FormDeployerOutput();

      foreach (var formVariable in this.form.FormVariables)
      {
        result.ClientSideCode.LoadFromTemplate(this.FormVariableJS);

        result.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", HttpUtility.JavaScriptStringEncode(formVariable.Identity.Name));

        result.ClientSideCode.ReplaceTemplatePlaceholder("@Type@", formVariable.VariableType.ToString());
        if (string.Compare(formVariable.VariableType.ToString(), "String", StringComparison.OrdinalIgnoreCase) == 0)
        {
          var val = String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GetVariableStringMapping(this.form.StringMappingsCollection, formVariable.Identity.Name));
          result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", val);
        }
		else if (string.Equals(formVariable.VariableType.ToString(), "Date", StringComparison.OrdinalIgnoreCase))
		{
			result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", string.Format(CultureInfo.InvariantCulture, this.DateValueJS, Convert.ToDateTime(formVariable.Value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
		}
        else
        {
          result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", "'" + HttpUtility.JavaScriptStringEncode(Convert.ToString(formVariable.Value, CultureInfo.InvariantCulture)) + "'");
        }

		result.ClientSideCode.AddToVariable(result.ClientSideCode.Template);
      }

      return result;
		}

		/// <summary>
		/// This method converts all form variable initialization in to client side code 
		/// </summary>
		/// <returns>Returns a server variable containing client side code for form variables initialization.</returns>
		public FormDeployerOutput DeployFormVariableInitializationCode()
		{
			var result = new FormDeployerOutput();

      foreach (var formVariable in this.form.FormVariables)
      {
        result.ClientSideCode.LoadFromTemplate(this.formVariableInitializationJS);

        result.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", HttpUtility.JavaScriptStringEncode(formVariable.Identity.Name));

		if (string.Compare(formVariable.VariableType.ToString(), "String", StringComparison.OrdinalIgnoreCase) == 0)
		{
			var val = String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GetVariableStringMapping(this.form.StringMappingsCollection, formVariable.Identity.Name));
			result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", val);
		}
		else if (string.Equals(formVariable.VariableType.ToString(), "Date", StringComparison.OrdinalIgnoreCase))
		{
			result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", string.Format(CultureInfo.InvariantCulture, this.DateValueJS, Convert.ToDateTime(formVariable.Value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
		}
		else
		{
			result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@", "'" + HttpUtility.JavaScriptStringEncode(Convert.ToString(formVariable.Value, CultureInfo.InvariantCulture)) + "'");
		}
        result.ClientSideCode.AppendToCode(result.ClientSideCode.Template);
      }

      return result;
		}

		#endregion

        private string GetVariableStringMapping(StringMappingEntityCollection stringMappings, string variableId)
        {
            if (stringMappings != null)
            {
                foreach (StringMappingEntity stringMapping in stringMappings)
                {
                    if (stringMapping.VarId == variableId)
                    {
                        return stringMapping.StringId;
                    }
                }
            }
            return string.Empty;
        }
        
    }
}
