/*
 * Holds the generated JavaScript for a navigation menu and writes it to disk. The three
 * replacement methods each fill one placeholder of the loaded template from another output's Item,
 * Variable or Code text, and each rejects a null argument. Save then resolves the general
 * placeholders, builds a file name from the menu identity, target device and touch flag, and
 * writes the script, optionally minified. It retries the write after an IOException before
 * recording FileName.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Minify;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace DalsaTix.FormsServer.Html.Navigation
{
    /// <summary>
    /// Stores the output from deploying a form.
    /// </summary>
    public class FormNavigationDeployerOutput : FormDeployerOutput
    {

        /// <summary>
        /// Must be set before Save for the desktop, phone and tablet targets, since its Name and
        /// LastModifiedDate form the file name.
        /// </summary>
        NavigationMenuIdentity navigationMenuIdentity;
        public NavigationMenuIdentity NavigationMenu { get { return navigationMenuIdentity; } set { navigationMenuIdentity = value; } }
        /// <summary>
        /// Set by Save only after the write succeeds; it holds the name without folder or .js
        /// extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Only affects the file name for phone and tablet targets; desktop ignores it.
        /// </summary>
        public bool IsTouchEnabled { get; set; }

        /// <summary>
        /// Replaces the placeholder for navigation items in the form output.
        /// </summary>
        /// <param name="formButtonsOutput">The output from deploying navigation buttons.</param>
        public void AddNavigationItemsOutput(DeployerOutput formButtonsOutput)
        {
            ArgumentValidator.ValidateForNotNull("formButtonsOutput", formButtonsOutput);

            this.ClientSideCode.ReplaceTemplatePlaceholder("@Items@", formButtonsOutput.ClientSideCode.Item);
        }

        /// <summary>
        /// Replaces the placeholder for navigation menu variables in the form output.
        /// </summary>
        /// <param name="formMenusOutput">The output from deploying navigation menus.</param>
        public void AddNavigationMenuVariablesOutput(DeployerOutput formMenusOutput)
        {
            ArgumentValidator.ValidateForNotNull("formMenusOutput", formMenusOutput);

            this.ClientSideCode.ReplaceTemplatePlaceholder("@MenuVariables@", formMenusOutput.ClientSideCode.Variable);
        }

        public void ReplaceSecurityAccessJS(DeployerOutput formMenusOutput)
        {
            ArgumentValidator.ValidateForNotNull("formMenusOutput", formMenusOutput);

            this.ClientSideCode.ReplaceTemplatePlaceholder("@ApplySecurityTokenJS@", formMenusOutput.ClientSideCode.Code);
        }

        /// <summary>
        /// Saves the JS file.
        /// </summary>
        /// <param name="folderLocation">Folder to save to</param>
        /// <param name="folder"></param>
        public override void Save(string folderLocation, bool folder)
        {
            // Resolves the remaining shared placeholders before the template text is written.
            this.ReplaceGeneralPlaceholders();

            // For any target device other than the three below the name stays empty, so the file
            // is written as just .js in the folder.
            string fileName = string.Empty;

            if (this.FormTargetDevice == FormTargetDevice.Desktop)
            {
                // Name, an underscore and the last-modified time as yyyyMMddTHHmmss, so a changed
                // menu gets a new file name; the phone and tablet branches add a _mobile,
                // _touchmobile, _tablet or _touchtablet suffix.
                fileName = this.navigationMenuIdentity.Name + "_" + this.navigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            else if (this.FormTargetDevice == FormTargetDevice.Phone)
            {
                if (IsTouchEnabled)
                {
                    fileName = this.navigationMenuIdentity.Name + "_" + this.navigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchmobile";
                }
                else
                {
                    fileName = this.navigationMenuIdentity.Name + "_" + this.navigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_mobile";
                }
            }
            else if (this.FormTargetDevice == FormTargetDevice.Tablet)
            {
                if (IsTouchEnabled)
                {
                    fileName = this.navigationMenuIdentity.Name + "_" + this.navigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchtablet";
                }
                else
                {
                    fileName = this.navigationMenuIdentity.Name + "_" + this.navigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_tablet";
                }
            }
            // Only an IOException triggers the retry; any other exception leaves Save at once with
            // FileName unchanged.
            try
            {
                this.SaveFormNavigation(folderLocation, fileName);
            }
            catch (IOException ex)
            {
                this.RetrySaveFormNavigationOnException(folderLocation, fileName, ex);
            }
            this.FileName = fileName;
        }

        private void SaveFormNavigation(string folderLocation, string menuName)
        {
            // The path is joined with a backslash and the .js extension; the StreamWriter creates
            // the file or overwrites an existing one.
            using (StreamWriter outFile = new StreamWriter(folderLocation + "\\" + menuName + ".js"))
            {
                // The global setting decides on each write whether the script is minified and
                // trimmed or written as generated.
                if (ApplicationSettings.MinifyDeployedForms)
                {
                    var js = new JSMinify();
                    outFile.Write(js.Minify(this.ClientSideCode.Template).Trim());
                }
                else
                {
                    outFile.Write(this.ClientSideCode.Template);
                }
            }
        }

        /*
         * There's an issue where the file may be locked from scanning software(AV software). This retry mechanism wil fix the issue 
         */
        private void RetrySaveFormNavigationOnException(string folderLocation, string menuName, IOException ex)
        {
            // Trace: after the first failure in Save, passes 0, 1 and 2 each wait 100 ms and try
            // again, breaking out on success; if all three fail, pass 3 rethrows the exception
            // from the first attempt, so a write gets four tries over about 300 ms of waiting.
            for (int i = 0; i <= 3; i++)
            {
                if (i == 3)
                {
                    //After 3 attempts we must throw the exception to be notified of the issue.
                    throw ex;
                }
                try
                {
                    Thread.Sleep(100);
                    this.SaveFormNavigation(folderLocation, menuName);
                }
                catch (IOException)
                {
                    // A further IOException just moves on to the next pass; other exceptions
                    // escape the loop.
                    continue;
                }

                break;
            }
        }
    }
}
