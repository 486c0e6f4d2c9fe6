using System;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.Common;
using Agility.Common.Validation;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// A class representing a FormControlDeployerOutput object.
    /// </summary>
    public class FormControlDeployerOutput : DeployerOutput
    {
        /// <summary>
        /// Adds the tab columns output.
        /// </summary>
        /// <param name="formColumnsOutput">The form columns output.</param>
        public void AddTabColumnsOutput(DeployerOutput formColumnsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formColumnsOutput", formColumnsOutput);

            // When the columns output has no template, "{}" is put in its place so the generated
            // script still gets an empty object literal rather than a blank where a value is
            // expected.
            if (!String.IsNullOrEmpty(formColumnsOutput.ClientSideCode.Template))
            {
                // Only the template part of the columns output is used here; its code and
                // initialization are added through AddFormCodeOutput.
                ClientSideCode.ReplaceCodePlaceholder("@TabColumns@", formColumnsOutput.ClientSideCode.Template);
            }
            else
            {
                ClientSideCode.ReplaceCodePlaceholder("@TabColumns@", "{}");
            }
        }

        /// <summary>
        /// Adds the form code output.
        /// </summary>
        /// <param name="formColumnsOutput">The form columns output.</param>
        public void AddFormCodeOutput(DeployerOutput formColumnsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formColumnsOutput", formColumnsOutput);

            // The child's code goes into the template placeholder, while its initialization is
            // appended, so calling this twice appends the initialization twice.
            ClientSideCode.ReplaceTemplatePlaceholder("@Code@", formColumnsOutput.ClientSideCode.Code);
            ClientSideCode.AppendToInitialize(formColumnsOutput.ClientSideCode.Initialization);
        }

        /// <summary>
        /// Adds the tab code output.
        /// </summary>
        /// <param name="formColumnsOutput">The form columns output.</param>
        public void AddTabCodeOutput(DeployerOutput formColumnsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formColumnsOutput", formColumnsOutput);

            // The tab initialization placeholder is always blanked, so any text that would fill it
            // has to arrive through the code placeholder instead.
            ClientSideCode.ReplaceCodePlaceholder("@TabControlCode@", formColumnsOutput.ClientSideCode.Code);
            ClientSideCode.ReplaceTemplatePlaceholder("@TabControlInitialization@", String.Empty);
        }

        /// <summary>
        /// Adds the tab control variables output.
        /// </summary>
        /// <param name="formColumnsOutput">The form columns output.</param>
        public void AddTabControlVariablesOutput(DeployerOutput formColumnsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formColumnsOutput", formColumnsOutput);
            ClientSideCode.ReplaceTemplatePlaceholder("@TabControlVariables@", formColumnsOutput.ClientSideCode.Variable);

        }

        /// <summary>
        /// Adds the tab items output.
        /// </summary>
        /// <param name="javaScriptCodeGenerator">The JavaScript code generator.</param>
        /// <param name="formControlsOutput">The form controls output.</param>
        public void AddTabItemsOutput(JavaScriptCodeGenerator javaScriptCodeGenerator, DeployerOutput formControlsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formControlsOutput", formControlsOutput);
            ArgumentValidator.ValidateForNotNull("javaScriptCodeGenerator", javaScriptCodeGenerator);

            // This writes into the caller's generator, not into this output's own client side
            // code.
            javaScriptCodeGenerator.ReplaceCodePlaceholder("@Items@", formControlsOutput.ClientSideCode.Item);
        }

        /// <summary>
        /// Adds the tab items controls output.
        /// </summary>
        /// <param name="formControlsOutput">The form controls output.</param>
        public void AddTabItemsControlsOutput(DeployerOutput formControlsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formControlsOutput", formControlsOutput);

            // The control variables placeholder is filled from the child's template, not from its
            // Variable part.
            ClientSideCode.ReplaceTemplatePlaceholder("@ControlVariables@", formControlsOutput.ClientSideCode.Template);
        }
        /// <summary>
        /// Adds the form control output.
        /// </summary>
        /// <param name="formControlOutput">The form control output.</param>
        public void AddFormControlOutput(DeployerOutput formControlOutput)
        {
            ArgumentValidator.ValidateForNotNull("formControlOutput", formControlOutput);

            // This replaces the client and server code wholesale rather than merging, so anything
            // appended before this call is dropped; the two objects are then shared with the given
            // output.
            ClientSideCode = formControlOutput.ClientSideCode;
            ServerSideCode = formControlOutput.ServerSideCode;
        }

        /// <summary>
        /// Adds the form event output.
        /// </summary>
        /// <param name="formEventOutput">The form event output.</param>
        public void AddFormEventOutput(DeployerOutput formEventOutput)
        {
            ArgumentValidator.ValidateForNotNull("formEventOutput", formEventOutput);
            // Markup is taken over as well, unlike AddFormControlOutput, which leaves the current
            // markup in place.
            ServerSideCode = formEventOutput.ServerSideCode;
            ClientSideCode = formEventOutput.ClientSideCode;
            Markup = formEventOutput.Markup;
        }

        /// <summary>
        /// Appends the output of all the controls of a form.
        /// </summary>
        /// <param name="formControlOutput">The form control output.</param>
        public void AppendDeployerOutput(DeployerOutput formControlOutput, Boolean appendToMarkup, Boolean appendToTemplate, Boolean appendToItem, Boolean appendToClientCode, Boolean appendToInitialize, Boolean appendToServerCode, Boolean appendToMainCode)
        {
            // Each flag picks one section to append; a section whose flag is false is left as it
            // is, and the flags act independently of one another.
            ArgumentValidator.ValidateForNotNull("formControlOutput", formControlOutput);
            if (appendToMarkup)
            {
                Markup.Append(formControlOutput.Markup.Markup);
            }

            if (appendToTemplate)
            {
                // The template is appended with no condition checked, unlike the other client side
                // parts, which go through their own append methods.
                ClientSideCode.AppendToTemplateUnconditionally(formControlOutput.ClientSideCode.Template);
            }

            if (appendToItem)
            {
                ClientSideCode.AppendToItem(formControlOutput.ClientSideCode.Item);
            }

            if (appendToClientCode)
            {
                ClientSideCode.AppendToCode(formControlOutput.ClientSideCode.Code);
            }

            if (appendToInitialize)
            {
                ClientSideCode.AppendToInitialize(formControlOutput.ClientSideCode.Initialization);
            }

            if (appendToServerCode)
            {
                ServerSideCode.Code.Append(formControlOutput.ServerSideCode.Code);
            }

            if (appendToMainCode)
            {
                ClientSideMainCode.AppendToCode(formControlOutput.ClientSideMainCode.Code);
            }
        }
    }
}
