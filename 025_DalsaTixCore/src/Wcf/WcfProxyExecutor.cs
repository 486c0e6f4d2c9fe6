/*
 * Loads a compiled WCF client proxy assembly, finds the service contract interface behind one of
 * its proxy classes, and returns a live channel for that contract built through
 * CustomisedChannelFactory. The proxy class must derive directly from ClientBase<T>, and its T is
 * both handed back through the ref parameter and used to close the factory type. The factory is
 * configured entirely by reflection: it gets the config file that sits beside the DLL, then the
 * credentials, then an optional endpoint URL, and only after these does CreateChannel run.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.CodeDom;
using System.CodeDom.Compiler;
using Agility.Common.Validation;
using DalsaTix.Core.AssemblyGeneration;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.References.WebServices;

namespace DalsaTix.Core.Wcf;

public class WcfProxyExecutor
{
    /// <summary>
    /// The return value is the channel object and the ref parameter receives the contract type, so
    /// callers get both from one call.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "To get it to build")]
    [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
    public object CreateObject(string webServiceProxyFilePath, string webServiceProxyClassName, WebServiceSettingsEntity webServiceSettingsEntity, System.Net.NetworkCredential credentials, ref Type serviceContractInterfaceType)
    {
        ArgumentValidator.ValidateForNotNull("WebServiceSettingsEntity", webServiceSettingsEntity);
        ArgumentValidator.ValidateForNotNull("NetworkCredential", credentials);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceProxyFilePath", webServiceProxyFilePath);
        ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceProxyClassName", webServiceProxyClassName);

        // The check for ".dll" lets the next lines cut exactly four characters, so "Foo.dll" or
        // "Foo.DLL" becomes "Foo" and then "Foo.config", the same file name
        // WcfProxyGenerator.Generate writes.
        if (!webServiceProxyFilePath.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
        {
            throw new ArgumentException("webServiceProxyFilePath must contain a full DLL file location", "webServiceProxyFilePath");
        }
        string configFilePath = webServiceProxyFilePath.Substring(0, webServiceProxyFilePath.Length - 4);
        configFilePath += ".config";

        // The assembly is loaded by path.
        Assembly ass = Assembly.LoadFrom(webServiceProxyFilePath);

        // Get the Type for the proxy class
        Type clientType = ass.GetType(webServiceProxyClassName);

        // A class that is not found, or whose base type is not generic, fails here before
        // GetGenericTypeDefinition is reached, since that call needs a generic type.
        if (clientType == null || !clientType.BaseType.IsGenericType)
        {
            throw new ArgumentException("webServiceProxyClassName is not a valid WCF proxy class", "webServiceProxyClassName");
        }
        // Only a direct ClientBase<> base is accepted; a class deriving from another proxy class
        // is rejected.
        if (clientType.BaseType.GetGenericTypeDefinition() != typeof(ClientBase<>))
        {
            throw new ArgumentException("webServiceProxyClassName is not a valid WCF proxy class", "webServiceProxyClassName");
        }
        // ClientBase<T> has one type argument, so index 0 is the contract interface.
        Type[] genericTypeArgs = clientType.BaseType.GetGenericArguments();
        serviceContractInterfaceType = genericTypeArgs[0];

        // Closing the open generic over the contract type is what lets the rest of the method
        // reach its members only by reflection.
        Type channelFactoryTypeBeforeGeneric = typeof(CustomisedChannelFactory<>);
        Type channelFactory = channelFactoryTypeBeforeGeneric.MakeGenericType(new[] { serviceContractInterfaceType });

        // Set the config path
        channelFactory.GetProperty("ConfigurationPath").SetValue(channelFactory, configFilePath, null);

        // Call the constructor
        Type[] typeLoc = new Type[0];
        // An empty Type array asks for the parameterless constructor.
        ConstructorInfo myConstruct = channelFactory.GetConstructor(typeLoc);
        object[] parms = new object[0];
        object myContruct = myConstruct.Invoke(parms);

        // Sets the NetworkCredentials for the clear
        channelFactory.GetProperty("NetworkCredentials").SetValue(myContruct, credentials, null);

        // Potential override to the Endpoint address of the request
        if (!string.IsNullOrEmpty(webServiceSettingsEntity.EndPointUrl))
        {
            // The endpoint property is set only when a URL is present; an empty or null URL leaves
            // the factory's value as it is.
            channelFactory.GetProperty("EndPointURL").SetValue(myContruct, webServiceSettingsEntity.EndPointUrl, null);
        }

        // Create the channel
        return channelFactory.GetMethod("CreateChannel", typeLoc).Invoke(myContruct, parms);
    }
}
