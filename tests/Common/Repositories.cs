using System.Reflection;
using System.Runtime.CompilerServices;
using DalsaTix.Common.Utilities;
using DalsaTix.Repository.SqlCommon;
using Unity;

namespace Tests.Common
{
    /// <summary>
    /// Puts a fake repository in the program's dependency container (004's DependencyInjector,
    /// which 006's RepositoryFactory asks), so the code under test reaches it instead of SQL Server.
    /// </summary>
    public static class Repositories
    {
        private static bool started;

        public static Fake<T> Register<T>() where T : class
        {
            var fake = new Fake<T>();
            var field = typeof(DependencyInjector).GetField("container", BindingFlags.NonPublic | BindingFlags.Static);
            if (field.GetValue(null) == null)
            {
                DependencyInjector.Initialize(false);
            }

            if (!started)
            {
                // 017's job and case repositories keep the repositories they use in static fields, resolved once, when the
                // type is first used. They are resolved here, before the first fake goes into the container, as the server's
                // container is set up before its first request; else a fake of whichever test first used them would be
                // theirs for the rest of the run.
                RuntimeHelpers.RunClassConstructor(typeof(JobCommonRepository).TypeHandle);
                RuntimeHelpers.RunClassConstructor(typeof(CaseCommonRepository).TypeHandle);
                started = true;
            }

            ((IUnityContainer)field.GetValue(null)).RegisterInstance(typeof(T), fake.Object);
            return fake;
        }
    }
}
