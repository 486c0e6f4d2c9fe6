// Stands in for Unity.Interception (not served): the contracts of interception behaviors and
// call handlers, and a container extension that wraps what the container resolves for an
// interface in a proxy (System.Runtime.Remoting's RealProxy) running the registered behaviors
// around each call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Unity.Builder;
using Unity.Extension;
using Unity.Interception.InterceptionBehaviors;
using Unity.Interception.PolicyInjection.Pipeline;
using Unity.Policy;
using Unity.Strategies;

namespace Unity.Interception.PolicyInjection.Pipeline
{
    public interface IParameterCollection : IEnumerable
    {
        int Count { get; }

        object this[int index] { get; }

        string ParameterName(int index);
    }

    public interface IMethodInvocation
    {
        IParameterCollection Arguments { get; }

        MethodBase MethodBase { get; }

        object Target { get; }

        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);

        IMethodReturn CreateExceptionMethodReturn(Exception ex);
    }

    public interface IMethodReturn
    {
        IParameterCollection Outputs { get; }

        object ReturnValue { get; }

        Exception Exception { get; }
    }

    public delegate IMethodReturn InvokeHandlerDelegate(IMethodInvocation input, GetNextHandlerDelegate getNext);

    public delegate InvokeHandlerDelegate GetNextHandlerDelegate();

    public interface ICallHandler
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext);

        int Order { get; set; }
    }
}

namespace Unity.Interception.PolicyInjection.MatchingRules
{
    public interface IMatchingRule
    {
        bool Matches(MethodBase member);
    }
}

namespace Unity.Interception.InterceptionBehaviors
{
    public delegate IMethodReturn InvokeInterceptionBehaviorDelegate(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

    public delegate InvokeInterceptionBehaviorDelegate GetNextInterceptionBehaviorDelegate();

    public interface IInterceptionBehavior
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

        IEnumerable<Type> GetRequiredInterfaces();

        bool WillExecute { get; }
    }
}

namespace Unity.Interception
{
    /// <summary>
    /// Intercepts through the interface a type was registered under.
    /// </summary>
    public class InterfaceInterceptor
    {
    }

    /// <summary>
    /// Marks a registration (interface, name) for interception with interceptor T.
    /// </summary>
    public class Interceptor<T>
        where T : InterfaceInterceptor, new()
    {
        /// <summary>
        /// Only records that the registration is intercepted. The interceptor type T is never
        /// created. Every interception here goes through a RealProxy over the registered interface,
        /// unlike Unity, whose InterfaceInterceptor builds its own proxy type.
        /// </summary>
        public void AddPolicies(Type typeFrom, Type typeTo, string name, IPolicyList policies)
        {
            InterceptionPolicy.For(typeFrom, name, policies).Intercepted = true;
        }
    }

    /// <summary>
    /// Adds behavior T to the behaviors run around the calls of a registration.
    /// </summary>
    public class InterceptionBehavior<T>
        where T : IInterceptionBehavior, new()
    {
        public void AddPolicies(Type typeFrom, Type typeTo, string name, IPolicyList policies)
        {
            // The behavior type is later created with Activator.CreateInstance on each resolve.
            // Unity instead resolves behaviors from the container, so their dependencies are
            // injected.
            InterceptionPolicy.For(typeFrom, name, policies).BehaviorTypes.Add(typeof(T));
        }
    }

    /// <summary>
    /// The container extension that applies the interception policies to resolved objects.
    /// </summary>
    public class Interception : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Context.Strategies.Add(new InterceptionStrategy(), UnityBuildStage.PostInitialization);
        }
    }

    internal sealed class InterceptionPolicy
    {
        public InterceptionPolicy()
        {
            this.BehaviorTypes = new List<Type>();
        }

        public bool Intercepted { get; set; }

        public List<Type> BehaviorTypes { get; private set; }

        public static InterceptionPolicy For(Type type, string name, IPolicyList policies)
        {
            InterceptionPolicy policy = (InterceptionPolicy)policies.Get(type, name, typeof(InterceptionPolicy));
            if (policy == null)
            {
                policy = new InterceptionPolicy();
                policies.Set(type, name, typeof(InterceptionPolicy), policy);
            }

            return policy;
        }
    }

    internal sealed class InterceptionStrategy : BuilderStrategy
    {
        public override void PostBuildUp(ref BuilderContext context)
        {
            Type registrationType = context.RegistrationType;
            if (context.Existing == null || registrationType == null || !registrationType.IsInterface || !registrationType.IsInstanceOfType(context.Existing))
            {
                return;
            }

            InterceptionPolicy policy = (InterceptionPolicy)context.List.Get(registrationType, context.Name, typeof(InterceptionPolicy));
            if (policy == null || !policy.Intercepted)
            {
                return;
            }

            // GetRequiredInterfaces is never called, so the proxy exposes only the registration
            // interface. Unity adds the interfaces a behavior asks for to its proxy.
            IInterceptionBehavior[] behaviors = policy.BehaviorTypes
                .Select(type => (IInterceptionBehavior)Activator.CreateInstance(type))
                .Where(behavior => behavior.WillExecute)
                .ToArray();
            if (behaviors.Length > 0)
            {
                context.Existing = new InterceptingProxy(context.Existing, registrationType, behaviors).GetTransparentProxy();
            }
        }
    }

    internal sealed class InterceptingProxy : RealProxy
    {
        private readonly object target;
        private readonly IInterceptionBehavior[] behaviors;

        public InterceptingProxy(object target, Type interfaceType, IInterceptionBehavior[] behaviors)
            : base(interfaceType)
        {
            this.target = target;
            this.behaviors = behaviors;
        }

        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            MethodInvocation invocation = new MethodInvocation(this.target, (MethodInfo)call.MethodBase, call.Args);

            int index = 0;
            GetNextInterceptionBehaviorDelegate getNext = null;
            getNext = () =>
            {
                if (index < this.behaviors.Length)
                {
                    IInterceptionBehavior behavior = this.behaviors[index++];
                    return (input, next) => behavior.Invoke(input, next);
                }

                return (input, next) => ((MethodInvocation)input).InvokeTarget();
            };

            MethodReturn result = (MethodReturn)getNext()(invocation, getNext);
            if (result.Exception != null)
            {
                return new ReturnMessage(result.Exception, call);
            }

            // Out and ref values come from the call's own argument array, not from the Outputs of
            // the returned IMethodReturn. Outputs a behavior passes to CreateMethodReturn are
            // therefore dropped, while Unity's proxy copies them back to the caller.
            return new ReturnMessage(result.ReturnValue, invocation.ArgumentValues, invocation.ArgumentValues.Length, call.LogicalCallContext, call);
        }
    }

    internal sealed class ParameterCollection : IParameterCollection
    {
        private readonly object[] values;
        private readonly ParameterInfo[] parameters;

        public ParameterCollection(object[] values, ParameterInfo[] parameters)
        {
            this.values = values;
            this.parameters = parameters;
        }

        public int Count
        {
            get { return this.values.Length; }
        }

        public object this[int index]
        {
            get { return this.values[index]; }
        }

        public string ParameterName(int index)
        {
            return this.parameters[index].Name;
        }

        public IEnumerator GetEnumerator()
        {
            return this.values.GetEnumerator();
        }
    }

    internal sealed class MethodInvocation : IMethodInvocation
    {
        private readonly MethodInfo method;

        public MethodInvocation(object target, MethodInfo method, object[] arguments)
        {
            this.Target = target;
            this.method = method;
            this.ArgumentValues = arguments;
            this.Arguments = new ParameterCollection(arguments, method.GetParameters());
        }

        public object[] ArgumentValues { get; private set; }

        public IParameterCollection Arguments { get; private set; }

        public MethodBase MethodBase
        {
            get { return this.method; }
        }

        public object Target { get; private set; }

        public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs)
        {
            return new MethodReturn(returnValue, null, this.method, outputs);
        }

        public IMethodReturn CreateExceptionMethodReturn(Exception ex)
        {
            return new MethodReturn(null, ex, this.method, new object[0]);
        }

        public IMethodReturn InvokeTarget()
        {
            try
            {
                object returnValue = this.method.Invoke(this.Target, this.ArgumentValues);
                ParameterInfo[] parameters = this.method.GetParameters();
                object[] outputs = parameters.Where(parameter => parameter.ParameterType.IsByRef).Select(parameter => this.ArgumentValues[parameter.Position]).ToArray();
                return new MethodReturn(returnValue, null, this.method, outputs);
            }
            catch (TargetInvocationException ex)
            {
                return this.CreateExceptionMethodReturn(ex.InnerException);
            }
        }
    }

    internal sealed class MethodReturn : IMethodReturn
    {
        public MethodReturn(object returnValue, Exception exception, MethodInfo method, object[] outputs)
        {
            this.ReturnValue = returnValue;
            this.Exception = exception;
            this.Outputs = new ParameterCollection(outputs, method.GetParameters().Where(parameter => parameter.ParameterType.IsByRef).ToArray());
        }

        public IParameterCollection Outputs { get; private set; }

        public object ReturnValue { get; private set; }

        public Exception Exception { get; private set; }
    }
}
