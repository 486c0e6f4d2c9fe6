using System;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// Implementation of the Singleton pattern.
    /// </summary>
    /// <typeparam name="T">Class type of the singleton.</typeparam>
    /// <remarks>
    /// Derived from Singleton base class. For the constructor of the derived to be called, there needs to be no public (or other than private) constructor in the derived. Some reflection magic to accomplish that.
    /// </remarks>
    public class Singleton<T> where T : class
    {
        #region Private Fields

        /// <summary>
        /// Lazily created singleton instance
        /// </summary>
        private static readonly Lazy<T> _instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        #endregion Private Fields

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Singleton{T}"/> class.
        /// </summary>
        protected Singleton()
        {
        }

        #endregion Protected Constructors

        #region Public Properties

        /// <summary>
        /// Gets the Singleton instance of this object.
        /// </summary>
        /// <value>
        /// The instance of the singleton object.
        /// </value>
        public static T Instance
        {
            // Derived types should declare a non-public parameterless constructor; CreateInstance
            // with nonPublic true reaches it, and a missing one fails on first access.
            get
            {
                // Lazy<T> defaults to thread-safe creation, so concurrent first calls build one
                // instance; an exception thrown by the constructor is cached and rethrown on later
                // accesses.
                return _instance.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the singleton instance has been created;
        /// i.e. if accessing Instance will lead to lazy creation or not.
        /// Not guaranteed to be accurate when other threads are calling IsInstanceCreated at the same moment
        /// </summary>
        public static bool IsInstanceCreated
        {
            get
            {
                // Reading this never triggers creation.
                return _instance.IsValueCreated;
            }
        }

        #endregion Public Properties
    }
}
