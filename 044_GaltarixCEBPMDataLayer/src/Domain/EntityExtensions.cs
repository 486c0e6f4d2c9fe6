namespace Galtarix.CEBPM.DataLayer.Domain
{
    using NHibernate;
    using NHibernate.Proxy;

    /// <summary>
    /// Proxy helpers for entities loaded lazily by NHibernate.
    /// </summary>
    internal static class EntityExtensions
    {
        /// <summary>
        /// Determines whether the entity is an uninitialized NHibernate proxy.
        /// </summary>
        public static bool IsProxy(this object entity)
        {
            return entity is INHibernateProxy && !NHibernateUtil.IsInitialized(entity);
        }

        /// <summary>
        /// Returns the real entity behind a proxy, loading it when needed.
        /// </summary>
        public static object Unproxy(this object entity)
        {
            var proxy = entity as INHibernateProxy;
            return proxy != null ? proxy.HibernateLazyInitializer.GetImplementation() : entity;
        }
    }
}
