/*
 * Priority selector: each tick updates only the first child, in insertion order, whose condition
 * and decorators pass; if none pass, nothing runs.
 */
using System;

namespace Behaviours.Composites {
	public class Priority : Node {
		public Priority(String name) : base(name) {
			this.type = NodeType.Selector_Priority;
		}

		public override void Update(BehaviourTree tree, Single elapsed) {
			for (var i = 0; i < this.children.Count; i++) {
				Node node = this.children[i];

				if (tree.TestCondition(node.name, elapsed) == true && tree.TestDecorators(node, elapsed) == true) {
					node.Update(tree, elapsed);
					return;
				}
			}
		}
	}
}
