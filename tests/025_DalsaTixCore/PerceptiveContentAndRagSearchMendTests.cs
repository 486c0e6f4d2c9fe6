/*
 * Tests three unrelated pieces: a Perceptive Content document type list read over HTTP, the filter
 * expression AzureRagCommon builds for a RAG search, and the text RagDocumentChunker normalizes.
 * The HTTP test picks a free loopback port, serves one JSON answer from a background task and
 * points an IntegrationServerCaller at it. The filter test runs under a German culture to show
 * that numbers are written with a point.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Integration.RagAI;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using Xunit;

namespace Tests.Core
{
    /// <summary>Perceptive Content document types read from JSON, RAG search filters and the text a RAG chunker keeps.</summary>
    public class PerceptiveContentAndRagSearchMendTests
    {
        [Fact]
        public void PerceptiveDocumentTypesAreReadFromAJsonAnswerWithACharset()
        {
            int port;
            // A TcpListener bound to port 0 is given a free port by the OS; it is stopped at once
            // so the HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (var listener = new HttpListener())
            {
                // HttpListener prefixes must end with a slash; the caller below gets the same
                // address without it.
                listener.Prefixes.Add(string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/", port));
                listener.Start();
                // Serves exactly one request: GetContext blocks until the caller's request
                // arrives, then the task writes a JSON body whose Content-Type carries a charset
                // parameter, the case under test.
                Task serve = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("{\"documentTypes\":[{\"id\":\"301YZ\",\"name\":\"Invoice\"}]}");
                    context.Response.ContentType = "application/json; charset=utf-8";
                    // Setting ContentLength64 before writing sends a body of fixed length rather
                    // than a chunked one.
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                var caller = new IntegrationServerCaller(string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}", port), PerceptiveContentConstants.Encoding.UTF_8);
                var types = new DocumentTypeManager(caller).GetDocumentTypes();
                // Waits at most ten seconds for the server task; the result of Wait is not
                // checked, so the asserts below decide the test.
                serve.Wait(TimeSpan.FromSeconds(10));

                Assert.Single(types);
                Assert.Equal("Invoice", types[0].Name);
            }
        }

        [Fact]
        public void ASearchFilterOnANumberIsWrittenWithAPointAndWithoutATrailingJoiner()
        {
            var index = new AzureAISearchIndex { Name = "invoices" };
            index.IndexFields.Add(new IndexField { Id = "AMOUNT", Type = IndexFieldType.Double });
            var settings = new RagSearchSettings { FilterOperator = LogicalOperatorType.And, RagFilters = new RagFilterCollection() };
            settings.RagFilters.Add(new RagFilter { IndexFieldId = "AMOUNT", IndexFieldOperator = IndexFieldOperatorType.GreaterThan, IndexFieldValue = 1.5d });
            // A filter on the field id None, with no operator or value, is expected to add
            // nothing, not even a trailing logical joiner.
            settings.RagFilters.Add(new RagFilter { IndexFieldId = "None" });

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            string filter;
            try
            {
                // Under de-DE the number 1.5 formats as 1,5, so a filter written with the current
                // culture would fail the pattern below; the saved culture is put back in finally.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                filter = AzureRagCommon.GetFilterExpression(index, settings, false);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The pattern allows one or more spaces before 1.5 and nothing after it.
            Assert.Matches(@"^AMOUNT gt +1\.5$", filter);
        }

        [Fact]
        public void ChunkTextKeepsTheWordBeforeAComma()
        {
            // The lone comma after 1200 is dropped along with the space before it, and 1200 is
            // kept.
            Assert.Equal("Total amount due 1200 payable in thirty days", new RagDocumentChunker().NormalizeText("Total amount due 1200 , payable in thirty days"));
        }
    }
}
