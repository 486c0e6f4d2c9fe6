namespace DalsaTix.Core.Model.Capture.Export
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Security;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Interfaces.Capture.Export;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// Serialize class base
    /// </summary>
    public abstract class Serializer
    {
        /// <summary>
        /// Serialize Method.
        /// </summary>
        /// <param name="serializer">The serializer.</param>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "ok")]
        public delegate void SerializeMethod(Serializer serializer);

        /// <summary>
        /// Writes the specified key name.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="serializeMethod">The serialize method.</param>
        public abstract void Write(string keyName, SerializeMethod serializeMethod);

        /// <summary>
        /// Writes the specified key name.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="data">The data.</param>
        public abstract void Write(string keyName, object data);

        /// <summary>
        /// Writes the collection.
        /// </summary>
        /// <typeparam name="Collection">The type of the collection.</typeparam>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="collection">The collection.</param>
        [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public abstract void WriteCollection<Collection, T>(string keyName, Collection collection)
            where Collection : class, ICollection<T>;

        /// <summary>
        /// Determines whether [is nullable type] [the specified type].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>if true then type is nullable.</returns>
        public static bool IsNullableType(Type type)
        {
            // Used while reading to unwrap Nullable<T>, for example int? becomes int.
            ArgumentValidator.ValidateForNotNull("type", type);
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }

        /// <summary>
        /// Determines whether [is I Serialize] [the specified type].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>if true then type is serializable.</returns>
        public static bool IsISerialize(Type type)
        {
            ArgumentValidator.ValidateForNotNull("type", type);
            // Detects types that write themselves through Serialize and Deserialize; the reader
            // requires these types to have a public parameterless constructor.
            return Array.IndexOf(type.GetInterfaces(), typeof(ISerialize)) >= 0;
        }

        /// <summary>
        /// Writes the list.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="list">The list.</param>
        public void WriteList<T>(string keyName, List<T> list)
        {
            this.WriteCollection<List<T>, T>(keyName, list);
        }

        /// <summary>
        /// Writes the array.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="array">The array.</param>
        public void WriteArray<T>(string keyName, T[] array)
        {
            this.WriteCollection<T[], T>(keyName, array);
        }

        /// <summary>
        /// Throws the serialization exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="name">The name.</param>
        protected static void ThrowSerializationException(Exception exception, string name)
        {
            // Wraps any failure in a user exception that carries the full path of the file
            // involved.
            throw ExceptionHandler.CreateUserException(ErrorCode.SERIALIZE_SERIALIZATION_EXCEPTION, exception, Path.GetFullPath(name));
        }
    }

    /// <summary>
    /// Deserialize base.
    /// </summary>
    public abstract class Deserialize
    {
        /// <summary>
        /// Deserialize method.
        /// </summary>
        /// <param name="deserialize">The deserialize.</param>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "ok")]
        public delegate void DeserializeMethod(Deserialize deserialize);

        /// <summary>
        /// Reads the specified key name.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="deserializeMethod">The deserialize method.</param>
        public abstract void Read(string keyName, DeserializeMethod deserializeMethod);

        /// <summary>
        /// Reads the specified key name.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="type">The type.</param>
        /// <returns>Returns an object from values read from the file.</returns>
        public abstract object Read(string keyName, Type type);

        /// <summary>
        /// Reads the collection.
        /// </summary>
        /// <typeparam name="Collection">The type of the collection.</typeparam>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>Collection of values.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public abstract Collection ReadCollection<Collection, T>(string keyName)
            where Collection : class, ICollection<T>;

        /// <summary>
        /// Reads the specified key name.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>Returns T type value.</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public T Read<T>(string keyName)
        {
            // The cast throws when the stored value does not convert to T; a null read for a value
            // type also throws here.
            return (T)this.Read(keyName, typeof(T));
        }

        /// <summary>
        /// Reads the list.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>List of collection of items.</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public List<T> ReadList<T>(string keyName)
        {
            return this.ReadCollection<List<T>, T>(keyName);
        }

        /// <summary>
        /// Reads the array.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>Collection T[] type.</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public T[] ReadArray<T>(string keyName)
        {
#pragma warning disable S2583 // Conditionally executed code should be reachable
            // A collection stored as null reads back as null, and the null check passes that on
            // instead of throwing.
            return this.ReadCollection<List<T>, T>(keyName)?.ToArray();
#pragma warning restore S2583 // Conditionally executed code should be reachable
        }

        /// <summary>
        /// Serialization exception handler.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="fileName">Name of the file.</param>
        protected static void SerializationExceptionHandler(Exception exception, string fileName)
        {
            throw ExceptionHandler.CreateUserException(ErrorCode.SERIALIZE_SERIALIZATION_EXCEPTION, exception, Path.GetFullPath(fileName));
        }
    }

    /// <summary>
    /// TextDeserialize
    /// </summary>
    public class TextDeserialize : Deserialize
    {
        /// <summary>
        /// XML document
        /// </summary>
        private System.Xml.XmlDocument xmlDocument;
        /// <summary>
        /// current node in xml
        /// </summary>
        private System.Xml.XmlNode xmlNode;
        /// <summary>
        /// The culture info
        /// </summary>
        private System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("EN-US");
        /// <summary>
        /// The number decimal separator
        /// </summary>
        private string numberDecimalSeparator = ".";
        /// <summary>
        /// The number group separator
        /// </summary>
        private string numberGroupSeparator = ",";

        /// <summary>
        /// Initializes a new instance of the <see cref="TextDeserialize"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public TextDeserialize(string fileName)
        {
            try
            {
                // Number parsing uses a fixed en-US style with "." as the decimal separator and
                // "," as the group separator, so files read the same way whatever the machine's
                // culture. For example, "1.5" parses as one and a half.
                this.cultureInfo.NumberFormat.NumberDecimalSeparator = this.numberDecimalSeparator;
                this.cultureInfo.NumberFormat.NumberGroupSeparator = this.numberGroupSeparator;

                this.xmlDocument = XmlHelper.GetXmlDocument(fileName);
                this.xmlNode = this.xmlDocument.DocumentElement;
                // The root element must be named SerializedRoot; any other root is rejected before
                // anything is read.
                if (this.xmlNode.Name != "SerializedRoot")
                {
                    throw ExceptionHandler.CreateUserException(
                            ErrorCode.SERIALIZE_SERIALIZATION_EXCEPTION,
                            null,
                            this.xmlNode.Name,
                            "SerializedRoot");
                }
            }
            catch (Exception exception)
            {
                // SerializationExceptionHandler always throws, so the constructor never returns a
                // half-built object.
                SerializationExceptionHandler(exception, fileName);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextDeserialize"/> class.
        /// </summary>
        /// <param name="textReader">The text reader.</param>
        private TextDeserialize(TextReader textReader)
        {
            try
            {
                this.cultureInfo.NumberFormat.NumberDecimalSeparator = this.numberDecimalSeparator;
                this.cultureInfo.NumberFormat.NumberGroupSeparator = this.numberGroupSeparator;

                // The whole reader is consumed into memory before parsing.
                string xmlContent = textReader.ReadToEnd();

                this.xmlDocument = XmlHelper.GetXmlDocument(xmlContent);
                this.xmlNode = this.xmlDocument.DocumentElement;
                if (this.xmlNode.Name != "SerializedRoot")
                {
                    throw ExceptionHandler.CreateUserException(
                            ErrorCode.SERIALIZE_SERIALIZATION_EXCEPTION,
                            null,
                            this.xmlNode.Name,
                            "SerializedRoot");
                }
            }
            catch (Exception exception)
            {
                // xmlNode can still be null here when the failure happened before the document was
                // loaded, which is why the null-conditional access is used.
                throw ExceptionHandler.CreateUserException(
                        ErrorCode.SERIALIZE_SERIALIZATION_EXCEPTION,
                        exception,
                        this.xmlNode?.Name,
                        "SerializedRoot");
            }
        }

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="textReader">The text reader.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>
        /// returns object.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public static T ReadFile<T>(TextReader textReader, string keyName)
        {
            try
            {
                TextDeserialize deserialize = new TextDeserialize(textReader);
                return deserialize.Read<T>(keyName);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DESERIALIZE_ERROR, exception, "FailureReadingDataException");
            }
        }

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="fileName">File name.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>object returns.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public static T ReadFile<T>(string fileName, string keyName)
        {
            try
            {
                TextDeserialize deserialize = new TextDeserialize(fileName);
                return deserialize.Read<T>(keyName);
            }
            catch (SerializationException)
            {
                // Rethrows without wrapping so callers still see the original serialization
                // exception.
                throw;
            }
            catch (Exception exception)
            {
                SerializationExceptionHandler(exception, fileName);
                // This line is never reached because the handler always throws; it exists only so
                // the method compiles.
                return default(T);
            }
        }

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="deserializeMethod">The deserialize method.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public static void ReadFile(string fileName, string keyName, DeserializeMethod deserializeMethod)
        {
            try
            {
                TextDeserialize deserialize = new TextDeserialize(fileName);
                deserialize.Read(keyName, deserializeMethod);
            }
            catch (SerializationException)
            {
                throw;
            }
            catch (Exception exception)
            {
                SerializationExceptionHandler(exception, fileName);
            }
        }

        /// <summary>
        /// Reads the stream.
        /// </summary>
        /// <param name="classType">Type of the class.</param>
        /// <param name="stream">The stream.</param>
        /// <returns>The deserialized object.</returns>
        public static object ReadStream(Type classType, Stream stream)
        {
            // This uses standard XmlSerializer, not the keyed SerializedRoot format that the other
            // readers in this class expect.
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(classType);
            return xmlSerializer.Deserialize(stream);
        }

        /// <summary>
        /// Reads the specified key name with the deserialize method.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="deserializeMethod">The deserialize method.</param>
        public override void Read(string keyName, DeserializeMethod deserializeMethod)
        {
            if (deserializeMethod != null)
            {
                System.Xml.XmlNode node = this.GetRequiredKeyNode(keyName);
                // The current node is saved and restored in finally, so a nested read always
                // returns to its parent's position even when it fails.
                System.Xml.XmlNode previousNode = this.xmlNode;

                try
                {
                    this.xmlNode = node;
                    deserializeMethod(this);
                }
                finally
                {
                    this.xmlNode = previousNode;
                }
            }
        }

        /// <summary>
        /// Reads the specified key name.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="type">The type.</param>
        /// <returns>
        /// Returns an object from values read from the file.
        /// </returns>
        public override object Read(string keyName, Type type)
        {
            return Read(this.GetRequiredKeyNode(keyName), type);
        }

        /// <summary>
        /// Reads the collection.
        /// </summary>
        /// <typeparam name="Collection">The type of the collection.</typeparam>
        /// <typeparam name="T">Type instance.</typeparam>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>
        /// Collection of values.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public override Collection ReadCollection<Collection, T>(string keyName)
        {
            System.Xml.XmlNode restoreNode = this.xmlNode;
            try
            {
                this.xmlNode = this.GetRequiredKeyNode(keyName);
                // A collection node holds a Collection child; when its text is "null" the whole
                // collection is null and Items is never read.
                if (this.Read<string>("Collection") == "null")
                {
                    return null;
                }
                else
                {
                    // Items may be missing, in which case GetKeyNode returns null and the
                    // ChildNodes access below throws.
                    this.xmlNode = this.GetKeyNode("Items");
                    Collection collection = Activator.CreateInstance<Collection>();

                    int itemCount = 0;
                    foreach (System.Xml.XmlNode node in this.xmlNode.ChildNodes)
                    {
                        // Items must be named I0, I1, I2 and so on, in order with no gaps. For
                        // example, a third child named I3 fails because I2 is expected there.
                        string nodeName = string.Concat("I", itemCount.ToString());
                        if (node.Name != nodeName)
                        {
                            throw ExceptionHandler.CreateUserException(
                                ErrorCode.DESERIALIZE_EXPECTED_NODE_NAME,
                                null,
                                this.xmlNode.Name,
                                nodeName);
                        }

                        collection.Add((T)this.Read(node, typeof(T)));
                        itemCount++;
                    }

                    return collection;
                }
            }
            finally
            {
                this.xmlNode = restoreNode;
            }
        }

        /// <summary>
        /// Reads the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="type">The type.</param>
        /// <returns>
        /// returns object.
        /// </returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        private object Read(System.Xml.XmlNode node, Type type)
        {
            System.Xml.XmlNode restoreNode = this.xmlNode;
            try
            {
                this.xmlNode = node;
                // Scalar types parse InnerText directly; types made of parts read named child keys
                // relative to node, since xmlNode has just been set to it.
                if (type == typeof(string))
                {
                    return node.InnerText;
                }
                else if (type == typeof(System.Int32))
                {
                    return System.Int32.Parse(node.InnerText, this.cultureInfo);
                }
                else if (type == typeof(System.UInt32))
                {
                    return System.UInt32.Parse(node.InnerText, this.cultureInfo);
                }
                else if (type == typeof(System.Int64))
                {
                    return System.Int64.Parse(node.InnerText, this.cultureInfo);
                }
                else if (type == typeof(System.Boolean))
                {
                    // Boolean.Parse accepts only "True" or "False", in any case, with surrounding
                    // whitespace.
                    return System.Boolean.Parse(node.InnerText);
                }
                else if (type.IsEnum)
                {
                    // Enum.Parse is case-sensitive and accepts a member name or a numeric value.
                    return Enum.Parse(type, node.InnerText);
                }
                else if (type == typeof(System.Single))
                {
                    return System.Single.Parse(node.InnerText, this.cultureInfo);
                }
                else if (type == typeof(System.Double))
                {
                    return System.Double.Parse(node.InnerText, this.cultureInfo);
                }
                else if (type == typeof(System.Char))
                {
                    return System.Char.Parse(node.InnerText);
                }
                else if (type == typeof(System.Byte))
                {
                    return System.Byte.Parse(node.InnerText, this.cultureInfo);
                }
                else if (type == typeof(System.Drawing.Size))
                {
                    return new System.Drawing.Size(
                        this.Read<int>("Width"),
                        this.Read<int>("Height"));
                }
                else if (type == typeof(System.Drawing.Point))
                {
                    return new System.Drawing.Point(
                        this.Read<int>("X"),
                        this.Read<int>("Y"));
                }
                else if (type == typeof(System.Drawing.Rectangle))
                {
                    return new System.Drawing.Rectangle(
                        this.Read<System.Drawing.Point>("Location"),
                        this.Read<System.Drawing.Size>("Size"));
                }
                else if (type == typeof(System.Drawing.Font))
                {
                    return new System.Drawing.Font(
                            this.Read<string>("Name"),
                            this.Read<float>("Size"),
                            this.Read<System.Drawing.FontStyle>("Style"),
                            this.Read<System.Drawing.GraphicsUnit>("Unit"),
                            this.Read<byte>("GdiCharSet"),
                            this.Read<bool>("GdiVerticalFont"));
                }
                else if (type == typeof(System.Guid))
                {
                    // Guid parsing throws on text that is not in a recognised Guid format.
                    return new System.Guid(node.InnerText);
                }
                else if (type == typeof(DateTime))
                {
                    // DateTime is stored as the long value from ToBinary, which keeps both ticks
                    // and Kind.
                    return DateTime.FromBinary(long.Parse(node.InnerText, this.cultureInfo));
                }
                else if (this.GetKeyNode("null") != null)
                {
                    this.Read<string>("null");
                    return null;
                }
                else if (Serializer.IsNullableType(type))
                {
                    // Recurses on the same node with the inner type, so int? is stored exactly as
                    // int is.
                    return this.Read(node, type.GetGenericArguments()[0]);
                }
                else if (Array.IndexOf(type.GetInterfaces(), typeof(ISerialize)) >= 0)
                {
                    string className = this.Read<string>("Class");
                    // The stored class name is compared with the short type name only, so renaming
                    // a type breaks files already written.
                    if (className != type.Name)
                    {
                        throw ExceptionHandler.CreateUserException(
                                ErrorCode.DESERIALIZE_CLASS_MISMATCH,
                                null,
                                className,
                                type.Name);
                    }

                    int version = this.Read<int>("Version");
                    ISerialize serializeInterface = (ISerialize)Activator.CreateInstance(type);
                    // Older file versions are accepted and the version is passed to Deserialize;
                    // only a file newer than the code is rejected. For example, ClassVersion 1
                    // cannot read a file with Version 2.
                    if (serializeInterface.ClassVersion < version)
                    {
                        throw ExceptionHandler.CreateUserException(
                                ErrorCode.DESERIALIZE_VERSION_MISMATCH,
                                null,
                                serializeInterface.ClassVersion,
                                version);
                    }

                    // Members are read relative to the Members node, and the finally block
                    // restores the previous node afterwards.
                    this.xmlNode = this.GetRequiredKeyNode("Members");
                    serializeInterface.Deserialize(this, version);
                    return serializeInterface;
                }
                else
                {
                    // Any other type cannot be read and fails with a serialization error.
                    throw ExceptionHandler.CreateUserException(
                            ErrorCode.SERIALIZE_SERIALIZATION_EXCEPTION,
                            null,
                            type.Name,
                            "SerializedRoot");
                }
            }
            finally
            {
                this.xmlNode = restoreNode;
            }
        }

        /// <summary>
        /// Gets the required key node.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>
        /// Xml node ordered.
        /// </returns>
        private System.Xml.XmlNode GetRequiredKeyNode(string keyName)
        {
            // Missing keys throw an error that names the parent node and the key that was
            // expected.
            System.Xml.XmlNode node = this.GetKeyNode(keyName);
            if (node == null)
            {
                throw ExceptionHandler.CreateUserException(
                        ErrorCode.DESERIALIZE_MISSING_NODE_NAME,
                        null,
                        this.xmlNode.Name,
                        keyName);
            }

            return node;
        }

        /// <summary>
        /// Gets the key node.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <returns>an Xml Node.</returns>
        private System.Xml.XmlNode GetKeyNode(string keyName)
        {
#pragma warning disable S2259 // Null pointers should not be dereferenced
            // The key name is used as an XPath expression, so it must be a valid child name; only
            // the first match is returned.
            return this.xmlNode.SelectSingleNode(keyName);
#pragma warning restore S2259 // Null pointers should not be dereferenced
        }
    }
}
