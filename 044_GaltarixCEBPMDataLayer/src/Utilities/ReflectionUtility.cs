/*
 * Turns lambdas such as x => x.Name into the name of the member they access, for parameterless or
 * typed lambdas, one at a time or in a batch; every path ends in ExtractPropertyName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Galtarix.CEBPM.DataLayer.Utilities
{
    internal static class ReflectionUtility
    {
        public static string GetPropertyName(Expression<Func<object>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            return ExtractPropertyName(expression);
        }

        public static string GetPropertyName<T>(Expression<Func<T, object>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            return ExtractPropertyName(expression);
        }

        public static IEnumerable<string> GetPropertyNames<T>(params Expression<Func<T, object>>[] expressions)
        {
            if (expressions == null)
            {
                throw new ArgumentNullException("expressions");
            }

            // Lazy: names are extracted only when the result is enumerated, so a null element
            // throws then, not here.
            return expressions.Select(GetPropertyName);
        }

        private static string ExtractPropertyName(LambdaExpression expression)
        {
            // A value-type member boxed to object arrives wrapped in a Convert node, so x => x.Id
            // with an int Id is unwrapped through Operand; any other body shape throws.
            var memberExpression = (expression.Body as MemberExpression) ?? ((UnaryExpression)expression.Body).Operand as MemberExpression;
            return memberExpression.Member.Name;
        }
    }
}
