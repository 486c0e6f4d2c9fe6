/*
 * Shows one check box for each of six services, each starting from the matching flag in the
 * install data's ServicesInstallOptions. On Next, every box's state is written back into those
 * options, and the page refuses to move on when none is checked. The public constructor uses the
 * repair explanation text, while derived pages pass their own key through the protected one.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.Common.DataModel;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The services to repair (or, for the application server pages, to install); at least one
    /// is chosen.
    /// </summary>
    public class ComponentsPanel : WizardPagePanel
    {
        private readonly CheckBox coreWorkerCheckBox;
        private readonly CheckBox importCheckBox;
        private readonly CheckBox exportCheckBox;
        private readonly CheckBox reportingCheckBox;
        private readonly CheckBox licenseCheckBox;
        private readonly CheckBox transformationCheckBox;

        public ComponentsPanel(ConfigurationEntity installData)
            : this(installData, "REPAIR_COMPONENTS_TEXT")
        {
        }

        /// <summary>
        /// The row numbers passed to AddOption fix the top-to-bottom order of the boxes, so adding
        /// a service means giving it a new, unused row.
        /// </summary>
        protected ComponentsPanel(ConfigurationEntity installData, string explanationKey)
            : base(installData, Text("TALDERO_CAPTION"), Text(explanationKey))
        {
            ApplicationServerInstallOptions options = installData.ServicesInstallOptions;
            this.coreWorkerCheckBox = this.AddOption(0, "Core Worker Service", options.CoreWorkerService);
            this.importCheckBox = this.AddOption(1, "Import Service", options.ImportService);
            this.exportCheckBox = this.AddOption(2, "Export Service", options.ExportService);
            this.reportingCheckBox = this.AddOption(3, "Reporting Service", options.ReportingService);
            this.licenseCheckBox = this.AddOption(4, "License Service", options.LicenseService);
            this.transformationCheckBox = this.AddOption(5, "Transformation Service", options.TransformationService);
        }

        public override string OnNext()
        {
            ApplicationServerInstallOptions options = this.InstallData.ServicesInstallOptions;
            options.CoreWorkerService = this.coreWorkerCheckBox.Checked;
            options.ImportService = this.importCheckBox.Checked;
            options.ExportService = this.exportCheckBox.Checked;
            options.ReportingService = this.reportingCheckBox.Checked;
            options.LicenseService = this.licenseCheckBox.Checked;
            options.TransformationService = this.transformationCheckBox.Checked;
            // The options are written before this check, so a refused Next still leaves the
            // all-unchecked state stored in the install data.
            if (!(options.CoreWorkerService || options.ImportService || options.ExportService || options.ReportingService || options.LicenseService || options.TransformationService))
            {
                return this.Refuse("NO_COMPONENT_SELECTED");
            }

            return Constants.MoveToNextPanel;
        }

        private CheckBox AddOption(int row, string text, bool isChecked)
        {
            // Rows are 28 pixels apart starting at y = 100; for example, row 3 lands at y = 100 +
            // 3 × 28 = 184.
            CheckBox checkBox = new CheckBox { Location = new Point(40, 100 + (row * 28)), Width = 400, Text = text, Checked = isChecked };
            this.ContentPanel.Controls.Add(checkBox);
            return checkBox;
        }
    }
}
