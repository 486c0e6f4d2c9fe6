using System;
using System.Linq;
using Galtarix.GenerativeAI.Completions;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using Stubs.ModelServer;
using Xunit;
using Provider = Galtarix.GenerativeAI.Interfaces.Dtos.Provider;

namespace Tests.GenerativeAICompletions
{
    public class CompletionsTests
    {
        internal static readonly TextRegion[][] Regions = { new[] { new TextRegion { Text = "ACME Corp" }, new TextRegion { Text = "Invoice" } }, new TextRegion[0] };
        internal static readonly KeyValuePair[][] Pairs = { new[] { new KeyValuePair { Key = "Invoice Number", Value = "INV-4711" } }, new[] { new KeyValuePair { Key = "Total", Value = "99.50" } } };
        internal static readonly FieldDefinition[] Definitions = { new FieldDefinition { Name = "Invoice Number", Description = "the invoice's number" }, new FieldDefinition { Name = "Total" }, new FieldDefinition { Name = "Due Date" } };

        [Fact]
        public void NarrativeTextListsEachPageWithItsRegionsAndPairs()
        {
            string text = Completions.GetNarrativeText(new byte[3][], Regions, Pairs);

            Assert.Equal(new[] { "Page 1:", "ACME Corp", "Invoice", "Invoice Number: INV-4711", "Page 2:", "Total: 99.50", "Page 3:", "" }, text.Split('\n').Select(l => l.TrimEnd('\r')));
        }

        [Fact]
        public void ModelServerGivesTheFieldValues()
        {
            using (var server = new ChatCompletionsServer())
            {
                var configuration = new Configuration { Provider = Provider.Azure, ApiUrl = server.Url, Model = "gpt", AuthenticationType = AuthenticationType.ApiKey, ApiKey = "key" };

                var result = Completions.Run(new ProviderFactory().Create(Provider.Azure), new byte[2][], Regions, Pairs, Definitions, configuration);

                Assert.Equal(new[] { "Invoice Number=INV-4711", "Total=99.50", "Due Date=" }, result.FieldResults.Select(f => f.Name + "=" + f.Value));
                Assert.True(result.TokensUsage > 0);
                Assert.Null(result.FinishReason);
            }
        }

        [Fact]
        public void ModelServerErrorIsRaisedWithItsMessage()
        {
            using (var server = new ChatCompletionsServer())
            {
                var configuration = new Configuration { Provider = Provider.ChatGPT, ApiUrl = server.Url, Model = "gpt", AuthenticationType = AuthenticationType.AccessToken };

                var error = Assert.ThrowsAny<Exception>(() => Completions.Run(new ProviderFactory().Create(Provider.ChatGPT), new byte[1][], Regions, Pairs, Definitions, configuration));

                Assert.Contains("No API key provided.", error.Message);
            }
        }

        [Fact]
        public void TruncatedAnswerIsAnErrorAndAnUnreadableOneGivesNoFields()
        {
            const string truncated = "{\"choices\":[{\"message\":{\"content\":\"[{\\\"name\\\": \\\"Total\"},\"finish_reason\":\"length\"}]}";
            const string prose = "{\"choices\":[{\"message\":{\"content\":\"I cannot tell.\"},\"finish_reason\":\"stop\"}]}";

            Assert.ThrowsAny<Exception>(() => Galtarix.GenerativeAI.Completions.Provider.GetMessageContent(truncated));
            Assert.Equal("[]", Galtarix.GenerativeAI.Completions.Provider.GetMessageContent(prose));
        }
    }
}
