namespace DalsaTix.Common.CustomAttributes;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;

/// <summary>Preserve References Operation Behavior</summary>
public class PreserveReferencesOperationBehavior : DataContractSerializerOperationBehavior
{
    /// <summary>Initializes a new instance of the <see cref="PreserveReferencesOperationBehavior"/> class.</summary>
    /// <param name="operationDescription">Operation Description</param>
    public PreserveReferencesOperationBehavior(OperationDescription operationDescription)
        : base(operationDescription)
    {
    }

    /// <summary>Create Serializer</summary>
    /// <param name="type">Object Type</param>
    /// <param name="name">Name</param>
    /// <param name="ns">Name Space</param>
    /// <param name="knownTypes">Known Types</param>
    /// <returns>XmlObjectSerializer</returns>
    public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
    {
        // This routes to the same construction as the XmlDictionaryString overload, so both paths
        // serialize identically.
        return CreateDataContractSerializer(type, name, ns, knownTypes);
    }

    /// <summary>Create Serializer</summary>
    /// <param name="type">Object Type</param>
    /// <param name="name">XmlDictionaryString</param>
    /// <param name="ns">XmlDictionaryString</param>
    /// <param name="knownTypes">Known Types</param>
    /// <returns>XmlObjectSerializer</returns>
    public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
    {
        // The arguments are maxItemsInObjectGraph 32767, ignoreExtensionDataObject false,
        // preserveObjectReferences true, and no surrogate. Shared and cyclic objects are written
        // once and referenced by id, so both ends must use this behavior to read the messages.
        // Graphs over 32767 items fail to serialize.
        return new DataContractSerializer(type, name, ns, knownTypes, 32767, false, true, null);
    }

    /// <summary>Create Data Contract Serializer</summary>
    /// <param name="type">Object Type</param>
    /// <param name="name">Name</param>
    /// <param name="ns">Name Space</param>
    /// <param name="knownTypes">Known Types</param>
    /// <returns>XmlObjectSerializer</returns>
    private static XmlObjectSerializer CreateDataContractSerializer(Type type, string name, string ns, IList<Type> knownTypes)
    {
        // These settings must stay identical to the other overload, or messages would differ
        // depending on which overload WCF calls.
        return new DataContractSerializer(type, name, ns, knownTypes, 32767, false, true, null);
    }
}

/// <summary>
/// The Preserve References Attribute.
/// </summary>
[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
public sealed class PreserveReferencesAttribute : Attribute, IOperationBehavior
{
    /// <summary>Add Binding Parameters</summary>
    /// <param name="operationDescription">Operation Description</param>
    /// <param name="bindingParameters">Binding Parameter Collection</param>
    public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters)
    {
    }

    /// <summary>Apply Client Behaviour</summary>
    /// <param name="operationDescription">Operation Description</param>
    /// <param name="clientOperation">Client Operation</param>
    public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
    {
        ((IOperationBehavior)new PreserveReferencesOperationBehavior(operationDescription)).ApplyClientBehavior(operationDescription, clientOperation);
    }

    /// <summary>Apply Dispatch Behavior</summary>
    /// <param name="operationDescription">Operation Description</param>
    /// <param name="dispatchOperation">Dispatch Operation</param>
    public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation)
    {
        ((IOperationBehavior)new PreserveReferencesOperationBehavior(operationDescription)).ApplyDispatchBehavior(operationDescription, dispatchOperation);
    }

    /// <summary>Validate</summary>
    /// <param name="operationDescription">Operation Description</param>
    public void Validate(OperationDescription operationDescription)
    {
    }
}
