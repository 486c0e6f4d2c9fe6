using System;
using System.Collections.Generic;
using Agility.Common.Validation;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;

namespace DalsaTix.Common.Logging
{
    /// <summary>
    /// Provides a Unity interceptor that logs the invocation and outcome of a call to an intercepted method.  The resulting log messages include
    /// the name of the method including its declaring type.
    /// </summary>
    public class LogMethodInterceptionBehavior : IInterceptionBehavior
    {
        #region IInterceptionBehavior Members

        /// <summary>
        /// Specifies that this behavior will execute.
        /// </summary>
        public bool WillExecute
        {
            get
            {
                // Always true, so logging runs for every intercepted call and is never skipped by
                // the pipeline.
                return true;
            }
        }

        /// <summary>
        /// Invokes this behavior and logs a message for the given method invocation.
        /// <para>
        /// Note: Expectation is that the IInterceptionBeavior will envelope or exist further up the interceptor chain than other behaviors.
        /// </para>
        /// </summary>
        /// <param name="input">A <c>IMethodInvocation</c> that contains information about the incoming method call.</param>
        /// <param name="getNext">A <c>GetNextInterceptionBehaviorDelegate</c> you can call to get the next interception behavior delegate.</param>
        /// <returns>Returns <c>IMethodReturn</c>.</returns>
        public IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext)
        {
            // getNext is required to continue the chain. input is checked later, inside
            // LogMethodInvoked, before any logging happens.
            ArgumentValidator.ValidateForNotNull("getNext", getNext);

            // This base behavior logs only method identity. LogMethodWithIOInterceptionBehavior
            // passes true here to add arguments and outputs.
            var logMethodInputs = false;
            // Logged before the call, so an invocation shows up in the log even if the call never
            // returns.
            LogMethodInvoked(input, logMethodInputs);

            // Exceptions thrown by the target are carried in the returned IMethodReturn rather
            // than thrown here. This lets LogMethodCompleted see and log them, and the return
            // value is handed back unchanged.
            var methodReturn = getNext().Invoke(input, getNext) as IMethodReturn;

            var logMethodOutputs = false;
            // Runs after the rest of the chain so it records the final outcome, including failures
            // raised by behaviors further down.
            LogMethodCompleted(input, methodReturn, logMethodOutputs);

            return methodReturn;
        }

        /// <summary>
        /// Allows you to specify which interfaces can be intercepted by this interception behavior.
        /// </summary>
        /// <remarks>
        /// This method returns with an empty collection because this behavior does not not require a set of interfaces in order to intercept a call.
        /// </remarks>
        /// <returns>Method returns with an empty collection because this behavior does not not require a set of interfaces in order to intercept a call.</returns>
        public IEnumerable<Type> GetRequiredInterfaces()
        {
            // Empty because logging needs no extra interfaces added to the proxy. Only the
            // interface being registered is intercepted.
            return Type.EmptyTypes;
        }

        #endregion

        /// <summary>
        /// Handles logging of a method invocation.
        /// </summary>
        /// <param name="methodInvocation">Identifies the invoked method.</param>
        /// <param name="logMethodInputs">Indicates whether this method should log and inputs of the call.</param>
        protected void LogMethodInvoked(IMethodInvocation methodInvocation, bool logMethodInputs)
        {
            // Checked here rather than in Invoke, because both Invoke implementations pass input
            // straight through.
            ArgumentValidator.ValidateForNotNull("methodInvocation", methodInvocation);

            // This entry is written regardless of logMethodInputs. The flag only adds the argument
            // entries that follow.
            Logger.Log(LogMessage.MethodInvokedWithDetails, LogCategory.AOP, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase);

            // Log method inputs if requested
            if (logMethodInputs)
            {
                // When there are no arguments, no input header entry is written at all.
                if (methodInvocation.Arguments.Count > 0)
                {
                    // Argument values are logged with sensitive content excluded.
                    const bool includeSensitive = false;
                    Logger.Log(LogMessage.MethodInputParameters, LogCategory.Information, includeSensitive);
                    // Index order follows the parameter order of the intercepted method, so each
                    // value is paired with its own parameter name.
                    for (int argument = 0; argument < methodInvocation.Arguments.Count; argument++)
                        Logger.Log(LogMessage.MethodParameter, LogCategory.Information, includeSensitive, methodInvocation.Arguments.ParameterName(argument), methodInvocation.Arguments[argument]);
                }
            }
        }

        /// <summary>
        /// Handles logging of method completion.
        /// </summary>
        /// <param name="methodInvocation">Identifies the invoked method.</param>
        /// <param name="methodReturn">Identifies the returned result from the method invocation.</param>
        /// <param name="logMethodOutputs">Indicates whether this method should log the outputs of the call.</param>
        protected void LogMethodCompleted(IMethodInvocation methodInvocation, IMethodReturn methodReturn, bool logMethodOutputs)
        {
            // Both are required. Invoke passes the result of the rest of the chain here without
            // checking it.
            ArgumentValidator.ValidateForNotNull("methodInvocation", methodInvocation);
            ArgumentValidator.ValidateForNotNull("methodReturn", methodReturn);

            // A non-null Exception means the call failed. Outputs and the return value are then
            // not logged even when logMethodOutputs is true.
            if (methodReturn.Exception != null)
            {
                // Failures are logged under the EmergencyResponse category, separate from the AOP
                // category used for normal invoke and complete entries.
                Logger.Log(LogMessage.MethodFailedWithDetails, LogCategory.EmergencyResponse, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase, methodReturn.Exception);
                // Only one level of inner exception is logged. Deeper nesting is reached only
                // through the outer exception logged above.
                if (methodReturn.Exception.InnerException != null)
                {
                    const bool includeSensitive = false;
                    Logger.Log(LogMessage.MethodFailedWithInnerException, LogCategory.Error, includeSensitive, methodReturn.Exception.InnerException);
                }
            }
            else
            {
                Logger.Log(LogMessage.MethodCompletedWithDetails, LogCategory.AOP, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase);

                // Log method outputs if requested
                if (logMethodOutputs)
                {
                    // Outputs holds out and ref parameters only. The return value is logged
                    // separately below.
                    if (methodReturn.Outputs.Count > 0)
                    {
                        const bool includeSensitive = false;
                        Logger.Log(LogMessage.MethodOutputParameters, LogCategory.Information, includeSensitive);
                        for (int argument = 0; argument < methodReturn.Outputs.Count; argument++)
                            Logger.Log(LogMessage.MethodParameter, LogCategory.Information, includeSensitive, methodReturn.Outputs.ParameterName(argument), methodReturn.Outputs[argument]);
                    }

                    // A null return value, which includes any void method, produces no return
                    // value entry.
                    if (methodReturn.ReturnValue != null)
                    {
                        const bool includeSensitive = false;
                        Logger.Log(LogMessage.MethodReturnValue, LogCategory.Information, includeSensitive, methodReturn.ReturnValue); 
                    }
                }
            }
        }

    }
}
