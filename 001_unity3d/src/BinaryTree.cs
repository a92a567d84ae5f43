namespace Tree
{
    /// <summary>
    /// A tree kept as a binary tree: LeftTree is a node's first child, RightTree its next sibling.
    /// </summary>
    public class BinaryTree<T>
    {
        public BinaryTree(T data)
        {
            NodeData = data;
        }

        public T NodeData { get; private set; }
        public BinaryTree<T> LeftTree { get; private set; }
        public BinaryTree<T> RightTree { get; private set; }

        /// <summary>
        /// Adds data as the last child of this node.
        /// </summary>
        public void Insert(T data)
        {
            BinaryTree<T> node = new BinaryTree<T>(data);
            if (LeftTree == null)
            {
                LeftTree = node;
                return;
            }
            BinaryTree<T> last = LeftTree;
            while (last.RightTree != null)
            {
                last = last.RightTree;
            }
            last.RightTree = node;
        }
    }
}
