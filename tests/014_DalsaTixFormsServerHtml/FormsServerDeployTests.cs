using System.Collections.Generic;
using System.IO;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.FormsServer.Html;
using Tests.Common;
using Xunit;

namespace Tests.FormsServerHtml
{
    public class FormsServerDeployTests
    {
        [Fact]
        public void AFormRequestedByNameIsDeployedToAPageWithItsControls()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            Form form = FormFactory.CreateForm(FormType.SimpleForm, "Orders");
            form.FormIdentity.Id = "7E1C2D7A9B";
            var cell = new Cell { Id = "C1" };
            foreach (var (name, type) in new[] { ("txtName", FormControlType.TextBox), ("ddlKind", FormControlType.DropDownList), ("btnSend", FormControlType.Button) })
            {
                var control = FormControlFactory.CreateControl(form.FormIdentity, type);
                control.Name = name;
                cell.CellControls.Add(control);
            }

            var kinds = (DropDownListControl)cell.CellControls[1];
            kinds.Items = new List<object>();
            kinds.StaticData = new StaticDataItemCollection { new StaticDataItem { DisplayText = "Small", Value = "S" }, new StaticDataItem { DisplayText = "Large", Value = "L" } };
            var row = new Row { Id = "R1" };
            row.Cells.Add(cell);
            var column = new FormColumn { Id = "K1" };
            column.Rows.Add(row);
            form.Columns.Add(column);

            using (new CoreServiceListener().Host<IFormService>("FormService").Host<IServerService>("ServerService")
                .On("GetRuntimeFormSummary", a => ((RuntimeFormIdentity)a[1]).FormIdentity.Name != "Orders" ? new RuntimeFormSummary()
                    : new RuntimeFormSummary { FormSummary = new FormSummary { FormIdentity = form.FormIdentity, FormType = FormType.SimpleForm } })
                .On("GetForm", a => form).On("GetLocalisationStrings", a => new LocalisationStringsCollection()).On("CompileAssembly", a => new List<ErrorInfo>()))
            {
                // As the forms server's handler asks for a form: by its name, on the default site.
                var request = new RuntimeFormIdentity { FormIdentity = new FormIdentity { Name = "Orders" }, SiteIdentity = new SiteIdentity { Name = "TaldeRoWorkspace" } };
                string pagePath = new HtmlFormsServer().GetForm(request, FormTargetDevice.Browser, null, new DeployOptions()).HtmlFilePath;

                string page = File.ReadAllText(pagePath);
                Assert.Contains("<title>", page);
                Assert.Contains("Orders_7E1C2D7A9B_0.main.formjs", page);
                string script = File.ReadAllText(Path.ChangeExtension(pagePath, ".js"));
                Assert.All(new[] { "txtName", "ddlKind", "btnSend" }, name => Assert.Contains(name, script));

                // A name the core does not know is looked for among the custom forms' scripts.
                request = new RuntimeFormIdentity { FormIdentity = new FormIdentity { Name = "Refunds" } };
                var error = Assert.Throws<UserException>(() => new HtmlFormsServer().GetForm(request, FormTargetDevice.Browser, null, new DeployOptions()));
                Assert.Equal(ErrorCode.NoFormInformationFoundInCore, Assert.IsType<UserException>(error.InnerException).ErrorCode);
            }

            ServerSettingsCache.RemoveItem();
        }
    }
}
