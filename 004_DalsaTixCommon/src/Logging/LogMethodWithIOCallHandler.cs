#region

using System.Security;
using Unity.Interception.PolicyInjection.Pipeline;
using Unity;

#endregion

namespace DalsaTix.Common.Logging
{
	/// <summary>
	/// Logs before a method is invoked and after a method invocation is completed.
	/// </summary>
	[SecurityCritical]
	public class LogMethodWithIOCallHandler : ICallHandler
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
		public LogMethodWithIOCallHandler()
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
		
		#region Methods

		/// <summary>
		/// Invoke the next call handler and applies calling rules.
		/// </summary>
		/// <param name="input">Inputs to the current call to the target.</param>
		/// <param name="getNext">Delegate to execute to get the next delegate in the handler chain.</param>
		/// <returns>Return value from the target.</returns>
		[SecurityCritical]
		public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
		{
			// Only getNext is checked here. A null input is rejected inside LogMethodInvoked,
			// before the target is reached.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("getNext", getNext);

			// With inputs enabled, each argument value is formatted into the log, which is what
			// separates this handler from LogMethodCallHandler.
			bool logMethodInputs = true;
			LogMethodInvoked(input, logMethodInputs);

			// The rest of the pipeline and the target run between the two log steps. A failure in
			// the target arrives as retVal.Exception rather than being thrown, so the completion
			// entry is still written.
			IMethodReturn retVal = getNext()(input, getNext);

			bool logMethodOutputs = true;
			// The completion entry is written only after the call returns. Something that throws
			// in the pipeline itself skips this step.
			LogMethodCompleted(input, retVal, logMethodOutputs);

			return retVal;
		}

		/// <summary>
		/// Logs method invoked (and optionally input parameters).
		/// </summary>
		/// <param name="methodInvocation">Inputs to the current call to the target.</param>
		/// <param name="logMethodInputs">if set to <c>true</c> method inputs also get logged.</param>
		protected void LogMethodInvoked(IMethodInvocation methodInvocation, bool logMethodInputs)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("methodInvocation", methodInvocation);

			// All output depends on the BPM_UnityWithIO switch alone. The Logger switch level is
			// never consulted, so with the source off, message formatting costs nothing.
			if (Logger.IsUnityWithIOLogConfigured)
			{
				string message = LogMessages.GetString(LogMessage.InvokedMethod, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString());

				Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);

				// No header line is written for a method that takes no arguments.
				if (logMethodInputs && methodInvocation.Arguments.Count > 0)
				{
					message = LogMessages.GetString(LogMessage.MethodInputParameters);

					Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);

					// Each argument becomes its own entry, in declared order. A method with three
					// parameters writes a header plus three lines.
					for (int i = 0; i < methodInvocation.Arguments.Count; i++)
					{
						// Make sure all objects can be converted to strings using ToString, if not the following will slow throughput.
						message = LogMessages.GetString(LogMessage.ParameterNameAndValue, methodInvocation.Arguments.ParameterName(i), methodInvocation.Arguments[i]);
						Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);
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
			// methodReturn is checked as well, because its Exception and Outputs are read below.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("methodReturn", methodReturn);

			if (Logger.IsUnityWithIOLogConfigured)
			{
				// A failed call logs only the exception. Outputs and the return value are skipped,
				// since they are not meaningful after a throw.
				if (methodReturn.Exception != null)
				{
					string message = LogMessages.GetString(LogMessage.CompletedMethodWithException, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString(), methodReturn.Exception);

					Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);

					// Only one level of inner exception is logged. Deeper nesting appears only
					// through the outer exception's ToString.
					if (methodReturn.Exception.InnerException != null)
					{
						message = LogMessages.GetString(LogMessage.InnerException, methodReturn.Exception.InnerException);

						Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);
					}
				}
				else
				{
					string message = LogMessages.GetString(LogMessage.CompletedMethod, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString());

					Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);

					if (logMethodOutputs)
					{
						// The output header is written only when there are out or ref parameters
						// to list.
						if (methodReturn.Outputs.Count > 0)
						{
							message = LogMessages.GetString(LogMessage.MethodOutputParameters, methodInvocation.MethodBase.DeclaringType, methodInvocation.MethodBase.Name, methodInvocation.MethodBase.ToString());

							Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);

							for (int i = 0; i < methodReturn.Outputs.Count; i++)
							{
								// Make sure all objects can be converted to strings using ToString, if not the following will slow throughput.
								message = LogMessages.GetString(LogMessage.ParameterNameAndValue, methodReturn.Outputs.ParameterName(i), methodReturn.Outputs[i]);
								Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);
							}
						}

						// A null return value, including the result of a void method, produces no
						// MethodOutput entry.
						if (methodReturn.ReturnValue != null)
						{
							message = LogMessages.GetString(LogMessage.MethodOutput, methodReturn.ReturnValue);

							Logger.LogMessage("BPM_UnityWithIO", System.Diagnostics.TraceEventType.Information, message);
						}
					}
				}
			}
		}
		#endregion
	}
}
