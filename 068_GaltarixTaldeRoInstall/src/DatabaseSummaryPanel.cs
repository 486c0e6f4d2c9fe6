/*
 * Shows a table of the run's databases with name, server and login, rebuilt from the install data
 * whenever the page's content panel changes visibility.
 */
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The databases of the run, with their server and login, each time the page is shown.
    /// </summary>
    public class DatabaseSummaryPanel : WizardPagePanel
    {
        private readonly ListView databaseListView;

        public DatabaseSummaryPanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("DATABASE_SUMMARY_TEXT"))
        {
            this.databaseListView = new ListView { Location = new Point(20, 95), Size = new Size(460, 200), View = View.Details, FullRowSelect = true };
            this.databaseListView.Columns.Add("Database", 160);
            this.databaseListView.Columns.Add("Server", 180);
            this.databaseListView.Columns.Add("Login", 110);
            this.ContentPanel.Controls.Add(this.databaseListView);
            // VisibleChanged fires on hiding as well as on showing, so the list is rebuilt both
            // times; showing picks up changes made on earlier pages.
            this.ContentPanel.VisibleChanged += (sender, e) => this.Fill();
        }

        private void Fill()
        {
            this.databaseListView.Items.Clear();
            foreach (DatabaseEntity database in this.InstallData.DatabaseInformation)
            {
                // Entries with no database name are left out of the table.
                if (database == null || string.IsNullOrEmpty(database.DatabaseName))
                {
                    continue;
                }

                // Windows authentication shows as Windows instead of a user name; the password is
                // never shown.
                string login = database.Security.WindowsAuthentication ? "Windows" : database.Security.UserName;
                this.databaseListView.Items.Add(new ListViewItem(new[] { database.DatabaseName, database.Server, login }));
            }
        }
    }
}
