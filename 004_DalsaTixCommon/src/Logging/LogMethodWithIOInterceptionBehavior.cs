using Agility.Common.Validation;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace DalsaTix.Common.Logging
{
    /// <summary>
    /// Provides a Unity interceptor that logs the invocation and outcome of a call with I/O to an intercepted method.  The resulting log messages include
    /// the name of the method including its declaring type.
    /// </summary>
    public class LogMethodWithIOInterceptionBehavior : LogMethodInterceptionBehavior, IInterceptionBehavior
    {
        #region IInterceptionBehavior Members

        /// <summary>
        /// Invokes this behavior and logs a message for the given method invocation.
        /// <para>
        /// Note: Expectation is that the IInterceptionBeavior will envelope or exist further up the interceptor chain than other behaviors.
        /// </para>
        /// </summary>
        /// <param name="input">A <c>IMethodInvocation</c> that contains information about the incoming method call.</param>
        /// <param name="getNext">A <c>GetNextInterceptionBehaviorDelegate</c> you can call to get the next interception behavior delegate.</param>
        /// <returns>Returns <c>IMethodReturn</c>.</returns>
        public new IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            // Because this class lists IInterceptionBehavior again, calls made through that
            // interface reach this method rather than the hidden base Invoke.
            ArgumentValidator.ValidateForNotNull("getNext", getNext);

            // Unlike the base behavior, this logs every argument value, with sensitive content
            // excluded.
            var logMethodInputs = true;
            LogMethodInvoked(input, logMethodInputs);

            // Exceptions from the target come back inside methodReturn rather than being thrown,
            // so they are logged before the result is passed on.
            var methodReturn = getNext().Invoke(input, getNext) as IMethodReturn;

            var logMethodOutputs = true;
            // When the call fails, outputs are skipped even though this is true. Only the failure
            // entries are written.
            LogMethodCompleted(input, methodReturn, logMethodOutputs);

            return methodReturn;
        }

        #endregion
    }
}
