using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;

namespace Tests.Common
{
    /// <summary>
    /// A local listener for the program's WCF service contracts (at http://localhost:18441/core/NAME.svc,
    /// the addresses of the tests' App.config): reads each call with the contract's own serializers (preserving
    /// references for an operation marked so),
    /// records it, and answers with what it is told to (else the default of the return type), and with the ref arguments as the
    /// answer leaves them. Each call is
    /// served on a thread of its own, so an answer may itself call a service here (as the core calls itself).
    /// </summary>
    public sealed class CoreServiceListener : IDisposable
    {
        private readonly HttpListener http = new HttpListener();
        private readonly Dictionary<string, Operations> services = new Dictionary<string, Operations>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
        private readonly Uri address;

        /// <summary>A listener at another address of the tests' App.config (the SDK services' at http://localhost:18484/sdk/).</summary>
        public CoreServiceListener(string address = "http://localhost:18441/core/")
        {
            this.address = new Uri(address);
        }

        /// <summary>The calls received, in order: operation name and arguments.</summary>
        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public CoreServiceListener Host<TContract>(string name)
        {
            services[address.AbsolutePath + name + ".svc"] = new Operations(this, ContractDescription.GetContract(typeof(TContract)));
            if (!http.IsListening)
            {
                // A call that an answer makes while its caller waits needs a connection of its own (an earlier test's
                // service point for the address keeps the limit it was made with).
                ServicePointManager.DefaultConnectionLimit = 16;
                ServicePointManager.FindServicePoint(address).ConnectionLimit = 16;
                http.Prefixes.Add(address.AbsoluteUri);
                http.Start();
                http.BeginGetContext(Serve, null);
            }

            return this;
        }

        public CoreServiceListener On(string operation, Func<object[], object> answer)
        {
            answers[operation] = answer;
            return this;
        }

        /// <summary>The service hosted under its contract, each operation answered by the service itself (its fault as it throws it).</summary>
        public CoreServiceListener Host<TContract>(string name, TContract service)
        {
            Host<TContract>(name);
            foreach (OperationDescription operation in ContractDescription.GetContract(typeof(TContract)).Operations)
            {
                System.Reflection.MethodInfo method = operation.SyncMethod;
                On(operation.Name, a =>
                {
                    try
                    {
                        return method.Invoke(service, a);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        throw;
                    }
                });
            }

            return this;
        }

        /// <summary>The arguments of every call of the operation.</summary>
        public IList<object[]> CallsOf(string operation)
        {
            lock (Calls)
            {
                return Calls.Where(c => c.Key == operation).Select(c => c.Value).ToList();
            }
        }

        public void Dispose()
        {
            http.Close();
        }

        /// <summary>A SOAP 1.1 call (basicHttpBinding): the action in the SOAPAction header, the reply or fault in the body.</summary>
        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = http.EndGetContext(result);
                http.BeginGetContext(Serve, null);
            }
            catch (Exception)
            {
                return; // closed
            }

            Operations service;
            if (!services.TryGetValue(context.Request.Url.AbsolutePath, out service))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }

            Message reply;
            try
            {
                var request = Message.CreateMessage(XmlReader.Create(context.Request.InputStream), int.MaxValue, MessageVersion.Soap11);
                request.Headers.Action = context.Request.Headers["SOAPAction"].Trim('"');
                reply = service.Handle(request);
            }
            catch (Exception e)
            {
                reply = Message.CreateMessage(MessageVersion.Soap11, MessageFault.CreateFault(new FaultCode("Server"), e.Message), null);
            }

            context.Response.StatusCode = reply.IsFault ? 500 : 200;
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (var writer = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                reply.WriteMessage(writer);
            }

            context.Response.Close();
        }

        private class Operations
        {
            private readonly CoreServiceListener listener;
            private readonly ContractDescription contract;

            public Operations(CoreServiceListener listener, ContractDescription contract)
            {
                this.listener = listener;
                this.contract = contract;
            }

            public Message Handle(Message request)
            {
                var operation = contract.Operations.First(o => o.Messages[0].Action == request.Headers.Action);
                var serializers = operation.Behaviors.Find<PreserveReferencesAttribute>() != null ? new PreserveReferencesOperationBehavior(operation) : new DataContractSerializerOperationBehavior(operation);
                var body = request.GetReaderAtBodyContents();
                body.ReadStartElement();
                var args = operation.Messages[0].Body.Parts.Select(p => body.IsStartElement(p.Name, p.Namespace)
                    ? serializers.CreateSerializer(p.Type, p.Name, p.Namespace, operation.KnownTypes).ReadObject(body) : null).ToArray();
                lock (listener.Calls)
                {
                    listener.Calls.Add(new KeyValuePair<string, object[]>(operation.Name, args));
                }

                Func<object[], object> answer;
                object result;
                try
                {
                    result = listener.answers.TryGetValue(operation.Name, out answer) ? answer(args) : null;
                }
                catch (FaultException fault)
                {
                    // A fault of the program's own service goes back with its code; the code's number is no XML name, so the
                    // error's name is sent (ExceptionHandler.GetFaultExceptionCode reads either).
                    int number;
                    var code = int.TryParse(fault.Code.Name, out number) ? new FaultCode(((ErrorCode)number).ToString()) : fault.Code;
                    return Message.CreateMessage(request.Version, MessageFault.CreateFault(code, fault.Reason), fault.Action);
                }

                var reply = operation.Messages[1].Body;
                var refs = reply.Parts.Select(p => args[operation.Messages[0].Body.Parts.IndexOf(operation.Messages[0].Body.Parts.First(q => q.Name == p.Name))]).ToArray();
                return Message.CreateMessage(request.Version, operation.Messages[1].Action, new Reply(reply, result, refs, serializers, operation));
            }
        }

        private class Reply : BodyWriter
        {
            private readonly MessageBodyDescription body;
            private readonly object result;
            private readonly object[] refs;
            private readonly DataContractSerializerOperationBehavior serializers;
            private readonly OperationDescription operation;

            public Reply(MessageBodyDescription body, object result, object[] refs, DataContractSerializerOperationBehavior serializers, OperationDescription operation) : base(true)
            {
                this.body = body;
                this.result = result;
                this.refs = refs;
                this.serializers = serializers;
                this.operation = operation;
            }

            protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
            {
                writer.WriteStartElement(body.WrapperName, body.WrapperNamespace);
                var value = body.ReturnValue;
                if (value != null && value.Type != typeof(void))
                {
                    serializers.CreateSerializer(value.Type, value.Name, value.Namespace, operation.KnownTypes).WriteObject(writer, result);
                }

                for (int i = 0; i < refs.Length; i++)
                {
                    var part = body.Parts[i];
                    serializers.CreateSerializer(part.Type, part.Name, part.Namespace, operation.KnownTypes).WriteObject(writer, refs[i]);
                }

                writer.WriteEndElement();
            }
        }
    }
}
