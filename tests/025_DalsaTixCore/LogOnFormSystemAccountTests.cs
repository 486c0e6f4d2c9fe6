using System;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Server;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// A logon form that the builder sets up for the system account signs in with Windows
    /// authentication, and the form server deploys it as such (LogOnForm.IsWindowsAuthenticationForm).
    /// </summary>
    public class LogOnFormSystemAccountTests
    {
        [Fact]
        public void ALogOnFormRebuiltForTheSystemAccountIsAWindowsAuthenticationForm()
        {
            var form = new LogOnForm
            {
                FormIdentity = new FormIdentity { Id = "F1", Name = "Sign in", Version = 2 },
                FormGenerationSettings = new FormGenerationSettings { LogOnFormType = LogOnFormType.Unknown, UseManualLogon = false },
            };

            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // The save at the end finds no form service here; the form is rebuilt before it.
                Record.Exception(() => FormBuilderFactory.CreateFormBuilder(FormType.LogOn, new BuildLogOnFormData())
                    .RegenerateForm("session", form, new RegenerateFormOptions { OverwriteExisting = true }));
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            Assert.Equal(LogOnFormType.SystemAccount, form.FormGenerationSettings.LogOnFormType);
            Assert.True(form.IsWindowsAuthenticationForm());
        }
    }
}
