/*
 * Lazily creates a single T on the first read of Instance, passing nonPublic true to Activator so
 * T may hide its constructor. Lazy's default mode makes that creation thread-safe.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.CEBPM.DataLayer.Common
{
    public class Singleton<T> where T : class
    {
        protected Singleton()
        {

        }
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "it's ok for this type")]
        public static T Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));
    }
}
