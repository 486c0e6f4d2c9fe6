/*
 * Supplies the IObjectInjector for import/export code: the one stored through SetObjectInjector,
 * or a new ObjectInjector on every call while nothing or null is stored.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal static class ObjectInjectorFactory
    {
        private static IObjectInjector _objectInjector;

        internal static void SetObjectInjector(IObjectInjector objectInjector)
        {
            _objectInjector = objectInjector;
        }

        public static IObjectInjector GetObjectInjector()
        {
            return _objectInjector ?? new ObjectInjector();
        }
    }
}
