/*
 * Assertion kinds for a test, numbered 0 to 3 by position; an unset value reads as
 * ActivityScriptAssertion.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TestAssertionType
    {
        [EnumMember]
        ActivityScriptAssertion,
        [EnumMember]
        VariableValue,
        [EnumMember]
        State,
        [EnumMember]
        Event,
        // Members the repositories (017, 037, 054) name.

    }
}
