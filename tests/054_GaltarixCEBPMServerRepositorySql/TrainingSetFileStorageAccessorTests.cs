/*
 * One test deletes a training set through the storage accessor, which is loaded by reflection. The
 * file-storage delete succeeds, the blob-table delete fails with a database exception, and the
 * test expects that failure to come back as the product's SystemException.
 */
using System;
using System.Data.Common;
using System.Reflection;
using DalsaTix.Core.Model.Capture.Projects;
using Galtarix.CEBPM.Server.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.ServerRepositorySql
{
    /// <summary>
    /// Training sets stored in the file-stream table, with the older blob table as fallback.
    /// </summary>
    public class TrainingSetFileStorageAccessorTests
    {
        /// <summary>
        /// A DbException subclass, so the code under test sees an ordinary database-provider error.
        /// </summary>
        private sealed class Refused : DbException
        {
            /// <summary>
            /// The message only describes the refusal; no assertion checks it.
            /// </summary>
            public Refused() : base("The blob table is locked.")
            {
            }
        }

        /// <summary>
        /// Reflection is used because the accessor is reached only by its full type name, not as a
        /// referenced type.
        /// </summary>
        [Fact]
        public void AFailedDeleteOfTheBlobCopyIsReported()
        {
            // The type is looked up in the assembly that holds ProjectCommonRepository; a wrong
            // name would make this null and the test fail when it calls GetMethod.
            var type = typeof(ProjectCommonRepository).Assembly.GetType("Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.TrainingSetFileStorageAccessor");
            // Changed reports one row affected for commands on a _FILE_STORAGE table and throws
            // Refused for every other change, such as the blob copy's delete.
            using (new RecordingDatabase { Changed = command => command.CommandText.Contains("_FILE_STORAGE") ? 1 : throw new Refused() })
            {
                // Activator.CreateInstance with true also accepts a non-public constructor.
                // MethodInfo.Invoke wraps anything the method throws in a
                // TargetInvocationException.
                var failed = Assert.Throws<TargetInvocationException>(() => type.GetMethod("DeleteTrainingSet").Invoke(Activator.CreateInstance(type, true), new object[] { new ProjectIdentity { Id = new string('A', 32) } }));
                // The type is written out in full so it is not confused with
                // System.SystemException.
                Assert.IsType<DalsaTix.Common.ErrorHandling.SystemException>(failed.InnerException);
            }
        }
    }
}
