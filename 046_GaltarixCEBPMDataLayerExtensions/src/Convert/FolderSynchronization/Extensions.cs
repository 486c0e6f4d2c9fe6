using System.Collections.Generic;
using System.Xml;
using Api = Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.FolderSynchronization
{
    internal static class Extensions
    {
        /// <summary>
        /// Returns null when the element has no guid attribute, so the node's id is null.
        /// </summary>
        internal static string GetId(this XmlReader xmlReader) { return xmlReader.GetAttribute("guid"); }

        internal static Node CreateRoot(this Api.IFolder folder) { return Node.CreateRoot(folder.Id, folder); }
        internal static Node CreateRoot(this XmlReader xmlReader) { return Node.CreateRoot(GetId(xmlReader)); }

        internal static Node AddFolder(this Node node, Api.IFolder folder) { return node.AddFolder(folder.Id, folder); }
        internal static Node AddDocument(this Node node, Api.IDocument document) { return node.AddDocument(document.Id, document); }

        internal static Node AddFolder(this Node node, XmlReader xmlReader) { return node.AddFolder(GetId(xmlReader)); }
        internal static Node AddDocument(this Node node, XmlReader xmlReader)
        {
            var fileName = xmlReader.GetAttribute("filename");
            // The filename attribute, or null when it is absent, becomes the document node's tag.
            return node.AddDocument(GetId(xmlReader), (object)fileName);
        }

        internal static Node InsertFolder(this Node node, int index, Api.IFolder folder) { return node.InsertFolder(index, folder.Id, folder); }
        internal static Node InsertDocument(this Node node, int index, Api.IDocument document) { return node.InsertDocument(index, document.Id, document); }

        /// <summary>
        /// Requires a parent whose tag is an IFolder; otherwise Folder returns null and reading
        /// Subfolders throws.
        /// </summary>
        internal static Api.IFolderCollection ParentSubFolders(this Node node) { return Folder(node.Parent).Subfolders;  }
        internal static Api.IDocumentCollection ParentDocuments(this Node node) { return Folder(node.Parent).Documents;  }

        /// <summary>
        /// Null for nodes built from XML, whose tag is null or a file name, and for document nodes.
        /// </summary>
        internal static Api.IFolder Folder(this Node node) { return node.Tag as Api.IFolder;  }
    }

    internal sealed class Node
    {
        /// <summary>
        /// Children in order, with folders and documents mixed in one list.
        /// </summary>
        private readonly List<Node> _nodes = new List<Node>();
        private readonly string _id;
        private readonly bool _isFolder;
        private readonly Node _parent;
        private readonly object _tag;
        private Dictionary<string, Node> _todo;

        private Node(string id, Node parent, bool isFolder, object tag)
        {
            _id = id;
            _parent = parent;
            _isFolder = isFolder;
            _tag = tag;
        }

        internal string Id { get { return _id; } }
        internal Node Parent { get { return _parent; } }
        internal bool IsFolder { get { return _isFolder; } }

        internal object Tag { get { return _tag; } }
        internal List<Node> Nodes { get { return _nodes; } }
        /// <summary>
        /// Position in the parent's full child list, counting both kinds; a root has no parent, so
        /// reading this on a root throws.
        /// </summary>
        internal int IndexOf { get { return _parent.Nodes.IndexOf(this); } }
        /// <summary>
        /// Folders return their plain list position; documents subtract the leading run of folders.
        /// For children [F, F, D, D] the second D sits at 3, two folders lead, so its Index is 1.
        /// </summary>
        internal int Index
        {
            get
            {
                if (_isFolder)
                    return _parent.Nodes.IndexOf(this);

                int count = 0;
                foreach (var node in _parent.Nodes)
                {
                    if (node.IsFolder)
                        count++;
                    else
                        break;
                }
                return _parent.Nodes.IndexOf(this) - count;
            }
        }

        /// <summary>
        /// Every node reaches the same root dictionary, so registration and removal are tree-wide.
        /// </summary>
        internal Dictionary<string, Node> Todo
        {
            get
            {
                var rootNode = _parent == null ? this : Root;
                return rootNode._todo ?? (rootNode._todo = new Dictionary<string, Node>());
            }
        }

        private Node Root
        {
            get
            {
                var result = _parent;
                while (result != null)
                {
                    if (result._parent == null)
                        break;
                    result = result._parent;
                }
                return result;
            }
        }

        /// <summary>
        /// Concatenates the ids of all descendants depth first, leaving out this node's own id. A
        /// root holding folder a, which contains document b, followed by document c gives "abc".
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();
            ToString(result);
            return result.ToString();
        }

        internal static Node CreateRoot(string id) { return new Node(id, null, true, null); }

        internal static Node CreateRoot(string id, object tag) { return new Node(id, null, true, tag); }

        internal Node AddFolder(string id) { return AddFolder(id, (object)null); }

        internal Node AddDocument(string id) { return AddDocument(id, (object)null); }

        internal Node AddFolder(string id, object tag)
        {
            var node = new Node(id, this, true, tag);
            Add(node);
            return node;
        }

        internal Node AddDocument(string id, object tag)
        {
            var node = new Node(id, this, false, tag);
            Add(node);
            return node;
        }

        internal Node InsertFolder(int index, string id, object tag)
        {
            var node = new Node(id, this, true, tag);
            Insert(index, node);
            return node;
        }

        internal Node InsertDocument(int index, string id, object tag)
        {
            var node = new Node(id, this, false, tag);
            Insert(index, node);
            return node;
        }

        /// <summary>
        /// Removing an id that is not registered does nothing.
        /// </summary>
        internal void MarkAsDone() { Todo.Remove(_id); }

        private void Add(Node node)
        {
            _nodes.Add(node);
            // Dictionary.Add throws on a duplicate id, so two added nodes anywhere in one tree
            // cannot share an id.
            Todo.Add(node.Id, node);
        }

        private void Insert(int index, Node node)
        {
            _nodes.Insert(index, node);
        }

        private void ToString(System.Text.StringBuilder builder)
        {
            foreach (var node in _nodes)
            {
                builder.Append(node.Id);
                if (node.IsFolder)
                    node.ToString(builder);
            }
        }
    }
}
