/*
 * Five separate tests share only the DependencyInjector reset done before and after each one. Each
 * test registers its own repository stubs or recording database. The first checks the
 * retention-policy upgrade, which reads settings and saves them once. The others check how a
 * checklist is serialized, how a rule input on a folder variable's system field gets its type, a
 * table search, and which variable associations are listed.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Variables;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>Retention policies the upgrade keeps, and checklist, rule, table and associated variables.</summary>
    [Collection("Repositories")]
    public sealed class UpgradeAndVariableMendTests : IDisposable
    {
        /// <summary>
        /// The reset runs both before and after each test, so injected services never leak between
        /// tests.
        /// </summary>
        public UpgradeAndVariableMendTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void TheUpgradeKeepsTheFirstRetentionPolicyOfEachDocumentTypeWhateverTheOrder()
        {
            var settings = new ServerSettings();
            // Both types repeat, one of them right after itself and one after other entries, so
            // de-duplication can't depend on neighbours.
            foreach (var type in new[] { "A", "B", "B", "A" })
            {
                settings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.Add(new DocumentTypeRetentionPolicy { DocumentTypeId = type });
            }

            Repositories.Register<IServerRepository>().On("GetServerSettings", args => settings);
            Repositories.Register<IResourceRepository>();
            var upgrade = Repositories.Register<IUpgradeRepository>();

            new UpgradeWriter().UpdateDocumentTypeRetentionPolicySettings();

            // Exactly one save is expected, and its first argument is the entity that was written.
            var saved = (ServerSettingsServerEntity)Assert.Single(upgrade.CallsOf("UpdateServerSettings"))[0];
            // The first occurrence of each type is kept, in the original order: A then B.
            Assert.Equal(new[] { "A", "B" }, saved.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.Select(p => p.DocumentTypeId));
        }

        [Fact]
        public void AReviewedChecklistWhoseItemHoldsAnAmpersandIsSavedAsXmlThatReadsBack()
        {
            // The item text holds an escaped ampersand.
            var helper = new ChecklistVariableHelper("<Checklist><DisplayText>Checks</DisplayText><CheckListItems><CheckListItem><Name>Signed</Name><DisplayText>Signed &amp; dated?</DisplayText>"
                + "<TemplateColumns><TemplateColumn><DisplayText>Done</DisplayText><Status>1</Status></TemplateColumn></TemplateColumns></CheckListItem></CheckListItems><State>ReadWrite</State></Checklist>");
            helper.SetState(ChecklistVariableHelper.ChecklistState.Reviewed.ToString());

            // Parse throws unless the ampersand is escaped again on output.
            var saved = XDocument.Parse(helper.GetVariableAsXml());

            Assert.Equal("Signed & dated?", saved.Root.Element("CheckListItems").Element("CheckListItem").Element("DisplayText").Value);
            Assert.Equal("Reviewed", saved.Root.Element("State").Value);
        }

        [Fact]
        public void ARuleOnAFolderVariablesSystemFieldGetsTheSystemFieldsType()
        {
            const string Type = "ABCDEF0123456789ABCDEF0123456789";
            var folderType = new FolderType { Identity = new FolderTypeIdentity { Id = Type, Version = 1 } };
            // The folder type stored under its id, as RuleVariablesTests stores it.
            Func<System.Data.Common.DbCommand, DataTable> rows = command =>
                !command.Parameters.Cast<System.Data.Common.DbParameter>().Any(p => p.Value is byte[] && BinaryConverter.ConvertByteToString((byte[])p.Value) == Type) ? new DataTable()
                : command.CommandText.Contains("CAPTURE_FOLDER_TYPE_MEMBERS") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Type))
                : command.CommandText.Contains("CAPTURE_OBJECT CO") ? RecordingDatabase.Row("Invoices", (short)1, folderType.ConvertToXml(), DBNull.Value, DateTime.Now, new byte[16], DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value)
                : new DataTable();
            // The settings are removed again in finally whatever happens.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                using (new RecordingDatabase { Rows = rows })
                {
                    var processor = new RuleVariablesProcessor();
                    // The rules are compiled in memory only.
                    processor.TestRules.InMemoryAssembly = true;
                    // FOLDER1's value names the folder type whose rows the recording database
                    // answers for.
                    processor.TestRules.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "FOLDER1" }, VariableType = VariableType.FolderType, Value = "<FolderVariableValue><FolderType>" + Type + "</FolderType></FolderVariableValue>" });
                    // The process id is random; the rows above only match the folder type id.
                    processor.PopulateRuleVariables(new ProcessIdentity { Id = Guid.NewGuid().ToString("N"), Version = 1 });

                    // The rule input id is the variable id, an underscore and the system field id,
                    // and it is declared as String.
                    var input = processor.ProcessRuleInputs(new RuleInputCollection { new RuleInput { Id = "FOLDER1_" + CaptureConfigurationConstants.CaptureSystemFieldValidId, VariableType = VariableType.String } }).Single();
                    // The declared String is replaced by the type that a Boolean capture field
                    // converts to.
                    Assert.Equal(VariableConverter.GetCaptureFieldTypeAsVariableType(CaptureFieldType.Boolean), input.VariableType);
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }

        [Fact]
        public void ATableSearchOnADoubleColumnFindsOnlyTheRowWithThatValue()
        {
            // Two rows whose first cells are the doubles 1.2 and 1.4.
            var action = new UpdateComplexVariableAction { ComplexVariableValue = new object[][] { new object[] { 1.2, "first" }, new object[] { 1.4, "second" } } };
            // The search matches column 0 against 1.2.
            action.SearchCriteria.Add(new ComplexVarColumn { ColumnIndex = 0, Value = 1.2 });

            // The job identity is empty, so the rows come only from the action's value.
            var output = new ComplexVariableProcessor().GetJobComplexVariableRows(new ResourceIdentity(), action);

            Assert.Equal(1, output.RowCount);
            // Cell 1 of the single matching row holds the text of the first row.
            Assert.Equal("first", ((ComplexVariableValue)output.ComplexVariableValue).Rows.Single().Cells[1].ExplicitValue);
        }

        [Fact]
        public void AnAssociationWithoutAVariableIdIsListedAfterOneWhoseVariableLeftTheProcess()
        {
            // The stub fills the collection passed as the third argument with two associations
            // instead of returning a result.
            Repositories.Register<IVariableRepository>()
                .On("GetServerVariableAssociations", args =>
                {
                    ((VariableAssociationCollection)args[2]).Add(new VariableAssociation { Id = "GONE", Name = "Removed step" });
                    ((VariableAssociationCollection)args[2]).Add(new VariableAssociation { Name = "Map rule" });
                    return null;
                })
                .On("DoesVariableExistsInProcess", args => false);

            // Every variable check answers false, so the association with id GONE counts as having
            // left the process.
            var associations = new VariableReader().GetServerVariableAssociations(new VariableIdentity { Id = "TOTAL" });

            // Only the association without a variable id is listed.
            Assert.Equal("Map rule", Assert.Single(associations).Name);
        }
    }
}
