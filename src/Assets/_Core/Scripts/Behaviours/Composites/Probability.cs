/*
 * Weighted selector: it skips children whose cumulative weight is at most midTermProbability, and
 * runs the first remaining child that passes its condition and decorators. With weights 0.3 and
 * 0.7 and a roll of 0.5, the second child is tested.
 */
using System;

namespace Behaviours.Composites {
	public class Probability : Node {
		public Probability(String name) : base(name) {
			this.type = NodeType.Selector_Probability;
		}

		public override void Update(BehaviourTree tree, Single elapsed) {
			var total = 0f;

			for (var i = 0; i < this.children.Count; i++) {
				Node node = this.children[i];

				total += node.probability;

				if (tree.midTermProbability >= total) {
					continue;
				}

				if (tree.TestCondition(node.name, elapsed) == true && tree.TestDecorators(node, elapsed) == true) {
					node.Update(tree, elapsed);
					break;
				}
			}
		}
	}
}
