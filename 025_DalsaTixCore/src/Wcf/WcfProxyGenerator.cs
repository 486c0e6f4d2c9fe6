/*
 * Builds a WCF client proxy DLL and a matching .config file from a service's metadata, and returns
 * the config path that WcfProxyExecutor later reads. Generate fetches the metadata and registers
 * data contract, XmlSerializer and fault options on a WsdlImporter. It then imports endpoints,
 * bindings and contracts and lets a ServiceContractGenerator turn these into code in the shared
 * compile unit and into binding and endpoint entries in the opened configuration. After it raises
 * message size limits and replaces bare assembly names with full paths, the unit is compiled
 * through AssemblyGenerator and the configuration is saved. The options must be on the importer
 * before any Import call.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Data.Design;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.AssemblyGeneration;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Wcf;

public class WcfProxyGenerator
{
    /// <summary>
    /// Receives the code for contracts and for XmlSerializer types alike, because both the import
    /// options and the ServiceContractGenerator write into this one unit.
    /// </summary>
    private readonly CodeCompileUnit compileUnit;
    /// <summary>
    /// C# provider, handed to the XmlSerializer import options for code generation.
    /// </summary>
    private readonly CodeDomProvider codeProvider;
    /// <summary>
    /// Set only inside Generate, from the .config path beside the DLL, before the
    /// ServiceContractGenerator is built on it.
    /// </summary>
    private Configuration configuration;

    public WcfProxyGenerator()
    {
        this.compileUnit = new CodeCompileUnit();
        this.codeProvider = CodeDomProvider.CreateProvider("C#");
    }

    /// <summary>
    /// Generate the WCF proxy
    /// </summary>
    /// <param name="webServiceName"></param>
    /// <param name="webServiceProxyFilePath"></param>
    /// <param name="webServiceUrl"></param>
    /// <param name="credentials"></param>
    /// <param name="clientCertificate"></param>
    /// <returns>The config file created with the proxy</returns>
    [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "required")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Simple method happens to be highly coupled.")]
    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "we need to port as it is, Hnece no changes are required.")]
    [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "Warning was suppressed for consistency with existing")]
    public string Generate(string webServiceName, string webServiceProxyFilePath, string webServiceUrl, ICredentials credentials, X509Certificate2 clientCertificate)
    {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceName", webServiceName);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceProxyFilePath", webServiceProxyFilePath);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceUrl", webServiceUrl);
        ArgumentValidator.ValidateForNotNull("ICredentials", credentials);

        MetadataSet metadataSet = MetadataFactory.GetMetadataSet(new MetadataResolverOptions
        {
            MetadataLocation = webServiceUrl,
            Credentials = credentials,
            ClientCertificate = clientCertificate
        });
        WsdlImporter wsdlImporter = new WsdlImporter(metadataSet);

        // Stripping four characters relies on this check, so "Proxy.dll" yields "Proxy.config".
        if (!webServiceProxyFilePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException("webServiceProxyFilePath must contain a full DLL file location", "webServiceProxyFilePath");
        }
        string configFilePath = webServiceProxyFilePath.Substring(0, webServiceProxyFilePath.Length - 4);
        configFilePath += ".config";
        ExeConfigurationFileMap exeConfigurationFileMap = new ExeConfigurationFileMap();
        exeConfigurationFileMap.ExeConfigFilename = configFilePath;
        // The mapped file is opened through ConfigurationManager, and the Save near the end writes
        // the generated binding and endpoint sections to that path.
        this.configuration = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);

        // The importer reads these options while importing, so they have to be registered before
        // the three Import calls below.
        this.TweakWsdlImporter(wsdlImporter);
        ServiceEndpointCollection allEndpoints = wsdlImporter.ImportAllEndpoints();
        Collection<Binding> allBindings = wsdlImporter.ImportAllBindings();
        Collection<ContractDescription> allContracts = wsdlImporter.ImportAllContracts();

        // Warnings are tolerated. Any error that is not a warning stops the run before code or
        // config is produced.
        if (wsdlImporter.Errors.Any(e => !e.IsWarning))
        {
            throw new ClientServiceGenerationException(wsdlImporter.Errors);
        }

        ServiceContractGenerator scg = new ServiceContractGenerator(this.compileUnit, this.configuration);
        this.TweakServiceContractGenerator(scg);

        foreach (ContractDescription contractDescription in allContracts)
        {
            scg.GenerateServiceContractType(contractDescription);
        }

        // Both HTTP binding types get MaxReceivedMessageSize = 2147483647 (Int32.MaxValue).
        // BasicHttpBinding also gets MaxBufferSize and WSHttpBinding gets MaxBufferPoolSize. Any
        // other binding type is passed on unchanged.
        foreach (Binding binding in allBindings)
        {
            // Use binding.GetType(); on these to get the bindingtypes
            if (binding is BasicHttpBinding)
            {
                ((BasicHttpBinding)binding).MaxReceivedMessageSize = 2147483647; // Int32.Maxvalue 
                ((BasicHttpBinding)binding).MaxBufferSize = Int32.MaxValue; // int.MaxValue;

                // Certificate client credentials are used only when transport security is on and a
                // certificate was supplied; with a null certificate the imported credential type
                // stays as it is.
                if (((BasicHttpBinding)binding).Security.Mode == BasicHttpSecurityMode.Transport && clientCertificate != null)
                {
                    ((BasicHttpBinding)binding).Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;
                }
            }
            else if (binding is WSHttpBinding)
            {
                ((WSHttpBinding)binding).MaxReceivedMessageSize = 2147483647; // Int32.Maxvalue 
                ((WSHttpBinding)binding).MaxBufferPoolSize = Int32.MaxValue;

                if (((WSHttpBinding)binding).Security.Mode == SecurityMode.Transport && clientCertificate != null)
                {
                    ((WSHttpBinding)binding).Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;
                }
            }

            // This writes the binding, with the changed limits, into the configuration; the
            // section and binding names it returns are not used.
            scg.GenerateBinding(binding, out string bindingSectionName, out string fullBindingName);
        }

        foreach (ServiceEndpoint endpoint in allEndpoints)
        {
            // Each endpoint becomes a client endpoint element in the configuration, which links it
            // to the binding written above.
            scg.GenerateServiceEndpoint(endpoint, out ChannelEndpointElement _);
        }

        // Rename namespace... Need to remove any spaces
        this.compileUnit.Namespaces[0].Name = webServiceName.Replace(" ", string.Empty);

        // Tracks whether any reference already names System.Xml.dll, so the System.Xml assembly is
        // added at most once.
        bool hasXmlDLLRef = false;
        // Bare references to System.Runtime.Serialization.dll and System.ServiceModel.dll are
        // replaced by the paths of the assemblies loaded in this process, so the compiler is given
        // full file locations.
        for (int i = 0; i < scg.TargetCompileUnit.ReferencedAssemblies.Count; ++i)
        {
            string assemblyName = scg.TargetCompileUnit.ReferencedAssemblies[i];

            switch (assemblyName)
            {
                case "System.Runtime.Serialization.dll":
                    scg.TargetCompileUnit.ReferencedAssemblies[i] = typeof(IExtensibleDataObject).Assembly.Location;
                    break;
                case "System.ServiceModel.dll":
                    scg.TargetCompileUnit.ReferencedAssemblies[i] = typeof(System.ServiceModel.ServiceHost).Assembly.Location;
                    break;
                default:
                    break;
            }

            // The check uses the name read before any replacement and is case-insensitive, so
            // "system.xml.dll" or a path ending in it counts.
            if (assemblyName.ToUpperInvariant().Contains("SYSTEM.XML.DLL"))
            {
                hasXmlDLLRef = true;
            }
        }
        if (!hasXmlDLLRef)
        {
            scg.TargetCompileUnit.ReferencedAssemblies.Add(typeof(System.Xml.XmlDocument).Assembly.Location);
        }

        // Compile this code into a temp location
        string tempPath = FileAccessor.GetOutputFolder + "Generated Assemblies\\Webservice Proxies\\Temp\\";
        // The temp folder is created on demand.
        if (!Directory.Exists(tempPath))
        {
            Directory.CreateDirectory(tempPath);
        }

        // The "N" format gives 32 hex digits with no hyphens, so each run gets its own temp DLL
        // name.
        string tempFile = Guid.NewGuid().ToString("N");
        string tempWsdlFile = tempPath + tempFile + ".dll";

        string[] refs = scg.TargetCompileUnit.ReferencedAssemblies.Cast<string>().ToArray();
        // The shared assembly generator gets the target path and the temp path together with the
        // patched reference array.
        AssemblyGenerator.Instance.CompileWithRetries(null,
            webServiceProxyFilePath,
            true,
           tempWsdlFile,                        // if saving the precompiled DLL is requested
           refs, // referenced assemblies 
           false,                              // no dependency on another dll that was generated from code
           scg.TargetCompileUnit,               // code
           null,                                // parameter validator info
           false,                               // statements need to be treated as methods
           false);                              // means we cannot precompile this dll

        // Save runs only after the compile call returns, so the config file is written after the
        // DLL step.
        this.configuration.Save();

        // The same derived path that WcfProxyExecutor builds from the DLL path.
        return configFilePath;
    }

    /// <summary>
    /// Has an empty body, so the generator keeps its default settings.
    /// </summary>
    private void TweakServiceContractGenerator(ServiceContractGenerator scg)
    {
    }

    /// <summary>
    /// DataContractSerializer takes the implicit value 2.
    /// </summary>
    private enum FormatModeOptions
    {
        Auto = 0,
        XmlSerializer = 1,
        DataContractSerializer
    }

    /// <summary>
    /// WsdlImporter.State is a dictionary keyed by type, so each Add below would throw on a second
    /// call against the same importer.
    /// </summary>
    private void TweakWsdlImporter(WsdlImporter wsdlImporter)
    {
        this.AddDataContractImporter(wsdlImporter);
        this.AddXmlSerializerImportOptions(wsdlImporter);
        this.AddFaultImportOptions(wsdlImporter);
    }

    /// <summary>
    /// Every type in the System.Data assembly is registered as a referenced type, so schemas for
    /// DataSet and related types map onto those existing types instead of new generated copies.
    /// </summary>
    private void AddDataContractImporter(WsdlImporter wsdlImporter)
    {
        ImportOptions importOptions = new ImportOptions();
        foreach (Type assemblyType in typeof(DataSet).Assembly.GetTypes())
        {
            importOptions.ReferencedTypes.Add(assemblyType);
        }

        XsdDataContractImporter dataContractImporter = new XsdDataContractImporter()
        {
            Options = importOptions
        };

        // The importer looks up this key when it imports data contracts.
        wsdlImporter.State.Add(typeof(XsdDataContractImporter), dataContractImporter);
    }

    private void AddXmlSerializerImportOptions(WsdlImporter wsdlImporter)
    {
        // Bound to the shared compile unit, so types generated for XmlSerializer land in the same
        // namespace and the same compile as the contracts.
        XmlSerializerImportOptions xmlSerializerImportOptions = new XmlSerializerImportOptions(this.compileUnit);
        xmlSerializerImportOptions.CodeProvider = this.codeProvider;
        // The &= ~ form clears only one flag at a time; with GenerateOrder and GenerateProperties
        // cleared, generated types carry no element Order values and use public fields in place of
        // properties.
        xmlSerializerImportOptions.WebReferenceOptions.CodeGenerationOptions &= ~CodeGenerationOptions.GenerateOrder;
        xmlSerializerImportOptions.WebReferenceOptions.CodeGenerationOptions &= ~CodeGenerationOptions.GenerateProperties;

        // The typed DataSet and DataSet schema importer extensions are registered by
        // assembly-qualified name, so DataSet schemas found in the WSDL are mapped to DataSet
        // classes.
        xmlSerializerImportOptions.WebReferenceOptions.SchemaImporterExtensions.Add(typeof(TypedDataSetSchemaImporterExtension).AssemblyQualifiedName);
        xmlSerializerImportOptions.WebReferenceOptions.SchemaImporterExtensions.Add(typeof(DataSetSchemaImporterExtension).AssemblyQualifiedName);

        wsdlImporter.State.Add(typeof(XmlSerializerImportOptions), xmlSerializerImportOptions);
    }

    private void AddFaultImportOptions(WsdlImporter wsdlImporter)
    {
        // Setting UseMessageFormat makes fault types import with the same serializer format as the
        // operation's messages.
        FaultImportOptions faultImportOptions = new FaultImportOptions()
        {
            UseMessageFormat = true
        };

        wsdlImporter.State.Add(typeof(FaultImportOptions), faultImportOptions);
    }
}
