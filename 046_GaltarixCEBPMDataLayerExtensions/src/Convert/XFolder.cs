/*
 * Stores a repository folder tree as gzip-compressed XML in an ".xfd" file, wrapping the Folder
 * serialization in a "root" element with version 1.1. Load first compares the folder's subfolders
 * and documents with the tree recorded in the file, turning each side into a Node tree. When their
 * text forms differ, MatchFolder moves, creates and reorders items to follow the file, and Cleanup
 * then removes the items still left over. The file is then parsed into the folder, and both Save
 * and Load stamp its write time with Converter.MinDateTime.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Xml;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Convert.FolderSynchronization;

    [FileScope(FileScope.XFolder)]
    internal class XFolder : File
    {
        private const string Extension = ".xfd";

        private readonly IFolder _folder;

        private readonly IConverterCallback _callback;

        private readonly ConvertOptions _options;

        [NameTable("folder")]
        private static object FolderString { get; set; }

        [NameTable("docinfo")]
        private static object DocInfoString { get; set; }

        internal override string FileName
        {
            // Path.ChangeExtension replaces anything after the Id's last dot, so Id "a.b" gives
            // "a.xfd", as does "a".
            get { return Path.ChangeExtension(this._folder.Id, Extension); }
        }

        public XFolder(IFolder folder, IConverterCallback callback, ConvertOptions options)
        {
            this._folder = folder;
            this._callback = callback;
            this._options = options;
        }

        public override void Save(string basePath)
        {
            string path = this.GetFullPath(basePath);
            // CreateNew throws when the file already exists, unlike the document file, which is
            // overwritten.
            using (FileStream compressed = new FileStream(path, FileMode.CreateNew))
            using (GZipStream stream = new GZipStream(compressed, CompressionMode.Compress))
            using (EncodingStreamWriter output = new EncodingStreamWriter(stream, null))
            using (XmlWriter xmlWriter = XmlWriter.Create(output, new XmlWriterSettings()))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("root");
                xmlWriter.WriteAttributeString("version", "1.1");

                Folder folder = new Folder(this._folder, basePath, this._callback, this._options);
                folder.ToXml(xmlWriter);

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }

            System.IO.File.SetLastWriteTimeUtc(path, Converter.MinDateTime);
        }

        public override void Load(string basePath)
        {
            string path = this.GetFullPath(basePath);
            XmlReaderSettings settings = new XmlReaderSettings
            {
                NameTable = File.GetNameTable(FileScope.XFolder),
                IgnoreWhitespace = true
            };

            // The structure pass runs only for files written since the last stamp, but unlike the
            // document file, the parse below runs either way.
            if (System.IO.File.GetLastWriteTimeUtc(path) > Converter.MinDateTime)
            {
                using (FileStream compressed = new FileStream(path, FileMode.Open))
                using (GZipStream stream = new GZipStream(compressed, CompressionMode.Decompress))
                {
                    this.UpdateStructure(stream, settings);
                }
            }

            using (FileStream compressed = new FileStream(path, FileMode.Open))
            using (GZipStream stream = new GZipStream(compressed, CompressionMode.Decompress))
            using (XmlReader xmlReader = XmlReader.Create(stream, settings))
            {
                xmlReader.MoveToContent();
                // Read steps from the root element to its first child, where Folder starts
                // parsing.
                xmlReader.Read();

                Folder folder = new Folder(this._folder, basePath, this._callback, this._options);
                folder.ParseXml(xmlReader);
            }

            System.IO.File.SetLastWriteTimeUtc(path, Converter.MinDateTime);
        }

        /// <summary>
        /// Builds the Node tree depth first, adding each folder's subfolders before its documents.
        /// </summary>
        private static void AddFolderObjects(IFolder folder, Node node)
        {
            foreach (IFolder subFolders in folder.Subfolders)
            {
                var n = node.AddFolder(subFolders);
                AddFolderObjects(subFolders, n);
            }

            foreach (IDocument documents in folder.Documents)
            {
                node.AddDocument(documents);
            }
        }

        /// <summary>
        /// Rebuilds the tree from the file. The first "folder" becomes the root, later ones become
        /// children of the folder on top of the stack, each "docinfo" adds a document to that
        /// folder, and each folder end tag pops. A file with no folder element returns null, and a
        /// docinfo before any folder throws, as Peek needs a non-empty stack.
        /// </summary>
        private static Node GetStructureFromXml(Stream stream, XmlReaderSettings settings)
        {
            Node top = null;
            Stack<Node> parents = new Stack<Node>();
            using (XmlReader xmlReader = XmlReader.Create(stream, settings))
            {
                xmlReader.MoveToContent();
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == FolderString)
                        {
                            if (top == null)
                            {
                                top = xmlReader.CreateRoot();
                                parents.Push(top);
                            }
                            else
                            {
                                var n = parents.Peek().AddFolder(xmlReader);
                                parents.Push(n);
                            }
                        }
                        else if (xmlReader.Name == DocInfoString)
                        {
                            parents.Peek().AddDocument(xmlReader);
                        }
                    }
                    else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == FolderString)
                    {
                        parents.Pop();
                    }
                }
            }

            return top;
        }

        private static void MatchFolder(Node repo, Node target)
        {
            for (int j = 0; j < target.Nodes.Count; j++)
            {
                Node t = target.Nodes[j];
                Node r = null;
                if (repo.Nodes.Count > j)
                {
                    r = repo.Nodes[j];
                }

                if (r == null || r.Id != t.Id)
                {
                    if (!repo.Todo.TryGetValue(t.Id, out r))
                    {
                        if (t.IsFolder)
                        {
                            var sub = repo.Folder().CreateSubfolder(t.Index);
                            repo.InsertFolder(t.IndexOf, sub);
                        }
                        else
                        {
                            var doc = repo.Folder().CreateDocument(t.Index);
                            repo.InsertDocument(t.IndexOf, doc);
                        }
                    }
                    else
                    {
                        if (repo.Id == r.Parent.Id)
                        {
                            if (t.IsFolder)
                            {
                                r.ParentSubFolders().Move(r.Index, t.Index);
                            }
                            else
                            {
                                r.ParentDocuments().Move(r.Index, t.Index);
                            }

                            repo.Nodes.Move(r.IndexOf, t.IndexOf);
                        }
                        else
                        {
                            if (t.IsFolder)
                            {
                                r.ParentSubFolders().Move(new[] { r.Index }, repo.Folder(), t.Index);
                            }
                            else
                            {
                                r.ParentDocuments().Move(new[] { r.Index }, repo.Folder(), t.Index);
                            }

                            r.Parent.Nodes.Move(r.IndexOf, repo.Nodes, t.IndexOf);
                        }

                        r.MarkAsDone();
                    }
                }
                else
                {
                    r.MarkAsDone();
                }

                // Reading position j again picks up the node just inserted or moved there, so
                // folders recurse into the matched child.
                r = repo.Nodes[j];
                if (t.IsFolder)
                {
                    MatchFolder(r, t);
                }
            }
        }

        private static void Cleanup(Node repo)
        {
            foreach (KeyValuePair<string, Node> node in repo.Todo)
            {
                if (node.Value.IsFolder)
                {
                    ((IList<IFolder>)node.Value.ParentSubFolders()).RemoveAt(node.Value.Index);
                }
                else
                {
                    ((IList<IDocument>)node.Value.ParentDocuments()).RemoveAt(node.Value.Index);
                }

                node.Value.Parent.Nodes.RemoveAt(node.Value.IndexOf);
            }
        }

        private void UpdateStructure(Stream stream, XmlReaderSettings settings)
        {
            Node destination = this.GetStructureFromRepository();

            Node fileContent = GetStructureFromXml(stream, settings);

            // Equal text forms mean the trees already agree, and nothing is changed.
            if (destination.ToString() == fileContent.ToString())
            {
                return;
            }

            MatchFolder(destination, fileContent);

            Cleanup(destination);
        }

        private Node GetStructureFromRepository()
        {
            Node top = this._folder.CreateRoot();

            AddFolderObjects(this._folder, top);

            return top;
        }
    }
}
