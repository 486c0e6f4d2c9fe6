/*
 * Tests JsonExpressionEvaluator. It reads a value by a dotted path with array indexes, converts it
 * to the requested return type and reports the matching variable type through the ref argument. It
 * updates a property inside a JSON document. It also maps empty input, a path without a match and
 * an unconvertible value to distinct user error codes.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.JsonExpression;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.Core
{
    public class JsonExpressionTests
    {
        /// <summary>
        /// Wraps a path in a JSON expression value with the type the result is converted to.
        /// </summary>
        private static JsonExpressionVariableValue Expression(string path, JsonExpressionVarReturnType returnType)
        {
            var value = new JsonExpressionVariableValue { ReturnType = returnType };
            value.JsonExpression.ExpressionText = path;
            return value;
        }

        [Fact]
        public void AJsonPathIsReadAsTheVariableTypeAndAPropertyIsUpdated()
        {
            var type = VariableType.String;
            // Index 1 picks the second item, so qty is 7. The Int64 return type sets the ref type
            // to Integer, replacing its starting value of String.
            var count = JsonExpressionEvaluator.EvaluateJsonExpression("{\"order\":{\"items\":[{\"qty\":3},{\"qty\":7}]}}", Expression("order.items[1].qty", JsonExpressionVarReturnType.Int64), "qty", ref type);

            // The string "true" is written as a JSON boolean, and the spaced input comes back
            // compact.
            var updated = JsonExpressionEvaluator.EvaluateUpdateJsonVariable(Expression("order.paid", JsonExpressionVarReturnType.Boolean), "{\"order\": {\"paid\": false}}", "true");

            Assert.Equal(7, count);
            Assert.Equal(VariableType.Integer, type);
            Assert.Equal("{\"order\":{\"paid\":true}}", updated);
        }

        [Fact]
        public void EmptyJsonAMissingPathAndAnUnparsableValueAreUserErrors()
        {
            var type = VariableType.String;

            // Whitespace-only JSON counts as empty.
            var empty = Assert.Throws<UserException>(() => JsonExpressionEvaluator.EvaluateJsonExpression(" ", Expression("a", JsonExpressionVarReturnType.String), "v", ref type));
            // The root is an array and its first element has only a, so the path [0].b matches
            // nothing.
            var missing = Assert.Throws<UserException>(() => JsonExpressionEvaluator.EvaluateJsonExpression("[{\"a\":1}]", Expression("[0].b", JsonExpressionVarReturnType.String), "v", ref type));
            // The text x cannot be converted to a Double, which gives the parse error code rather
            // than no results.
            var unparsable = Assert.Throws<UserException>(() => JsonExpressionEvaluator.EvaluateJsonExpression("{\"a\":\"x\"}", Expression("a", JsonExpressionVarReturnType.Double), "v", ref type));

            Assert.Equal(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionEmptyJsonValue, empty.ErrorCode);
            Assert.Equal(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionNoResults, missing.ErrorCode);
            Assert.Equal(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionParseReturnData, unparsable.ErrorCode);
        }
    }
}
