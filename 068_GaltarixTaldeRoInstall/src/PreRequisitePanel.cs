using System.Drawing;
using System.Windows.Forms;
using Agility.Install.PrerequisiteManager;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Checks the compulsory software of the chosen install each time the page is shown; the
    /// install goes on only when nothing is missing. The service account is asked for on the
    /// identity page, after this one, so it is not checked here.
    /// </summary>
    public class PreRequisitePanel : WizardPagePanel
    {
        private readonly Label resultLabel;
        private bool present;

        public PreRequisitePanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("PREREQUISITE_TEXT"))
        {
            this.resultLabel = new Label { Location = new Point(40, 100), Size = new Size(420, 60) };
            this.ContentPanel.Controls.Add(this.resultLabel);
            this.ContentPanel.VisibleChanged += (sender, e) => this.Check();
        }

        public override string OnNext()
        {
            return this.present ? Constants.MoveToNextPanel : this.Refuse("PREREQUISITE_MISSING");
        }

        private void Check()
        {
            if (!this.ContentPanel.Visible)
            {
                return;
            }

            ConfigPrerequisiteEntity configuration = new ConfigPrerequisiteEntity
            {
                InstallType = this.InstallData.InstallType,
                InstallDatabaseType = this.InstallData.UpdateDatabases ? AgilityConstants.InstallDatabaseType.Install : AgilityConstants.InstallDatabaseType.None
            };
            this.present = PrerequisiteManager.IsAllCompulsorySoftwarePresent(configuration, this.InstallData.ServicesInstallOptions.CoreServices);
            this.resultLabel.Text = Text(this.present ? "PREREQUISITE_PRESENT" : "PREREQUISITE_MISSING");
        }
    }
}
