#define DEBUG
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace DalsaTix.Scripting.DotNetAssembly
{
    /// <summary>
    /// AssemblyMethodParameters.cs:  Defines my Assembly method parameter class that encapsulates all of the parameter data required to invoke an assembly method using reflection.
    /// </summary>
    [Serializable]
	[System.Security.SecuritySafeCritical]
	public class AssemblyMethodParameters
    {
		/// <summary>
		///  Indicates whether this method should use the default proxy or not.
		/// </summary>
		public bool UseDefaultProxy
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store the settings xml
		/// </summary>
		public string SettingsXml
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate name of the web service being executed
		/// </summary>
		public string WebServiceName
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate if this node is an assembly or web service node
		/// </summary>
		public short ClrCompRefType
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate the dll path
		/// </summary>
		public string ClrCompId
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate the type 
		/// </summary>
		public string ClrTypeId
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate the method name
		/// 
		/// </summary>
		public string ClrMethodId
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate the duplicate method number
		/// </summary>
		public short DuplicateMethodNo
		{
			// Passed to the method lookup to pick one overload among methods sharing the same
			// name.
			get; set;
		}

		/// <summary>
		/// This property is used to indicate if the method is a Property (Get/Set) method
		/// </summary>
		public short PropertyInfo
		{
			// Zero means an ordinary method; any other value selects a property accessor lookup
			// instead.
			get; set;
		}

		/// <summary>
		/// This property is used to store the inputs to use when executing the method
		/// </summary>
		public Object ClrCompInputs //ParamArray
		{
			// Expected to be a two-dimensional array whose second dimension is one column per
			// parameter, plus a final column for the return value when there is one.
			get; set;
		}

		/// <summary>
		/// This property is used to store the credentials to use when executing the method
		/// </summary>
		public NetworkCredential Credentials
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store the outputs mapped variables when executing the method
		/// </summary>
		public Object ClrCompOutputs //ParamArray
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store the settings info to use when executing the web service
		/// </summary>
		public Object WebServiceSettings //ParamArray
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store all locally processed variables when executing a method
		/// </summary>
		public AssemblyMethodVariables ProcessedVariables
		{
			get; set;
		}

		/// <summary>
		/// This property is used to indicate if the node is a rule expression node or just an assembly method call
		/// </summary>
		public bool ExpressionNode
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store mapping xml
		/// </summary>
		public string ParametersMappingXml
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store parameter entity
		/// </summary>
		public Object ParameterEntity
		{
			get; set;
		}

		/// <summary>
		/// This property is used to store the web service parameters
		/// </summary>
		public WebServiceMethodParameters WebServiceParameters
		{ get; set; }



		/// <summary>
		/// Stored only; nothing shown here reads it.
		/// </summary>
		public int ExpectedDurationInSeconds
		{ get; set; }
		#region	Constructors

		/// <summary>
		/// AssemblyMethodParameters constructor
		/// </summary>
		public AssemblyMethodParameters()
        {
            //any default assignments could be done here
			this.WebServiceParameters = new WebServiceMethodParameters();
        }

		/// <summary>
		/// AssemblyMethodParameters constructor
		/// </summary>
		/// <param name="parameterEntity">The parameter string to use in the invoke</param>
		/// <param name="parametersMappingXml">The parameter mapping xml to use in the invoke</param>
		/// <param name="useDefaultProxy">Indicates whether this method should use the default proxy or not</param>
		/// <param name="settingsXml">The settings xml to use in the invoke</param>
		/// <param name="webServiceName">The web service name to use in the invoke</param>
		/// <param name="clrCompRefType">The dll reference type to use in the invoke</param>
		/// <param name="clrCompId">The path to the dll to use in the invoke</param>
		/// <param name="clrTypeId">The type to use in the invoke</param>
		/// <param name="clrMethodId">The method name to use in the invoke</param>
		/// <param name="duplicateMethodNo">The duplicate method number to use in the invoke</param>
		/// <param name="propertyInfo">The property info (Get or Set) to use in the invoke</param>
		/// <param name="clrCompInputs">The inputs to use in the invoke</param>
		/// <param name="credentials">The credentials to use in the invoke</param>
		/// <param name="webServiceSettings">The web service settings to use in the invoke</param>
		/// <param name="clrCompOutputs">The outputs to use in the invoke</param>
		/// <param name="expectedDurationInSeconds">The expected duration to use to try to throttle this method execution</param>
		public AssemblyMethodParameters(Object parameterEntity, string parametersMappingXml, bool useDefaultProxy, string settingsXml, string webServiceName, Int16 clrCompRefType, string clrCompId,
            string clrTypeId, string clrMethodId, Int16 duplicateMethodNo, Int16 propertyInfo, Object clrCompInputs, NetworkCredential credentials, Object webServiceSettings, Object clrCompOutputs, int expectedDurationInSeconds)
        {
            // Plain field copies in argument order; no value is validated here, so nulls pass
            // straight through to the executor.
            this.ParameterEntity = parameterEntity;
			this.ParametersMappingXml = parametersMappingXml;
			this.UseDefaultProxy = useDefaultProxy;
            this.SettingsXml = settingsXml;
			this.WebServiceName = webServiceName;

            this.ClrCompRefType = clrCompRefType;
            this.ClrCompId = clrCompId;
            this.ClrTypeId = clrTypeId;
            this.ClrMethodId = clrMethodId;

            this.DuplicateMethodNo = duplicateMethodNo;
            this.PropertyInfo = propertyInfo;
            this.ClrCompInputs = clrCompInputs;
            this.Credentials = credentials;
            this.WebServiceSettings = webServiceSettings;
            this.ClrCompOutputs = clrCompOutputs;

			// Only this constructor creates ProcessedVariables; the other two leave it null, so
			// the executor would fail on them until it is assigned.
			this.ProcessedVariables = new AssemblyMethodVariables();
			// Web service mode is on when the method id is either restful web service name
			// (case-insensitive), when web service settings are supplied, or when a web service
			// name is given; otherwise it is off.
			this.ProcessedVariables.WebServiceExecutionMode = (!(string.Compare(this.ClrMethodId, "ExecuteRestfulWebService2", StringComparison.OrdinalIgnoreCase) != 0
				&& string.Compare(this.ClrMethodId, "ExecuteRestfulWebService", StringComparison.OrdinalIgnoreCase) != 0 && this.WebServiceSettings == null) || !string.IsNullOrEmpty(this.WebServiceName));

			// Every constructor creates WebServiceParameters so callers never see it null.
			this.WebServiceParameters = new WebServiceMethodParameters();
			this.ExpectedDurationInSeconds = expectedDurationInSeconds;
		}

		/// <summary>
		/// AssemblyMethodParameters constructor just for rule expression node processing, really doesnt require any other inputs
		/// </summary>
		/// <param name="expressionNode">Indicates whether this node is a rule expression node and should not be badly affected by other assembly method processing logic</param>
		/// <param name="className">The class name to use in the invoke</param>
		/// <param name="methodName">The method name to use in the invoke</param>
		/// <param name="assemblyFullPath">The path to the dll to use in the invoke</param>
		/// <param name="expressionVariables">The expression variables</param>
		public AssemblyMethodParameters(bool expressionNode, string className, string methodName, string assemblyFullPath, Object expressionVariables)
        {
            // ProcessedVariables is not created here, so Reset on this instance does nothing.
            this.ExpressionNode = expressionNode;
            this.ClrCompId = assemblyFullPath;
            this.ClrMethodId = methodName;
            this.ClrTypeId = className;
            this.ClrCompInputs = expressionVariables;
			this.WebServiceParameters = new WebServiceMethodParameters();
		}

		/// <summary>
		/// This method is used to reset all variables before any scripting node processing code
		/// </summary>
		public void Reset()
        {
			// Guard needed because ProcessedVariables is null for the parameterless and
			// expression-node constructors.
			if (this.ProcessedVariables != null)
			{
				this.ProcessedVariables.Reset();
			}
        }
		#endregion
    }
}
