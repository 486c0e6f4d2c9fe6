using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.DotNetController;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Scripting;
using DalsaTix.Scripting.Utilities;
using DotNet = DalsaTix.Core.Model.DotNet;

namespace DalsaTix.Core.Services.Integration
{
	using Exception = System.Exception;
	/// <summary>
	/// Contains functionality for Dotnet intergration service
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class DotNetIntegrationService : DefaultServiceBehavior, IDotNetIntegrationService
	{
		#region IDotNetIntegrationService
		/// <summary>
		/// Interrogates the CLR component and gets all the functions
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <param name="component">The component</param>
		/// <returns>A <see cref="ClrComponent"/></returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		public ClrComponent InterrogateClrComponent(string sessionId, ClrComponent component)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("component", component);
				ValidateSession(sessionId);
				if (component.AssemblyDotNetVersion != null)
				{
					component = new DotNetCoreExecutor().InterrogateClrComponent(component);
				}
				else
				{
					component = new DotNetController().InterrogateClrComponent(component);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return component;
		}

		/// <summary>
		/// Interrogates the clr component method.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="componentMethod">The component method.</param>
		/// <returns>ClrComponentMethod.</returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		public ClrComponentMethod InterrogateClrComponentMethod(string sessionId, ClrComponentMethod componentMethod)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("componentMethod", componentMethod);
				ValidateSession(sessionId);
				if (componentMethod.AssemblyDotNetVersion != null)
				{
					componentMethod = new DotNetCoreExecutor().InterrogateClrComponentMethod(componentMethod);

				}
				else
				{
					componentMethod = new DotNetController().InterrogateClrComponentMethod(componentMethod);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return componentMethod;
		}

		/// <summary>
		/// Interrogates the CLR component class.
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <param name="dotNetClassIdentity">Object to hold the components namespace and .Net class names</param>
		/// <returns>A <see cref="DotNetClass"/>With the class's methods and properties</returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		public DotNetClass InterrogateDotNetClass(string sessionId, DotNetClassIdentity dotNetClassIdentity)
		{
			DotNetClass dotNetClass = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("dotNetClassIdentity", dotNetClassIdentity);
				ValidateSession(sessionId);
				if (dotNetClassIdentity.AssemblyDotNetVersion != null)
				{
					dotNetClass = new DotNetCoreExecutor().InterrogateDotNetClass(dotNetClassIdentity);
				}
				else
				{
					dotNetClass = new DotNetController().InterrogateClrComponentClass(dotNetClassIdentity);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return dotNetClass;
		}

		/// <summary>
		/// Verifies the CLR r component.
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <param name="component">The component.</param>
		/// <returns>A <see cref="ClrComponent"/>With verified proprties</returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		public ClrComponent VerifyClrRComponent(string sessionId, ClrComponent component)
		{
			try
			{
				ValidateSession(sessionId);
				component = new DotNetController().VerifyClrComponent(component);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return component;
		}

		/// <summary>
		/// Validates the dot net script.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="script">The script.</param>
		/// <returns>DotNetScriptValidationResult.</returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		public DotNetScriptValidationResult ValidateDotNetScript(string sessionId, DotNetScript script)
		{
			DotNetScriptValidationResult result = null;
			try
			{
				if (script == null || string.IsNullOrEmpty(script.ScriptText) || string.IsNullOrEmpty(script.ScriptText.Trim()))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.SCRIPT_INVALID_DATA);
				}
				ValidateSession(sessionId);
				script.ScriptText = StringHelper.HtmlDecode(script.ScriptText);
				result = new DotNetController().ValidateDotNetScript(script);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return result;
		}

		/// <summary>
		/// Gets the .Net method info.
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <param name="assembly">The assembly that contains the method.</param>
		/// <param name="clrMethodId">A full .Net method signature that includes the namespace, class, method name and argument types.</param>
		/// <param name="duplicateMethodNumber">The duplicate method number.</param>
		/// <returns>MethodInfo.</returns>
		public DotNet.MethodInfo GetDotNetMethodInfo(string sessionId, AddIn assembly, string clrMethodId, Int16 duplicateMethodNumber)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("assembly", assembly);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("clrMethodId", clrMethodId);

				ValidateSession(sessionId);

				var reflectionMethodInfo = new DotNetController().GetDotNetMethodInfo(assembly, clrMethodId, duplicateMethodNumber);

				var methodInfo = ConvertMethodInfoToDotNetMethodInfo(reflectionMethodInfo);

				return methodInfo;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Gets the CLR component classes.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="clrComponent">The CLR component.</param>
		/// <returns>StringCollection.</returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		[SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public StringCollection GetClrComponentClasses(string sessionId, ClrComponent clrComponent)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("clrComponent", clrComponent);
				ValidateSession(sessionId);
				var classList = new object();
				var classCollection = new StringCollection();
				var dotNetController = new DotNetController();
				if(clrComponent.AssemblyDotNetVersion != null)
				{
					classList = new DotNetCoreExecutor().GetClrComponentClasses(clrComponent.CompleteReferenceType, clrComponent.ComponentId);
				}
				else
				{
					dotNetController.GetClrComponentClasses(clrComponent.CompleteReferenceType, clrComponent.ComponentId, ref classList);
				}

				var list = (object[])classList;
				int length = list.Length;
				if(length > 0)
				{
					for(var i = 0; i < length; i++)
					{
						classCollection.Add(list[i].ToString());
					}
				}
				return classCollection;
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Gets the type init method.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="assemblyType">Type of the object.</param>
		/// <param name="clrMethodId">The CLR method id.</param>
		/// <param name="duplicateMethodNumber">The duplicate method number.</param>
		/// <param name="methodInfo">The method info.</param>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public void GetTypeMethod(string sessionId, Type assemblyType, string clrMethodId, Int16 duplicateMethodNumber, ref MethodInfo methodInfo)
		{
			try
			{
				ValidateSession(sessionId);
				AssemblyHelper.GetTypeMethod(assemblyType, clrMethodId, duplicateMethodNumber, ref methodInfo);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
		}

		/// <summary>
		/// Validates the VBS script.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="script">The script.</param>
		/// <returns>VBScriptValidationResult.</returns>
		/// <exception cref="ExceptionHandler.ProcessExceptionAsFault">The user does not have the correct permission</exception>
		public VBScriptValidationResult ValidateVBScript(string sessionId, string script)
		{
			var result = new VBScriptValidationResult();
			try
			{
				ValidateSession(sessionId);
				var scriptingEngine = new DalsaTix.Core.Scripting.ScriptingEngine();
				object succeeded = new object();
				object errorMessage = new object();
				object lineNumber = new object();
				object charPosition = new object();
				script = StringHelper.HtmlDecode(script);
				scriptingEngine.ValidateScript(string.Empty, script, ref succeeded, ref errorMessage, ref lineNumber, ref charPosition);
				if (succeeded != null)
				{
					result.Succeeded = (bool)succeeded;
				}
				if (errorMessage != null)
				{
					result.ErrorMessage = (string)errorMessage;
				}
				else
				{
					result.ErrorMessage = string.Empty;
				}
				if (lineNumber != null)
				{
					result.LineNumber = (int)lineNumber;
				}
				else
				{
					result.LineNumber = 0;
				}
				if (charPosition != null)
				{
					result.CharPosition = (int)charPosition;
				}
				else
				{
					result.CharPosition = 0;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex);
			}
			return result;
		}
		#endregion

		#region private  methods
		/// <summary>
		/// Validates the session.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="validateWithDataCenterSystemSessionId">Whether to validate with the data center system session id.</param>
		/// <param name="aclType">Type of the acl.</param>
		/// <param name="permissionToCheck">The permission to check.</param>
		/// <returns>A <see cref="Session"/></returns>
		private Session ValidateSession(string sessionId, bool validateWithDataCenterSystemSessionId = false, AclType aclType = AclType.None, PermissionType permissionToCheck = 0)
		{
			Session session = null;
			using (CoreServiceChannelFactory<IUserService> factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
			{
				session = factory.CreateChannel().ValidateSession(sessionId, validateWithDataCenterSystemSessionId, aclType, permissionToCheck, LogOnProtocol.PluginProtocol, false);
			}

			return session;
		}



		/// <summary>
		/// converts reflectionMethodInfo to dotnet method info
		/// </summary>
		/// <param name="reflectionMethodInfo">The reflection method info.</param>
		/// <returns>MethodInfo.</returns>
		private DotNet.MethodInfo ConvertMethodInfoToDotNetMethodInfo(MethodInfo reflectionMethodInfo)
		{
			var dotNetParameterInfoList = new DalsaTix.Core.Model.DotNet.ParameterInfoCollection();
			var methodInfo = new DotNet.MethodInfo();

			methodInfo.Name = reflectionMethodInfo.Name;
			methodInfo.ReturnType = new DotNet.ParameterInfo();
			methodInfo.ReturnType.Name = reflectionMethodInfo.ReturnType.Name;
			methodInfo.ReturnType.FullName = reflectionMethodInfo.ReturnType.FullName;
			methodInfo.ReturnType.ReturnType = reflectionMethodInfo.ReturnType.ToString();
			methodInfo.ReturnType.IsByRef = reflectionMethodInfo.ReturnType.IsByRef;
			methodInfo.ReturnParameter = new DotNet.ParameterInfo();
			methodInfo.ReturnParameter.Name = reflectionMethodInfo.ReturnParameter.Name;
			methodInfo.ReturnParameter.FullName = reflectionMethodInfo.ReturnParameter.ParameterType.FullName;
			methodInfo.ReturnParameter.ReturnType = reflectionMethodInfo.ReturnParameter.ParameterType.ToString();
			methodInfo.ReturnParameter.Name = reflectionMethodInfo.ReturnParameter.Name;
			methodInfo.ReturnParameter.IsByRef = true;
			if (reflectionMethodInfo.ReturnParameter.ParameterType.GetProperties().Length > 2)
			{
				methodInfo.ReturnParameter.SubParamType = new DotNet.ParameterInfo();
				methodInfo.ReturnParameter.SubParamType.Name = reflectionMethodInfo.ReturnParameter.ParameterType.GetProperties()[2].PropertyType.ToString();
				methodInfo.ReturnParameter.SubParamType.FullName = reflectionMethodInfo.ReturnParameter.ParameterType.GetProperties()[2].PropertyType.FullName;
				methodInfo.ReturnParameter.SubParamType.IsByRef = reflectionMethodInfo.ReturnType.IsByRef;
				if (DataTypeHelper.IsComplexArrayType(methodInfo.ReturnParameter.SubParamType.FullName))
				{
					Type entryType = reflectionMethodInfo.ReturnParameter.ParameterType.GetProperties()[2].PropertyType.GetElementType();
					AddPropertiesAndFields(entryType, ref dotNetParameterInfoList);
					methodInfo.ReturnParameter.SubParamType.Members = dotNetParameterInfoList;
				}
			}
			bool returnTypIsComplex = DataTypeHelper.IsComplexType(reflectionMethodInfo.ReturnParameter.ParameterType.ToString());
			bool returnTypeIsarray = DataTypeHelper.IsComplexArrayType(reflectionMethodInfo.ReturnParameter.ParameterType.ToString());
			dotNetParameterInfoList = new DalsaTix.Core.Model.DotNet.ParameterInfoCollection();
			if (returnTypIsComplex == true)
			{
				Type entryType = reflectionMethodInfo.ReturnParameter.ParameterType;
				if (returnTypeIsarray)
				{
					entryType = entryType.GetElementType();
				}
				AddPropertiesAndFields(entryType, ref dotNetParameterInfoList);
				methodInfo.ReturnParameter.Members = dotNetParameterInfoList;
			}
			ParameterInfo[] reflectionParameterInfoCollection = reflectionMethodInfo.GetParameters();

			//Convert the method parameters
			if (reflectionParameterInfoCollection != null)
			{
				var dParameterInfoCollection = new DalsaTix.Core.Model.DotNet.ParameterInfoCollection();
				foreach (ParameterInfo reflectionParameterInfo in reflectionParameterInfoCollection)
				{
					dotNetParameterInfoList = new DalsaTix.Core.Model.DotNet.ParameterInfoCollection();
					DotNet.ParameterInfo dParameterInfo = new DotNet.ParameterInfo();
					dParameterInfo.Name = reflectionParameterInfo.Name;
					dParameterInfo.ReturnType = reflectionParameterInfo.ParameterType.ToString();
					dParameterInfo.FullName = reflectionParameterInfo.ParameterType.FullName;
					if (DataTypeHelper.IsComplexType(reflectionParameterInfo.ParameterType.ToString()))
					{
						Type entryType = reflectionParameterInfo.ParameterType;
						if (DataTypeHelper.IsComplexArrayType(reflectionParameterInfo.ParameterType.ToString()))
						{
							entryType = reflectionParameterInfo.ParameterType.GetElementType();
						}
						AddPropertiesAndFields(entryType, ref dotNetParameterInfoList);
						dParameterInfo.Members = dotNetParameterInfoList;
					}
					dParameterInfoCollection.Add(dParameterInfo);
				}
				methodInfo.Parameters = dParameterInfoCollection;
			}
			return methodInfo;
		}

		private void AddPropertiesAndFields(Type type, ref DalsaTix.Core.Model.DotNet.ParameterInfoCollection members)
		{
			PropertyInfo[] properties = type.GetProperties();
			if (properties != null && properties.Length > 0)
			{
				foreach (PropertyInfo property in properties)
				{
					DotNet.ParameterInfo member = new DotNet.ParameterInfo();
					member.Name = property.Name;
					member.ReturnType = property.PropertyType.ToString();
					member.FullName = property.PropertyType.FullName;
					members.Add(member);
				}
			}

			FieldInfo[] fields = type.GetFields();
			if (fields != null && fields.Length > 0)
			{
				foreach (FieldInfo fieldInfo in fields)
				{
					DotNet.ParameterInfo member = new DotNet.ParameterInfo();
					member.Name = fieldInfo.Name;
					member.ReturnType = fieldInfo.FieldType.ToString();
					member.FullName = fieldInfo.FieldType.FullName;
					members.Add(member);
				}
			}
		}
		#endregion
	}
}
