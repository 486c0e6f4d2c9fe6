using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace Tests.Common
{
    /// <summary>
    /// A local listener for the program's WCF service contracts (at http://localhost:18441/core/NAME.svc,
    /// the addresses of the tests' App.config): reads each call with the contract's own serializers,
    /// records it, and answers with what it is told to (else the default of the return type).
    /// </summary>
    public sealed class CoreServiceListener : IDisposable
    {
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();
        private readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();

        /// <summary>The calls received, in order: operation name and arguments.</summary>
        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public CoreServiceListener Host<TContract>(string name)
        {
            var host = new ServiceHost(new Operations(this, ContractDescription.GetContract(typeof(TContract))));
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            host.AddServiceEndpoint(typeof(IAnyOperation), binding, "http://localhost:18441/core/" + name + ".svc");
            host.Open();
            hosts.Add(host);
            return this;
        }

        public CoreServiceListener On(string operation, Func<object[], object> answer)
        {
            answers[operation] = answer;
            return this;
        }

        /// <summary>The arguments of every call of the operation.</summary>
        public IList<object[]> CallsOf(string operation) => Calls.Where(c => c.Key == operation).Select(c => c.Value).ToList();

        public void Dispose()
        {
            hosts.ForEach(h => h.Close());
        }

        [ServiceContract]
        public interface IAnyOperation
        {
            [OperationContract(Action = "*", ReplyAction = "*")]
            Message Handle(Message request);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, AddressFilterMode = AddressFilterMode.Any)]
        private class Operations : IAnyOperation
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
                var serializers = new DataContractSerializerOperationBehavior(operation);
                var body = request.GetReaderAtBodyContents();
                body.ReadStartElement();
                var args = operation.Messages[0].Body.Parts.Select(p => body.IsStartElement(p.Name, p.Namespace)
                    ? serializers.CreateSerializer(p.Type, p.Name, p.Namespace, operation.KnownTypes).ReadObject(body) : null).ToArray();
                listener.Calls.Add(new KeyValuePair<string, object[]>(operation.Name, args));

                Func<object[], object> answer;
                object result = listener.answers.TryGetValue(operation.Name, out answer) ? answer(args) : null;
                var reply = operation.Messages[1].Body;
                return Message.CreateMessage(request.Version, operation.Messages[1].Action, new Reply(reply, result, serializers, operation));
            }
        }

        private class Reply : BodyWriter
        {
            private readonly MessageBodyDescription body;
            private readonly object result;
            private readonly DataContractSerializerOperationBehavior serializers;
            private readonly OperationDescription operation;

            public Reply(MessageBodyDescription body, object result, DataContractSerializerOperationBehavior serializers, OperationDescription operation) : base(true)
            {
                this.body = body;
                this.result = result;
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

                writer.WriteEndElement();
            }
        }
    }
}
