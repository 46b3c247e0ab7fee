// Stand-in for the host's data tree: nodes that keep child nodes, labels and attribute values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace AspenTech.AspenPlus.Happ
{
    public interface IHNode
    {
        /// <summary>Finds a descendant by its dotted path of labels, or null.</summary>
        IHNode FindNode(string path);

        List<object> AttributeValue { get; }

        IHNodeCol Elements { get; }

        HApplication Application { get; }
    }

    public interface IHNodeCol
    {
        int Count { get; }

        [IndexerName("Node")]
        IHNode this[int index] { get; }

        IHNode get_Item(int index);

        /// <summary>The label of the child at index. This tree hides no node, so IncludeHidden changes nothing.</summary>
        string get_Label(object IncludeHidden, object index, object reserved = null);
    }

    /// <summary>The application a node belongs to; Tree is the root of its data tree.</summary>
    public class HApplication
    {
        public IHNode Tree { get; set; }
    }

    public class HNode : IHNode, IHNodeCol
    {
        private readonly List<HNode> _children = new List<HNode>();
        private HNode _parent;

        public HNode(string label, params object[] attributeValues)
        {
            Label = label;
            AttributeValue = attributeValues.ToList();
        }

        public string Label { get; }

        public List<object> AttributeValue { get; }

        public IHNodeCol Elements => this;

        public HApplication Application => _parent != null ? _parent.Application : new HApplication { Tree = this };

        public HNode Add(HNode child)
        {
            child._parent = this;
            _children.Add(child);
            return child;
        }

        public IHNode FindNode(string path)
        {
            HNode node = this;
            foreach (string label in path.Split('.'))
            {
                node = node._children.FirstOrDefault(child => child.Label == label);
                if (node == null)
                {
                    return null;
                }
            }
            return node;
        }

        int IHNodeCol.Count => _children.Count;

        IHNode IHNodeCol.this[int index] => _children[index];

        IHNode IHNodeCol.get_Item(int index) => _children[index];

        string IHNodeCol.get_Label(object IncludeHidden, object index, object reserved) => _children[Convert.ToInt32(index)].Label;
    }
}
