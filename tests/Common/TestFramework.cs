using System.Net;
using System.Web.Util;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("Tests.Common.TestFramework", "Tests")]

namespace Tests.Common
{
    /// <summary>
    /// xunit's framework with two settings for Mono: there the first HttpUtility call (082's activity
    /// links) looks its encoder up in the web configuration, which switches the whole process to the
    /// web configuration system and empties appSettings for every later test. An encoder set first
    /// keeps the tests' App.config in force. And Mono's HTTP listener closes a kept-alive connection
    /// after 15 s idle, while a client keeps one for 100 s: a WCF call sent on it as it closes fails.
    /// Clients let theirs go after 10 s.
    /// </summary>
    public class TestFramework : XunitTestFramework
    {
        public TestFramework(IMessageSink messageSink) : base(messageSink)
        {
            HttpEncoder.Current = new HttpEncoder();
            ServicePointManager.MaxServicePointIdleTime = 10000;
        }
    }
}
