/*
 * Lets the user name each database the install has and choose whether existing databases are
 * overwritten. The constructor adds a label and a text box for each non-null database and keeps
 * each box paired with its entity. OnNext checks that every name is filled in before writing any
 * of them back, so a refusal changes nothing. The Server button edits the main database in
 * DatabaseConfigDialog and can copy its server settings to the other databases.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// The names of the product's databases and the server they are on; the server dialog can
    /// give all of them the same server.
    /// </summary>
    public class DatabasePanel : WizardPagePanel
    {
        /// <summary>
        /// Kept in display order; the count also gives the position of the next row.
        /// </summary>
        private readonly List<KeyValuePair<DatabaseEntity, TextBox>> nameBoxes = new List<KeyValuePair<DatabaseEntity, TextBox>>();
        private readonly CheckBox overwriteCheckBox;

        public DatabasePanel(ConfigurationEntity installData)
            : base(installData, Text("TALDERO_CAPTION"), Text("DATABASE_CONFIG_TEXT"))
        {
            DatabaseEntityCollection databases = installData.DatabaseInformation;
            this.AddDatabase("Main", databases.Main);
            this.AddDatabase("Audit", databases.Audit);
            this.AddDatabase("Finished jobs", databases.FinishedJobs);
            this.AddDatabase("Reporting", databases.ReportingAnalytics);
            this.AddDatabase("Reporting staging", databases.ReportingStaging);
            this.AddDatabase("Data layer", databases.DataLayer);
            // Rows start at 100 and are 28 pixels apart. With six databases the overwrite box sits
            // at 100 + 6 × 28 = 268, and the Server button 30 pixels below it.
            int top = 100 + (this.nameBoxes.Count * 28);
            this.overwriteCheckBox = new CheckBox { Location = new Point(40, top), Width = 400, Text = Text("DB_OVERWRITE_OPTION"), Checked = databases.OverwriteIfExisting };
            Button serverButton = new Button { Location = new Point(40, top + 30), Width = 160, Text = "Server..." };
            serverButton.Click += (sender, e) => this.ShowServerDialog();
            this.ContentPanel.Controls.AddRange(new Control[] { this.overwriteCheckBox, serverButton });
        }

        public override string OnNext()
        {
            foreach (KeyValuePair<DatabaseEntity, TextBox> pair in this.nameBoxes)
            {
                // A name of only spaces counts as empty.
                if (pair.Value.Text.Trim().Length == 0)
                {
                    return this.Refuse("DB_NAMES_NULL");
                }
            }

            foreach (KeyValuePair<DatabaseEntity, TextBox> pair in this.nameBoxes)
            {
                pair.Key.DatabaseName = pair.Value.Text.Trim();
            }

            this.InstallData.DatabaseInformation.OverwriteIfExisting = this.overwriteCheckBox.Checked;
            return Constants.MoveToNextPanel;
        }

        private void AddDatabase(string caption, DatabaseEntity database)
        {
            // A database missing from the collection gets no row, so OnNext never checks or
            // renames it.
            if (database == null)
            {
                return;
            }

            int top = 100 + (this.nameBoxes.Count * 28);
            TextBox nameBox = new TextBox { Location = new Point(180, top), Width = 260, Text = database.DatabaseName };
            this.ContentPanel.Controls.Add(new Label { Location = new Point(40, top + 3), Width = 140, Text = caption });
            this.ContentPanel.Controls.Add(nameBox);
            this.nameBoxes.Add(new KeyValuePair<DatabaseEntity, TextBox>(database, nameBox));
        }

        private void ShowServerDialog()
        {
            // The dialog edits Main itself, so after OK Main holds the new server even when
            // apply-all is unticked.
            DatabaseEntity main = this.InstallData.DatabaseInformation.Main;
            using (DatabaseConfigDialog dialog = new DatabaseConfigDialog(main, this.InstallData.InstallAction, this.InstallData.IdentityInformation.RunAsSystemAccount))
            {
                dialog.SetInstallData(this.InstallData);
                dialog.PopulateServerListCombo();
                // Settings are copied only on OK with the box ticked; Cancel or an unticked box
                // leaves the other databases as they were. On an upgrade the others keep their own
                // server type.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.ApplyAllCheckBox.Checked)
                {
                    this.InstallData.DatabaseInformation = new ConfigurationManager().SetAllDatabasesSameServerSettings(main, this.InstallData.DatabaseInformation, this.InstallData.InstallAction);
                }
            }
        }
    }
}
