/*
 * Contract for storing one project's training set. It is saved from a stream, read back as a
 * stream or byte array, and deleted.
 */
using System.IO;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface ITrainingSetDatabaseAccessor : IDatabaseService
    {
        void SaveTrainingSet(ProjectIdentity projectIdentity, Stream trainingSet);
        Stream GetTrainingSet(ProjectIdentity projectIdentity);
        void DeleteTrainingSet(ProjectIdentity projectIdentity);
        byte[] GetTrainingSetBytes(ProjectIdentity projectIdentity);
    }
}
