/*
 * Leaf that runs its task and picks where the next tick resumes: itself while Running, the next
 * sibling after a successful Sequence child, otherwise the root.
 */
using System;
using Behaviours.Composites;

namespace Behaviours {
	public class TaskNode : Node {
		public TaskNode(String name) : base(name) {
			this.type = NodeType.Task;
		}

		public override void Update(BehaviourTree tree, Single elapsed) {
			var result = tree.ExecuteTask(this.name, elapsed);

			if (result == NodeResult.Running) {
				tree.SetCurrent(this);
			} else {
				var child = (Node)this;

				// A non-succeeding result never advances a Sequence, and reaching the root sets
				// current to null.
				while (child.parent != null) {
					var parent = child.parent;

					if (parent.type == NodeType.Selector_Sequence) {
						var last = child;
						if (last.right != null && result == NodeResult.Succeed) {
							tree.SetCurrent(last.right);
							break;
						}
						child = parent;
					} else {
						child = parent;
					}
				}

				if (child.parent == null) {
					tree.SetCurrent(null);
				}
			}
		}
	}
}
