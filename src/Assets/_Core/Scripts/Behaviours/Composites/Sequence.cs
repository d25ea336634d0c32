/*
 * Always starts at the first child; TaskNode moves current along right links afterwards.
 */
using System;

namespace Behaviours.Composites {
	public class Sequence : Node {
		public Sequence(String name) : base(name) {
			this.type = NodeType.Selector_Sequence;
		}

		public override void Update(BehaviourTree tree, Single elapsed) {
			this.children[0].Update(tree, elapsed);
		}
	}
}
