/*
 * Gathers the generated pieces of one form header and writes them out as a client-side script. The
 * Add methods substitute placeholders such as @Columns@, @Code@, @SimpleControlInitialization@ and
 * @AddControls@ in the inherited ClientSideCode template, so they must run before Save. Save then
 * fills the general placeholders, picks a file suffix from the target device and writes the
 * script, retrying on IOException. Only once the file is written does it build the form assembly
 * from ServerSideCode, so a failed save means no assembly is built.
 */
namespace DalsaTix.FormsServer.Html.Header
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Minify;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Forms;
    using DalsaTix.FormsServer.Html.Forms;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// <see cref="FormHeaderDeployerOutput"/> is inherited from <see cref="FormDeployerOutput"/> and holds the output of the form header deployment
    /// </summary>
    public class FormHeaderDeployerOutput : FormDeployerOutput
    {
        #region private constants
        /// <summary>
        /// Number of extra writes tried after the first IOException; once all of them fail, the
        /// original exception is rethrown.
        /// </summary>
        private const int MaxSaveAttempts = 3;
        /// <summary>
        /// Pause before each retry, so three failed retries add about 300 ms of waiting.
        /// </summary>
        private const int RetryDelayMilliseconds = 100;
        #endregion

        /// <summary>
        /// class constructor
        /// </summary>
        public FormHeaderDeployerOutput()
        {
        }

        #region public methods
        /// <summary>
        /// Adds the output of a form control
        /// </summary>
        /// <param name="formControlOutput"><see cref="DeployerOutput"/> control output</param>
        public void AddFormControlOutput(DeployerOutput formControlOutput)
        {
            ArgumentValidator.ValidateForNotNull("formControlOutput", formControlOutput);

            // The header adds nothing of the control's own content; it only ends the control's
            // markup with a new line.
            formControlOutput.Markup.AddNewLine();
        }

        /// <summary>
        /// Replaces the columns placeholder with the columns output
        /// </summary>
        /// <param name="formColumnsOutput"><see cref="DeployerOutput"/> columns output</param>
        public void AddFormColumnsOutput(DeployerOutput formColumnsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formColumnsOutput", formColumnsOutput);

            // Only the Template part of the columns output is used here; its Code and
            // Initialization parts are consumed by AddFormCodeOutput.
            ClientSideCode.ReplaceTemplatePlaceholder("@Columns@", formColumnsOutput.ClientSideCode.Template);
        }

        /// <summary>
        /// Replaces the code and control initialization placeholders
        /// </summary>
        /// <param name="formColumnsOutput"><see cref="DeployerOutput"/> columns output</param>
        /// <param name="formTargetDevice"><see cref="FormTargetDevice"/> target device of the form</param>
        public void AddFormCodeOutput(DeployerOutput formColumnsOutput, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formColumnsOutput", formColumnsOutput);

            // The columns output supplies both the code block and the control initialization body
            // used below.
            ClientSideCode.ReplaceTemplatePlaceholder("@Code@", formColumnsOutput.ClientSideCode.Code);

            string newLine = Environment.NewLine;
            // Braces are doubled because the string goes through string.Format, and {0} is where
            // the control initialization goes. The emitted script defines initializeFormControls,
            // which wraps that initialization between SuspendFormLayouts and ResumeFormLayouts. It
            // also defines initializeForm, which runs it again and then calls
            // initializeFormVariables when OnInitialiseForm fires, passing true. Finally it calls
            // initializeFormControls once with false on first load.
            string initializationTemplate =
                "\t\tvar initializeFormControls = function(loadedFromCache) {{" + newLine +
                "\t\t\tSuspendFormLayouts();" + newLine +
                "\t\t\t{0}" + newLine +
                "\t\t\tResumeFormLayouts();" + newLine +
                "\t\t}};" + newLine +
                newLine +
                "\t\t// to reinitialize existing form" + newLine +
                "\t\tvar initializeForm = function(loadedFromCache) {{" + newLine +
                "\t\t\tinitializeFormControls(loadedFromCache);" + newLine +
                "\t\t\tinitializeFormVariables();" + newLine +
                "\t\t}};" + newLine +
                newLine +
                "\t\tthisForm.on('OnInitialiseForm', function(){{initializeForm(true);}}, this);" + newLine +
                "\t\tinitializeFormControls(false);";

            // Trimming drops the initialization's leading and trailing white space, so it lines up
            // with the tab indent that comes before {0}.
            string initialization = string.Format(CultureInfo.InvariantCulture, initializationTemplate,
                formColumnsOutput.ClientSideCode.Initialization.Trim());
            ClientSideCode.ReplaceTemplatePlaceholder("@SimpleControlInitialization@", initialization);
        }

        /// <summary>
        /// Replaces the control list placeholder
        /// </summary>
        /// <param name="list"><see cref="String"/> list of the controls</param>
        public void AddControlList(string list)
        {
            ArgumentValidator.ValidateForNotNull("list", list);

            ClientSideCode.ReplaceTemplatePlaceholder("@AddControls@", list);
        }

        /// <summary>
        /// Adds the output of a form event
        /// </summary>
        /// <param name="formEventOutput"><see cref="DeployerOutput"/> event output</param>
        public void AddFormEventOutput(DeployerOutput formEventOutput)
        {
            ArgumentValidator.ValidateForNotNull("formEventOutput", formEventOutput);

            // Same as for controls: only a new line is appended to the event's markup.
            formEventOutput.Markup.AddNewLine();
        }

        /// <summary>
        /// Saves the form header file and generates the form assembly
        /// </summary>
        /// <param name="folderLocation"><see cref="String"/> folder to save into</param>
        /// <param name="folder"><see cref="Boolean"/> indicates whether the site path is relative to the folder</param>
        public override void Save(string folderLocation, bool folder)
        {
            // General placeholders are replaced before the file is written, so the saved script
            // holds the final values.
            ReplaceGeneralPlaceholders();

            // Phone gives "_mobile", Tablet gives "_tablet" and any other device gives no suffix.
            // For example, a phone form is saved as <folder>\<name part>_mobile.js.
            string deviceSuffix = string.Empty;
            if (FormTargetDevice == FormTargetDevice.Phone)
            {
                deviceSuffix = "_mobile";
            }
            else if (FormTargetDevice == FormTargetDevice.Tablet)
            {
                deviceSuffix = "_tablet";
            }

            try
            {
                SaveFormHeaderFile(folderLocation, deviceSuffix, folder);
            }
            catch (IOException ex)
            {
                // The first failure is handed to the retry loop, which either writes the file or
                // rethrows this exception.
                RetryOnSaveFormHeaderException(folderLocation, deviceSuffix, folder, ex);
            }

            // Built only after the header file has been written; ServerSideCode is compiled as a
            // whole string.
            FormAssemblyBuilder assemblyBuilder = new FormAssemblyBuilder(FormIdentity, FormTargetDevice);
            assemblyBuilder.GenerateFormAssembly(ServerSideCode.Code.ToString());
        }
        #endregion

        #region private methods
        private void SaveFormHeaderFile(string folderLocation, string mobile, bool folder)
        {
            // The path is joined with a backslash, and the device suffix comes right before the
            // .js extension.
            string fileName = folderLocation + "\\" +
                DeployerHelper.GetDeployedFileNamePartForForm(FormIdentity, FormType.Header, false, false) + mobile + ".js";

            // The StreamWriter creates or overwrites the file, and the using block releases the
            // file handle even when a write throws.
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                // When the site path is not relative to the folder, script paths are prefixed with
                // "../" to go up one level; otherwise the prefix is empty.
                if (!folder)
                {
                    ClientSideCode.ReplaceTemplatePlaceholder("@SitePath@", "../");
                }
                else
                {
                    ClientSideCode.ReplaceTemplatePlaceholder("@SitePath@", string.Empty);
                }

                // Minified output is also trimmed, while unminified output is written exactly as
                // the template stands.
                if (ApplicationSettings.MinifyDeployedForms)
                {
                    JSMinify minifier = new JSMinify();
                    writer.Write(minifier.Minify(ClientSideCode.Template).Trim());
                }
                else
                {
                    writer.Write(ClientSideCode.Template);
                }
            }
        }

        private void RetryOnSaveFormHeaderException(string folderLocation, string mobile, bool folder, IOException ex)
        {
            // Attempts 0 to 2 each wait and then rewrite the whole file; reaching attempt 3 means
            // every retry failed.
            for (int attempt = 0; attempt <= MaxSaveAttempts; attempt++)
            {
                if (attempt == MaxSaveAttempts)
                {
                    // Rethrows the first IOException caught in Save, not the most recent one.
                    throw ex;
                }

                try
                {
                    Thread.Sleep(RetryDelayMilliseconds);
                    SaveFormHeaderFile(folderLocation, mobile, folder);
                }
                catch (IOException)
                {
                    // A failed retry moves on to the next attempt; the break below ends the loop
                    // after the first retry that succeeds.
                    continue;
                }
                break;
            }
        }
        #endregion
    }
}
