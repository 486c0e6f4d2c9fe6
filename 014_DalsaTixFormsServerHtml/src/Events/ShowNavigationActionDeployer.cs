/*
 * Generates the browser-side JavaScript for an action that opens a touch navigation menu. Deploy
 * resolves the navigation menu for the form's site and target device, and only when one is found
 * does it do three things. It fills a function template that builds the menu once and shows it on
 * the side the action names. It deploys the navigation through DeployerHelper into NavigationMenu.
 * It merges the menu's localised strings into the first entry of LocalisationStrings.
 * DeployClientSideScript emits try-wrapped calls to the generated function per language and for
 * the default.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Factories;
    using System;
    using System.Text;
    using System.Globalization;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Navigation;
    using System.Collections.Generic;
    /// <summary>
    /// ShowNavigationActionDeployer - Deployer for ShowNavigationAction
    /// </summary>
    public class ShowNavigationActionDeployer : FormEventDeployer
    {
        /// <summary>
        /// Constants
        /// </summary>       
        private const string ActionName = "@SHOWNAVIGATION_ACTION_NAME@";
        private const string Template = @"
                var @NAVIGATIONNAME@ = Ext.create('Forms.Custom.TouchNavigation.@NAVIGATIONNAME@', {});
                var @NAVIGATIONACTIONNAME@_menu = null;
                var ShowNavigationEvent_@SHOWNAVIGATION_ACTION_NAME@ = function (userData) {
                      
                    Forms.Common.Common.LogMessage('@FormName@: Start of @SHOWNAVIGATION_ACTION_NAME@ : ');
                    if (@NAVIGATIONACTIONNAME@_menu == null) {
                            @NAVIGATIONACTIONNAME@_menu = @NAVIGATIONNAME@.getMenu();
                       }

                       Ext.Viewport.setMenu(@NAVIGATIONACTIONNAME@_menu, { side: '@MENUDIRECTION@', reveal: true });
                       Ext.Viewport.toggleMenu('@MENUDIRECTION@');
                
                    Forms.Common.Common.LogMessage('@FormName@: Start of @SHOWNAVIGATION_ACTION_NAME@ : ');
                };
                @ShowNavigationEvents@";
        /// <summary>
        /// The call passes userData through, so a variable of that name must be in scope wherever
        /// these call statements are placed.
        /// </summary>
        private static readonly string CallFunctionValue = @"ShowNavigationEvent_{0}(userData);" + Environment.NewLine;
        private const string NavigationName = "@NAVIGATIONNAME@";
        private const string NavigationActionName = "@NAVIGATIONACTIONNAME@";
        private const string NavigationMenuDirection = "@MENUDIRECTION@";
        /// <summary>
        /// Form and target device are kept for Deploy, which uses them to pick the site whose
        /// navigation menu is looked up.
        /// </summary>
        private Form form;
        private FormTargetDevice formTargetDevice;
        public ShowNavigationActionDeployer(FormAction formEvent, FormControl formControl, Form form, FormTargetDevice formTargetDevice)
            : base(formEvent, formControl)
        {
            // Only the action and the form are validated; the target device is stored as given.
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("form", form);
            this.formTargetDevice = formTargetDevice;
            this.form = form;
        }

        /// <summary>
        /// Deploy the event
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToTemplate(System.String)", Justification = "Its ok")]
        public override FormEventDeployerOutput Deploy(FormsServer.Html.Forms.FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput deployerOutput = base.Deploy(output);
            if (FormEvent != null)
            {
                ShowNavigationAction cEvent = FormEvent as ShowNavigationAction;
                var deployerHelper = new Deployer.DeployerHelper();
                SiteSummary site = deployerHelper.GetSite(form.SiteIdentity, formTargetDevice);
                // The menu is resolved from the action's menu identity against the site, using
                // SiteNavigationToUse. A null result adds nothing to the form output and skips
                // localisation.
                var navigation = deployerHelper.GetNavigationMenuIdentity(cEvent.NavigationMenuIdentity, site, cEvent.SiteNavigationToUse);
                if (navigation != null)
                {
                    StringBuilder promptFunctionTemplate = new StringBuilder();
                    promptFunctionTemplate.Append(Template);
                    promptFunctionTemplate.Replace(ActionName, Constants.GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));
                // The direction is the enum value's name in lower case, and the same text is the
                // side given to setMenu and the side toggled.
                promptFunctionTemplate.Replace(NavigationMenuDirection, Constants.GeneralConstants.ReplaceCharacters(cEvent.MenuDirection.ToString().ToLowerInvariant()));
                  // Deploys the navigation itself from the save location, the site-default flag
                  // and the session variables fetched from core, and keeps the result in the
                  // inherited NavigationMenu property.
                  var jsCheck=  deployerHelper.DeployTouchNavigation(SaveLocation, navigation, IsSiteDefault, deployerHelper.GetSessionVariablesFromCore());
                  NavigationMenu = jsCheck;
                    
                    promptFunctionTemplate.Replace(NavigationName, Constants.GeneralConstants.ReplaceCharacters(navigation.Name));
                    // cEvent is the same object as FormEvent, so the cached menu variable and the
                    // function are both named from the action's cleaned name.
                    promptFunctionTemplate.Replace(NavigationActionName, Constants.GeneralConstants.ReplaceCharacters(cEvent.Identity.Name));
                    Forms.FormDeployerOutput output1 = new Forms.FormDeployerOutput();
                    output1.ClientSideCode.Append(promptFunctionTemplate.ToString());
                    output.AddShowNavigationEvents(output1);
                    // Localisation is merged only after the function is registered, and only for a
                    // resolved menu.
                    UpdateLocalisationStrings(navigation);
                }
            }
            return deployerOutput;
        }

        /// <summary>
        /// Deploys the script
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ToLowerInvariant is appropriate")]
        public override FormEventDeployerOutput DeployClientSideScript(FormsServer.Html.Forms.FormDeployerOutput output)
        {
            // Uses base.Deploy so the navigation function, its deployment and the localisation
            // merge are not repeated here.
            FormEventDeployerOutput deployerOutput = base.Deploy(output);
            deployerOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);
            // Each call is wrapped in try/catch with an empty handler, so an exception thrown by
            // the generated function does not propagate past the call.
            var tryCatchForDefault = "try { " + string.Format(CultureInfo.InvariantCulture, CallFunctionValue, Constants.GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name)) + "} catch (err) {}";
            foreach (EventLanguage language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    // The language suffix is added to the function name inside the formatted call text.
                    var tryCatchForLanguage = "try { " + string.Format(CultureInfo.InvariantCulture, CallFunctionValue, Constants.GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + Constants.GeneralConstants.ReplaceCharacters(language.Language) + "_") + "} catch (err) {}";
                    // When ReplaceCharacters leaves the names unchanged, action Nav with language
                    // French yields a try-wrapped ShowNavigationEvent_Nav_French_(userData);
                    // inside the level-one condition keyed by "french".
                    deployerOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), tryCatchForLanguage), IndentLevel.Zero);
                }
            }

            // The second pass emits the same calls under the level-two condition, after all
            // level-one statements.
            foreach (EventLanguage language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    var tryCatchForLanguage2 = "try { " + string.Format(CultureInfo.InvariantCulture, CallFunctionValue, Constants.GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + Constants.GeneralConstants.ReplaceCharacters(language.Language) + "_") + "} catch (err) {}";
                    deployerOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), tryCatchForLanguage2), IndentLevel.Zero);
                }
            }
            // The default, unsuffixed call is added last.
            deployerOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, tryCatchForDefault), IndentLevel.Zero);
            return deployerOutput;
        }

        /// <summary>
        /// Merges the menu's localisation entries by language, then appends the strings of only the
        /// first merged entry to the first entry of the inherited LocalisationStrings. With entries
        /// [en, fr, en], the pass with i=0 and j=2 matches, so en gains the third entry's strings
        /// and that entry's language is blanked. The filter keeps [en, fr], and only en's strings
        /// are added.
        /// </summary>
        void UpdateLocalisationStrings(NavigationMenuIdentity navigationMenu)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);

            LocalisationStringsCollection locStringsFromCore = GetLocalizationFromCore(new LocalisationIdentity() { Id = navigationMenu.Id, Version = 0 });
            // Each entry is compared with every later one; with zero or one entry the outer loop
            // does not run.
            for (int i = 0; i < locStringsFromCore.Count - 1; i++)//-1 as we need to obtain pair to work on
            {
                for (var j = i + 1; j < locStringsFromCore.Count; j++)
                {
                    if (!string.IsNullOrEmpty(locStringsFromCore[i].Language) && locStringsFromCore[i].Language == locStringsFromCore[j].Language)
                    {
                        locStringsFromCore[i].LocalisedStrings.AddRange(locStringsFromCore[j].LocalisedStrings);
                        // Blanking the language marks the entry as merged, so later passes cannot
                        // match it again and the filter below drops it. Entries that arrive with
                        // an empty language are dropped the same way.
                        locStringsFromCore[j].Language = string.Empty;
                    }
                }
            }
            LocalisationStringsCollection filteredLocalisationStringsCollection = new LocalisationStringsCollection();

            foreach (var locString in locStringsFromCore)
            {
                if (!string.IsNullOrEmpty(locString.Language))
                {
                    filteredLocalisationStringsCollection.Add(locString);
                }
            }
            //  add the navigation menu's localised strings
            if (filteredLocalisationStringsCollection.Count > 0)
            {
                // Nothing is added when no entry has a language.
                LocalisationStrings[0].LocalisedStrings.AddRange(filteredLocalisationStringsCollection[0].LocalisedStrings);
            }
        }

        LocalisationStringsCollection GetLocalizationFromCore(LocalisationIdentity localisationIdentity)
        {
            LocalisationStringsCollection localisationStringsCollection = null;
            // The channel factory is disposed when the using block ends, after the single
            // GetLocalisationStrings call made with the system session id.
            using (CoreServiceChannelFactory<IServerService> channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = channelFactory.CreateChannel();
                {
                    localisationStringsCollection = serverService.GetLocalisationStrings(DalsaTix.Core.Model.GlobalSettings.SystemSessionId, localisationIdentity);
                }
            }
            return localisationStringsCollection;
        }

    }
}
