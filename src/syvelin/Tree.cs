/*
 * Keeps a hierarchy of nodes in which each node links to its parent and holds a list of children.
 * AddChild is where both links get set, and it first detaches the child from any earlier parent.
 * SetParent works through AddChild or RemoveChild. Errors such as a null or duplicate child are
 * thrown and caught in the same method and written to the console, not passed to the caller.
 * Traverse builds an indented outline of a subtree and prints it.
 */
using System;
using System.Collections.Generic;

namespace syvelin
{
	public class Tree
	{
		private Tree m_parent;
		private List<Tree> m_children;

		public Tree()
		{
			m_parent = null;
			m_children = new List<Tree>();
		}

		public Tree parent
		{
			get { return m_parent; }
		}

		public IList<Tree> children
		{
			get { return m_children; }
		}

		/// <summary>
		/// Walks parent links up to a node with no parent; a node without a parent returns itself.
		/// </summary>
		public Tree GetRoot()
		{
			Tree root = this;
			while (root.parent != null) root = root.parent;
			return root;
		}

		public void SetParent(Tree parent)
		{
			try
			{
				// A non-null parent goes through AddChild, which also takes this node out of its
				// old parent; null only detaches.
				if (parent != null) { parent.AddChild(this); }
				else if (m_parent != null) { m_parent.RemoveChild(this); }
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}
		}

		public Tree GetChildByIndex(int index)
		{
			Tree tree = null;
			try
			{
				// An index out of range gives null, not an exception; for example, index 2 with
				// two children returns null.
				if (index > -1 && index < m_children.Count)
				{
					tree = m_children[index];
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}

			return tree;
		}

		public void AddChild(Tree child)
		{
			try
			{
				if (child != null)
				{
					if (!m_children.Contains(child))
					{
						// Detaching from the old parent first keeps a node in at most one children
						// list.
						if (child.m_parent != null)
						{
							child.m_parent.RemoveChild(child);
						}

						child.m_parent = this;
						m_children.Add(child);
					}
					else throw new Exception("child already a child");
				}
				else throw new Exception("child == null");
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}
		}

		public void RemoveChild(Tree child)
		{
			try
			{
				if (child != null)
				{
					// A node that is not a child is ignored, and its parent link is left as it
					// was.
					if (m_children.Contains(child))
					{
						m_children.Remove(child);
						child.m_parent = null;
					}
				}
				else throw new Exception("child == null");
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}
		}

		public void RemoveAllChildren()
		{
			try
			{
				// Parent links are cleared before the list is emptied, so detached children no
				// longer point back here.
				for(int i = 0; i < m_children.Count; i++) m_children[i].m_parent = null;
				m_children.Clear();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}
		}

		public override string ToString()
		{
			// Uses the runtime type, so a subclass prints its own full type name.
			return string.Format("{0}", GetType());
		}


		public static void Traverse(Tree node, int depth = 0)
		{
			try
			{
				string strTree = string.Empty;
				// One string is built up by reference through the whole recursion and printed
				// once.
				traverse(node, depth, ref strTree);

				Console.WriteLine(strTree);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}
		}

		private static void traverse(Tree node, int depth, ref string strTree)
		{
			try
			{
				// Depth sets the dashes, and the marker shows whether the node has children: a
				// parent at depth 1 prints "-> syvelin.Tree", and a leaf at depth 2 prints "---
				// syvelin.Tree".
				for (int i = 0; i < depth; i++) strTree += "-";

				if (node.m_children.Count > 0) strTree += "> ";
				else strTree += "- ";

				strTree += node.ToString() + "\n";

				depth++;
				for (int i = 0; i < node.m_children.Count; i++)
				{
					traverse(node.m_children[i], depth, ref strTree);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
			}
		}
	}

}
