/*
 * Compiles small C# sources to DLLs beside the DotNetController assembly and has the controller
 * inspect them as FileSystem components, referred to by file name. The tests list public classes
 * and number a class's method overloads, read one method's parameters and one class's fields and
 * properties, and check that verification rejects an assembly with no public class. Each upload
 * puts a new GUID in its file name, so uploads from different tests and runs don't overwrite one
 * another.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Enumerations;
using Microsoft.CSharp;
using Xunit;

namespace Tests.Core
{
    public class DotNetControllerTests
    {
        /// <summary>
        /// The source holds two Add overloads, a ref parameter, a class return type, a field and an
        /// enum-typed property, one for each case the assertions read.
        /// </summary>
        private const string UploadedSource = @"
namespace Uploaded
{
    public enum Level { Low, High }
    public class Order { public string Number; public Level Priority { get; set; } }
    public class Calculator
    {
        public int Add(int a, int b) { return a + b; }
        public double Add(double a, double b) { return a + b; }
        public Order Find(string number, ref int count) { return null; }
    }
}";

        // The designer's FileSystem components are file names beside the server's library.
        private static string Upload(string source)
        {
            // The N format gives the GUID as 32 hex digits without dashes, keeping the name a
            // plain file name.
            string name = "Uploaded" + Guid.NewGuid().ToString("N") + ".dll";
            string folder = Path.GetDirectoryName(typeof(DotNetController).Assembly.Location);
            // Only OutputAssembly is set, so the DLL is written to disk and gets no added
            // references.
            var parameters = new CompilerParameters { OutputAssembly = Path.Combine(folder, name) };
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, source);
                // A compile failure fails the test at once, with every compiler error in the
                // message.
                Assert.False(results.Errors.HasErrors, string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>()));
            }

            return name;
        }

        [Fact]
        public void AnUploadedAssemblysClassesAndAClassesMethodsWithOverloadNumbersAreListed()
        {
            string componentId = Upload(UploadedSource);
            var controller = new DotNetController();
            var component = new ClrComponent
            {
                CompleteReferenceType = (short)CompleteReferenceType.FileSystem,
                ComponentId = componentId,
                TypeIdToFind = "Uploaded.Calculator"
            };
            // The classes come back through this ref object, which the assertion casts to an
            // object array of strings.
            object classes = null;

            controller.GetClrComponentClasses((short)CompleteReferenceType.FileSystem, componentId, ref classes);
            ClrComponent result = controller.InterrogateClrComponent(component);

            // Sorted ordinally so the check does not depend on reflection order; the enum Level is
            // not among the listed classes.
            Assert.Equal(new[] { "Uploaded.Calculator", "Uploaded.Order" }, ((object[])classes).Cast<string>().OrderBy(s => s, StringComparer.Ordinal).ToArray());
            Assert.Equal("Uploaded.Calculator", result.TypeId);
            // Overloads share a MethodId and are told apart by DuplicateMethodNumber, starting at
            // 1. The two Add methods become Add#1 and Add#2, and the single Find is Find#1.
            Assert.Equal(
                new[] { "Add#1", "Add#2", "Find#1" },
                result.MethodsInfo.Select(m => m.MethodId + "#" + m.DuplicateMethodNumber).OrderBy(s => s, StringComparer.Ordinal).ToArray());
        }

        [Fact]
        public void AMethodsParametersEndWithTheReturnValueAndAClassesFieldsAndPropertiesAreListed()
        {
            string componentId = Upload(UploadedSource);
            var controller = new DotNetController();

            // DuplicateMethodNumber 1 selects Find, the only method of that name.
            ClrComponentMethod method = controller.InterrogateClrComponentMethod(new ClrComponentMethod
            {
                CompleteReferenceType = (short)CompleteReferenceType.FileSystem,
                ComponentId = componentId,
                TypeId = "Uploaded.Calculator",
                MethodId = "Find",
                DuplicateMethodNumber = 1
            });
            DotNetClass order = controller.InterrogateClrComponentClass(new DotNetClassIdentity
            {
                ComponentReferenceType = (short)CompleteReferenceType.FileSystem,
                ComponentId = componentId,
                TypeId = "Uploaded.Order"
            });

            // The declared parameters come first, in order, and the return value is appended last
            // as Return Parameter, marked by-ref. The ref int count reads as by-ref; string number
            // does not.
            Assert.Equal(new[] { "number", "count", "Return Parameter" }, method.ParametersInfo.Select(p => p.Name).ToArray());
            Assert.Equal(new[] { false, true, true }, method.ParametersInfo.Select(p => p.IsByRef).ToArray());
            Assert.Equal("Uploaded.Order", method.ParametersInfo.Last().ParameterTypeFullName);
            // Number is a field, so IsProperty is false; Priority is a property of the enum type
            // Level, so both flags are true.
            Assert.Equal(new[] { "Number:False:False", "Priority:True:True" }, order.Members.Select(m => m.Name + ":" + m.IsProperty + ":" + m.IsEnum).ToArray());
        }

        [Fact]
        public void AnAssemblyWithoutAPublicClassFailsVerification()
        {
            // Hidden is internal and IShown is an interface, so the compiled assembly has no
            // public class.
            var component = new ClrComponent
            {
                CompleteReferenceType = (short)CompleteReferenceType.FileSystem,
                ComponentId = Upload("namespace Uploaded { internal class Hidden { } public interface IShown { } }")
            };

            var error = Assert.Throws<UserException>(() => new DotNetController().VerifyClrComponent(component));

            Assert.Equal(ErrorCode.ClrClassMissingFromAssembly, error.ErrorCode);
            // Verification has filled in AssemblyFullName before it throws.
            Assert.NotEqual(string.Empty, component.AssemblyFullName);
        }
    }
}
