using System.Collections.Generic;

namespace CommonNetLib.Common
{
    /// <summary>
    /// Node of a simple tree: a value and its ordered children.
    /// </summary>
    /// <typeparam name="T">Type of the values.</typeparam>
    public class TreeNode<T>
    {
        private readonly List<TreeNode<T>> _children = new List<TreeNode<T>>();

        public TreeNode()
        {
        }

        public TreeNode(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public List<TreeNode<T>> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Appends a child holding the value and returns it.
        /// </summary>
        public TreeNode<T> AddChild(T value)
        {
            var node = new TreeNode<T>(value);
            _children.Add(node);
            return node;
        }
    }
}
