using Agility.Common.Validation;
using Unity;
using Unity.Events;
using Unity.Extension;
using Unity.Interception;

namespace DalsaTix.Common.Logging
{
    /// <summary>
    /// Provides a reusable Unity extension to automatically set up method call logging for all interface classes in a typical interception pattern.
    /// </summary>
    public class LogMethodRegistration : UnityContainerExtension
    {
        #region Overrides

        /// <summary>
        /// Run when the extension is getting added to a container.
        /// </summary>
        protected override void Initialize()
        {
            // Adds the Interception extension because the interceptor and behavior policies
            // registered below need it in the container.
            Container.AddNewExtension<Interception>();
            // Only registrations made after this extension is added raise this event, so earlier
            // registrations are not logged.
            Context.Registering += OnRegister;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Automatically called by the container when a type/mapping is registered.
        /// </summary>
        /// <param name="sender">Required event parameter.</param>
        /// <param name="e">Contains the types being registered.</param>
        private void OnRegister(object sender, RegisterEventArgs e)
        {
            // Check if the type being registered is an interface (normal situation)
            if (e != null && e.TypeFrom != null && e.TypeFrom.IsInterface)
            {
                // Create a new interception symantic
                var interceptor = new Interceptor<InterfaceInterceptor>();
                // Interface interception proxies only the registered interface. Calls the
                // implementation makes to its own members are not logged.
                interceptor.AddPolicies(e.TypeFrom, e.TypeTo, e.Name, Context.Policies);

                // Policies are keyed by TypeFrom, TypeTo and Name, so each named registration of
                // the same interface gets its own logging.
                var logBehavior = new InterceptionBehavior<LogMethodInterceptionBehavior>();
                logBehavior.AddPolicies(e.TypeFrom, e.TypeTo, e.Name, Context.Policies);
            }
        }

        #endregion
    }
}
