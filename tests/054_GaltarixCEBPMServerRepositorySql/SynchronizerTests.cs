/*
 * Two tests check that deleting a document group, or a project whose document group is in use,
 * throws a UserException and still releases the lock the delete took. Each test runs its delete
 * inside the using block of a RecordingDatabase built by InUse. That database answers any command
 * naming CLASSIFICATION_GROUP_VERSION with one row, so the item looks in use. It answers every
 * other query with an empty table. The test then searches the database's Commands for the unlock
 * statement, setting LOCKED_BY_USER to NULL.
 */
using System.Data;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// Deleting a document group or project that a classification group still uses is refused;
    /// the lock the delete took is given back.
    /// </summary>
    public class SynchronizerTests
    {
        /// <summary>
        /// The acting user is one shared identity with a 32-character id; both deletes are made in
        /// its name.
        /// </summary>
        private static readonly ResourceIdentity User = new ResourceIdentity { Id = new string('1', 32) };

        // The classification groups that link the document group: one.
        private static RecordingDatabase InUse() => new RecordingDatabase
        {
            Rows = command => command.CommandText.Contains("CLASSIFICATION_GROUP_VERSION") ? RecordingDatabase.Row(new byte[16], 1.0m) : new DataTable(),
        };

        /// <summary>
        /// The document group is deleted directly; the false argument is passed as it stands.
        /// </summary>
        [Fact]
        public void ADocumentGroupInUseIsNotDeletedAndLeftUnlocked()
        {
            // The delete and the command check both run inside the using block, while this
            // database is the one the repository talks to.
            using (var database = InUse())
            {
                // The single row returned for the classification group query is what makes the
                // delete refuse with a UserException.
                Assert.Throws<UserException>(() => new TransformationCommonRepository().DeleteDocumentGroup(User, new DocumentGroupIdentity { Id = new string('A', 32), Version = 1.0 }, false));
                // The delete threw, yet an unlock command must still have gone to the database.
                Assert.Contains(database.Commands, command => command.CommandText.Contains("LOCKED_BY_USER = NULL"));
            }
        }

        /// <summary>
        /// Same check one level up: the project delete reaches the document group that the
        /// classification group uses.
        /// </summary>
        [Fact]
        public void AProjectWhoseDocumentGroupIsInUseIsNotDeletedAndLeftUnlocked()
        {
            using (var database = InUse())
            {
                // The project identity has the same 32-character id and version 1.0 as the
                // document group in the test above.
                Assert.Throws<UserException>(() => new ProjectCommonRepository().DeleteProject(User, new ProjectIdentity { Id = new string('A', 32), Version = 1.0 }, false));
                // Even after the project delete is refused, its lock must be released.
                Assert.Contains(database.Commands, command => command.CommandText.Contains("LOCKED_BY_USER = NULL"));
            }
        }
    }
}
