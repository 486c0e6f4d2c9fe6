/*
 * Tests that RuleVariablesProcessor resolves a rule input named after a folder variable and one of
 * its fields, here FOLDER1_AMOUNT, to the type of that field in the folder's type. A
 * RecordingDatabase serves the folder type, which has one Number field AMOUNT, as XML. It answers
 * only commands that carry the type's id as a byte parameter.
 */
using System;
using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// In the Repositories collection, so xUnit does not run it at the same time as the other tests
    /// in that collection.
    /// </summary>
    [Collection("Repositories")]
    public class RuleVariablesTests
    {
        [Fact]
        public void ARuleOnAFolderVariablesFieldFindsTheFieldInTheFoldersType()
        {
            // A 32-character hex id, the text that BinaryConverter turns into the bytes the
            // queries carry.
            const string Type = "ABCDEF0123456789ABCDEF0123456789";
            var folderType = new FolderType { Identity = new FolderTypeIdentity { Id = Type, Version = 1 } };
            folderType.FieldGroups.Add(new FieldGroup());
            folderType.FieldGroups[0].Fields.Add(new CaptureField { Identity = new FieldIdentity { Id = "AMOUNT" }, FieldType = CaptureFieldType.Number });
            // The folder type stored under its id (054 finds its root, then reads it).
            Func<System.Data.Common.DbCommand, DataTable> rows = command =>
                !command.Parameters.Cast<System.Data.Common.DbParameter>().Any(p => p.Value is byte[] && BinaryConverter.ConvertByteToString((byte[])p.Value) == Type) ? new DataTable()
                : command.CommandText.Contains("CAPTURE_FOLDER_TYPE_MEMBERS") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Type))
                : command.CommandText.Contains("CAPTURE_OBJECT CO") ? RecordingDatabase.Row("Invoices", (short)1, folderType.ConvertToXml(), DBNull.Value, DateTime.Now, new byte[16], DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value)
                : new DataTable();

            ServerSettingsCache.AddItem(new ServerSettings());
            // Resets the injector so the program's own repositories run against the
            // RecordingDatabase.
            DependencyInjector.Uninitialize();
            try
            {
                using (new RecordingDatabase { Rows = rows })
                {
                    var processor = new RuleVariablesProcessor();
                    processor.TestRules.InMemoryAssembly = true;
                    // The folder variable's value names its folder type by id, and
                    // PopulateRuleVariables is expected to look that type up.
                    processor.TestRules.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "FOLDER1" }, VariableType = VariableType.FolderType, Value = "<FolderVariableValue><FolderType>" + Type + "</FolderType></FolderVariableValue>" });
                    processor.PopulateRuleVariables(new ProcessIdentity { Id = Guid.NewGuid().ToString("N"), Version = 1 });

                    // The input id joins the variable FOLDER1 and the field AMOUNT with an
                    // underscore. Its type is expected to become the variable type that
                    // VariableConverter maps a Number field to.
                    var input = processor.ProcessRuleInputs(new RuleInputCollection { new RuleInput { Id = "FOLDER1_AMOUNT" } }).Single();
                    Assert.Equal(VariableConverter.GetCaptureFieldTypeAsVariableType(CaptureFieldType.Number), input.VariableType);
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
