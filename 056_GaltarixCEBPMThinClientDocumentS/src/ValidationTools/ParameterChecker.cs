using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools
{
    /// <summary>
    /// Checks of one parameter; each check throws an <see cref="ArgumentException"/> when it fails
    /// and returns the checker otherwise, so checks can be chained.
    /// </summary>
    public class ParameterChecker<T>
    {
        private readonly T _value;
        private readonly string _name;

        internal ParameterChecker(T value, string name)
        {
            _value = value;
            _name = name;
            ExceptionFactory = new ExceptionFactory(name);
        }

        public ExceptionFactory ExceptionFactory { get; private set; }

        public ParameterChecker<T> IsNotNull()
        {
            if (_value == null)
            {
                throw new ArgumentNullException(_name);
            }

            return this;
        }

        /// <summary>Fails for null and for empty strings and collections.</summary>
        public ParameterChecker<T> IsNotEmpty()
        {
            IsNotNull();
            var enumerable = _value as IEnumerable;
            if (enumerable != null && !enumerable.Cast<object>().Any())
            {
                ExceptionFactory.ThrowArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must not be empty.", _name));
            }

            return this;
        }

        public ParameterChecker<T> IsNotNullOrWhiteSpace()
        {
            if (string.IsNullOrWhiteSpace(_value as string))
            {
                ExceptionFactory.ThrowArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must not be empty.", _name));
            }

            return this;
        }

        /// <summary>Fails for negative numbers.</summary>
        public ParameterChecker<T> IsPositive()
        {
            if (System.Convert.ToDouble(_value, CultureInfo.InvariantCulture) < 0)
            {
                throw new ArgumentOutOfRangeException(_name);
            }

            return this;
        }

        public ParameterChecker<T> IsGreaterThanZero()
        {
            if (System.Convert.ToDouble(_value, CultureInfo.InvariantCulture) <= 0)
            {
                throw new ArgumentOutOfRangeException(_name);
            }

            return this;
        }

        /// <summary>Fails unless the value is the id of a repository object (a Guid).</summary>
        public ParameterChecker<T> IsValidId()
        {
            Guid id;
            if (!Guid.TryParse(_value as string, out id))
            {
                ExceptionFactory.ThrowArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is not a valid id: {1}.", _name, _value));
            }

            return this;
        }

        /// <summary>Fails unless the collection has at least the given number of items.</summary>
        public ParameterChecker<T> ContainsAtLeast(int count)
        {
            var enumerable = _value as IEnumerable;
            if (enumerable == null || enumerable.Cast<object>().Count() < count)
            {
                ExceptionFactory.ThrowArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} must contain at least {1} items.", _name, count));
            }

            return this;
        }
    }
}
