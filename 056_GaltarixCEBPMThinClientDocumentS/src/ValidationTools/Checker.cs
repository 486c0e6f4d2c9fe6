using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools
{
    /// <summary>
    /// Starts the checks of the parameters of an operation.
    /// </summary>
    public class Checker
    {
        private readonly bool _deferred;
        private readonly List<IDeferredCheck> _checks = new List<IDeferredCheck>();

        public Checker()
        {
        }

        internal Checker(bool deferred)
        {
            _deferred = deferred;
        }

        /// <summary>
        /// Starts the checks of one parameter.
        /// </summary>
        public ParameterChecker<T> Parameter<T>(T value, string name = null)
        {
            var checker = new ParameterChecker<T>(value, name, _deferred);
            _checks.Add(checker);
            return checker;
        }

        /// <summary>
        /// Raises the failure of the first parameter whose check failed.
        /// </summary>
        internal void ThrowIfFailed()
        {
            _checks.ForEach(c => c.ThrowIfFailed());
        }
    }

    /// <summary>
    /// Checks of parameters outside an operation scope.
    /// </summary>
    public static class Check
    {
        private static readonly Checker Checker = new Checker();

        public static ParameterChecker<T> Parameter<T>(T value, string name = null)
        {
            return Checker.Parameter(value, name);
        }
    }

    /// <summary>
    /// Runs the checks of an operation; a failed check ends the operation with the given error code.
    /// </summary>
    public static class Validation
    {
        public static void Run(Action<Checker> validation)
        {
            var checker = new Checker(true);
            validation(checker);
            checker.ThrowIfFailed();
        }

        public static void Run(DSErrorCode errorCode, string userMessage, object[] messageArgs, Action<Checker> validation)
        {
            try
            {
                Run(validation);
            }
            catch (ArgumentException e)
            {
                throw new Exceptions.DocumentServicesExceptionEx(errorCode, e.Message, e, messageArgs) { UserMessage = userMessage ?? e.Message };
            }
        }
    }

    /// <summary>
    /// Raises the exceptions of failed checks.
    /// </summary>
    public class ExceptionFactory
    {
        private readonly string _parameterName;

        internal ExceptionFactory(string parameterName)
        {
            _parameterName = parameterName;
        }

        public void ThrowArgumentException(string message)
        {
            throw new ArgumentException(message, _parameterName);
        }
    }
}
