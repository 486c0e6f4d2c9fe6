#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Generates C# class wrapper for the Kapow function signature.
    /// </summary>
    public class KapowClassGenerator
    {
        /// <summary>
        /// The code generator.
        /// </summary>
        private CSharpCodeGenerator codeGenerator;

        /// <summary>
        /// The Kapow property prefix to be added where the Kapow method name and property name are the same.
        /// </summary>
        private const string kapowPropertyPrefix = "Kapowp_";

        /// <summary>
        /// Initializes a new instance of the KapowClassGenerator class.
        /// </summary>
        public KapowClassGenerator()
        {
            // Every Generate call on this instance writes into this same generator, and nothing
            // here clears it between calls.
            Initialize();
        }

        /// <summary>
        /// Returns a Boolean value indicating if the provided Kapow type can be converted to a .NET data type.
        /// </summary>
        /// <param name="type">Kapow type</param>
        /// <returns>True if the Kapow type can be converted to .NET data type.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        public static bool IsASupportedKapowType(string type)
        {
            // Null or empty is rejected before the lower-casing below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("type", type);

            bool result = true;

            // The match ignores case, so "Session" and "SESSION" are rejected too. Any other
            // string, including one ConvertFromKapowSimpleType does not know, counts as supported.
            if (type.ToLower(CultureInfo.InvariantCulture) == "session")
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns a Boolean value indicating if the provided Kapow output type can be converted to a .NET data type.
        /// </summary>
        /// <param name="type">Kapow type</param>
        /// <returns>True if the Kapow type can be converted to .NET data type.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        public static bool IsASupportedOutputKapowType(string type)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("type", type);

            bool result = true;

            string t = type.ToLower(CultureInfo.InvariantCulture);

            // This list is wider than the input check. "excel" is still accepted and maps to
            // object.
            if (t == "session" || t == "pdf" || t == "image" || t == "binary")
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns the .NET equivalent of the supplied Kapow type.
        /// </summary>
        /// <param name="type">Kapow type to be converted to .NET type.</param>
        /// <returns>The .NET data type.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        public static string ConvertFromKapowSimpleType(string type)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("type", type);

            // An unknown type falls through to the default and returns this empty string.
            // AddPrivateMember and AddPublicAccessor emit nothing for an empty type, so that
            // property disappears from the generated class.
            string result = string.Empty;

            switch (type.ToLower(CultureInfo.InvariantCulture))
            {
                case ("boolean"):
                    result = "bool";
                    break;

                case ("date"):
                    result = "DateTime";
                    break;

                case ("integer"):
                    // "integer" becomes a 64-bit long and "number" becomes a double.
                    result = "long";
                    break;

                case ("number"):
                    result = "double";
                    break;

                case ("country"):
                case ("html"):
                case ("json"):
                case ("character"):
                case ("long text"):
                case ("currency"):
                case ("language"):
                case ("password"):
                case ("properties"):
                case ("refind key"):
                case ("short text"):
                case ("xml"):
                // "session" maps to string here, but both support checks reject it, so the class
                // generators never emit it.
                case ("session"):
                    result = "string";
                    break;

                case ("binary"):
                case ("pdf"):
                case ("image"):
                case ("excel"):
                    // Members typed object also get a MIME-type field and accessor, which
                    // AddPrivateMember and AddPublicAccessor key on the exact text "object".
                    result = "object";
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Generates the Kapow input class.
        /// </summary>
        /// <param name="robotInput">The Kapow input function and its signature.</param>
        /// <returns>C# class representing the kapow input.</returns>
        public string GenerateInputClass(KapowRobotInput robotInput)
        {
            ArgumentValidator.ValidateForNotNull("robotInput", robotInput);

            AddInputClass(robotInput);

            // The result is the whole text accumulated by the shared generator, not only the class
            // just added.
            return codeGenerator.Code.ToString();
        }

        /// <summary>
        /// Generates the Kapow output class.
        /// </summary>
        /// <param name="robotOutput">The Kapow output function and its signature.</param>
        /// <returns>C# class representing the kapow output.</returns>
        public string GenerateOutputClass(KapowRobotOutput robotOutput)
        {
            ArgumentValidator.ValidateForNotNull("robotOutput", robotOutput);

            AddOutputClass(robotOutput);

            return codeGenerator.Code.ToString();
        }

        /// <summary>
        /// Generates the Kapow robot output class.
        /// </summary>
        /// <param name="robotOutputs">Collection of the robot's Kapow output functions.</param>
        /// <returns>C# class representing the kapow robot output.</returns>
        public string GenerateRobotOutputClass(KapowRobotOutputCollection robotOutputs)
        {
            ArgumentValidator.ValidateForNotNull("robotOutputs", robotOutputs);

            AddRobotOutputClass(robotOutputs);

            return codeGenerator.Code.ToString();
        }

        /// <summary>
        /// Checks if the Kapow class name and the Kapow property name are the same.
        /// </summary>
        /// <param name="className">The Kapow class name.</param>
        /// <param name="propertyName">The Kapow property name.</param>
        /// <returns>True if the Kapow class name and the Kapow property name are the same.</returns>
        public static bool IsPropertyAndClassNameSame(string className, string propertyName)
        {
            // The comparison is ordinal and ignores case. Two nulls compare equal and give true; a
            // single null gives false.
            if (string.Compare(className, propertyName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Begins a new class.
        /// </summary>
        /// <param name="assemblyClassName">The class name.</param>
        private void BeginClass(string assemblyClassName)
        {
            // Every generated class is marked Serializable and derives from MarshalByRefObject.
            codeGenerator.AddAttribute("Serializable");
            string statement = "public class " + assemblyClassName + " : MarshalByRefObject";
            codeGenerator.StartClass(statement);
        }

        /// <summary>
        /// Ends a class.
        /// </summary>
        /// <param name="assemblyClassName">The class name.</param>
        private void EndClass(string assemblyClassName)
        {
            codeGenerator.EndClass(assemblyClassName);
        }

        /// <summary>
        /// Adds the output class to the generated C# code.
        /// </summary>
        /// <param name="robotOutput">The Kapow output function and its signature.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        private void AddOutputClass(KapowRobotOutput robotOutput)
        {
            string assemblyClassName = "Kapow_" + robotOutput.KapowComplexType;
            BeginClass(assemblyClassName);

            // Only the first instance's property list shapes the class, so the output must have at
            // least one instance.
            KapowRobotPropertyCollection properties = robotOutput.Instances[0];

            foreach (KapowRobotProperty prop in properties)
            {
                // Only "session" is filtered here. pdf, image and binary properties still become
                // object members.
                if (IsASupportedKapowType(prop.KapowType))
                {
                    string privateMemberVariable = "Kapow_" + prop.Name;

                    // The class is named "Kapow_" plus the complex type, so a property named like
                    // the type would produce a member with the class's own name. For example, type
                    // "Order" with property "Order" would give "Kapow_Order" inside class
                    // Kapow_Order, which C# does not allow. The "Kapowp_" prefix avoids this.
                    if (IsPropertyAndClassNameSame(robotOutput.KapowComplexType, prop.Name))
                    {
                        privateMemberVariable = kapowPropertyPrefix + prop.Name;
                    }

                    // The field is the lower-cased accessor name, for example accessor
                    // "Kapow_Name" over field "kapow_name". Two properties whose names differ only
                    // by case would produce the same field.
                    privateMemberVariable = privateMemberVariable.ToLower(CultureInfo.InvariantCulture);
                    AddPrivateMember(privateMemberVariable, ConvertFromKapowSimpleType(prop.KapowType));
                }
            }

            // A second pass puts all fields before the accessors. Its filtering and naming must
            // match the first pass exactly, or an accessor will point at a field that was never
            // declared.
            foreach (KapowRobotProperty prop in properties)
            {
                if (IsASupportedKapowType(prop.KapowType))
                {
                    string attributeName = "Kapow_" + prop.Name;
                    string privateMemberVariable = "Kapow_" + prop.Name;

                    if (IsPropertyAndClassNameSame(robotOutput.KapowComplexType, prop.Name))
                    {
                        attributeName = kapowPropertyPrefix + prop.Name;
                        privateMemberVariable = kapowPropertyPrefix + prop.Name;
                    }

                    privateMemberVariable = privateMemberVariable.ToLower(CultureInfo.InvariantCulture);
                    // Passing true means no _KTA_type or _KTA_MIME_type accessors are generated
                    // for output classes, although AddPrivateMember still declares those fields.
                    AddPublicAccessor(attributeName, ConvertFromKapowSimpleType(prop.KapowType), privateMemberVariable, true);
                }
            }

            EndClass(string.Empty);
        }

        /// <summary>
        /// Adds the input class to the generated C# code.
        /// </summary>
        /// <param name="robotInput">The Kapow input function and its signature.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        private void AddInputClass(KapowRobotInput robotInput)
        {
            string assemblyClassName = "Kapow_" + robotInput.KapowComplexType;
            BeginClass(assemblyClassName);

            KapowRobotPropertyCollection properties = robotInput.Properties;

            foreach (KapowRobotProperty prop in properties)
            {
                if (IsASupportedKapowType(prop.KapowType))
                {
                    string privateMemberVariable = "Kapow_" + prop.Name;

                    if (IsPropertyAndClassNameSame(robotInput.KapowComplexType, prop.Name))
                    {
                        privateMemberVariable = kapowPropertyPrefix + prop.Name;
                    }

                    privateMemberVariable = privateMemberVariable.ToLower(CultureInfo.InvariantCulture);
                    AddPrivateMember(privateMemberVariable, ConvertFromKapowSimpleType(prop.KapowType));
                }
            }

            foreach (KapowRobotProperty prop in properties)
            {
                if (IsASupportedKapowType(prop.KapowType))
                {
                    string attributeName = "Kapow_" + prop.Name;
                    string privateMemberVariable = "Kapow_" + prop.Name;

                    if (IsPropertyAndClassNameSame(robotInput.KapowComplexType, prop.Name))
                    {
                        attributeName = kapowPropertyPrefix + prop.Name;
                        privateMemberVariable = kapowPropertyPrefix + prop.Name;
                    }

                    privateMemberVariable = privateMemberVariable.ToLower(CultureInfo.InvariantCulture);
                    // Passing false means input classes also expose the KTA type and, for object
                    // members, the KTA MIME type.
                    AddPublicAccessor(attributeName, ConvertFromKapowSimpleType(prop.KapowType), privateMemberVariable, false);
                }
            }

            EndClass(string.Empty);
        }

        /// <summary>
        /// Adds the robot output class to the generated C# code.
        /// </summary>
        /// <param name="robotOutputs">Collection of the robot's Kapow output functions.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:No upstream public or protected callers", Justification = "The class in under development")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required here.")]
        private void AddRobotOutputClass(KapowRobotOutputCollection robotOutputs)
        {
            string privateMemberVariable = string.Empty;
            string assemblyClassName = string.Empty;

            BeginClass("RobotOutput");

            // Private members
            foreach (KapowRobotOutput robotOutput in robotOutputs)
            {
                assemblyClassName = "Kapow_" + robotOutput.KapowComplexType;
                privateMemberVariable = assemblyClassName.ToLower(CultureInfo.InvariantCulture);

                // Outputs with instances are held as "Kapow_<type>Collection" fields.
                if ((robotOutput.Instances != null) && (robotOutput.Instances.Count > 0))
                {
                    assemblyClassName = assemblyClassName + "Collection";
                    privateMemberVariable = assemblyClassName.ToLower(CultureInfo.InvariantCulture);
                    // Worked example: "Kapow_Order" becomes "Kapow_OrderCollection", then
                    // "kapow_ordercollection", then "kapow_orders". Replace acts on every
                    // occurrence, including any "collection" inside the type name itself.
                    privateMemberVariable = privateMemberVariable.Replace("collection", "s");
                }

                codeGenerator.AddCodeStatement("private " + assemblyClassName + " " + privateMemberVariable + ";", IndentLevel.Level3);
                codeGenerator.AddNewLine();
            }

            // Constructor
            string declaration = "public RobotOutput()";
            // The generated constructor creates a collection only for outputs that have instances.
            codeGenerator.StartMethod(declaration);

            foreach (KapowRobotOutput robotOutput in robotOutputs)
            {
                // This condition must match the field loop above so that only fields declared as
                // collections are instantiated.
                if ((robotOutput.Instances != null) && (robotOutput.Instances.Count > 0))
                {
                    assemblyClassName = "Kapow_" + robotOutput.KapowComplexType;
                    assemblyClassName = assemblyClassName + "Collection";
                    privateMemberVariable = assemblyClassName.ToLower(CultureInfo.InvariantCulture);
                    privateMemberVariable = privateMemberVariable.Replace("collection", "s");

                    codeGenerator.AddCodeStatement(privateMemberVariable + " = new " + assemblyClassName + "();", IndentLevel.Level4);
                    codeGenerator.AddNewLine();
                }
            }

            codeGenerator.EndMethod(string.Empty);

            // Public accessors
            string attributeName = string.Empty;

            foreach (KapowRobotOutput robotOutput in robotOutputs)
            {
                assemblyClassName = "Kapow_" + robotOutput.KapowComplexType;
                privateMemberVariable = assemblyClassName.ToLower(CultureInfo.InvariantCulture);
                attributeName = assemblyClassName;

                if ((robotOutput.Instances != null) && (robotOutput.Instances.Count > 0))
                {
                    assemblyClassName = assemblyClassName + "Collection";

                    privateMemberVariable = assemblyClassName.ToLower(CultureInfo.InvariantCulture);
                    privateMemberVariable = privateMemberVariable.Replace("collection", "s");

                    attributeName = privateMemberVariable;
                    // Only the first letter is upper-cased, so "kapow_orders" becomes accessor
                    // "Kapow_orders".
                    attributeName = attributeName.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture) + attributeName.Substring(1, attributeName.Length - 1);
                }

                // The accessor type matches the declared field type. true suppresses the
                // KTA accessors.
                AddPublicAccessor(attributeName, assemblyClassName, privateMemberVariable, true);
            }

            EndClass(string.Empty);
        }

        /// <summary>
        /// Adds a private member to the generated C# code.
        /// </summary>
        /// <param name="attributeName">The private variable name.</param>
        /// <param name="attributeType">The data type of the private variable.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        private void AddPrivateMember(string attributeName, string attributeType)
        {
            // An empty type comes from a Kapow type ConvertFromKapowSimpleType does not recognise,
            // and it emits no field at all.
            if (!string.IsNullOrEmpty(attributeType))
            {
                codeGenerator.AddCodeStatement("private " + attributeType + " " + attributeName + ";", IndentLevel.Level3);
                codeGenerator.AddNewLine();

                // Every emitted member gets an int "_KTA_type" companion field.
                codeGenerator.AddCodeStatement("private int " + attributeName + "_KTA_type;", IndentLevel.Level3);
                codeGenerator.AddNewLine();

                if (attributeType == "object")
                {
                    // In the generated class, the MIME-type field starts at -1 rather than the
                    // default 0.
                    codeGenerator.AddCodeStatement("private short " + attributeName + "_KTA_MIME_type = -1;", IndentLevel.Level3);
                    codeGenerator.AddNewLine();
                }
            }
        }

        /// <summary>
        /// Adds a public accessor method to the generated C# code.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="attributeType">The .NET data type of the attribute.</param>
        /// <param name="privateMemberName">The private attribute to be accessed.</param>
        /// <param name="robotOutputClass">boolean to indicate if the member is for Robot Output Class.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1811:No upstream public or protected callers", Justification = "The class in under development")]
        private void AddPublicAccessor(string attributeName, string attributeType, string privateMemberName, bool robotOutputClass)
        {
            // An empty type emits nothing, which matches AddPrivateMember so accessors and fields
            // stay paired.
            if (!string.IsNullOrEmpty(attributeType))
            {
                codeGenerator.AddCodeStatement2("public " + attributeType + " " + attributeName, IndentLevel.Level3);
                codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
                codeGenerator.AddCodeStatement2("get ", IndentLevel.Level4);
                codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                codeGenerator.AddCodeStatement2("return this." + privateMemberName + ";", IndentLevel.Level5);
                codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                codeGenerator.AddCodeStatement2("set ", IndentLevel.Level4);
                codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                codeGenerator.AddCodeStatement2("this." + privateMemberName + " = value;", IndentLevel.Level5);
                codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);

                // These names must be the private member name plus the same suffixes
                // AddPrivateMember uses for its companion fields.
                if (!robotOutputClass)
                {
                    // KTA type
                    codeGenerator.AddCodeStatement2("public int " + attributeName + "_KTA_type", IndentLevel.Level3);
                    codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
                    codeGenerator.AddCodeStatement2("get ", IndentLevel.Level4);
                    codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                    codeGenerator.AddCodeStatement2("return this." + privateMemberName + "_KTA_type;", IndentLevel.Level5);
                    codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                    codeGenerator.AddCodeStatement2("set ", IndentLevel.Level4);
                    codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                    codeGenerator.AddCodeStatement2("this." + privateMemberName + "_KTA_type = value;", IndentLevel.Level5);
                    codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                    codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);

                    // KTA MIME type
                    if (attributeType == "object")
                    {
                        codeGenerator.AddCodeStatement2("public short " + attributeName + "_KTA_MIME_type", IndentLevel.Level3);
                        codeGenerator.AddCodeStatement2("{", IndentLevel.Level3);
                        codeGenerator.AddCodeStatement2("get ", IndentLevel.Level4);
                        codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                        codeGenerator.AddCodeStatement2("return this." + privateMemberName + "_KTA_MIME_type;", IndentLevel.Level5);
                        codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                        codeGenerator.AddCodeStatement2("set ", IndentLevel.Level4);
                        codeGenerator.AddCodeStatement2("{", IndentLevel.Level4);
                        codeGenerator.AddCodeStatement2("this." + privateMemberName + "_KTA_MIME_type = value;", IndentLevel.Level5);
                        codeGenerator.AddCodeStatement2("}", IndentLevel.Level4);
                        codeGenerator.AddCodeStatement2("}", IndentLevel.Level3);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the instance variables of the class.
        /// </summary>
        private void Initialize()
        {
            // The null check keeps an existing generator, and its accumulated text, if Initialize
            // runs again.
            if (codeGenerator == null)
            {
                codeGenerator = new CSharpCodeGenerator();
            }
        }
    }
}
