/*
 * Turns a robot's identity and signature into C# source for a class named KapowRobot and for
 * per-type data classes. It then compiles that source into a DLL under KapowAssemblyFolderName,
 * and does nothing when a DLL with the requested name is already there. GenerateRobotAssembly runs
 * the steps in a fixed order: name checks, BeginNamespaces, GenerateCode, EndNamespaces,
 * CompileAssembly. Each step writes to or reads the codeGenerator field, which BeginNamespaces
 * replaces with a fresh generator, so the steps only work in that order and two builds must not
 * overlap on one instance. The emitted fragments refer to variable and member names emitted by
 * other helpers, so those names must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Core.Model.Interfaces.Integration;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Generates the robot assembly and populates the robot output
    /// </summary>
    [DataContract]
    public class KapowAssemblyGenerator
    {
        #region Fields
        /// <summary>
        /// assembly namespace name
        /// </summary>
        public const string KapowAssemblyNamespaceName = "DalsaTix.Integration.Kapow.Robot";

        /// <summary>
        /// assembly method name
        /// </summary>
        public const string KapowAssemblyMethodName = "ExecuteRobot";

        /// <summary>
        /// assembly method 2 name
        /// </summary>
        public const string KapowAssemblyMethodName2 = "ExecuteRobot2";

        /// <summary>
        /// assembly method 3 name
        /// </summary>
        public const string KapowAssemblyMethodName3 = "ExecuteRobot3";

        /// <summary>
        /// Name of the output of the robot execution.
        /// </summary>
        public const string RobotOutput = "RobotOutput";

        /// <summary>
        /// code generator.
        /// </summary>
        private CSharpCodeGenerator codeGenerator;

        /// <summary>
        /// Assembly signing file for .Net. Use default location GAC.
        /// </summary>
        public const string AssemblySignFile = @"\GenerateAssembly.snk";
        #endregion

        #region Properties
        /// <summary>
        /// Gets a KapowAssemblyFolderName.
        /// </summary>
        public string KapowAssemblyFolderName
        {
            // The existence check in GenerateRobotAssembly and the output path in CompileAssembly
            // both use this folder, so they look at the same place. GetOutputFolder is joined with
            // no separator of its own, and the fixed part uses backslashes, which makes this a
            // Windows-style path. For example, an output folder of C:\Out gives C:\Out\Generated
            // Assemblies\Robot Assemblies.
            get { return FileAccessor.GetOutputFolder + @"\Generated Assemblies\" + "Robot Assemblies"; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Generates the selector assembly.
        /// </summary>
        /// <param name="robotIdentity">
        /// The robot identity.
        /// </param>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="assemblyName">
        /// The assembly name.
        /// </param>
        public void GenerateRobotAssembly(KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type, string assemblyName)
        {
            // The arguments are checked before anything else because assemblyName is part of the
            // file path tested below. The identity and the signature are both dereferenced later
            // while code is generated. Only robotIdentity itself is checked here, yet its Project
            // must also be non-null, because GenerateCodeForExecuteRobot reads
            // robotIdentity.Project.Name.
            ArgumentValidator.ValidateForNotNull("robotIdentity", robotIdentity);
            ArgumentValidator.ValidateForNotNull("robotSignature", robotSignature);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("assemblyName", assemblyName);
            // Check if the compiled assembly already exists in KapowAssemblyFolderName folder
            // if it exists, dont do the code generation, dont compile
            if (File.Exists(KapowAssemblyFolderName + @"\" + assemblyName))
            {
                // Only the file name is compared. A DLL left by an earlier build with the same
                // assemblyName is kept even if the signature has changed since then, so a changed
                // signature needs a different assemblyName to get new code.
                return;
            }

            // Input names, complex type names and property names are spliced straight into
            // identifiers and, in the output code, into quoted strings. Checking them before
            // BeginNamespaces means that a bad name throws ArgumentException before any code
            // exists, and the previous generator stays untouched.
            ValidateSignatureNames(robotSignature);

            // BeginNamespaces must come first because it creates the generator that GenerateCode
            // writes into. GenerateCode appends the KapowRobot class and then the data classes,
            // and EndNamespaces closes the namespace after them, so all of these classes end up
            // inside the one namespace.
            BeginNamespaces();

            GenerateCode(robotIdentity, robotSignature, type);

            EndNamespaces();

            // Compilation reads the whole text accumulated in codeGenerator.Code. Calling it
            // before EndNamespaces would compile a namespace that has no closing brace.
            CompileAssembly(assemblyName);
        }

        /// <summary>
        /// begins all of the namespaces, but not the main class
        /// </summary>
        private void BeginNamespaces()
        {
            // A new generator is created for every build, so each assembly holds only the code of
            // its own robot.
            this.codeGenerator = new CSharpCodeGenerator();

            // Each of these namespaces is needed by some emitted statement. Examples are
            // ArgumentValidator and SessionValidator in the method bodies,
            // KapowRobotInputCollection for the inputs, and Stream and MemoryStream in the
            // document helpers. The assemblies that define them are passed as references in
            // CompileAssembly, so the using list and the reference list have to change together.
            this.codeGenerator.AddUsingStatement("System");
            this.codeGenerator.AddUsingStatement("System.Globalization");
            this.codeGenerator.AddUsingStatement("System.Reflection");
            this.codeGenerator.AddUsingStatement("System.Reflection.Emit");
            this.codeGenerator.AddUsingStatement("System.Collections.Generic");
            this.codeGenerator.AddUsingStatement("System.IO");
            this.codeGenerator.AddUsingStatement("System.Text");

            this.codeGenerator.AddUsingStatement("Agility.Common");
            this.codeGenerator.AddUsingStatement("Agility.Common.Validation");

            this.codeGenerator.AddUsingStatement("DalsaTix.Common");
            this.codeGenerator.AddUsingStatement("DalsaTix.Common.Configuration");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Capture");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Integration");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Integration.Factories");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Integration.Zenderex");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Capture");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Constants");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Enumerations");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Integration");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Integration.Kapow");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Interfaces");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Interfaces.Integration");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Model.Interfaces.Services");
            this.codeGenerator.AddUsingStatement("DalsaTix.Core.Users");
            this.codeGenerator.AddUsingStatement("DalsaTix.Scripting");
            this.codeGenerator.AddUsingStatement("DalsaTix.Scripting.DotNetAssembly");
            // These two namespaces come from Microsoft.CSharp.dll, which CompileAssembly lists by
            // its bare file name among the references.
            this.codeGenerator.AddUsingStatement("Microsoft.CSharp");
            this.codeGenerator.AddUsingStatement("Microsoft.CSharp.RuntimeBinder");
            this.codeGenerator.AddNewLine();

            // The same constant is used by EndNamespaces, so the opening and closing of the
            // namespace refer to one name.
            this.codeGenerator.StartNamespace(KapowAssemblyGenerator.KapowAssemblyNamespaceName);
        }

        /// <summary>
        /// Starts the class.
        /// </summary>
        /// <param name="assemblyClassName">Name of the assembly class.</param>
        private void BeginClass(string assemblyClassName)
        {
            // The class is made serializable and derives from MarshalByRefObject. Instances of a
            // MarshalByRefObject type can be used across application domain boundaries through a
            // proxy instead of being copied.
            this.codeGenerator.AddAttribute("Serializable");
            string classDef = "public class " + assemblyClassName + " : MarshalByRefObject";

            this.codeGenerator.StartClass(classDef);
        }

        /// <summary>
        /// Ends the class.
        /// </summary>
        /// <param name="assemblyClassName">Name of the assembly class.</param>
        private void EndClass(string assemblyClassName)
        {
            // The same class name that BeginClass used to open the class is passed here.
            this.codeGenerator.EndClass(assemblyClassName);
        }

        /// <summary>
        /// Ends all of the namespaces
        /// </summary>
        private void EndNamespaces()
        {
            // Closes the namespace that BeginNamespaces opened, using the same constant.
            this.codeGenerator.EndNamespace(KapowAssemblyGenerator.KapowAssemblyNamespaceName);
        }

        /// <summary>
        /// compiles the CSharp assembly.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        private void CompileAssembly(string assemblyName)
        {
            // The empty CompilationResults created here is replaced by the value that
            // CompileWithRetries returns, and only that value's Errors are examined.
            AssemblyCompiler assemblyCompiler = new AssemblyCompiler();
            CompilationResults compilationResults = new CompilationResults();           

            string assemblyDirectory = KapowAssemblyFolderName;

            // On the first build the output folder may not exist yet, so it is created before the
            // compiler writes into it. CreateDirectory also creates the parent Generated
            // Assemblies folder when that is absent.
            if (!Directory.Exists(assemblyDirectory))
            {
                Directory.CreateDirectory(assemblyDirectory);
            }

            // FileAccessor resolves the locations of the program's own assemblies. The emitted
            // code uses their types through the usings added in BeginNamespaces, so the compile
            // would fail if any of them were left out.
            string commonDllPath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Common.dll");
            string coreDllPath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.dll");
            string coreModelDllPath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Core.Model.dll");
            string integrationCommonDllPath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Integration.Common.dll");
            string integrationModelDllPath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Integration.Model.dll");
            string scriptingDllPath = FileAccessor.GetAssemblyReferencePath("DalsaTix.Scripting.dll");

            // Despite its name, this array is the full list of references for the generated code.
            // It holds eight entries: two framework assemblies named by bare file name, followed
            // by the six resolved paths above.
            string[] mscorlibDllPath = new string[] { "Microsoft.CSharp.dll", "System.Core.dll",
                commonDllPath, coreDllPath, coreModelDllPath, integrationCommonDllPath, integrationModelDllPath, scriptingDllPath };

            // Built exactly like the path that GenerateRobotAssembly tests with File.Exists, so a
            // successful build makes later calls with the same name return early.
            string assemblyPath = assemblyDirectory + "\\" + assemblyName;
            // The Temp subfolder under the output folder receives the intermediate DLL, and it is
            // created if absent.
            string assemblyTemporaryDirectory = assemblyDirectory + @"\Temp\";

            if (!Directory.Exists(assemblyTemporaryDirectory))
            {
                Directory.CreateDirectory(assemblyTemporaryDirectory);
            }

            // The "N" format gives 32 hexadecimal digits with no hyphens. Each build therefore
            // gets a distinct intermediate file, such as Temp\ followed by 32 hex digits and .dll,
            // and concurrent or repeated builds do not collide on the temporary name.
            string newAssemblyName = Guid.NewGuid().ToString("N");
            string tempAssemblyPath = assemblyTemporaryDirectory + newAssemblyName + ".dll";

            // The generated source, the final path, the temporary path and the references are
            // handed to the compiler together. The meaning of the remaining flag and null
            // arguments is defined by AssemblyCompiler.
            compilationResults = assemblyCompiler.CompileWithRetries(this.codeGenerator.Code, assemblyPath, true, tempAssemblyPath, mscorlibDllPath, false, null, null, false, false);

            // Only the text of the first error is reported. It is raised as a user exception with
            // ErrorCode.NoResultsFound, and the caller sees the whole failure through that single
            // message.
            if (compilationResults.Errors.Count > 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoResultsFound, null, compilationResults.Errors[0].ErrorText);
            }
        }

        /// <summary>
        /// generates the inputs
        /// </summary>
        /// <param name="designTimeInputs">
        /// The designTimeInputs.
        /// </param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void GenerateKapowRobotInputs(KapowRobotInputCollection designTimeInputs)
        {
            // Emits, inside the body of the method being generated, code that fills a collection
            // named inputs from the method's kapow_<Name> parameters. Inputs are numbered input1,
            // input2 and so on by sampleVariableCount. Property variables are numbered by pCount,
            // which is never reset between inputs, so every local in the method has a unique name.
            int sampleVariableCount = 1;
            this.codeGenerator.AddNewLine();
            // Declare KapowRobotInputCollection inputs = new KapowRobotInputCollection();
            this.codeGenerator.AddCodeStatement("KapowRobotInputCollection inputs = new KapowRobotInputCollection();", IndentLevel.Level4);

            // The emitted propName local is declared once here and reassigned for each property.
            // Declaring it per property would repeat the same local name in one scope, which does
            // not compile.
            this.codeGenerator.AddCodeStatement("string propName = string.Empty;", IndentLevel.Level4);

            // pCount goes up only for properties of a supported type. For example, inputs with two
            // and one supported properties produce property1 and property2 under input1, and
            // property3 under input2.
            int pCount = 1;
            foreach (KapowRobotInput designinput in designTimeInputs)
            {
                this.codeGenerator.AddNewLine();
                this.codeGenerator.AddCodeStatement("KapowRobotInput input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + " = new KapowRobotInput();", IndentLevel.Level4);
                this.codeGenerator.AddCodeStatement("input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + ".Name = " + ToCSharpStringLiteral(designinput.Name) + ";", IndentLevel.Level4);
                this.codeGenerator.AddCodeStatement("input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + ".KapowComplexType = " + ToCSharpStringLiteral(designinput.KapowComplexType) + ";", IndentLevel.Level4);

                this.codeGenerator.AddCodeStatement("input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + ".Properties = new KapowRobotPropertyCollection();", IndentLevel.Level4);
                this.codeGenerator.AddNewLine();

                // At run time, properties are copied only when the caller passed a non-null
                // argument. The input object is still added to inputs after the closing brace, so
                // a null argument yields an input with an empty Properties collection.
                this.codeGenerator.AddCodeStatement2("if (kapow_" + designinput.Name + " != null)", IndentLevel.Level4);
                this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);

                this.codeGenerator.AddNewLine();

                foreach (KapowRobotProperty property in designinput.Properties)
                {
                    // Uses the same filter as ValidateSignatureNames. Every property name spliced
                    // into identifiers below has therefore already passed ValidateIdentifierPart,
                    // and properties of other types produce no code at all.
                    if (KapowClassGenerator.IsASupportedKapowType(property.KapowType))
                    {
                        // propertyPrefix is the member name on the generated input class, either
                        // Kapow_<Name> or Kapowp_<Name>. The companion members <prefix>_KTA_type
                        // and <prefix>_KTA_MIME_type are read by appending to it.
                        string propertyPrefix = this.GetPropertyNameFromClassName(designinput.KapowComplexType, property.Name);
                        // This comparison is case-sensitive, so only the exact spelling Character
                        // takes this branch. Other spellings go to the general branch, which
                        // lowercases the type before comparing it.
                        if (property.KapowType == "Character")
                        {
                            // Declare the property
                            this.codeGenerator.AddCodeStatement("KapowRobotProperty property" + pCount.ToString(CultureInfo.InvariantCulture) + " = new KapowRobotProperty();", IndentLevel.Level4);
                            this.codeGenerator.AddCodeStatement("propName = " + ToCSharpStringLiteral(property.Name) + ";", IndentLevel.Level4);

                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Name = propName;", IndentLevel.Level4);
                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".KapowType = " + this.GetKapowConstantForType(property.KapowType) + ";", IndentLevel.Level4);
                            // The KTA type is read at run time from the argument's companion
                            // member. In the general branch it also decides whether a value is
                            // loaded as a document or passed as a string.
                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".KapowKTAType = kapow_" + designinput.Name + "." + propertyPrefix + "_KTA_type;", IndentLevel.Level4);

                            // The emitted char starts as the null character. When the string
                            // member is non-empty, its first character is taken, so "Yes" becomes
                            // 'Y'. For a null or empty string the Value assignment inside the if
                            // does not run, and Value keeps whatever KapowRobotProperty starts
                            // with.
                            this.codeGenerator.AddCodeStatement("char property" + pCount.ToString(CultureInfo.InvariantCulture) + "Value = '\\0';", IndentLevel.Level4);

                            this.codeGenerator.StartIf("!string.IsNullOrEmpty(kapow_" + designinput.Name + "." + propertyPrefix + ")", IndentLevel.Level3);
                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + "Value = kapow_" + designinput.Name + "." + propertyPrefix + "[0];", IndentLevel.Level4);

                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Value = (object)property" + pCount.ToString(CultureInfo.InvariantCulture) + "Value;", IndentLevel.Level4);
                            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level5);
                            this.codeGenerator.AddCodeStatement("input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + ".Properties.Add(property" + pCount.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.Level4);
                            this.codeGenerator.AddNewLine();
                        }
                        else
                        {
                            this.codeGenerator.AddCodeStatement("KapowRobotProperty property" + pCount.ToString(CultureInfo.InvariantCulture) + " = new KapowRobotProperty();", IndentLevel.Level4);
                            this.codeGenerator.AddCodeStatement("propName = " + ToCSharpStringLiteral(property.Name) + ";", IndentLevel.Level4);

                            // Now set the properties of the robot
                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Name = propName;", IndentLevel.Level4);
                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".KapowType = " + this.GetKapowConstantForType(property.KapowType) + ";", IndentLevel.Level4);
                            this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".KapowKTAType = kapow_" + designinput.Name + "." + propertyPrefix + "_KTA_type;", IndentLevel.Level4);

                            // Lowercasing with the invariant culture lets the type checks below
                            // match names such as Long Text or PDF in any casing.
                            string propertyType = property.KapowType.ToLower(CultureInfo.InvariantCulture);
                            // The local name joins pCount and the property name, for example
                            // property3Invoice. The pCount part keeps it unique even when two
                            // inputs have properties with the same name.
                            string kapowvariablename = "property" + pCount.ToString(CultureInfo.InvariantCulture) + property.Name;
                            // For file-like types the emitted code starts from null and acts only
                            // when the member is non-null. A Document KTA type treats the member
                            // as a document id and fetches the file as a Stream, passing the MIME
                            // type member as the file type. A String KTA type uses the string
                            // itself. Any other KTA type leaves the value null.
                            if (propertyType == "binary" || propertyType == "pdf" || propertyType == "image" || propertyType == "excel")
                            {
                                this.codeGenerator.AddCodeStatement("object " + kapowvariablename + " = null;", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement2("if (kapow_" + designinput.Name + "." + propertyPrefix + " != null)", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement2("if (kapow_" + designinput.Name + "." + propertyPrefix + "_KTA_type == (int)VariableType.Document)", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement(kapowvariablename + " = this.GetDocumentFileForBinaryType(sessionId, (string)kapow_" + designinput.Name + "." + propertyPrefix + ", kapow_" + designinput.Name + "." + propertyPrefix + "_KTA_MIME_type, captureDocumentServiceClientProxy);", IndentLevel.Level6);
                                this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement2("else if (kapow_" + designinput.Name + "." + propertyPrefix + "_KTA_type == (int)VariableType.String)", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement(kapowvariablename + " = (string)kapow_" + designinput.Name + "." + propertyPrefix + ";", IndentLevel.Level6);
                                this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Value = property" + pCount.ToString(CultureInfo.InvariantCulture) + property.Name + ";", IndentLevel.Level4);
                            }
                            else if (propertyType == "html" || propertyType == "long text" || propertyType == "short text" || propertyType == "xml")
                            {
                                this.codeGenerator.AddCodeStatement2("if (kapow_" + designinput.Name + "." + propertyPrefix + "_KTA_type == (int)VariableType.Document)", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Value = (object)this.GetDocumentFileForNonBinaryType(sessionId, (string)kapow_" + designinput.Name + "." + propertyPrefix + ", captureDocumentServiceClientProxy);", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement2("else", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                                this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Value = (object)kapow_" + designinput.Name + "." + propertyPrefix + ";", IndentLevel.Level5);
                                this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                            }
                            else
                            {
                                // All remaining supported types pass the member's value through
                                // unchanged, boxed as object.
                                this.codeGenerator.AddCodeStatement("property" + pCount.ToString(CultureInfo.InvariantCulture) + ".Value = (object)kapow_" + designinput.Name + "." + propertyPrefix + ";", IndentLevel.Level4);
                            }

                            // add the property to the input now
                            this.codeGenerator.AddCodeStatement("input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + ".Properties.Add(property" + pCount.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.Level4);
                            this.codeGenerator.AddNewLine();
                        }

                        pCount++;
                    }
                }

                // Closes the runtime null check on the argument that was opened before the
                // property loop.
                this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                // add this input to the collection
                this.codeGenerator.AddCodeStatement("inputs.Add(input" + sampleVariableCount.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.Level4);

                // The counter goes up once per design-time input, whether or not the input had any
                // supported properties.
                sampleVariableCount++;
            }
        }

        /// <summary>
        /// Gets the name of the property from class.
        /// </summary>
        /// <param name="kapowComplexType">Type of the kapow complex.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// improved name.
        /// </returns>
        private string GetPropertyNameFromClassName(string kapowComplexType, string propertyName)
        {
            // Generated classes are named Kapow_ plus the complex type name. A member named Kapow_
            // plus the same word would share its enclosing type's name, which C# does not allow.
            // When the helper reports the two names as the same, Kapowp_ is used instead; for
            // example, type Order with property Order yields member Kapowp_Order. The input and
            // output code both call this method, so their member names agree with the generated
            // classes.
            string ret = "Kapow_" + propertyName;

            if (KapowClassGenerator.IsPropertyAndClassNameSame(kapowComplexType, propertyName))
            {
                ret = "Kapowp_" + propertyName;
            }

            return ret;
        }

        /// <summary>
        /// Builds a C# string literal for the given value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>the literal</returns>
        private static string ToCSharpStringLiteral(string value)
        {
            // CSharpCodeProvider renders a primitive string as a quoted C# literal with its
            // special characters escaped. A name containing quotes or backslashes, such as He said
            // "hi", therefore becomes a valid literal instead of breaking the emitted statement. A
            // null value becomes the empty literal "".
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            using (Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                provider.GenerateCodeFromExpression(new System.CodeDom.CodePrimitiveExpression(value ?? string.Empty), writer, null);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Ensures that a name can be used as part of an identifier.
        /// </summary>
        /// <param name="name">The name.</param>
        private static void ValidateIdentifierPart(string name)
        {
            // An underscore is prepended because each checked name is only ever used after a
            // prefix such as kapow_ or Kapow_. A name like 1st becomes _1st and passes, while a
            // name containing a space or a quote fails and throws. A null name becomes just the
            // underscore, which passes.
            if (!System.CodeDom.Compiler.CodeGenerator.IsValidLanguageIndependentIdentifier("_" + name))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid name.", name));
            }
        }

        /// <summary>
        /// Ensures that all names of the signature used as identifiers are valid.
        /// </summary>
        /// <param name="robotSignature">The robot signature.</param>
        private static void ValidateSignatureNames(KapowRobotSignature robotSignature)
        {
            // Null Inputs or Outputs are skipped. Only names that the generators splice into
            // source are checked: every input's name and complex type, and the properties whose
            // types the input and output code will emit.
            if (robotSignature.Inputs != null)
            {
                foreach (KapowRobotInput robotInput in robotSignature.Inputs)
                {
                    ValidateIdentifierPart(robotInput.Name);
                    ValidateIdentifierPart(robotInput.KapowComplexType);
                    if (robotInput.Properties != null)
                    {
                        foreach (KapowRobotProperty property in robotInput.Properties)
                        {
                            if (KapowClassGenerator.IsASupportedKapowType(property.KapowType))
                            {
                                ValidateIdentifierPart(property.Name);
                            }
                        }
                    }
                }
            }

            // Only outputs with at least one instance are checked, matching ProcessOutputs and the
            // populate methods, which emit nothing for the others. Output property names end up
            // between plain quote marks in the emitted code, not in a ToCSharpStringLiteral
            // literal, so this check is also what keeps quote characters out of those strings.
            if (robotSignature.Outputs != null)
            {
                foreach (KapowRobotOutput robotOutput in robotSignature.Outputs)
                {
                    if (robotOutput.Instances != null && robotOutput.Instances.Count > 0)
                    {
                        ValidateIdentifierPart(robotOutput.KapowComplexType);
                        foreach (KapowRobotPropertyCollection propertyCollection in robotOutput.Instances)
                        {
                            foreach (KapowRobotProperty property in propertyCollection)
                            {
                                if (KapowClassGenerator.IsASupportedOutputKapowType(property.KapowType))
                                {
                                    ValidateIdentifierPart(property.Name);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the kapow constant for type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>constant</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        private string GetKapowConstantForType(string type)
        {
            // Maps a type name, matched without regard to case, to the source text of a
            // KapowConstants expression, for example Long Text to
            // KapowConstants.LongText.ToString(...). Any name not listed yields an empty string. A
            // null type throws, because ToLower is called on it.
            string kapowconstant = string.Empty;
            switch (type.ToLower(CultureInfo.InvariantCulture))
            {
                case "binary":
                    kapowconstant = "KapowConstants.Binary.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "boolean":
                    kapowconstant = "KapowConstants.Boolean.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "character":
                    kapowconstant = "KapowConstants.Character.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "country":
                    kapowconstant = "KapowConstants.Country.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "currency":
                    kapowconstant = "KapowConstants.Currency.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "date":
                    kapowconstant = "KapowConstants.Date.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "html":
                    kapowconstant = "KapowConstants.Html.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "image":
                    kapowconstant = "KapowConstants.Image.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "integer":
                    kapowconstant = "KapowConstants.Integer.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "long text":
                    kapowconstant = "KapowConstants.LongText.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "language":
                    kapowconstant = "KapowConstants.Language.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "number":
                    kapowconstant = "KapowConstants.Number.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "excel":
                    kapowconstant = "KapowConstants.EXCEL.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "pdf":
                    kapowconstant = "KapowConstants.PDF.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "properties":
                    kapowconstant = "KapowConstants.Properties.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "refind key":
                    kapowconstant = "KapowConstants.RefindKey.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "short text":
                    kapowconstant = "KapowConstants.ShortText.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "session":
                    kapowconstant = "KapowConstants.Session.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "xml":
                    kapowconstant = "KapowConstants.Xml.ToString(CultureInfo.InvariantCulture)";
                    break;
                case "password":
                    kapowconstant = "KapowConstants.Password.ToString(CultureInfo.InvariantCulture)";
                    break;
            }

            return kapowconstant;
        }

        /// <summary>
        /// Generates code for execute robot.
        /// </summary>
        /// <param name="robotIdentity">
        /// The robot identity.
        /// </param>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void GenerateCodeForExecuteRobot(KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type)
        {
            // execute robot begin
            string robotMethodName = KapowAssemblyMethodName;
            // Builds the header of the first entry method. A design-time input named customer of
            // complex type Person adds the parameter "Kapow_Person kapow_customer". The parameters
            // follow the order of the Inputs, and the emitted input code refers to them by the
            // same kapow_<Name> names.
            string robotMethodSignature = "public RobotOutput " + robotMethodName + "(";
            robotMethodSignature += "string sessionId, RobotSettings robotSettings";
            if (robotSignature.Inputs != null && robotSignature.Inputs.Count > 0)
            {
                foreach (KapowRobotInput robotInput in robotSignature.Inputs)
                {
                    robotMethodSignature += ", ";
                    robotMethodSignature += "Kapow_";
                    robotMethodSignature += robotInput.KapowComplexType;
                    robotMethodSignature += " ";
                    robotMethodSignature += "kapow_";
                    robotMethodSignature += robotInput.Name;
                }
            }
            
            robotMethodSignature += ")";
            this.codeGenerator.StartMethod(robotMethodSignature);

            // The emitted method rejects a missing session id or missing settings before
            // contacting any service. The session id is then passed by ref, which lets the
            // validator change the value used by every later call.
            this.codeGenerator.AddCodeStatement("ArgumentValidator.ValidateStringForNotNullOrEmpty(\"sessionId\", sessionId);", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("ArgumentValidator.ValidateForNotNull(\"robotSettings\", robotSettings);", IndentLevel.Level3);

            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("SessionValidator.Validate(ref sessionId);", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            // This emitted local is the method's return value. The emitted populate code refers to
            // it by this exact name when it fills the output collections.
            this.codeGenerator.AddCodeStatement("RobotOutput robotOutput = new RobotOutput();", IndentLevel.Level3);

            this.codeGenerator.AddNewLine();

            // The capture document channel stays open for the rest of the method, since its
            // closing brace is emitted just before the return. The proxy declared here is the one
            // that the input code passes to the document helpers.
            this.codeGenerator.AddCodeStatement2("using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("ICaptureDocumentService captureDocumentServiceClientProxy = channelFactory.CreateChannel();", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();
            // Declared outside the later if block so that the populate code can test it for null.
            // It is assigned only when the robot actually runs.
            this.codeGenerator.AddCodeStatement("KapowRobotOutputCollection kapowRobotOutputCollection = null;", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.AddCodeStatement("IntegrationSite site = null;", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            // The integration channel sits in its own nested using, so it is disposed as soon as
            // the site and its settings are loaded, before the robot runs. The site's settings are
            // then replaced by what GetExternalStorageSiteSettings returns.
            this.codeGenerator.AddCodeStatement2("using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<IIntegrationService> channelFactory2 = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("IIntegrationService integrationServiceClientProxy = channelFactory2.CreateChannel();", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("site = integrationServiceClientProxy.GetIntegrationSite(sessionId, robotSettings.IntegrationSiteIdentity);", IndentLevel.Level4);

            this.codeGenerator.AddCodeStatement2("site.IntegrationSiteSettings = new DalsaTix.Core.Integration.Zenderex.KapowIntegrationProxy().GetExternalStorageSiteSettings(site.IntegrationSiteSettings);", IndentLevel.Level4);

            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);

            // The emitted code starts with Rest and lets a site setting named KapowConstants.Type
            // override it. The loop does not stop at the first match, so the last matching setting
            // wins. Enum.Parse throws if the setting's text is not a member name of
            // KapowCommunicationType.
            this.codeGenerator.AddCodeStatement("KapowCommunicationType type = KapowCommunicationType.Rest;", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            // Everything from creating the communicator to filling the outputs is emitted inside
            // this if. A site with null or empty settings therefore runs nothing, and the method
            // returns an empty RobotOutput.
            this.codeGenerator.StartIf("site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0", IndentLevel.Level3);
            this.codeGenerator.StartLoop(LoopType.ForEach, "IntegrationSiteSetting integrationSiteSetting in site.IntegrationSiteSettings", IndentLevel.Level4);
            this.codeGenerator.StartIf("integrationSiteSetting.Name == KapowConstants.Type", IndentLevel.Level5);
            this.codeGenerator.AddCodeStatement("type = (KapowCommunicationType)Enum.Parse(typeof(KapowCommunicationType), (string)integrationSiteSetting.Value);", IndentLevel.Level6);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level5);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level4);
            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("DalsaTix.Core.Model.Interfaces.Integration.IKapowCommunicator communicator = DalsaTix.Core.Integration.Factories.KapowCommunicatorFactory.CreateCommunicator(type);", IndentLevel.Level4);

            // The inputs are built inside the if block, after the communicator exists. Their
            // statements use the sessionId and captureDocumentServiceClientProxy names declared
            // above.
            this.GenerateKapowRobotInputs(robotSignature.Inputs);

            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("KapowRobotIdentity robotIdentity = new KapowRobotIdentity();", IndentLevel.Level4);

            // The robot and project names are baked into the generated code as escaped literals.
            // Project must be non-null here at generation time, or reading Project.Name throws.
            this.codeGenerator.AddCodeStatement("robotIdentity.Name = " + ToCSharpStringLiteral(robotIdentity.Name) + ";", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("robotIdentity.Project = new KapowProjectIdentity();", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("robotIdentity.Project.Name = " + ToCSharpStringLiteral(robotIdentity.Project.Name) + ";", IndentLevel.Level4);
            this.codeGenerator.AddNewLine();

            // The live signature is fetched from the communicator. The populate code indexes its
            // Outputs by the position of each design-time output, so the live list is expected to
            // keep the same order.
            this.codeGenerator.AddCodeStatement("KapowRobotSignature kapowRobotSignature = communicator.GetRobotSignature(site, robotIdentity.Project, robotIdentity);", IndentLevel.Level4);

            this.codeGenerator.AddCodeStatement("kapowRobotOutputCollection = communicator.ExecuteRobot(site, robotIdentity, inputs);", IndentLevel.Level4);

            this.codeGenerator.AddNewLine();
            // Now populate the outputs. We have the complete signature so it would be easy to populate it
            this.PopulateExecuteRobotOutputReturn(robotSignature);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddNewLine();
            // Closes the capture document using that was opened near the start of the method body.
            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);
            
            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("return robotOutput;", IndentLevel.Level3);

            this.codeGenerator.EndMethod(string.Empty);

            // execute robot end
        }

        /// <summary>
        /// Generates code for execute robot 2.
        /// </summary>
        /// <param name="robotIdentity">
        /// The robot identity.
        /// </param>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        /// <param name="type">
        /// The Type.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void GenerateCodeForExecuteRobot2(KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type)
        {
            // execute robot begin
            string robotMethodName = KapowAssemblyMethodName2;
            // Builds the same leading parameters as ExecuteRobot, followed by three more.
            // robotMethodParam collects the matching argument list: for an input named customer it
            // becomes ", kapow_customer".
            string robotMethodSignature = "public RobotOutput " + robotMethodName + "(";
            robotMethodSignature += "string sessionId, RobotSettings robotSettings";
            string robotMethodParam = string.Empty;
            if (robotSignature.Inputs != null && robotSignature.Inputs.Count > 0)
            {
                foreach (KapowRobotInput robotInput in robotSignature.Inputs)
                {
                    robotMethodSignature += ", ";
                    robotMethodParam += ", ";
                    robotMethodSignature += "Kapow_";
                    robotMethodSignature += robotInput.KapowComplexType;
                    robotMethodSignature += " ";
                    robotMethodSignature += "kapow_";
                    robotMethodSignature += robotInput.Name;
                    robotMethodParam += "kapow_";
                    robotMethodParam += robotInput.Name;
                }
            }

            robotMethodSignature += ", KapowDelegates.RobotActivityHandler robotHandler";
            robotMethodSignature += ", KapowDelegates.DotNetControllerHandler controllerHandler";
            robotMethodSignature += ", AssemblyMethodParameters methodParameters";
            robotMethodSignature += ")";

            this.codeGenerator.StartMethod(robotMethodSignature);

            // The body only forwards to ExecuteRobot with the same leading arguments, which line
            // up because both lists follow the order of the Inputs. The three extra parameters are
            // not passed on. ExecuteRobot is named here as literal text, so renaming
            // KapowAssemblyMethodName alone would leave this call pointing at a method that does
            // not exist.
            this.codeGenerator.AddCodeStatement("return this.ExecuteRobot(sessionId, robotSettings" + robotMethodParam + ");", IndentLevel.Level3);
          
            this.codeGenerator.EndMethod(string.Empty);

            // execute robot end
        }

        /// <summary>
        /// Generates code for execute robot 3.
        /// </summary>
        /// <param name="robotIdentity">
        /// The robot identity.
        /// </param>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void GenerateCodeForExecuteRobot3(KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type)
        {
            // execute robot begin
            string robotMethodName = KapowAssemblyMethodName3;
            // Has the same signature as ExecuteRobot2. Its body differs from ExecuteRobot in three
            // ways: it does not rewrite the site settings through GetExternalStorageSiteSettings,
            // it passes the results to a callback instead of filling outputs inline, and it hands
            // over the queue timeout, priority and handlers.
            string robotMethodSignature = "public RobotOutput " + robotMethodName + "(";
            robotMethodSignature += "string sessionId, RobotSettings robotSettings";
            if (robotSignature.Inputs != null && robotSignature.Inputs.Count > 0)
            {
                foreach (KapowRobotInput robotInput in robotSignature.Inputs)
                {
                    robotMethodSignature += ", ";
                    robotMethodSignature += "Kapow_";
                    robotMethodSignature += robotInput.KapowComplexType;
                    robotMethodSignature += " ";
                    robotMethodSignature += "kapow_";
                    robotMethodSignature += robotInput.Name;
                }
            }

            robotMethodSignature += ", KapowDelegates.RobotActivityHandler robotHandler";
            robotMethodSignature += ", KapowDelegates.DotNetControllerHandler controllerHandler";
            robotMethodSignature += ", AssemblyMethodParameters methodParameters";
            robotMethodSignature += ")";
            this.codeGenerator.StartMethod(robotMethodSignature);

            this.codeGenerator.AddCodeStatement("ArgumentValidator.ValidateStringForNotNullOrEmpty(\"sessionId\", sessionId);", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("ArgumentValidator.ValidateForNotNull(\"robotSettings\", robotSettings);", IndentLevel.Level3);

            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("SessionValidator.Validate(ref sessionId);", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            // This RobotOutput is never filled in this method, so the value returned below is the
            // empty one. The filled result is built in the generated
            // PopulateExecuteRobot3OutputReturn and passed to controllerHandler.
            this.codeGenerator.AddCodeStatement("RobotOutput robotOutput = new RobotOutput();", IndentLevel.Level3);

            this.codeGenerator.AddNewLine();

            this.codeGenerator.AddCodeStatement2("using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("ICaptureDocumentService captureDocumentServiceClientProxy = channelFactory.CreateChannel();", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.AddCodeStatement("IntegrationSite site = null;", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.AddCodeStatement2("using (DalsaTix.Core.Model.Factories.CoreServiceChannelFactory<IIntegrationService> channelFactory2 = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("IIntegrationService integrationServiceClientProxy = channelFactory2.CreateChannel();", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("site = integrationServiceClientProxy.GetIntegrationSite(sessionId, robotSettings.IntegrationSiteIdentity);", IndentLevel.Level4);           
            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);

            this.codeGenerator.AddCodeStatement("KapowCommunicationType type = KapowCommunicationType.Rest;", IndentLevel.Level3);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.StartIf("site.IntegrationSiteSettings != null && site.IntegrationSiteSettings.Count > 0", IndentLevel.Level3);
            this.codeGenerator.StartLoop(LoopType.ForEach, "IntegrationSiteSetting integrationSiteSetting in site.IntegrationSiteSettings", IndentLevel.Level4);
            this.codeGenerator.StartIf("integrationSiteSetting.Name == KapowConstants.Type", IndentLevel.Level5);
            this.codeGenerator.AddCodeStatement("type = (KapowCommunicationType)Enum.Parse(typeof(KapowCommunicationType), (string)integrationSiteSetting.Value);", IndentLevel.Level6);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level5);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level4);
            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("DalsaTix.Core.Model.Interfaces.Integration.IKapowCommunicator communicator = DalsaTix.Core.Integration.Factories.KapowCommunicatorFactory.CreateCommunicator(type);", IndentLevel.Level4);

            this.GenerateKapowRobotInputs(robotSignature.Inputs);

            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("KapowRobotIdentity robotIdentity = new KapowRobotIdentity();", IndentLevel.Level4);

            this.codeGenerator.AddCodeStatement("robotIdentity.Name = " + ToCSharpStringLiteral(robotIdentity.Name) + ";", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("robotIdentity.Project = new KapowProjectIdentity();", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("robotIdentity.Project.Name = " + ToCSharpStringLiteral(robotIdentity.Project.Name) + ";", IndentLevel.Level4);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.AddCodeStatement("KapowRobotSignature kapowRobotSignature = communicator.GetRobotSignature(site, robotIdentity.Project, robotIdentity);", IndentLevel.Level4);

            // The delegate wraps the generated instance method PopulateExecuteRobot3OutputReturn.
            // The signature emitted for that method must match
            // KapowDelegates.AssemblyOutputHandler, or the generated assembly does not compile.
            this.codeGenerator.AddCodeStatement("KapowDelegates.AssemblyOutputHandler assemblyOutputHandler = new KapowDelegates.AssemblyOutputHandler(PopulateExecuteRobot3OutputReturn);", IndentLevel.Level4);          
            // The delegates are passed as object, and the callback casts controllerHandler back to
            // its delegate type before calling it.
            this.codeGenerator.AddCodeStatement("communicator.ExecuteRobot3(site, robotIdentity, inputs, robotSettings.QueueTimeout, robotSettings.QueuePriority, kapowRobotSignature, (object)assemblyOutputHandler, (object)robotHandler, (object)controllerHandler, methodParameters);", IndentLevel.Level4);
            this.codeGenerator.AddNewLine();

            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);

            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("return robotOutput;", IndentLevel.Level3);

            this.codeGenerator.EndMethod(string.Empty);

            // Create Populate output method in assembly

            this.codeGenerator.StartMethod("public object PopulateExecuteRobot3OutputReturn(KapowRobotOutputCollection kapowRobotOutputCollection, KapowRobotSignature kapowRobotSignature, object assemblyOutputHandler, object robotHandler, object controllerHandler, AssemblyMethodParameters methodParameters,string errorMessage)");

            // Now populate the outputs. We have the complete signature so it would be easy to populate it
            this.PopulateExecuteRobot3OutputReturn(robotSignature);         

            // The generated callback has the same name as the generator method that writes its
            // body. Its parameters kapowRobotOutputCollection, kapowRobotSignature, robotHandler,
            // controllerHandler, methodParameters and errorMessage are the names that body refers
            // to.
            this.codeGenerator.EndMethod(string.Empty);

            // execute robot 3 end
        }

        /// <summary>
        /// populates the returned values from an execute robot 3
        /// </summary>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pt", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "porting as it is")]
        private void PopulateExecuteRobot3OutputReturn(KapowRobotSignature robotSignature)
        {                     
            // outputType counts every design-time output, including those without instances and so
            // without emitted code. This keeps it equal to the output's position in the Outputs
            // list: with outputs A with no instances and B, the code for B reads Outputs[1].
            int outputType = 0;
           
            this.codeGenerator.AddCodeStatement("int signatureIndex = 0;", IndentLevel.Level3);
            // The callback declares its own robotOutput local, separate from the one in
            // ExecuteRobot3, and hands it to controllerHandler at the end.
            this.codeGenerator.AddCodeStatement("RobotOutput robotOutput = new RobotOutput();", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("KapowRobotOutput[] outputArray = new KapowRobotOutput[0];", IndentLevel.Level3);
            // When the collection is null, the whole mapping block is skipped, and the controller
            // is still called with an empty RobotOutput.
            this.codeGenerator.AddCodeStatement2("if (kapowRobotOutputCollection != null)", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("outputArray = kapowRobotOutputCollection.ToArray();", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("KapowRobotPropertyCollection[] propertyCollectionArray = null;", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("KapowRobotProperty[] propertyArray = null;", IndentLevel.Level4);

            if (robotSignature != null && robotSignature.Outputs != null && robotSignature.Outputs.Count > 0)
            {
                foreach (KapowRobotOutput robotOutput in robotSignature.Outputs)
                {
                    if (robotOutput.Instances != null && robotOutput.Instances.Count > 0)
                    {
                        int pCount = 0;
                        this.codeGenerator.AddNewLine();
                        // The emitted code finds the first live output whose complex type equals
                        // that of the live signature's output at the same position. An index of -1
                        // skips that type, and its collection member is left unset.
                        this.codeGenerator.AddCodeStatement("signatureIndex = kapowRobotOutputCollection.FindIndex(x => x.KapowComplexType == kapowRobotSignature.Outputs[" + outputType.ToString(CultureInfo.InvariantCulture) + "].KapowComplexType);", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("if (signatureIndex > -1)", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement("propertyCollectionArray = outputArray[signatureIndex].Instances.ToArray();", IndentLevel.Level5);
                        // The collection member is named Kapow_ plus the lowercased type plus s;
                        // for type Person this gives robotOutput.Kapow_persons = new
                        // Kapow_PersonCollection(). The member must exist under that name on the
                        // generated RobotOutput class, and the collection class comes from
                        // AddCollectionClass.
                        this.codeGenerator.AddCodeStatement("robotOutput.Kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + "s = new Kapow_" + robotOutput.KapowComplexType + "Collection();", IndentLevel.Level5);
                        // The emitted loop runs once for each live instance, however many
                        // design-time instances exist. Each runtime property array is converted
                        // using the property list of the first design-time instance.
                        this.codeGenerator.AddCodeStatement2("for (int i = 0; i < propertyCollectionArray.Length; i++)", IndentLevel.Level5);
                        this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level5);

                        int instanceVariableCount = 0;
                        string kapowvariable = string.Empty;
                        string propertyPrefix = string.Empty;

                        foreach (KapowRobotPropertyCollection propertyCollection in robotOutput.Instances)
                        {
                            this.codeGenerator.AddCodeStatement("propertyArray = propertyCollectionArray[i].ToArray();", IndentLevel.Level6);
                            // The instance variable is declared inside the emitted loop body. Each
                            // iteration is a new scope, so declaring the same kapow_ name again on
                            // every pass is legal.
                            this.codeGenerator.AddCodeStatement("Kapow_" + robotOutput.KapowComplexType + " kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + instanceVariableCount.ToString(CultureInfo.InvariantCulture) + " = new Kapow_" + robotOutput.KapowComplexType + "();", IndentLevel.Level6);
                            foreach (KapowRobotProperty property in propertyCollection)
                            {
                                if (KapowClassGenerator.IsASupportedOutputKapowType(property.KapowType))
                                {
                                    // Instance variables are named by lower-case type plus the
                                    // design-time instance number, for example kapow_person0.
                                    kapowvariable = "kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + instanceVariableCount.ToString(CultureInfo.InvariantCulture);
                                    propertyPrefix = this.GetPropertyNameFromClassName(robotOutput.KapowComplexType, property.Name);

                                    // Each emitted assignment converts the raw property value to
                                    // the member's type. Character takes the first character as a
                                    // string, Boolean, Date, Integer and Number go through the
                                    // matching helpers, and other types get a cast to the type
                                    // that ConvertFromKapowSimpleType names. These comparisons are
                                    // case-sensitive, so other spellings fall through to the cast.
                                    if (property.KapowType == "Character")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "this.GetCharacterValue(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Boolean")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "(" + KapowClassGenerator.ConvertFromKapowSimpleType(property.KapowType) + ") this.GetBoolPropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Date")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "(" + KapowClassGenerator.ConvertFromKapowSimpleType(property.KapowType) + ") this.GetDatePropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Integer")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "this.GetLongPropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Number")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "this.GetDoublePropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "(" + KapowClassGenerator.ConvertFromKapowSimpleType(property.KapowType) + ")this.GetPropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                }

                                pCount++;
                            }

                            // Adds the converted instance to the output collection inside the
                            // emitted loop, so each live instance contributes one entry.
                            this.codeGenerator.AddCodeStatement("robotOutput.Kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + "s.Add(kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + instanceVariableCount.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.Level6);
                            instanceVariableCount++;

                            // Each runtime instance is converted and added once, using the first
                            // design-time instance to describe its properties.
                            break;
                        }

                        this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level5);
                        this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                    }

                    outputType++;
                }
            }

            // Closes the block that runs only when the output collection is non-null.
            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);
            // The controller is called whether or not any outputs were mapped. The cast throws
            // InvalidCastException if controllerHandler is not a DotNetControllerHandler, and
            // invoking a null controllerHandler throws NullReferenceException.
            this.codeGenerator.AddCodeStatement("((KapowDelegates.DotNetControllerHandler)controllerHandler)(robotOutput, robotHandler, methodParameters, errorMessage);", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return robotOutput;", IndentLevel.Level3);
        }

        /// <summary>
        /// generates the code for the assembly
        /// </summary>
        /// <param name="robotIdentity">
        /// The robot identity.
        /// </param>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void GenerateCode(KapowRobotIdentity robotIdentity, KapowRobotSignature robotSignature, KapowCommunicationType type)
        {
            // Create the class
            string class_name = "KapowRobot";
            // The three entry methods come first, then the private helpers they call, and then the
            // class is closed. The input, output, collection and RobotOutput classes are appended
            // after the closing brace, so they sit beside KapowRobot in the same namespace.
            this.BeginClass(class_name);

            this.GenerateCodeForExecuteRobot(robotIdentity, robotSignature, type);

            this.GenerateCodeForExecuteRobot2(robotIdentity, robotSignature, type);

            this.GenerateCodeForExecuteRobot3(robotIdentity, robotSignature, type);

            // add controller methods

            this.codeGenerator.StartMethod("private Stream GetDocumentFileForBinaryType(string sessionId, string documentId, short fileType, ICaptureDocumentService captureDocumentServiceClientProxy)");
            // Helper for file-like inputs. fileType is the MIME-type member of the input, and the
            // returned Stream becomes the property value, or null when no file is found.
            this.codeGenerator.AddCodeStatement("Stream stream = this.GetDocumentFileInternal(sessionId, documentId, fileType, captureDocumentServiceClientProxy);", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("return stream;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // Helper for text-like inputs. It reads the document's default file completely into
            // memory and returns it as base64 text, so the bytes of abc become YWJj. When there is
            // no file it returns null.
            this.codeGenerator.StartMethod("private string GetDocumentFileForNonBinaryType(string sessionId, string documentId, ICaptureDocumentService captureDocumentServiceClientProxy)");
            this.codeGenerator.AddCodeStatement("string base64String = null;", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("Stream stream = this.GetDocumentFileInternal(sessionId, documentId, (short)DocumentFileType.None , captureDocumentServiceClientProxy);", IndentLevel.Level3);
            this.codeGenerator.StartIf("stream != null", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("byte[] byteArray;", IndentLevel.Level3);
            // The using disposes the document stream once it has been copied, and the byte array
            // outlives both streams.
            this.codeGenerator.AddCodeStatement2("using (stream)", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("using (MemoryStream memoryStream = new MemoryStream())", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("stream.CopyTo(memoryStream);", IndentLevel.Level5);
            this.codeGenerator.AddCodeStatement("byteArray = memoryStream.ToArray();", IndentLevel.Level5);
            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("base64String = System.Convert.ToBase64String(byteArray, 0, byteArray.Length);", IndentLevel.Level4);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("return base64String;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // A file type of None sends an empty type string. Any other value sends the name of
            // the DocumentFileType member. The result is the SourceFile stream of the returned
            // data, or null when the service returns nothing.
            this.codeGenerator.StartMethod("private Stream GetDocumentFileInternal(string sessionId, string documentId, short fileType, ICaptureDocumentService captureDocumentServiceClientProxy)");
            this.codeGenerator.AddCodeStatement("string fileTypeString = string.Empty;", IndentLevel.Level3);
            this.codeGenerator.StartIf("fileType != (short)DocumentFileType.None", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("fileTypeString = ((DocumentFileType)fileType).ToString();", IndentLevel.Level4);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("DocumentSourceFile sourceFile = captureDocumentServiceClientProxy.GetDocumentFileData(sessionId, null, documentId, fileTypeString);", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("Stream stream = null;", IndentLevel.Level3);
            this.codeGenerator.StartIf("sourceFile != null", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("stream = sourceFile.SourceFile;", IndentLevel.Level4);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement("return stream;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // A linear search by exact, case-sensitive name that returns the first match's raw
            // value. It returns null when no property has that name. The other output helpers are
            // built the same way.
            this.codeGenerator.StartMethod("private object GetPropertyValueFromCollection(Array propertyArray, string propertyName)");
            this.codeGenerator.StartLoop(LoopType.ForEach, "KapowRobotProperty robotProperty in propertyArray", IndentLevel.Level3);
            this.codeGenerator.StartIf("robotProperty.Name == propertyName", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("return robotProperty.Value;", IndentLevel.Level5);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level4);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return null;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // Any casing of true gives true. Any other value, a null value or a name that is not
            // found gives false, boxed as object for the cast in the assignment.
            this.codeGenerator.StartMethod("private object GetBoolPropertyValueFromCollection(Array propertyArray, string propertyName)");
            this.codeGenerator.StartLoop(LoopType.ForEach, "KapowRobotProperty robotProperty in propertyArray", IndentLevel.Level3);
            this.codeGenerator.StartIf("robotProperty.Name == propertyName && robotProperty.Value != null", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("return robotProperty.Value.ToString().ToUpper() == \"TRUE\" ? true : false;", IndentLevel.Level5);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level4);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return false;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // Convert.ToDateTime parses with the current culture and throws on text it cannot
            // read. A name that is not found, or a null value, gives the default DateTime.
            this.codeGenerator.StartMethod("private object GetDatePropertyValueFromCollection(Array propertyArray, string propertyName)");
            this.codeGenerator.StartLoop(LoopType.ForEach, "KapowRobotProperty robotProperty in propertyArray", IndentLevel.Level3);
            this.codeGenerator.StartIf("robotProperty.Name == propertyName && robotProperty.Value != null", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("return Convert.ToDateTime(robotProperty.Value.ToString());", IndentLevel.Level5);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level4);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return new DateTime();", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // TryParse turns unreadable text into 0 instead of throwing, so "42" gives 42 while
            // "4.2" gives 0. A name that is not found also gives 0.
            this.codeGenerator.StartMethod("private long GetLongPropertyValueFromCollection(Array propertyArray, string propertyName)");
            this.codeGenerator.StartLoop(LoopType.ForEach, "KapowRobotProperty robotProperty in propertyArray", IndentLevel.Level3);
            this.codeGenerator.StartIf("robotProperty.Name == propertyName && robotProperty.Value != null", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("long longValue = 0;", IndentLevel.Level5);
            this.codeGenerator.AddCodeStatement2("long.TryParse(robotProperty.Value.ToString(), out longValue);", IndentLevel.Level5);
            this.codeGenerator.AddCodeStatement2("return longValue;", IndentLevel.Level5);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level4);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return 0;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            this.codeGenerator.StartMethod("private double GetDoublePropertyValueFromCollection(Array propertyArray, string propertyName)");
            this.codeGenerator.StartLoop(LoopType.ForEach, "KapowRobotProperty robotProperty in propertyArray", IndentLevel.Level3);
            this.codeGenerator.StartIf("robotProperty.Name == propertyName && robotProperty.Value != null", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("return Convert.ToDouble(robotProperty.Value.ToString());", IndentLevel.Level5);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level4);
            this.codeGenerator.EndLoop(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return 0;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);

            // Accepts either a char or a string value and returns a one-character string. A value
            // of "Yes" gives "Y", while an empty string, a null value or a name that is not found
            // gives the empty string.
            this.codeGenerator.StartMethod("private string GetCharacterValue(Array propertyArray, string propertyName)");
            this.codeGenerator.AddCodeStatement2("object propertyValue = this.GetPropertyValueFromCollection(propertyArray, propertyName);", IndentLevel.Level3);
            this.codeGenerator.StartIf("propertyValue is char", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return ((char)propertyValue).ToString();", IndentLevel.Level4);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.StartElseIf("propertyValue is string && ((string)propertyValue).Length > 0", IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return ((string)propertyValue)[0].ToString();", IndentLevel.Level4);
            this.codeGenerator.EndIf(string.Empty, IndentLevel.Level3);
            this.codeGenerator.AddCodeStatement2("return string.Empty;", IndentLevel.Level3);
            this.codeGenerator.EndMethod(string.Empty);
            this.EndClass(class_name);

            // create collection of class names so that you dont create the same
            // class twice. this also applies to all outputs
            StringCollection classes = new StringCollection();

            // process inputs
            this.ProcessInputs(robotSignature, ref classes);
            // Both steps share the classes list, so a complex type used by both an input and an
            // output gets only one data class. It is the input version, because inputs are
            // processed first.
            this.ProcessOutputs(robotSignature, ref classes);
        }

        /// <summary>
        /// populates the returned values from an execute robot
        /// </summary>
        /// <param name="robotSignature">
        /// The robot signature.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "pt", Justification = "porting as it is")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "porting as it is")]
        private void PopulateExecuteRobotOutputReturn(KapowRobotSignature robotSignature)
        {
            #region Populate Outputs
            // Produces the same mapping as the callback version, but inline in ExecuteRobot. It
            // writes into the method's own robotOutput and kapowRobotOutputCollection locals and
            // does not call a controller. The generator's loop variable named robotOutput is a
            // design-time object; the robotOutput text inside the emitted strings refers to the
            // generated local.
            int outputType = 0;
            this.codeGenerator.AddCodeStatement("int signatureIndex = 0;", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("KapowRobotOutput[] outputArray = new KapowRobotOutput[0];", IndentLevel.Level4);
            // A null collection, which happens whenever the robot did not run, leaves the returned
            // RobotOutput without any output collections.
            this.codeGenerator.AddCodeStatement2("if (kapowRobotOutputCollection != null)", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("outputArray = kapowRobotOutputCollection.ToArray();", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("KapowRobotPropertyCollection[] propertyCollectionArray = null;", IndentLevel.Level4);
            this.codeGenerator.AddCodeStatement("KapowRobotProperty[] propertyArray = null;", IndentLevel.Level4);

            if (robotSignature != null && robotSignature.Outputs != null && robotSignature.Outputs.Count > 0)
            {
                foreach (KapowRobotOutput robotOutput in robotSignature.Outputs)
                {
                    if (robotOutput.Instances != null && robotOutput.Instances.Count > 0)
                    {
                        int pCount = 0;

                        this.codeGenerator.AddNewLine();
                        // Matches the live output by the complex type at the same position in the
                        // live signature, as in the callback version. An index of -1 skips the
                        // type.
                        this.codeGenerator.AddCodeStatement("signatureIndex = kapowRobotOutputCollection.FindIndex(x => x.KapowComplexType == kapowRobotSignature.Outputs[" + outputType.ToString(CultureInfo.InvariantCulture) + "].KapowComplexType);", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("if (signatureIndex > -1)", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement("propertyCollectionArray = outputArray[signatureIndex].Instances.ToArray();", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement("robotOutput.Kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + "s = new Kapow_" + robotOutput.KapowComplexType + "Collection();", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("for (int i = 0; i < propertyCollectionArray.Length; i++)", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);

                        int instanceVariableCount = 0;
                        string kapowvariable = string.Empty;
                        string propertyPrefix = string.Empty;
                        foreach (KapowRobotPropertyCollection propertyCollection in robotOutput.Instances)
                        {
                            this.codeGenerator.AddCodeStatement("propertyArray = propertyCollectionArray[i].ToArray();", IndentLevel.Level5);
                            this.codeGenerator.AddCodeStatement("Kapow_" + robotOutput.KapowComplexType + " kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + instanceVariableCount.ToString(CultureInfo.InvariantCulture) + " = new Kapow_" + robotOutput.KapowComplexType + "();", IndentLevel.Level5);
                            foreach (KapowRobotProperty property in propertyCollection)
                            {
                                if (KapowClassGenerator.IsASupportedOutputKapowType(property.KapowType))
                                {
                                    kapowvariable = "kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + instanceVariableCount.ToString(CultureInfo.InvariantCulture);
                                    propertyPrefix = this.GetPropertyNameFromClassName(robotOutput.KapowComplexType, property.Name);
                                    if (property.KapowType == "Character")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "this.GetCharacterValue(propertyArray, \"" + property.Name + "\");", IndentLevel.Level7);
                                    }
                                    else if (property.KapowType == "Boolean")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "(" + KapowClassGenerator.ConvertFromKapowSimpleType(property.KapowType) + ") this.GetBoolPropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Date")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "(" + KapowClassGenerator.ConvertFromKapowSimpleType(property.KapowType) + ") this.GetDatePropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Integer")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "this.GetLongPropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else if (property.KapowType == "Number")
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "this.GetDoublePropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                    else
                                    {
                                        this.codeGenerator.AddCodeStatement(kapowvariable + "." + propertyPrefix + " = " + "(" + KapowClassGenerator.ConvertFromKapowSimpleType(property.KapowType) + ")this.GetPropertyValueFromCollection(propertyArray, \"" + property.Name + "\");", IndentLevel.Level6);
                                    }
                                }

                                pCount++;
                            }

                            this.codeGenerator.AddCodeStatement("robotOutput.Kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + "s.Add(kapow_" + robotOutput.KapowComplexType.ToLower(CultureInfo.InvariantCulture) + instanceVariableCount.ToString(CultureInfo.InvariantCulture) + ");", IndentLevel.Level5);
                            instanceVariableCount++;
                            // Only the first design-time instance is used to describe the
                            // properties; the emitted loop already repeats this conversion for
                            // every live instance.
                            break;
                        }

                        this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                        this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                    }

                    outputType++;
                }
            }

            // Closes the block that runs only when the output collection is non-null.
            this.codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
            #endregion
        }

        /// <summary>
        /// Processes the inputs.
        /// </summary>
        /// <param name="robotSignature">The robot signature.</param>
        /// <param name="classes">The classes.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        private void ProcessInputs(KapowRobotSignature robotSignature, ref StringCollection classes)
        {
            // The code treats a null result from Find as a type not yet seen. Each new complex
            // type is recorded and its input class text is appended directly to the raw code
            // buffer. Because the list object is shared, its additions also stop ProcessOutputs
            // from emitting a second class for the same type.
            if (robotSignature.Inputs != null && robotSignature.Inputs.Count > 0)
            {
                foreach (KapowRobotInput robotInput in robotSignature.Inputs)
                {
                    string s = classes.Find(delegate(string x) { return x == robotInput.KapowComplexType; });
                    if (s == null)
                    {
                        classes.Add(robotInput.KapowComplexType);
                        KapowClassGenerator kg = new KapowClassGenerator();
                        string kapowClass = kg.GenerateInputClass(robotInput);
                        codeGenerator.Code.Append(kapowClass);
                    }
                }
            }
        }

        /// <summary>
        /// Processes the outputs.
        /// </summary>
        /// <param name="robotSignature">The robot signature.</param>
        /// <param name="classes">The classes.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        private void ProcessOutputs(KapowRobotSignature robotSignature, ref StringCollection classes)
        {
            // Collection classes are tracked apart from data classes. A type whose data class came
            // from an input still gets its collection class here: for Person used by both an input
            // and an output, Kapow_Person comes from the input and Kapow_PersonCollection from
            // this loop.
            StringCollection masterCollectionClasses = new StringCollection();

            // output classes and objects          
            if (robotSignature.Outputs != null && robotSignature.Outputs.Count > 0)
            {
                foreach (KapowRobotOutput robotOutput in robotSignature.Outputs)
                {
                    if (robotOutput.Instances != null && robotOutput.Instances.Count > 0 && classes.Find(delegate(string x) { return x == robotOutput.KapowComplexType; }) == null)
                    {
                        classes.Add(robotOutput.KapowComplexType);
                        KapowClassGenerator kg = new KapowClassGenerator();
                        string kapowClass = kg.GenerateOutputClass(robotOutput);
                        this.codeGenerator.Code.Append(kapowClass);
                    }

                    // create collection out of each class
                    if (robotOutput.Instances != null && robotOutput.Instances.Count > 0 && masterCollectionClasses.Find(delegate(string x) { return x == robotOutput.KapowComplexType; }) == null)
                    {
                        masterCollectionClasses.Add(robotOutput.KapowComplexType);
                        this.AddCollectionClass(robotOutput);
                    }
                }
            }

            // The RobotOutput class is generated from the whole Outputs list in one call, and
            // appended after all data and collection classes.
            KapowClassGenerator kgRobotOutput = new KapowClassGenerator();
            string kapowRobotOutputClass = kgRobotOutput.GenerateRobotOutputClass(robotSignature.Outputs);
            this.codeGenerator.Code.Append(kapowRobotOutputClass);
        }

        /// <summary>
        /// Adds the collection class.
        /// </summary>
        /// <param name="robotOutput">The robot output.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:No upstream public or protected callers", Justification = "The class in under development")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void AddCollectionClass(KapowRobotOutput robotOutput)
        {
            // Emits an empty class deriving from List of the output's data class, such as
            // Kapow_PersonCollection. The name must match the new Kapow_<Type>Collection() in the
            // populate code, and List resolves through the System.Collections.Generic using added
            // in BeginNamespaces.
            string className = robotOutput.KapowComplexType + "Collection";
            this.codeGenerator.AddNewLine();
            this.codeGenerator.AddCodeStatement("public class Kapow_" + className + " : List<Kapow_" + robotOutput.KapowComplexType + ">\r\n{\r\n}", IndentLevel.Level3);
        }
        #endregion
    }
}
