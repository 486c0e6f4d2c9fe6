// Stands in for the outside model server (OpenAI-compatible chat completions) that the
// generative-AI completion providers call. It listens on this machine only. It answers an
// extraction prompt by looking up each requested field among the document's "key: value" lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.ModelServer
{
    /// <summary>
    /// Answers every request on any path or method, one at a time, on a background thread bound to
    /// a free loopback port. Unlike the OpenAI service, it accepts any key except a missing or bare
    /// "Bearer" one, and its reply has no id or created field.
    /// </summary>
    public sealed class ChatCompletionsServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;

        public ChatCompletionsServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Url = $"http://127.0.0.1:{port}/v1/chat/completions";
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Url { get; }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                var authorization = context.Request.Headers["Authorization"] ?? context.Request.Headers["api-key"];
                JObject answer;
                if (string.IsNullOrEmpty(authorization) || authorization == "Bearer")
                {
                    context.Response.StatusCode = 401;
                    answer = new JObject { ["error"] = new JObject { ["message"] = "No API key provided." } };
                }
                else
                {
                    try
                    {
                        answer = Complete(JObject.Parse(body));
                    }
                    catch (Exception ex)
                    {
                        context.Response.StatusCode = 400;
                        answer = new JObject { ["error"] = new JObject { ["message"] = "Not a chat completion request: " + ex.Message } };
                    }
                }

                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static JObject Complete(JObject request)
        {
            var message = request["messages"].Last;
            var content = message["content"];
            string prompt = content.Type == JTokenType.Array
                ? string.Join("\n", content.Select(part => (string)part["text"]))
                : (string)content;

            var lines = prompt.Split('\n').Select(line => line.TrimEnd('\r')).ToList();
            int fieldsAt = lines.IndexOf("Fields:");
            int documentAt = lines.IndexOf("Document:");
            var fields = lines.Skip(fieldsAt + 1).TakeWhile(line => line.StartsWith("- "))
                .Select(line => line.Substring(2).Split(':')[0].Trim());
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in lines.Skip(documentAt + 1).Where(line => line.Contains(": ")))
            {
                int colon = line.IndexOf(": ", StringComparison.Ordinal);
                string key = line.Substring(0, colon).Trim();
                if (!values.ContainsKey(key))
                {
                    values[key] = line.Substring(colon + 2).Trim();
                }
            }

            var result = new JArray(fields.Select(field => new JObject
            {
                ["name"] = field,
                ["value"] = values.TryGetValue(field, out var value) ? value : string.Empty
            }));
            string answer = result.ToString();
            // Real servers count tokenizer tokens, but here usage counts words split on spaces and
            // newlines, so the prompt "Fields:\n- name" gives 3 prompt tokens.
            int promptTokens = prompt.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
            int completionTokens = answer.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;

            return new JObject
            {
                ["object"] = "chat.completion",
                ["model"] = request["model"],
                ["choices"] = new JArray(new JObject
                {
                    ["index"] = 0,
                    ["message"] = new JObject { ["role"] = "assistant", ["content"] = answer },
                    ["finish_reason"] = "stop"
                }),
                ["usage"] = new JObject
                {
                    ["prompt_tokens"] = promptTokens,
                    ["completion_tokens"] = completionTokens,
                    ["total_tokens"] = promptTokens + completionTokens
                }
            };
        }
    }
}
