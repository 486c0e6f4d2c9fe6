/*
 * Gathers what the controller needs from .NET component assemblies and script code, and builds web
 * service proxy assemblies on demand. LoadAssembly turns a component id into an Assembly. It looks
 * in the store, at a rooted path, in the folder of the executing assembly or in the generated
 * proxy folder, and it calls GenerateWebServiceProxy first when a proxy is not on disk yet.
 * Reflection helpers turn loaded types into plain descriptions: class names, methods numbered per
 * name, and parameter lists with the return value added last. InternalGenerateWebServiceProxy
 * picks the WCF, OpenAPI or classic discovery path from the service settings. The classic path
 * runs internalGenerateWebReferences, may patch the contract through handleUnSupportedBinding and
 * discover again, then compiles the code unit.
 */
namespace DalsaTix.Core
{
    using System;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Web.Services.Description;
    using System.Web.Services.Discovery;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Assemblies;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.AssemblyGeneration;
    using DalsaTix.Core.Model.Component;
    using DalsaTix.Core.Model.DotNetController;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.OpenAPI;
    using DalsaTix.Core.ProcessAssembly;
    using DalsaTix.Core.Server;
    using DalsaTix.Scripting;
    using DalsaTix.Scripting.DotNetAssembly;
    using DalsaTix.Scripting.ScriptAssembly;
    using DalsaTix.Scripting.Utilities;

    public partial class DotNetController
    {
        /// <summary>
        /// Fills clrClassesInfo with an object[] of the full names of the types that
        /// AssemblyHelper.EnsureTypeIsValid accepts, kept in the order the input array gives them.
        /// For an OpenAPI proxy a type also needs OpenAPIIntegrator.DoesClassContainsMethods to be
        /// true. For example, three types of which one fails the check give an object[2] holding
        /// two name strings, and an empty input gives an empty array rather than null.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1007:UseGenericsWhereAppropriate", 
            Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        private void GetAssemblyClasses(Type[] assemblyTypes, ref object clrClassesInfo, bool isOpenAPIProxy)
        {
            var validAssemblyTypes = new ArrayList();

            for (int typeCounter = 0; typeCounter < assemblyTypes.GetLength(0); typeCounter++)
            {
                Type assemblyType = assemblyTypes[typeCounter];

                //Ignores DataContracts - as we are exposing external data of fragments as class
                if (AssemblyHelper.EnsureTypeIsValid(assemblyType))
                {
                    if (isOpenAPIProxy)
                    {
                        if (OpenAPIIntegrator.DoesClassContainsMethods(assemblyType))
                        {
                            validAssemblyTypes.Add(assemblyType.FullName);
                        }
                    }
                    else
                    {
                        validAssemblyTypes.Add(assemblyType.FullName);
                    }
                }
            }         

            // Names are first gathered in an ArrayList because the count is only known once every
            // type is checked. The array is then sized to exactly that count.
            clrClassesInfo = new object[validAssemblyTypes.Count];

            for (int validClassCounter = 0; validClassCounter < validAssemblyTypes.Count; validClassCounter++)
            {
                ((object[])clrClassesInfo)[validClassCounter] = validAssemblyTypes[validClassCounter];
            }
        }

        /// <summary>
        /// Verifies if a class is one dimentional, i.e. 
        /// doesn't contain multple arrays
        /// </summary>
        /// <param name="objectToCheck">Object to evaluate against</param>
        /// <returns>Boolean Value if class is single dimentional or not</returns>
        [SuppressMessage(
           "Microsoft.Design",
           "CA1007:UseGenericsWhereAppropriate",
           Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage(
           "Microsoft.Performance",
           "CA1800:DoNotCastUnnecessarily",
           Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private bool Is1DClassArray(object objectToCheck)
        {
            ArgumentValidator.ValidateForNotNull("objectToCheck", objectToCheck);
            bool result = false;

            // The result is true only for a one-dimensional collection whose element type
            // DataTypeHelper does not class as simple. Arrays report their element type through
            // GetElementType. Other collections return null there, so the type of their "Item"
            // indexer is used instead. A collection with more than one dimension fails the
            // NumberOfDimensions check and gives false.
            if (DataTypeHelper.IsCollectionType(objectToCheck.GetType()))
            {
                DotNetGenericCollection genericCollection = new DotNetGenericCollection(objectToCheck);
                if (genericCollection.NumberOfDimensions == 1)
                {
                    if (genericCollection.ObjectType.GetElementType() == null)
                    {
                        if (!DataTypeHelper.IsSimpleType(
                            genericCollection.ObjectType.GetProperty("Item").PropertyType.ToString()))
                        {
                            result = true;
                        }
                    }
                    else if (!DataTypeHelper.IsSimpleType(genericCollection.ObjectType.GetElementType().ToString()))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one DotNetParameter per declared parameter in declaration order, then adds one
        /// named "Return Parameter" for a non-void method. A void method with no parameters returns
        /// null rather than an empty collection, so callers must check for null. For example, int
        /// Add(int a, ref int b) yields entries for a, b and "Return Parameter", and b has IsByRef
        /// true because its type is Int32&amp;.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1007:UseGenericsWhereAppropriate", 
            Justification = "we need object types here instead generics")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", 
            Justification = "Mathed should return two return types")]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1814:PreferJaggedArraysOverMultidimensional",
            Justification = "we need multimimensional arrays here")]
        private DotNetParameterCollection GetParametersInfo(MethodInfo methodInfo)
        {
            ArgumentValidator.ValidateForNotNull("methodInfo", methodInfo);

            DotNetParameterCollection methodParameters = null;
            ParameterInfo[] parameters = methodInfo.GetParameters();
            int howManyParameters = parameters.GetLength(0);
            bool hasReturnValue = false;
            // Type.GetType("System.Void") returns the same Type object as typeof(void), so the
            // reference comparison below tells void methods apart.
            Type voidType = Type.GetType("System.Void");

            if (methodInfo.ReturnType != voidType)
            {
                hasReturnValue = true;
                // howManyParameters counts the return value as one more entry. It is used only to
                // decide whether a collection is created at all.
                howManyParameters++;
            }

            if (howManyParameters > 0)
            {
                methodParameters = new DotNetParameterCollection();

                int counter = 0;
                DotNetParameter parameterDetail = null;
                for (counter = 0; counter < parameters.GetLength(0); counter++)
                {
                    parameterDetail = new DotNetParameter();
                    parameterDetail.Name = parameters[counter].Name;

                    parameterDetail.ParameterType =
                        DataTypeHelper.GetTypeNameString(parameters[counter].ParameterType);

                    parameterDetail.IsByRef = parameters[counter].ParameterType.IsByRef;
                    string parameterTypeFullName = this.GetParameterFullName(parameters[counter].ParameterType);

                    parameterDetail.ParameterTypeFullName = parameterTypeFullName;
                    parameterDetail.ParameterTypeAsType = parameters[counter].ParameterType;

                    // A type with no base type, such as an interface or System.Object, cannot
                    // derive from System.Enum, so IsEnum is set to false without walking the
                    // chain.
                    if (parameters[counter].ParameterType.BaseType != null)
                    {
                        parameterDetail.IsEnum = this.HasEnumAncestor(parameters[counter].ParameterType);
                    }
                    else
                    {
                        parameterDetail.IsEnum = false;
                    }

                    methodParameters.Add(parameterDetail);
                }

                if (hasReturnValue)
                {
                    parameterDetail = new DotNetParameter();
                    parameterDetail.Name = "Return Parameter";
                    parameterDetail.ParameterType = DataTypeHelper.GetTypeNameString(methodInfo.ReturnType);
                    parameterDetail.IsByRef = true;

                    string parameterTypeFullName = this.GetParameterFullName(methodInfo.ReturnType);
                    parameterDetail.ParameterTypeFullName = parameterTypeFullName;

                    if (methodInfo.ReturnType.BaseType != null)
                    {
                        parameterDetail.IsEnum = this.HasEnumAncestor(methodInfo.ReturnType);
                    }
                    else
                    {
                        parameterDetail.IsEnum = false;
                    }

                    methodParameters.Add(parameterDetail);
                }
            }

            return methodParameters;
        }

        /// <summary>
        /// Collection types take their name from DataTypeHelper.GetTypeFullNameString. Every other
        /// type uses Type.ToString, which gives for example "System.Int32", or "System.Int32&amp;"
        /// for a ref parameter.
        /// </summary>
        private string GetParameterFullName(Type paramType)
        {
            string parameterTypeFullName = null;
            if (DataTypeHelper.IsCollectionType(paramType))
            {
                parameterTypeFullName = DataTypeHelper.GetTypeFullNameString(paramType);
            }
            else
            {
                parameterTypeFullName = paramType.ToString();
            }

            return parameterTypeFullName;
        }

        /// <summary>
        /// Walks the base-type chain recursively and returns true as soon as a base type's full
        /// name is "System.Enum". For an enum Color the first base type is System.Enum, so the
        /// result is true. For System.Enum itself the chain runs through System.ValueType and
        /// System.Object, and the null base type of Object ends the walk with false.
        /// </summary>
        private bool HasEnumAncestor(Type type)
        {
            ArgumentValidator.ValidateForNotNull("type", type);
            bool hasEnumAncestor = false;
            if (type.BaseType != null)
            {
                if (type.BaseType.FullName == "System.Enum")
                {
                    hasEnumAncestor = true;
                }

                if (!hasEnumAncestor)
                {
                    hasEnumAncestor = this.HasEnumAncestor(type.BaseType);
                }
            }

            return hasEnumAncestor;
        }

        /// <summary>
        /// Lists the public instance methods of assemblyType as ClrComponentMethod entries, only
        /// those declared on the type unless component.GetInheritedMethods is set.
        /// DuplicateMethodNumber numbers the overloads of one name 1, 2, 3 in GetMethods order. For
        /// web service and OpenAPI proxies, async-shaped methods are left out. If no methods
        /// remain, the result is null.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter",
            Justification = "Mathed should return two return types")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1007:UseGenericsWhereAppropriate", 
            Justification = "we need object types here instead generics")]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1814:PreferJaggedArraysOverMultidimensional",
            Justification = "we need multimimensional arrays here")]
        private ClrComponentMethodCollection GetMethodsInfo(Type assemblyType, ClrComponent component)
        {
            int methodCount = 0;
            int methodInfoCounter = 0;
            ClrComponentMethodCollection methodsInfo = null;

            BindingFlags bindingFlags = BindingFlags.Default;
            if (component.GetInheritedMethods)
            {
                bindingFlags = BindingFlags.Instance | BindingFlags.Public;
            }
            else
            {
                bindingFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public;
            }

            // Without DeclaredOnly, Public | Instance also returns inherited public methods such
            // as ToString and GetHashCode from System.Object.
            MethodInfo[] assemblyMethods = assemblyType.GetMethods(bindingFlags);
            methodCount = assemblyMethods.GetLength(0);

            //Ignoring async methods for WebServices and OpenAPI Proxies
            if (component.WebServiceProxy || component.OpenAPIProxy)
            {
                // This first pass only counts how many methods survive the async filter, so that a
                // proxy whose methods are all async returns null instead of an empty collection.
                for (int methodCounter = 0;
                        methodCounter < assemblyMethods.GetLength(0);
                        methodCounter++)
                {
                    MethodInfo methodInfo = assemblyMethods[methodCounter];
                    if (this.IsWebServiceProxyASyncMethod(methodInfo))
                    {
                        methodCount = methodCount - 1;
                    }
                }
            }

            if (methodCount > 0)
            {
                methodsInfo = new ClrComponentMethodCollection();
                Hashtable methodNameHt = new Hashtable();
                for (int methodCounter = 0; methodCounter < assemblyMethods.GetLength(0); methodCounter++)
                {
                    MethodInfo methodInfo = assemblyMethods[methodCounter];
                    // Numbering runs before the async filter, so a skipped method still uses up a
                    // number. For example, if Get() returning Task comes before Get(int) returning
                    // string, the kept Get(int) gets DuplicateMethodNumber 2.
                    short methodNumber = 1;

                    // The Hashtable stores the last number handed out for each method name. Its
                    // values are boxed shorts, so the unboxing cast must be to short.
                    object foundmethodNumber = methodNameHt[methodInfo.Name.ToString()];

                    if (foundmethodNumber != null)
                    {
                        methodNumber = (short)foundmethodNumber;
                        methodNumber = (short)(methodNumber + 1);
                        methodNameHt[methodInfo.Name.ToString()] = methodNumber;
                    }
                    else
                    {
                        methodNameHt.Add(methodInfo.Name.ToString(), methodNumber);
                    }

                    bool addMethodInfoToCollection = true;

                    if (component.WebServiceProxy || component.OpenAPIProxy)
                    {
                        if (this.IsWebServiceProxyASyncMethod(methodInfo))
                        {
                            addMethodInfoToCollection = false;
                        }
                    }

                    if (addMethodInfoToCollection)
                    {
                        ClrComponentMethod method = new ClrComponentMethod();
                        method.MethodId = methodInfo.Name;
                        method.PropertyInfo = 0;
                        method.DuplicateMethodNumber = methodNumber;
                        methodsInfo.Add(method);

                        methodInfoCounter++;
                    }
                }
            }

            return methodsInfo;
        }

        /// <summary>
        /// A method counts as async when it returns IAsyncResult, Task, or a type whose direct base
        /// is Task such as Task&lt;string&gt;, or when its first parameter is IAsyncResult. So
        /// BeginGetOrder returning IAsyncResult and EndGetOrder(IAsyncResult) both match, while
        /// GetOrder(int) returning Order does not.
        /// </summary>
        private bool IsWebServiceProxyASyncMethod(MethodInfo methodInfo)
        {
            ParameterInfo[] parameters = methodInfo.GetParameters();
            int howManyParameters = parameters.GetLength(0);
            bool result = false;

            Type iAsyncType = Type.GetType("System.IAsyncResult");
            Type taskType = Type.GetType("System.Threading.Tasks.Task");

            if (methodInfo.ReturnType == iAsyncType ||
                methodInfo.ReturnType == taskType ||
                methodInfo.ReturnType.BaseType == taskType)
            {
                result = true;
            }

            if (howManyParameters > 0 && parameters[0].ParameterType == iAsyncType)
            {
                result = true;
            }
            
            return result;
        }
    
        /// <summary>
        /// Appends a non-warning error with line and column 0 and returns the same collection it
        /// was given, so the result can be reassigned or chained. The number is formatted with the
        /// invariant culture, so 1001 becomes "1001" whatever the current culture.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1045:Does Not Require ReferenceParameter", 
            Justification = "Mathed should return two return types")]
        [SuppressMessage(
            "Microsoft.Performance", 
            "CA1814:PreferJaggedArraysOverMultidimensional", 
            Justification = "we need multimimensional arrays here")]
        private DotNetScriptValidationErrorCollection AddErrorToErrorsClass(
            int errorNumber,
            string errorMessage,
            DotNetScriptValidationErrorCollection errorsCollection)
        {
            DotNetScriptValidationError error = new DotNetScriptValidationError();
            error.IsWarning = false;
            error.ErrorNumber = errorNumber.ToString(CultureInfo.InvariantCulture);
            error.ErrorText = errorMessage;
            error.Line = 0;
            error.Column = 0;
            errorsCollection.Add(error);

            return errorsCollection;
        }

        /// <summary>
        /// Accepts a start method only when it is public, neither abstract nor virtual, and takes
        /// exactly one parameter of type ScriptParameters. The parameter type is compared by full
        /// name rather than by Type identity, so a ScriptParameters type loaded from another copy
        /// of its assembly still matches.
        /// </summary>
        private bool IsValidStartMethodSignature(MethodInfo startMethod)
        {
            ArgumentValidator.ValidateForNotNull("startMethod", startMethod);
            bool result = false;
            if (startMethod.IsPublic)
            {
                if (!startMethod.IsAbstract && !startMethod.IsVirtual)
                {
                    ParameterInfo[] parameters;
                    parameters = startMethod.GetParameters();

                    ////checking the number of parameters = 1
                    if (parameters.GetLength(0) == 1)
                    {
                        if (parameters[0].ParameterType.FullName == typeof(ScriptParameters).FullName)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Scans the public methods of every class, inherited ones included, for an attribute whose
        /// simple type name is "StartMethodAttribute", from any namespace. The scan does not stop
        /// at a match, so when several methods carry the attribute the last one found is returned,
        /// and null means none was found. GetCustomAttributes(true) also picks up attributes
        /// declared on overridden base methods.
        /// </summary>
        private MethodInfo FindStartMethodInAssembly(Assembly scriptAssembly)
        {
            ArgumentValidator.ValidateForNotNull("scriptAssembly", scriptAssembly);
            const string StartMethodAttributeName = "StartMethodAttribute";
            MethodInfo foundMethod = null;
            Type[] types = scriptAssembly.GetTypes();
            foreach (Type currentType in types)
            {
                if (currentType.IsClass)
                {
                    MethodInfo[] methods = currentType.GetMethods();
                    foreach (MethodInfo methodInfo in methods)
                    {
                        Console.WriteLine(methodInfo.Name);
                        object[] customAttributes = methodInfo.GetCustomAttributes(true);
                        foreach (object customAttribute in customAttributes)
                        {
                            if (customAttribute.GetType().Name == StartMethodAttributeName)
                            {
                                foundMethod = methodInfo;
                            }
                        }

                    }
                }
            }

            return foundMethod;
        }

        /// <summary>
        /// This method makes the correct namespace for importing depending on the Script type
        /// </summary>
        /// <param name="scriptType">Script Type to get namespace for</param>
        /// <param name="scriptSource">Actual Script</param>
        /// <returns>Modified Script to deal with Namespace</returns>
        private string UpdateNamespacesInScript(int scriptType, string scriptSource)
        {
            // A null or empty script is rejected before the script type is looked at.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("scriptSource", scriptSource);
            string referenceString = string.Empty;

            // Uses the same numbering as GetCompiler, and any other value returns the script
            // unchanged. Each replacement is an exact, case-sensitive text match. For example,
            // "using DalsaTix.Core;" becomes "using DalsaTix.Scripting.ScriptAssembly;", but a
            // line with two spaces after "using" is left alone.
            switch (scriptType)
            {
                case 0: // C#

                    referenceString = "using DalsaTix.Scripting.ScriptAssembly;";

                    scriptSource = scriptSource.Replace(
                        "using AWDotNetController;",
                        referenceString);

                    scriptSource = scriptSource.Replace(
                        "using DalsaTix.Core;",
                        referenceString);

                    break;

                case 1: // VB

                    referenceString = "Imports DalsaTix.Scripting.ScriptAssembly";

                    scriptSource = scriptSource.Replace(
                        "Imports AWDotNetController",
                        referenceString);

                    scriptSource = scriptSource.Replace(
                        "Imports DalsaTix.Core", 
                        referenceString);
                    break;

                default:
                    break;
            }

            return scriptSource;
        }

        /// <summary>
        /// Returns a new provider for type 0 or 1 and null for any other value. The caller owns the
        /// returned provider and is responsible for disposing it.
        /// </summary>
        private CodeDomProvider GetCompiler(int scriptType)
        {
            CodeDomProvider compiler = null;

            switch (scriptType)
            {
                case 0: // C#
                    compiler = CodeDomProvider.CreateProvider("C#");
                    break;

                case 1: // VB
                    compiler = CodeDomProvider.CreateProvider("VB");
                    break;

                default:
                    break;
            }

            return compiler;
        }

        /// <summary>
        /// Find's the first 'valid' class in a C# or VB.NET assembly
        /// that is returned by the assembly's GetTypes()
        /// </summary>
        /// <param name="assemblyTypes"></param>
        /// <param name="assemblyType"></param>
        private void GetFirstAssemblyClass(Type[] assemblyTypes, ref Type assemblyType)
        {
            // validTypeFound starts true and is set to false on the first type that
            // EnsureTypeIsValid accepts, which ends the loop. If no type passes, assemblyType
            // keeps the value the caller passed in.
            bool validTypeFound = true;
            for (int typeCounter = 0; typeCounter < assemblyTypes.GetLength(0) & validTypeFound; typeCounter++)
            {
                Type tempType = assemblyTypes[typeCounter];

                //for isolation issue, check if the loaded assemlby is a valid assembly to process
                if (AssemblyHelper.EnsureTypeIsValid(tempType))
                {
                    assemblyType = tempType;
                    validTypeFound = false;
                }
            }
        }  

        /// <summary>
        /// Turns clrCompId into a loaded Assembly according to the reference type. StreamFile ids
        /// go to the store. FileSystem and WebServiceOpenAPI ids are tried as a rooted path, then
        /// next to the executing assembly, then in the generated proxy folder. Any other reference
        /// type goes through Assembly.Load or LoadFrom.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Globalization", 
            "CA1307:SpecifyStringComparison", 
            MessageId = "System.String.IndexOf(System.String)",
            Justification = "Required")]
        [SuppressMessage(
            "Microsoft.Globalization", 
            "CA1305:SpecifyIFormatProvider",
            MessageId = "System.DateTime.ToString(System.String)", 
            Justification = "Required")]
        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2001:Remove the call to Assembly.LoadFrom",
            Justification = "this call is valid for us.")]
        private Assembly LoadAssembly(CompleteReferenceType clrCompleteReferenceType, string clrCompId)
        {
            if (clrCompleteReferenceType == CompleteReferenceType.StreamFile)
            {
                return this.LoadAssemblyFromStore(clrCompId);
            }
            else if (clrCompleteReferenceType == CompleteReferenceType.FileSystem ||
                     clrCompleteReferenceType == CompleteReferenceType.WebServiceOpenAPI)
            {
                //New code, if clrCompId is a file path dll, just load using the actual path
                if (clrCompId.Contains(":"))
                {
                    // For example, "C:\Proxies\Orders_1.dll" contains a colon and is loaded from
                    // exactly that path.
                    return Assembly.LoadFrom(clrCompId);
                }

                //Assume it's an out of box workflow 
                Uri currentDllPath = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                // CodeBase is a file URI, and LocalPath turns it into a file-system path.
                // GetDirectoryName then gives the folder of the executing assembly, so a bare id
                // such as "Orders_1.dll" is looked for next to it.
                string dllDir = Path.GetDirectoryName(currentDllPath.LocalPath);
                string outOfBoxPath = dllDir + Path.DirectorySeparatorChar + clrCompId;

                if (File.Exists(outOfBoxPath))
                {
                    return Assembly.LoadFrom(outOfBoxPath);
                }

                //Check to see if it's a web service dll and not there
                var outputDest = FileAccessor.GetOutputFolder +
                    "\\Generated Assemblies\\Webservice Proxies";

                string webServiceDllPath = outputDest + Path.DirectorySeparatorChar + clrCompId;

                if (!FileAccessor.DoesDirectoryExists(outputDest))
                {
                    System.IO.Directory.CreateDirectory(outputDest);
                }

                if (!FileAccessor.DoesFileExists(webServiceDllPath))
                {
                    //find web service name
                    var index = clrCompId.IndexOf('_');
                    string webServiceName = string.Empty;
                    // For example, "Orders_1234.dll" has its first underscore at index 6, which
                    // gives the service name "Orders". An id without an underscore, or one that
                    // starts with an underscore, skips generation, and the LoadFrom below then
                    // fails with FileNotFoundException if the file is absent.
                    if (index > 0)
                    {
                        webServiceName =  clrCompId.Substring(0, index);
                        var webservice = RepositoryFactory.CreateServerRepository().GetWebService(string.Empty, webServiceName);
                        // The stored service URL is checked against the whitelist before any proxy
                        // is generated from it.
                        WhitelistValidator.ValidateForServiceUrlWhitelist(webservice.Url.AbsoluteUri);
                        this.GenerateWebServiceProxy(webServiceName, webServiceDllPath, webservice.Url.AbsoluteUri, webservice.WebServiceSettings, true);
                    }
                }

                // This line is reached both when the proxy already existed and after generation
                // has written it to webServiceDllPath.
                return Assembly.LoadFrom(webServiceDllPath);
            }
            else
            {
                // Any other reference type is treated as a display name and resolved through the
                // normal load context; a full file name (a generated robot assembly) is loaded from its file.
                return Path.IsPathRooted(clrCompId) ? Assembly.LoadFrom(clrCompId) : Assembly.Load(clrCompId);
            }
        }

        /// <summary>
        /// Builds the proxy assembly for a web service and returns a result holding its file name.
        /// webServiceProxyFilePath is either a full .dll path, which is used as it is, or a folder,
        /// into which a generated file name is placed. Only the folder case sets ProxyDllName. The
        /// settings choose the generator: WCF first, then OpenAPI, otherwise classic discovery
        /// followed by compilation.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Maintainability", 
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Will look later")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1056:UriPropertiesShouldNotBeStrings",
            Justification = "we need to port as it is, Hnece no changes are required.")]
        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:UriPropertiesShouldNotBeStrings",
            Justification = "we need to port as it is, Hnece no changes are required.")]
        [SuppressMessage(
            "Microsoft.Reliability", 
            "CA2000:DisposeObjectsBeforeLosingScope", 
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1056:UriPropertiesShouldNotBeStrings",
            Justification = "Uri property cannot be serialized by XmlSerializer.")]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "Simple method happens to be highly coupled.")]
        private GenerateProxyResult InternalGenerateWebServiceProxy(
            string webServiceName,
            string webServiceProxyFilePath,
            string webServiceURL,
            string settingsXML,
            bool ignoreFileAccessError)
        {
            GenerateProxyResult result = new GenerateProxyResult();

            string fileName = string.Empty;

            WebServiceSettingsEntity settings = null;

            // GetWebServiceSettings returns the credentials and fills settings through the ref
            // parameter. Both values are used by every generator branch below.
            NetworkCredential networkCredential = this.GetWebServiceSettings(settingsXML, webServiceName, ref settings);
            string proxyFilePath = string.Empty;
            // Spaces are removed so the name works as a namespace and file name, for example
            // "Order Service" becomes "OrderService". The WCF and OpenAPI generators still receive
            // the unchanged name.
            string newWebServiceName = webServiceName.Replace(" ", string.Empty);

            if (webServiceProxyFilePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                // For example, "C:\Out\Orders_1.dll" gives the directory "C:\Out", which is
                // created if absent so that the compiled file can be written there.
                string directoryPath = webServiceProxyFilePath.Substring(0, webServiceProxyFilePath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase));
                if (!FileAccessor.DoesDirectoryExists(directoryPath))
                {
                    System.IO.Directory.CreateDirectory(directoryPath);
                }

                proxyFilePath = webServiceProxyFilePath;
            }
            else
            {
                fileName = this.GenerateProxyFileName(newWebServiceName);
                proxyFilePath = Path.Combine(webServiceProxyFilePath, fileName);
            }

            X509Certificate2 clientCertificate = null;
            if (settings.UseClientCertificate)
            {
                clientCertificate = GetClientCertificate(settings, webServiceName);
            }

            if (settings != null && settings.WcfEnabled)
            {
                var wcfProxyGenerator = new Wcf.WcfProxyGenerator();
                wcfProxyGenerator.Generate(webServiceName, proxyFilePath, webServiceURL, networkCredential, clientCertificate);
            }
            else if (settings != null && settings.OpenAPIEnabled)
            {
                // The OpenAPI generator receives the result object and returns the one to use,
                // which replaces the empty result created above.
                result = InternalGenerateOpenApiProxy(settings, webServiceName, proxyFilePath, webServiceURL, result, networkCredential, clientCertificate);
            }
            else
            {
                CodeDomProvider compiler = CodeDomProvider.CreateProvider("C#");
                DiscoveryClientProtocol client = new DiscoveryClientProtocol();
                try
                {
                    CodeCompileUnit unit = new CodeCompileUnit();
                    WebReferenceCollection references = this.internalGenerateWebReferences(newWebServiceName, networkCredential, webServiceURL, compiler, client, unit, false, string.Empty, clientCertificate);

                    // internalGenerateWebReferences adds exactly one reference, so index 0 is the
                    // only entry to check.
                    if (references[0].Warnings == ServiceDescriptionImportWarnings.UnsupportedBindingsIgnored)
                    {
                        // For example, "C:\Out\Orders_1.dll" gives the download folder
                        // "C:\Out\Orders_1" and the results file name "Orders_1.xml".
                        var downloadLocation = proxyFilePath.Replace(".dll", string.Empty);
                        var downloadFileName = Path.GetFileName(proxyFilePath).Replace(".dll", ".xml");
                        this.handleUnSupportedBinding(references, downloadLocation, downloadFileName, client);

                        // The provider, compile unit and discovery client are replaced with fresh
                        // ones because the first pass already filled them with the unpatched
                        // contract. The second pass reads the patched files from disk instead of
                        // from the URL.
                        client.Dispose();
                        compiler.Dispose();
                        compiler = CodeDomProvider.CreateProvider("C#");
                        unit = new CodeCompileUnit();
                        client = new DiscoveryClientProtocol();

                        references = this.internalGenerateWebReferences(
                            newWebServiceName,
                            networkCredential,
                            webServiceURL,
                            compiler,
                            client,
                            unit,
                            true,
                            Path.Combine(downloadLocation, downloadFileName),
                            clientCertificate);

                        // The download folder is deleted recursively once the second pass has read
                        // the patched documents, so the temporary files do not stay beside the
                        // proxy.
                        Directory.Delete(downloadLocation, true);
                    }

                    CompilerParameters parameters = new CompilerParameters();
                    parameters.ReferencedAssemblies.Add("System.XML.dll");
                    parameters.ReferencedAssemblies.Add("System.Web.dll");
                    parameters.ReferencedAssemblies.Add("System.Web.Services.dll");
                    parameters.ReferencedAssemblies.Add("System.dll");
                    parameters.ReferencedAssemblies.Add("System.Data.dll");

                    parameters.OutputAssembly = proxyFilePath;
                    parameters.GenerateInMemory = true;
                    parameters.IncludeDebugInformation = true;

                    //Get the Namespaces that must be 'referenced' from the compiler results
                    WebServiceHeaderProcessor wsHeaderProcess = new WebServiceHeaderProcessor();
                    wsHeaderProcess.GenerateNonWcfServiceRequestCode(unit, parameters);
                    // The reference list is read back after GenerateNonWcfServiceRequestCode
                    // because that call receives the same parameters object and its
                    // ReferencedAssemblies.
                    string[] referenceAssemblies = parameters.ReferencedAssemblies.Cast<string>().ToArray();

                    var tempLocation = FileAccessor.GetOutputFolder +
                        "Generated Assemblies\\Webservice Proxies\\Temp\\";

                    if (!System.IO.Directory.Exists(tempLocation))
                    {
                        System.IO.Directory.CreateDirectory(tempLocation);
                    }
                    // A GUID in "N" format, 32 hex digits without dashes, gives each compile its
                    // own temporary file name, so repeated generations do not clash in the Temp
                    // folder.
                    var fname = Guid.NewGuid().ToString("N");
                    var proxyAssemblyPath = tempLocation + fname + ".dll";
                    // The code unit is compiled with proxyFilePath as the target and the
                    // GUID-named file as proxyAssemblyPath, together with the collected reference
                    // names. ignoreFileAccessError is passed through unchanged.
                    AssemblyGenerator.Instance.CompileWithRetries(null, proxyFilePath, true, proxyAssemblyPath, referenceAssemblies, ignoreFileAccessError, unit);
                }
                catch (WebException webEx)
                {
                    // Only a name-resolution failure wrapped inside the outer WebException becomes
                    // a WebServiceProxyGenerationError carrying the service name and URL. Every
                    // other WebException is rethrown by the bare throw with its stack trace
                    // intact.
                    if (webEx.InnerException != null && webEx.InnerException is WebException && ((WebException)webEx.InnerException).Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.WebServiceProxyGenerationError, null, webServiceName, webServiceURL);
                    }

                    throw;
                }
                finally
                {
                    // This disposes whichever client and provider are current, which after the
                    // unsupported-binding pass are the second pair. The first pair was already
                    // disposed before being replaced.
                    if (client != null)
                    {
                        client.Dispose();
                    }
                    if (compiler != null)
                    {
                        compiler.Dispose();
                    }
                }
            }
            // fileName is still empty when a full .dll path was supplied, so ProxyDllName is empty
            // in that case.
            result.ProxyDllName = fileName;
            return result;
        }

        private WebReferenceCollection internalGenerateWebReferences(
            string webSrvName,
            NetworkCredential credentials,
            string webServiceURL,
            CodeDomProvider compiler,
            DiscoveryClientProtocol client,
            CodeCompileUnit codeCompileUnit,
            bool discoverFromFile,
            string fileLocation,
            X509Certificate2 clientCertificate)
        {
            // This sets credentials on the process-wide default proxy, so it affects every later
            // request in the process that uses that proxy, not only discovery.
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            var ns = new CodeNamespace(webSrvName);

            // The namespace must be in the compile unit before GenerateWebReferences runs, because
            // the proxy classes are written into the namespace the WebReference carries.
            codeCompileUnit.Namespaces.Add(ns);

            CertificateHelper.ApplyCertificateCheck();

            //// Get WSDL file
            client.Credentials = credentials;
            client.AllowAutoRedirect = true;

            // With a client certificate, the certificate is attached to the discovery client. The
            // credentials are set in both cases.
            if (clientCertificate != null)
            {
                client.ClientCertificates.Add(clientCertificate);
            }
            else
            {
                client.Credentials = credentials;
            }

            //Handle for unsupported bindings
            if (discoverFromFile)
            {
                // fileLocation is the results file written by DiscoveryClientProtocol.WriteAll, so
                // ReadAll reloads every saved document from disk instead of contacting the
                // service.
                client.ReadAll(fileLocation);
            }
            else
            {
                client.DiscoverAny(webServiceURL);
            }

            //parsing may be altered to reference System.Web,use following call to avoid compilation error
            client.ResolveAll();

            WebReferenceCollection refCollection = new WebReferenceCollection();
            // client.Documents holds every document that discovery collected, and all of them are
            // tied to the one namespace.
            WebReference wr = new WebReference(client.Documents, ns);
            refCollection.Add(wr);

            WebReferenceOptions wro = new WebReferenceOptions();
            // The Client style makes the importer produce callable proxy classes rather than
            // server-side stubs.
            wro.Style = ServiceDescriptionImportStyle.Client;

            // Generate a proxy client                
            ServiceDescriptionImporter.GenerateWebReferences(refCollection, compiler, codeCompileUnit, wro);

            return refCollection;
        }

        /// <summary>
        /// This method addressed a bug related to wsHttpBinding that is returned incorrectly by the discovery service
        /// This method checks if the wsHttpBinding exists in the contract and already discovered web references and replaces
        /// it with the following so that the application will no longer break on compiling.
        /// wsHttpBinding ->    http://schemas.xmlsoap.org/wsdl/soap12//
        /// </summary>
        /// <param name="webReferences"></param>
        /// <param name="downloadLocation"></param>
        /// <param name="downloadFileName"></param>
        /// <param name="client"></param>
        private void handleUnSupportedBinding(WebReferenceCollection webReferences, string downloadLocation, string downloadFileName, DiscoveryClientProtocol client)
        {
            var isError = false;
            // A comment in the generated proxy code that contains w3HttpBinding marks the contract
            // for patching. When no comment does, nothing is written to disk.
            if (webReferences[0].ProxyCode.Comments != null)
            {
                foreach (var comment in webReferences[0].ProxyCode.Comments)
                {
                    if (((System.CodeDom.CodeCommentStatement)comment).Comment.Text.Contains(this.w3HttpBinding))
                    {
                        isError = true;
                        break;
                    }
                }

                if (isError)
                {
                    System.IO.Directory.CreateDirectory(downloadLocation);
                    // WriteAll saves every discovered document plus a results file named
                    // downloadFileName that lists them. That results file is loaded next to find
                    // the contract file.
                    client.WriteAll(downloadLocation, downloadFileName);

                    XmlDocument xDoc = new XmlDocument();
                    xDoc.Load(Path.Combine(downloadLocation, downloadFileName));

                    // Only the first ContractReference entry is used. If it has no filename
                    // attribute the search ends and contractFileName stays empty.
                    XmlNodeList results = xDoc.SelectNodes("/DiscoveryClientResultsFile/Results/DiscoveryClientResult");
                    string contractFileName = string.Empty;
                    if (results != null)
                    {
                        foreach (XmlNode result in results)
                        {
                            if (result.Attributes["referenceType"] != null && result.Attributes["referenceType"].Value == "System.Web.Services.Discovery.ContractReference")
                            {
                                var refFileName = result.Attributes["filename"];
                                if (refFileName == null)
                                {
                                    break;
                                }

                                contractFileName = refFileName.Value;
                                break;
                            }
                        }
                    }

                    var filepath = Path.Combine(downloadLocation, contractFileName);

                    var contents = System.IO.File.ReadAllText(filepath);
                    // Every occurrence of w3HttpBinding followed by "/" becomes
                    // xmlSoapHttpBinding. The text w3HttpBinding without the trailing slash is
                    // left as it is.
                    contents = contents.Replace(this.w3HttpBinding + "/", this.xmlSoapHttpBinding);

                    // to write files with exclusive lock for other process(es)
                    System.IO.File.Delete(filepath);
                    // StreamWriter writes UTF-8 without a byte order mark by default, and
                    // WriteLine adds a trailing newline to the rewritten contract.
                    using (StreamWriter sw = new StreamWriter(filepath))
                    {
                        sw.WriteLine(contents);
                    }
                }
            }
        }

        /// <summary>
        /// Generates as 'unique' a filename as possible for a webservice proxy dll
        /// </summary>
        /// <param name="webServiceName">Webservice Name</param>
        /// <returns>string filename</returns>
        private string GenerateProxyFileName(string webServiceName)
        {
            return AssemblyNameGenerator.GetWebServiceAssemblyName(webServiceName);
        }

        /// <summary>
        /// The argument must be an object[,], with any lower bounds, or the cast throws
        /// InvalidCastException. Each element is turned into a string with ToString.
        /// </summary>
        private string[] GetReferencesFrom2dArray(object references)
        {
            string[] referenceAssemblies = null;

            if (references != null)
            {
                object[,] referencesArray = (object[,])references;

                //take into consideration that the array can 
                //have a lower bounds value greater than zero
                int colLowerBounds = referencesArray.GetLowerBound(1);
                // The column count comes from the bounds, so bounds 0..2 give 3. Only the
                // first row is read; a null input returns null.
                int colSize = ((referencesArray.GetUpperBound(1) + 1) - colLowerBounds);

                referenceAssemblies = new string[colSize];

                for (int counter = 0; counter < colSize; counter++)
                {
                    // For example, an array with bounds [1..2, 1..3] has its elements [1,1], [1,2]
                    // and [1,3] copied to indexes 0, 1 and 2.
                    referenceAssemblies[counter] = referencesArray[referencesArray.GetLowerBound(0), counter + colLowerBounds].ToString();
                }
            }

            return referenceAssemblies;
        }

        /// <summary>
        /// This Method Generates the compile target location directory and file name
        /// </summary>
        /// <param name="scriptAssemblyName"></param>
        /// <returns></returns>
        private string GetAssemblyTargetLocation(string scriptAssemblyName)
        {
            // Creates the process script assembly folder if it does not exist, then joins it to
            // the name with the platform separator. For example, "Robot.dll" becomes the folder
            // path followed by "\Robot.dll" on Windows.
            string scriptAssemblyFolderPath = ProcessAssemblyGenerator.ProcessScriptAssemblyFolderPath;

            if (!System.IO.Directory.Exists(scriptAssemblyFolderPath))
            {
                System.IO.Directory.CreateDirectory(scriptAssemblyFolderPath);
            }

            return scriptAssemblyFolderPath + System.IO.Path.DirectorySeparatorChar + scriptAssemblyName;
        }
    }
}
