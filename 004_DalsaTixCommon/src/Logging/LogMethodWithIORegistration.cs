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
    public class LogMethodWithIORegistration : UnityContainerExtension
    {
        #region Overrides

        /// <summary>
        /// Run when the extension is getting added to a container.
        /// </summary>
        protected override void Initialize()
        {
            // The Interception extension must be present before the policies added in OnRegister
            // can take effect.
            Container.AddNewExtension<Interception>();
            // Registrations made before this extension was added get no logging.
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
                // Only interface registrations are proxied. Registrations of concrete types fall
                // outside the if above and stay unlogged.
                interceptor.AddPolicies(e.TypeFrom, e.TypeTo, e.Name, Context.Policies);

                // This uses the I/O variant, so every intercepted call also logs argument, output
                // and return values.
                var logBehavior = new InterceptionBehavior<LogMethodWithIOInterceptionBehavior>();
                logBehavior.AddPolicies(e.TypeFrom, e.TypeTo, e.Name, Context.Policies);
            }
        }

        #endregion
    }
}
