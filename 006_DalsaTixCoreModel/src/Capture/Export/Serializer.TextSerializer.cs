/*
 * Serializes objects to an XML file as nested elements, one element per key. The constructor
 * builds an in-memory XmlDocument and points the write cursor, xmlNode, at the document itself.
 * Each Write appends a key element under the cursor, moves the cursor into it while the value or
 * callback writes children, then restores it in a finally block, so the nesting follows the call
 * stack. Nothing reaches disk until Close saves the document; Dispose calls Close, so the usual
 * order is construct, write, then dispose. Classes implementing ISerialize write their own members
 * back through this serializer.
 */
namespace DalsaTix.Core.Model.Capture.Export
{
    using System;
    using System.Xml;
    using System.IO;
    using System.Xml.Serialization;
    using System.Drawing;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Interfaces.Capture.Export;
    using DalsaTix.Core.Model.Interfaces;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common;

    public class TextSerializer : Serializer, IDisposable
    {
        /// <summary>
        /// True from construction until a successful Close; Close checks it before saving.
        /// </summary>
        private bool opened;
        private string fileName;
        private XmlDocument xmlDocument;
        private XmlNode xmlNode;
        /// <summary>
        /// Numbers are formatted with this culture, with its separators forced to '.' and ',', so a
        /// float such as 1.5 is written as 1.5 whatever the machine's locale.
        /// </summary>
        private CultureInfo cultureInfo = new CultureInfo("EN-US");
        private string numberDecimalSeparator = ".";
        private string numberGroupSeparator = ",";

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public TextSerializer(string name)
        {
            try
            {
                this.cultureInfo.NumberFormat.NumberDecimalSeparator = this.numberDecimalSeparator;
                this.cultureInfo.NumberFormat.NumberGroupSeparator = this.numberGroupSeparator;
                this.opened = true;
                this.fileName = name;
                this.xmlDocument = new XmlDocument();
                // The declaration comes first, so the file starts with an XML 1.0 utf-8
                // declaration. The cursor then sits on the document, where the first key becomes
                // the root element. An XmlDocument accepts only one root element, so one instance
                // holds one top-level key.
                this.xmlDocument.AppendChild(this.xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));
                this.xmlNode = this.xmlDocument;
            }
            catch (Exception exception)
            {
                Serializer.ThrowSerializationException(exception, name);
            }
        }
        
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        public static Stream WriteStream(Type classType, object data)
        {
            // Uses the standard XmlSerializer for classType rather than the key-based format. The
            // MemoryStream comes back positioned after the written data, so a caller must seek to
            // the start before reading, and the caller owns its disposal.
            XmlSerializer serializer = new XmlSerializer(classType);
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, data);
            return stream;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public static void WriteFile(string name, string keyName, object data)
        {
            try
            {
                // Leaving the using block disposes the serializer, which calls Close and saves the
                // file. A failure while writing or saving is passed to ThrowSerializationException
                // with the file name.
                using (TextSerializer serializer = new TextSerializer(name))
                {
                    serializer.Write(keyName, data);
                }
            }
            catch (Exception exception)
            {
                Serializer.ThrowSerializationException(exception, name);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public static void WriteFile(string name, string keyName, Serializer.SerializeMethod serializeMethod)
        {
            try
            {
                using (TextSerializer serializer = new TextSerializer(name))
                {
                    serializer.Write(keyName, serializeMethod);
                }
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // A SerializationException is rethrown as is rather than being handed to
                // ThrowSerializationException; any other exception is handed over with the file
                // name.
                throw;
            }
            catch (Exception exception)
            {
                Serializer.ThrowSerializationException(exception, name);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // The save happens because Dispose(true) calls Close.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
        public void Close()
        {
            try
            {
                // A session that is already closed is reported through ExceptionHandler with the
                // WritingClosedSession code.
                if (!this.opened)
                {
#pragma warning disable 618
                    ExceptionHandler.CreateUserException((ErrorCode)SerializerErrorCodes.WritingClosedSession, null);
#pragma warning restore 618
                }

                // This is the only place the document is written to the file. Afterwards the
                // document and cursor are dropped and opened turns false.
                this.xmlDocument.Save(this.fileName);               
                this.opened = false;
                this.xmlDocument = null;
                this.xmlNode = null;
            }
            catch (Exception exception)
            {
                Serializer.ThrowSerializationException(exception, this.fileName);
            }
        }

        public override void Write(string keyName, Serializer.SerializeMethod serializeMethod)
        {
            if (serializeMethod != null)
            {
                // The callback writes its keys under the new element. The finally block puts the
                // cursor back even if the callback throws, so later writes land under the right
                // parent. A null callback writes nothing, not even the key element.
                XmlNode previousNode = this.xmlNode;
                try
                {
                    this.xmlNode = this.AppendKeyNode(keyName);
                    serializeMethod(this);
                }
                finally
                {
                    this.xmlNode = previousNode;
                }
            }
        }

        public override void Write(string keyName, object data)
        {
            XmlNode previousNode = this.xmlNode;
            try
            {
                this.xmlNode = this.AppendKeyNode(keyName);
                
                if (data == null)
                {
                    // A null value is stored as an empty child element named null inside the key
                    // element, which keeps it apart from an empty string.
                    this.Write("null", string.Empty);
                }
                else
                {
                    Type classType = data.GetType();
                    // Strings, booleans, enums, chars and Guids are written as their plain
                    // ToString text, so a bool becomes True or False and an enum becomes its
                    // member name where one exists.
                    if (classType == typeof(string) || classType == typeof(bool) || classType.IsEnum || classType == typeof(char) || classType == typeof(Guid))
                    {
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(data.ToString()));
                    }
                    else if (classType == typeof(int))
                    {
                        // Integer and floating types use the fixed culture, so a double 1234.5 is
                        // written as 1234.5 with no group separator.
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((int)data).ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(uint))
                    {
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((uint)data).ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(long))
                    {
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((long)data).ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(float))
                    {
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((float)data).ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(double))
                    {
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((double)data).ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(byte))
                    {
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((byte)data).ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(DateTime))
                    {
                        // DateTime is stored as the 64-bit value from ToBinary, which keeps the
                        // Kind along with the ticks, written as a decimal number.
                        this.xmlNode.AppendChild(this.xmlDocument.CreateTextNode(((DateTime)data).ToBinary().ToString(this.cultureInfo)));
                    }
                    else if (classType == typeof(Size))
                    {
                        // Drawing structs are split into named child keys by recursive Write
                        // calls, each of which lands in the int branch.
                        Size _data = (Size)data;
                        this.Write("Width", _data.Width);
                        this.Write("Height", _data.Height);
                    }
                    else if (classType == typeof(Point))
                    {
                        Point _data = (Point)data;
                        this.Write("X", _data.X);
                        this.Write("Y", _data.Y);
                    }
                    else if (classType == typeof(Rectangle))
                    {
                        // Rectangle nests the Point and Size branches: a rectangle at 1,2 with
                        // size 3 by 4 becomes Location with X 1 and Y 2, then Size with Width 3
                        // and Height 4.
                        Rectangle _data = (Rectangle)data;
                        this.Write("Location", _data.Location);
                        this.Write("Size", _data.Size);
                    }
                    else if (classType == typeof(Font))
                    {
                        // Only these font properties are written. Unit and Style are enums and are
                        // written by member name; GdiCharSet goes through the byte branch.
                        Font _data = (Font)data;                        
                        this.Write("Bold", _data.Bold);
                        this.Write("Italic", _data.Italic);
                        this.Write("Name", _data.Name);
                        this.Write("Size", _data.Size);
                        this.Write("Unit", _data.Unit);
                        this.Write("Style", _data.Style);
                        this.Write("GdiCharSet", _data.GdiCharSet);
                        this.Write("GdiVerticalFont", _data.GdiVerticalFont);
                    }
                    else 
                    {
                        // Any other type must implement ISerialize. Its element holds Class with
                        // the type's short name, Version with its ClassVersion, and then a Members
                        // element that becomes the cursor while the object writes its own keys.
                        if (classType == typeof(ISerialize) || Array.IndexOf(classType.GetInterfaces(), typeof(ISerialize)) >= 0)
                        {
                            ISerialize serializeClass = data as ISerialize;
                            if (serializeClass != null)
                            {
                                this.Write("Class", classType.Name);
                                this.Write("Version", serializeClass.ClassVersion);
                                this.xmlNode = this.AppendKeyNode("Members");
                                serializeClass.Serialize(this);
                            }
                        }
                        else
                        {
#pragma warning disable 618
                            // Types that are neither listed above nor ISerialize are reported with
                            // ClassIsNotSerializable and the type name, after their key element
                            // has already been appended.
                            ExceptionHandler.CreateUserException((ErrorCode)SerializerErrorCodes.ClassIsNotSerializable, null, classType.Name);
#pragma warning restore 618
                        }
                    }
                }
            }
            finally
            {         
                // Restoring the cursor here also undoes the move into Members in the ISerialize
                // branch.
                this.xmlNode = previousNode;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "ok")]
        public override void WriteCollection<Collection, T>(string keyName, Collection collection)
        {
            XmlNode previousNode = this.xmlNode;
            try
            {
                this.xmlNode = this.AppendKeyNode(keyName);
                if (collection != null)
                {
                    int index = 0;
                    foreach (T data in collection)
                    {
                        // Items become child elements I0, I1, I2 and so on in enumeration order,
                        // each written through Write, so a list of three strings gives I0, I1 and
                        // I2 under the key. A null collection leaves an empty key element.
                        this.Write("I" + index.ToString(), data);
                        ++index;
                    }
                }
            }
            finally
            {           
                this.xmlNode = previousNode;
            }
        }

        /// <summary>
        /// Only the disposing path closes and saves; with false nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }

        private XmlNode AppendKeyNode(string keyName)
        {
            // Appends a new element named keyName under the current cursor and returns it. The
            // name must be a valid XML element name, which the I-prefixed collection keys satisfy.
            return this.xmlNode.AppendChild(this.xmlDocument.CreateElement(keyName));
        }       
    }
}
