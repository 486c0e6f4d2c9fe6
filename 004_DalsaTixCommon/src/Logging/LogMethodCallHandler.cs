using Unity.Interception.PolicyInjection.Pipeline;
using Unity;

namespace DalsaTix.Common.Logging
{
	#region

	using System.Security;

	#endregion

	/// <summary>
	/// Logs before a method is invoked and after a method invocation is completed.
	/// </summary>
	[SecurityCritical]
	public class LogMethodCallHandler : ICallHandler
	{
		#region Non-Serialized Fields

		/// <summary>
		/// Holds the value behind Order. It is set to zero in the constructor, and the pipeline may
		/// overwrite it later.
		/// </summary>
		private int executionOrder;

		#endregion

		#region Constructors

		/// <summary>
		/// This constructor sets default values when the object is deserialized by Unity dependency injection.
		/// </summary>
		[InjectionConstructor]
		public LogMethodCallHandler()
		{
			// Execute this handler before the core behavior of the method but after all other handlers.
			this.Order = 0;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The actual call handler will be executed. This handler will be executed if another handler returns false.
		/// </summary>
		public bool WillExecute
		{
			[SecurityCritical]
			get
			{
				// Always true, so this handler is never skipped.
				return true;
			}
		}
		
		/// <summary>
		/// Defines the order that handlers should execute in the pipeline (handlers with a lower value number are executed before handlers with higher value numbers).
		/// </summary>
		public int Order
		{
			[SecurityCritical]
			get { return this.executionOrder; }
			[SecurityCritical]
			set { this.executionOrder = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Invoke the next call handler and applies calling rules.
		/// </summary>
		/// <param name="input">Inputs to the current call to the target.</param>
		/// <param name="getNext">Delegate to execute to get the next delegate in the handler chain.</param>
		/// <returns>Return value from the target.</returns>
		[SecurityCritical]
		public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
		{
			// Only getNext is checked here. A null input is rejected inside LogMethodInvoked.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("getNext", getNext);

			// Inputs are off, so this handler writes only method names and never argument values.
			bool logMethodInputs = false;
			LogMethodInvoked(input, logMethodInputs);

			// The target runs between the two log steps. Its exception comes back in retVal, not
			// as a throw, so completion is still logged.
			IMethodReturn retVal = getNext()(input, getNext);

			// Outputs are off, so the output and return value branches below never run from
			// Invoke.
			bool logMethodOutputs = false;
			LogMethodCompleted(input, retVal, logMethodOutputs);

			return retVal;
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Logs method invoked (and optionally input parameters).
		/// </summary>
		/// <param name="methodInvocation">Inputs to the current call to the target.</param>
		/// <param name="logMethodInputs">if set to <c>true</c> method inputs also get logged.</param>
		protected void LogMethodInvoked(IMethodInvocation methodInvocation, bool logMethodInputs)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("methodInvocation", methodInvocation);

			// This gate uses the BPM_Unity switch, not BPM_UnityWithIO or the Logger switch level.
			if (Logger.IsUnityLogConfigured)
			{
				string message = LogMessages.GetString(LogMessage.InvokedMethod, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString());

				Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);

				// This branch runs only when a subclass passes true. Invoke always passes false.
				if (logMethodInputs && methodInvocation.Arguments.Count > 0)
				{
					message = LogMessages.GetString(LogMessage.MethodInputParameters);

					Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);

					for (int i = 0; i < methodInvocation.Arguments.Count; i++)
					{
						// Make sure all objects can be converted to strings using ToString, if not the following will slow throughput.
						message = LogMessages.GetString(LogMessage.ParameterNameAndValue, methodInvocation.Arguments.ParameterName(i), methodInvocation.Arguments[i]);						
						Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);
					}
				}
			}
		}

		/// <summary>
		/// Logs method completed (and optionally output parameters and method return value).
		/// </summary>
		/// <param name="methodInvocation">Inputs to the current call to the target.</param>
		/// <param name="methodReturn">Return value from the target.</param>
		/// <param name="logMethodOutputs">if set to <c>true</c> method outputs also get logged.</param>
		[SecurityCritical]
		protected void LogMethodCompleted(IMethodInvocation methodInvocation, IMethodReturn methodReturn, bool logMethodOutputs)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("methodInvocation", methodInvocation);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("methodReturn", methodReturn);

			if (Logger.IsUnityLogConfigured)
			{
				// A failed call logs only the exception and, when present, its first inner
				// exception.
				if (methodReturn.Exception != null)
				{
					string message = LogMessages.GetString(LogMessage.CompletedMethodWithException, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString(), methodReturn.Exception);
					
					Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);

					if (methodReturn.Exception.InnerException != null)
					{
						message = LogMessages.GetString(LogMessage.InnerException, methodReturn.Exception.InnerException);

						Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);
					}
				}
				else
				{
					string message = LogMessages.GetString(LogMessage.CompletedMethod, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString());

					Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);

					// Invoke always passes false here, so only a subclass can reach the output
					// logging below.
					if (logMethodOutputs)
					{
						if (methodReturn.Outputs.Count > 0)
						{
							message = LogMessages.GetString(LogMessage.MethodOutputParameters, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString());

							Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);

							for (int i = 0; i < methodReturn.Outputs.Count; i++)
							{
								// Make sure all objects can be converted to strings using ToString, if not the following will slow throughput.
								message = LogMessages.GetString(LogMessage.ParameterNameAndValue, methodReturn.Outputs.ParameterName(i), methodReturn.Outputs[i]);
								Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);
							}
						}

						// A null return value, including the result of a void method, produces no
						// entry.
						if (methodReturn.ReturnValue != null)
						{
							message = LogMessages.GetString(LogMessage.MethodOutput, methodReturn.ReturnValue);

							Logger.LogMessage("BPM_Unity", System.Diagnostics.TraceEventType.Information, message);
						}
					}
				}
			}
		}
		#endregion
	}
}
