using System.Reflection;
using DalsaTix.Common.Utilities;
using Unity;

namespace Tests.Common
{
    /// <summary>
    /// Puts a fake repository in the program's dependency container (004's DependencyInjector,
    /// which 006's RepositoryFactory asks), so the code under test reaches it instead of SQL Server.
    /// </summary>
    public static class Repositories
    {
        public static Fake<T> Register<T>() where T : class
        {
            var fake = new Fake<T>();
            var field = typeof(DependencyInjector).GetField("container", BindingFlags.NonPublic | BindingFlags.Static);
            if (field.GetValue(null) == null)
            {
                DependencyInjector.Initialize(false);
            }

            ((IUnityContainer)field.GetValue(null)).RegisterInstance(typeof(T), fake.Object);
            return fake;
        }
    }
}
