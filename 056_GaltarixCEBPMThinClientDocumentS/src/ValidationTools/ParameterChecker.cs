using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools
{
    /// <summary>
    /// A parameter checker whose failure is raised after all checks of an operation have run.
    /// </summary>
    internal interface IDeferredCheck
    {
        void ThrowIfFailed();
    }

    /// <summary>
    /// Checks of one parameter, chained; a failed check raises an <see cref="ArgumentException"/>
    /// and the checks after it are skipped. Inside an operation's validation the failure is raised
    /// when the validation ends, so a WithMsg after the checks can still give its message.
    /// </summary>
    public class ParameterChecker<T> : IDeferredCheck
    {
        private readonly T _value;
        private readonly string _name;
        private readonly bool _deferred;
        private Exception _failure;

        internal ParameterChecker(T value, string name, bool deferred = false)
        {
            _value = value;
            _name = name;
            _deferred = deferred;
            ExceptionFactory = new ExceptionFactory(name);
        }

        public ExceptionFactory ExceptionFactory { get; private set; }

        /// <summary>
        /// Replaces the message of a failed check before it is raised.
        /// </summary>
        public ParameterChecker<T> WithMsg(string message)
        {
            if (_failure != null)
            {
                _failure = new ArgumentException(message, _name, _failure);
            }

            return this;
        }

        void IDeferredCheck.ThrowIfFailed()
        {
            if (_failure != null)
            {
                throw _failure;
            }
        }

        public ParameterChecker<T> IsNotNull()
        {
            if (_failure == null && _value == null)
            {
                Fail(new ArgumentNullException(_name));
            }

            return this;
        }

        /// <summary>Fails for null and for empty strings and collections.</summary>
        public ParameterChecker<T> IsNotEmpty()
        {
            IsNotNull();
            var enumerable = _value as IEnumerable;
            if (_failure == null && enumerable != null && !enumerable.Cast<object>().Any())
            {
                Fail(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must not be empty.", _name), _name));
            }

            return this;
        }

        public ParameterChecker<T> IsNotNullOrWhiteSpace()
        {
            if (_failure == null && string.IsNullOrWhiteSpace(_value as string))
            {
                Fail(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must not be empty.", _name), _name));
            }

            return this;
        }

        /// <summary>Fails for negative numbers.</summary>
        public ParameterChecker<T> IsPositive()
        {
            if (_failure == null && System.Convert.ToDouble(_value, CultureInfo.InvariantCulture) < 0)
            {
                Fail(new ArgumentOutOfRangeException(_name));
            }

            return this;
        }

        public ParameterChecker<T> IsGreaterThanZero()
        {
            if (_failure == null && System.Convert.ToDouble(_value, CultureInfo.InvariantCulture) <= 0)
            {
                Fail(new ArgumentOutOfRangeException(_name));
            }

            return this;
        }

        /// <summary>Fails unless the value is the id of a repository object (a Guid); a null id passes (IsNotNull refuses it).</summary>
        public ParameterChecker<T> IsValidId()
        {
            Guid id;
            if (_failure == null && _value != null && !Guid.TryParse(_value as string, out id))
            {
                Fail(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not a valid id: {1}.", _name, _value), _name));
            }

            return this;
        }

        /// <summary>Fails unless the collection has at least the given number of items.</summary>
        public ParameterChecker<T> ContainsAtLeast(int count)
        {
            var enumerable = _value as IEnumerable;
            if (_failure == null && (enumerable == null || enumerable.Cast<object>().Count() < count))
            {
                Fail(new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must contain at least {1} items.", _name, count), _name));
            }

            return this;
        }

        private void Fail(Exception failure)
        {
            if (!_deferred)
            {
                throw failure;
            }

            _failure = failure;
        }
    }
}
