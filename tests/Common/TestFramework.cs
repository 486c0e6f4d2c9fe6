using System.Web.Util;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("Tests.Common.TestFramework", "Tests")]

namespace Tests.Common
{
    /// <summary>
    /// xunit's framework with one setting for Mono: there the first HttpUtility call (082's activity
    /// links) looks its encoder up in the web configuration, which switches the whole process to the
    /// web configuration system and empties appSettings for every later test. An encoder set first
    /// keeps the tests' App.config in force.
    /// </summary>
    public class TestFramework : XunitTestFramework
    {
        public TestFramework(IMessageSink messageSink) : base(messageSink)
        {
            HttpEncoder.Current = new HttpEncoder();
        }
    }
}
