using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Tests.Common
{
    /// <summary>
    /// A stand-in for a service contract (an interface): answers the calls it is told to answer,
    /// records every call, and returns the default value for the others.
    /// </summary>
    public class Fake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> _answers = new Dictionary<string, Func<object[], object>>();

        public Fake() : base(typeof(T))
        {
        }

        public T Object => (T)GetTransparentProxy();

        /// <summary>The calls made, in order: method name and arguments.</summary>
        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public Fake<T> On(string method, Func<object[], object> answer)
        {
            _answers[method] = answer;
            return this;
        }

        /// <summary>The arguments of every call of the method.</summary>
        public IList<object[]> CallsOf(string method) => Calls.Where(c => c.Key == method).Select(c => c.Value).ToList();

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            Calls.Add(new KeyValuePair<string, object[]>(call.MethodName, call.Args));
            try
            {
                object result;
                Func<object[], object> answer;
                if (_answers.TryGetValue(call.MethodName, out answer))
                {
                    result = answer(call.Args);
                }
                else
                {
                    var type = ((MethodInfo)call.MethodBase).ReturnType;
                    result = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                }

                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }
    }
}
