/*
 * Base tree node holding a unique name, a parent, ordered children linked left to right through
 * right, a selection weight and decorator delegates; composites override Update.
 */
using System;
using System.Collections.Generic;
using Behaviours.Composites;

namespace Behaviours {
	public class Node {
		public String name { get; private set; }
		public NodeType type { get; protected set; }
		public Node parent;
		public Node right;
		public Single probability = 1f;
		public List<Node> children = new List<Node>();
		public List<Decorator> decorators = new List<Decorator>();

		protected Node(String name) {
			this.name = name;
			this.type = NodeType.NoNodeType;

			this.parent = null;
			this.right = null;
		}

		public void AddChild(Node node) {
			// Keeps the right links in step with the list so TaskNode can advance a Sequence to
			// the next sibling.
			if (this.children.Count != 0) {
				this.children[this.children.Count - 1].right = node;
			}
			this.children.Add(node);
			node.right = null;
		}

		public Node AddDecorator(Decorator decorator) {
			if (decorator == null) {
				throw new ArgumentException();
			}

			// Delegates compare equal when they share method and target, so adding the same method
			// twice is rejected.
			if (this.decorators.Contains(decorator)) {
				throw new ArgumentException("Duplicated decorator detected");
			}

			this.decorators.Add(decorator);
			return this;
		}

		/// <summary>
		/// Needs a parent. Siblings still at the default weight of 1 count in the sum, so each
		/// child's weight is set right after adding it: add A, set 0.3, add B, set 0.7 totals 1.0.
		/// </summary>
		public void AddProbability(Single probability) {
			if (probability < 0 || 1 < probability) {
				throw new ArgumentException("Invalid probability provided");
			}

			if (this.parent.type != NodeType.Selector_Probability) {
				throw new InvalidOperationException("Attempt to add a probability to non probability child node: " + this.name);
			}

			this.probability = probability;

			var total = 0f;

			for (var i = 0; i < this.parent.children.Count; i++) { 
				total += this.parent.children[i].probability;
			}

			if (total > 1) {
				throw new ArgumentException("Total probability exceeds 1.");
			}
		}

		public virtual void Update(BehaviourTree tree, Single elapsed) {
			throw new NotImplementedException();
		}
	}
}
