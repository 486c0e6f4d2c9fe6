using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools
{
    /// <summary>
    /// Starts the checks of the parameters of an operation.
    /// </summary>
    public class Checker
    {
        /// <summary>
        /// Starts the checks of one parameter.
        /// </summary>
        public ParameterChecker<T> Parameter<T>(T value, string name = null)
        {
            return new ParameterChecker<T>(value, name);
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
            validation(new Checker());
        }

        public static void Run(DSErrorCode errorCode, string userMessage, object[] messageArgs, Action<Checker> validation)
        {
            try
            {
                validation(new Checker());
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
