/*
 * Supplies storage service objects by interface type. A static dictionary holds instances
 * registered through SetService and is shared by every caller in the process. GetService returns
 * the registered instance when there is one; otherwise it builds a new object on every call
 * without storing it. RemoveService and Clear drop registrations, so later calls build fresh
 * objects again.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal static class StorageServiceFactory
    {
        private static readonly Dictionary<Type, IDatabaseService> Services = new Dictionary<Type, IDatabaseService>();

        public static T GetService<T>() where T : class, IDatabaseService
        {
            if (ContainsService<T>())
            {
                // If null was registered for a type, null is returned here rather than a new
                // object.
                return Services[typeof(T)] as T;
            }

            return GetNewServiceObject<T>();
        }

        private static T GetNewServiceObject<T>() where T : class, IDatabaseService
        {
            Type typeOfT = typeof(T);

            if (typeOfT == typeof(ICaptureObjectSearch))
            {
                return new CaptureObjectSearch() as T;
            }

            if (typeOfT == typeof(ICaptureObjectStatus))
            {
                return new CaptureObjectStatus() as T;
            }

            if (typeOfT == typeof(ITrainingSetDatabaseAccessor))
            {
                // The file-storage setting is checked each time an object is built, so the choice
                // follows the setting at call time.
                if (TrainingSetFileStorageAccessor.IsTrainingSetFileStorageEnabled())
                {
                    return new TrainingSetFileStorageAccessor() as T;
                }
                return new TrainingSetDatabaseAccessor() as T;
            }

            if (typeOfT == typeof(ICaptureObjectDeleter))
            {
                return new CaptureObjectDeleter() as T;
            }

            if (typeOfT == typeof(IOnlineLearningStore))
            {
                return new OnlineLearningStore() as T;
            }

            if (typeOfT == typeof(IDocumentGroupDatabaseAccessor))
            {
                return new DocumentGroupDatabaseAccessor() as T;
            }

            if (typeOfT == typeof(IProjectDatabaseAccessor))
            {
                return new ProjectDatabaseAccessor() as T;
            }

            if (typeOfT == typeof(IFolderTypeDatabaseReader))
            {
                return new FolderTypeDatabaseReader() as T;
            }

            // Any interface type not listed above yields null.
            return null;
        }

        public static void RemoveService<T>() where T : class, IDatabaseService
        {
            Services.Remove(typeof(T));
        }

        public static void SetService<T>(T serviceObject) where T : class, IDatabaseService
        {
            // Replaces any earlier registration for the same type.
            Services[typeof(T)] = serviceObject;
        }

        public static bool ContainsService<T>() where T : class, IDatabaseService
        {
            return Services.ContainsKey(typeof(T));
        }

        public static void Clear()
        {
            Services.Clear();
        }
    }
}
