using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using Agility.Common.Validation;
using DalsaTix.Core.Wcf;

namespace DalsaTix.Core.Integration.DynamicsAx
{
    /// <summary>
    /// Builds a client proxy assembly for a Dynamics AX document service from the service's
    /// metadata: the contracts and data types are generated in the global namespace (the callers
    /// look types up as "QueryCriteria", "EntityKey", ...) and compiled into a DLL in the output
    /// folder, which ProxyAssembly holds. An already built assembly can be set on ProxyAssembly.
    /// </summary>
    public class DynamicProxyFactory
    {
        public DynamicProxyFactory()
        {
        }

        public DynamicProxyFactory(string serviceUrl, string userName, string password, string domain, string outputFolder, string schemaLocation)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("serviceUrl", serviceUrl);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("outputFolder", outputFolder);
            this.SchemaLocation = schemaLocation;

            MetadataSet metadataSet = MetadataFactory.GetMetadataSet(new MetadataResolverOptions
            {
                MetadataLocation = serviceUrl,
                Credentials = new NetworkCredential(userName, password, domain)
            });
            WsdlImporter importer = new WsdlImporter(metadataSet);
            CodeCompileUnit compileUnit = new CodeCompileUnit();
            ServiceContractGenerator generator = new ServiceContractGenerator(compileUnit);
            generator.Options = ServiceContractGenerationOptions.ClientClass;
            foreach (ContractDescription contract in importer.ImportAllContracts())
            {
                generator.GenerateServiceContractType(contract);
            }

            if (importer.Errors.Any(error => !error.IsWarning) || generator.Errors.Any(error => !error.IsWarning))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The metadata of {0} could not be turned into a proxy: {1}", serviceUrl, string.Join("; ", importer.Errors.Concat(generator.Errors).Where(error => !error.IsWarning).Select(error => error.Message))));
            }

            // The generated code sits in one namespace named after the target namespace; it is moved
            // to the global namespace.
            CodeNamespace globalNamespace = new CodeNamespace();
            foreach (CodeNamespace codeNamespace in compileUnit.Namespaces)
            {
                foreach (CodeNamespaceImport import in codeNamespace.Imports)
                {
                    globalNamespace.Imports.Add(import);
                }

                globalNamespace.Types.AddRange(codeNamespace.Types);
            }

            compileUnit.Namespaces.Clear();
            compileUnit.Namespaces.Add(globalNamespace);

            Directory.CreateDirectory(outputFolder);
            CompilerParameters parameters = new CompilerParameters
            {
                GenerateInMemory = false,
                OutputAssembly = Path.Combine(outputFolder, Guid.NewGuid().ToString("N") + ".dll")
            };
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add("System.Xml.dll");
            parameters.ReferencedAssemblies.Add(typeof(System.Runtime.Serialization.DataContractAttribute).Assembly.Location);
            parameters.ReferencedAssemblies.Add(typeof(ServiceContractAttribute).Assembly.Location);

            using (CodeDomProvider provider = CodeDomProvider.CreateProvider("C#"))
            {
                CompilerResults results = provider.CompileAssemblyFromDom(parameters, compileUnit);
                if (results.Errors.HasErrors)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "The proxy of {0} did not compile: {1}", serviceUrl, results.Errors[0].ErrorText));
                }

                this.ProxyAssembly = Assembly.LoadFrom(results.PathToAssembly);
            }
        }

        public Assembly ProxyAssembly { get; set; }

        /// <summary>
        /// The address of the entity schema that goes with the service.
        /// </summary>
        public string SchemaLocation { get; private set; }
    }

    /// <summary>
    /// An instance of a generated client class, created with a binding and an address, whose
    /// operations are called by name.
    /// </summary>
    public class DynamicProxy
    {
        public DynamicProxy(Type proxyType, Binding binding, EndpointAddress address)
        {
            ArgumentValidator.ValidateForNotNull("proxyType", proxyType);
            this.ProxyType = proxyType;
            this.ObjectInstance = Activator.CreateInstance(proxyType, binding, address);
        }

        public Type ProxyType { get; private set; }

        public object ObjectInstance { get; private set; }

        public object CallMethod(string method, params object[] parameters)
        {
            MethodInfo methodInfo = this.ProxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(item => string.Equals(item.Name, method, StringComparison.OrdinalIgnoreCase) && item.GetParameters().Length == (parameters == null ? 0 : parameters.Length));
            if (methodInfo == null)
            {
                throw new MissingMethodException(this.ProxyType.FullName, method);
            }

            try
            {
                return methodInfo.Invoke(this.ObjectInstance, parameters);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException ?? ex;
            }
        }
    }
}
