/*
 * A wizard page that shows the run's choices as read-only text: install type, install folder,
 * service account and whether HTTPS is on. The text is built from the shared install data each
 * time the content panel's visibility changes. That way it shows what earlier pages stored, even
 * after the user goes back and changes them.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The choices of the run, shown before it starts.
    /// </summary>
    public class InstallSummaryPanel : WizardPagePanel
    {
        private readonly TextBox summaryTextBox;

        public InstallSummaryPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("INSTALL_SUMMARY_TEXT"))
        {
            this.summaryTextBox = new TextBox { Location = new Point(20, 95), Size = new Size(460, 200), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            this.ContentPanel.Controls.Add(this.summaryTextBox);
            // VisibleChanged fires on hide as well as show. Rebuilding each time keeps the text in
            // step with the install data.
            this.ContentPanel.VisibleChanged += (sender, e) => this.summaryTextBox.Text = this.BuildSummary();
        }

        private string BuildSummary()
        {
            ConfigurationEntity data = this.InstallData;
            IdentityEntity identity = data.IdentityInformation;
            // The system account flag is checked before the network service flag. The user name is
            // shown only when neither flag is set.
            string account = identity.RunAsSystemAccount ? "Local System" : identity.RunAsNetworkServiceAccount ? "Network Service" : identity.UserName;
            StringBuilder summary = new StringBuilder();
            // The install type is shown by its enum description rather than its member name.
            summary.Append(Text("SUMMARY_INSTALL_TYPE")).Append(": ").Append(DalsaTix.Core.Model.Enumerations.Enums.GetEnumDescription(data.InstallType)).Append(Environment.NewLine);
            summary.Append(Text("SUMMARY_INSTALL_FOLDER")).Append(": ").Append(data.InstallDirectory).Append(Environment.NewLine);
            summary.Append(Text("SUMMARY_SERVICE_ACCOUNT")).Append(": ").Append(account).Append(Environment.NewLine);
            summary.Append(Text("SUMMARY_HTTPS")).Append(": ").Append(data.SslEnabled ? "Yes" : "No").Append(Environment.NewLine);
            return summary.ToString();
        }
    }
}
