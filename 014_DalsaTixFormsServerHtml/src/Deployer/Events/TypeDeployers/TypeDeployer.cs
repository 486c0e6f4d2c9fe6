namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;
    using System.Linq;

    /// <summary>
    /// TypeDeployer is the base class for all type deployers
    /// </summary>
    public class TypeDeployer
    {
        #region Constants

        /// <summary>
        /// What we put in XML for control 
        /// </summary>
        private const string InputSourceControl = "CONTROL";

        /// <summary>
        /// What we put in XMl for form variable
        /// </summary>
        private const string InputSourceFormVariable = "FORM_VARIABLE";

        /// <summary>
        /// What we put in XML for server
        /// </summary>
        private const string InputSourceServerVariable = "SERVER_VARIABLE";

        /// <summary>
        /// What we put in XML for inline 
        /// </summary>
        private const string InputSourceInline = "INLINE";

        /// <summary>
        /// What we enter in the XML for inline script.
        /// </summary>
        private const string InputSourceInlineScript = "INLINE_SCRIPT";

        /// <summary>
        /// What we put in XML for Custom Session
        /// </summary>
        private const string InputSourceCustomSession = "CUSTOM_SESSION";

        /// <summary>
        /// What we put in XML for Class
        /// </summary>
        private const string InputSourceClass = "CLASS";

        #endregion Constants

        /// <summary>
        /// The form is kept so that derived deployers can look up field types by field name.
        /// </summary>
        public TypeDeployer(Form form)
        {
            Form = form;
        }

        /// <summary>
        /// Gets the form
        /// </summary>
        protected Form Form
        {
            get;
            set;
        }

        #region Public Virtual Methods

        /// <summary>
        /// Deploys the server side for the basic event type.
        /// </summary>
        /// <param name="codeGenerator">Pass in the <see cref="CSharpCodeGenerator"/>.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/>.</param>
        /// <param name="member">The member to deploy.</param>
        /// <param name="parameterIndex">The index of the parameter to be deployed.</param>
        /// <returns>Returns the index of the next paramter to deploy.</returns>
        /// <remarks>This is an abstract method but is not marked so to enable unit testing of the inherited class.</remarks>
        public virtual int DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Member member, int parameterIndex)
        {
            // Default implementation so unit testing is possible.
            return 0;
        }

        /// <summary>
        /// Deploys the server side for the basic event type.
        /// </summary>
        /// <param name="codeGenerator">Use this as the container to deploy as template script into.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/> that this deployer is working on.</param>
        /// <param name="parameter">The parameter that needs to be deployed to the formEvent</param>
        /// <param name="parameterIndex">The index to use as the index of the parameter.</param>
        /// <returns>Returns the index of the next parameter to index against.</returns>
        public virtual int  DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter, int parameterIndex)
        {
            return 0;
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="codeGenerator">Pass in the <see cref="JavaScriptCodeGenerator"/>.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/>.</param>
        /// <param name="parameter">The parameter to deploy.</param>
        public virtual void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter)
        {
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="codeGenerator">Pass in the <see cref="JavaScriptCodeGenerator"/>.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/>.</param>
        /// <param name="member">The member to deploy.</param>
        public virtual void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Member member)
        {
        }

        #endregion Public Virtual Methods

        #region Protected Methods

        /// <summary>
        /// Gets the keyword indicator for a parameter source.
        /// </summary>
        /// <param name="parameterSource"><see cref="ParameterSource"/> enumeration value to represent in a string.</param>
        /// <returns>Returns a string that represents the appropriate string that represents the parameter source.</returns>
        protected string GetParameterSourceIndicator(ParameterSource parameterSource)
        {
            // ParameterSource is compared by value in the switch below.
            ArgumentValidator.ValidateForNotNull("parameterSource", parameterSource);

            // Maps each source to the keyword written into the generated input declarations. Any
            // source not listed yields null.
            switch (parameterSource)
            {
                case ParameterSource.Control:
                    return InputSourceControl;

                case ParameterSource.FormVariable:
                    return InputSourceFormVariable;

                case ParameterSource.Server:
                    return InputSourceServerVariable;

                case ParameterSource.Inline:
                    return InputSourceInline;

                case ParameterSource.CustomSession:
                    return InputSourceCustomSession;

                case ParameterSource.InlineScript:
                    return InputSourceInlineScript;

                case ParameterSource.Class:
                    return InputSourceClass;
            }

            // A null return reaches the format call as an empty string.
            return null;
        }

        /// <summary>
        /// Whether the field name is mapped to a DataTable Column
        /// </summary>
        /// <param name="fieldName">The name of the field to check.</param>
        /// <returns>True if the fieldname is mapped to a DataTable Column</returns>
        protected bool IsMappedToTableColumn(string fieldName)
        {
            ArgumentValidator.ValidateForNotNull("fieldName", fieldName);
            string fieldType = Form.GetFieldType(fieldName);
            if (fieldType == "column")
                return true;
            return false;
        }
        /// <summary>
        /// Whether the field name is mapped to a ListStore column.
        /// </summary>
        /// <param name="fieldName">The name of the field to check.</param>
        /// <returns>True if the field name is mapped to the ListStore column.</returns>
        protected bool IsMappedToListStoreItem(string fieldName)
        {
            ArgumentValidator.ValidateForNotNull("fieldName", fieldName);
            string fieldType = Form.GetFieldType(fieldName);
            if (fieldType == "StoreItem")
                return true;
            return false;
        }

        /// <summary>
        /// Gets the selection mode server side for simple table controls like ListView and Capture Table
        /// </summary>
        /// <param name="fieldName">Field name used to read from the data table</param>
        /// <returns></returns>
        protected string GetSimpleControlSelectionModeServerSide(string fieldName)
        {
            string selectionMode = TypeDeployerConstants.SelectionModeServerEnumNone;

            if (IsMappedToTableColumn(fieldName) || IsMappedToListStoreItem(fieldName))
                selectionMode = TypeDeployerConstants.SelectionModeServerEnumActive;

            return selectionMode;
        }
        /// <summary>
        /// Gets the selection mode string for the table parameter given the selected items only option.
        /// </summary>
        /// <param name="selectedItemsOnly"></param>
        /// <returns></returns>
        protected string GetColumnMappingSelectionModeClientSide(bool selectedItemsOnly)
        {
            string selectionMode = TypeDeployerConstants.SelectionModeAll;
            if (selectedItemsOnly == true)
                selectionMode = TypeDeployerConstants.SelectionModeSelected;

            return selectionMode;
        }
        /// <summary>
        /// Gets the selection mode for the control based off the structure of the map.
        /// </summary>
        /// <param name="selectedItemsOnly"></param>
        /// <returns></returns>
        protected string GetColumnMappingSelectionModeServerSide(bool selectedItemsOnly)
        {
            string selectionMode = TypeDeployerConstants.SelectionModeServerEnumAll;
            if (selectedItemsOnly == true)
                selectionMode = TypeDeployerConstants.SelectionModeServerEnumSelected;

            return selectionMode;
        }

        /// <summary>
        /// Selected-only applies only to control sources. Any other source always reads all rows,
        /// whatever the flag says.
        /// </summary>
        protected string GetTableMappingSelectionModeClientSide(bool selectedItemsOnly, ParameterSource source)
        {
            string selectionMode = TypeDeployerConstants.SelectionModeAll;
            if (source == ParameterSource.Control)
                if (selectedItemsOnly == true)
                    selectionMode = TypeDeployerConstants.SelectionModeSelected;

            return selectionMode;
        }
        protected string GetTableMappingSelectionModeServerSide(bool selectedItemsOnly, ParameterSource source)
        {
            string selectionMode = TypeDeployerConstants.SelectionModeServerEnumAll;
            if (source == ParameterSource.Control)
                if (selectedItemsOnly == true)
                    selectionMode = TypeDeployerConstants.SelectionModeServerEnumSelected;

            return selectionMode;
        }

        /// <summary>
        /// Determines whether the parameter source indicates that the type should be mapped.
        /// </summary>
        /// <param name="source">Pass in the <see cref="ParameterSource"/>.</param>
        /// <returns>True if the parameter source indicates that the value should be mapped.</returns>
        protected bool IsMapped(ParameterSource source)
        {
            switch (source)
            {
                case ParameterSource.Control:
                case ParameterSource.FormVariable:
                case ParameterSource.Server:
                    return true;
            }
            return false;
        }
        #endregion Protected Methods
    }
}
