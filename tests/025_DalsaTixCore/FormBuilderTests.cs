/*
 * Tests how the log-on form builder regenerates a stored form. A log-on form of unknown type comes
 * back as a manual log-on with user-name, password and button controls plus session form
 * variables. The result also survives a round trip through the serializer that WCF derives for
 * IFormService.SaveForm. Each regeneration runs with a ServerSettings entry added to the cache and
 * removed in a finally block. Each one ends in EndpointNotFoundException at the save, so the tests
 * inspect the form the builder changed in place. An over-long new name is refused before any
 * control is added.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.Core
{
    public class FormBuilderTests
    {
        /// <summary>
        /// Builds a fresh form on each call, so each test changes its own copy. Its type is Unknown
        /// with manual logon and password on, which the rebuild is expected to turn into
        /// ManualLogOn with a password box.
        /// </summary>
        private static LogOnForm StoredLogOnForm()
        {
            return new LogOnForm
            {
                FormIdentity = new FormIdentity { Id = "F1", Name = "Sign in", Version = 2 },
                FormGenerationSettings = new FormGenerationSettings { LogOnFormType = LogOnFormType.Unknown, UseManualLogon = true, UsePassword = true },
            };
        }

        [Fact]
        public void ALogOnFormIsRebuiltAsAManualLogOnWithUserNamePasswordAndSessionVariablesBeforeItIsSaved()
        {
            var form = StoredLogOnForm();
            // The factory picks the builder from FormType, and the test later checks that this is
            // a LogOnFormBuilder.
            var builder = FormBuilderFactory.CreateFormBuilder(FormType.LogOn, new BuildLogOnFormData());

            // The builder reads server settings from this cache, and the finally block removes the
            // entry so it cannot reach later tests.
            ServerSettingsCache.AddItem(new ServerSettings());
            Exception saving;
            try
            {
                // Record.Exception captures the failed save instead of throwing, so the assertions
                // on the mutated form still run.
                saving = Record.Exception(() => builder.RegenerateForm("session", form, new RegenerateFormOptions { OverwriteExisting = true }));
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            // The save comes after building, so this exception type shows that the form was fully
            // built and only the call to the form service failed.
            Assert.IsType<EndpointNotFoundException>(saving);
            Assert.IsType<LogOnFormBuilder>(builder);
            Assert.Equal(LogOnFormType.ManualLogOn, form.FormGenerationSettings.LogOnFormType);
            Assert.NotNull(form.GetFormControl("txtUserName"));
            Assert.NotNull(form.GetFormControl("txtPassword"));
            Assert.IsType<ButtonControl>(form.GetFormControl("btnLogOn"));
            // The stored form had no variables, so SessionId and RedirectUrl must have been added
            // by the rebuild.
            Assert.Contains(form.FormVariables, v => v.Identity.Name == "SessionId");
            Assert.Contains(form.FormVariables, v => v.Identity.Name == "RedirectUrl");
        }

        [Fact]
        public void ALogOnFormBuiltWithAndWithoutPasswordCrossesTheFormServiceContractWithItsControls()
        {
            // The serializer WCF's client gives the form parameter of IFormService.SaveForm.
            var operation = ContractDescription.GetContract(typeof(IFormService)).Operations.Find("SaveForm");
            // Parts[1] is the body part carrying the form, the second argument of SaveForm.
            var part = operation.Messages[0].Body.Parts[1];
            // Passing the operation's known types gives the same serializer a WCF client uses, so
            // derived form and control types resolve as they would on the wire.
            var serializer = new DataContractSerializerOperationBehavior(operation).CreateSerializer(part.Type, part.Name, part.Namespace, operation.KnownTypes);

            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // With UsePassword true the password box must survive the round trip, and with
                // false it must be absent.
                foreach (bool usePassword in new[] { true, false })
                {
                    var form = StoredLogOnForm();
                    form.FormGenerationSettings.UsePassword = usePassword;
                    // Built and given its status and access tokens; the save stops at the form service's address, where nothing listens.
                    Assert.IsType<EndpointNotFoundException>(Record.Exception(() => FormBuilderFactory.CreateFormBuilder(FormType.LogOn, new BuildLogOnFormData()).RegenerateForm("session", form, new RegenerateFormOptions { OverwriteExisting = true })));

                    using (var stream = new MemoryStream())
                    {
                        serializer.WriteObject(stream, form);
                        // Rewinds to the start so ReadObject reads what WriteObject just wrote.
                        stream.Position = 0;
                        // Getting a LogOnForm back, not the base form type, shows the derived type
                        // crosses the contract.
                        var back = Assert.IsType<LogOnForm>(serializer.ReadObject(stream));
                        Assert.IsType<ImageControl>(back.GetFormControl("imgGaltarixLogo"));
                        Assert.IsType<TextBoxControl>(back.GetFormControl("txtUserName"));
                        Assert.Equal(usePassword, back.GetFormControl("txtPassword") != null);
                    }
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }

        [Fact]
        public void ARegeneratedFormSavedUnderANameOfEightyCharactersIsRefusedBeforeAnythingIsBuilt()
        {
            var form = StoredLogOnForm();
            // OverwriteExisting false with a new identity saves under the new name, and a name of
            // 80 characters is expected to be rejected.
            var options = new RegenerateFormOptions { OverwriteExisting = false, NewFormIdentity = new FormIdentity { Name = new string('n', 80) } };

            // Neither BuildLogOnFormData nor cached server settings are supplied, because the name
            // check throws before either is needed.
            var error = Assert.Throws<UserException>(() => FormBuilderFactory.CreateFormBuilder(FormType.LogOn).RegenerateForm("session", form, options));

            Assert.Equal(ErrorCode.InvalidFormName, error.ErrorCode);
            // The user-name control is still absent, showing the form was left untouched when the
            // name was refused.
            Assert.Null(form.GetFormControl("txtUserName"));
        }
    }
}
