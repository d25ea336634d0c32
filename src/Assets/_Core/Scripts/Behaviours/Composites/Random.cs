/*
 * Picks one child uniformly at random each tick, ignoring conditions and decorators; at least one
 * child is required.
 */
using System;
using UnityEngine;

namespace Behaviours.Composites {
	public class Random : Node {
		public Random(String name) : base(name) {
			this.type = NodeType.Selector_Random;
		}

		public override void Update(BehaviourTree tree, Single elapsed) {
			var index = UnityEngine.Random.Range(0, this.children.Count);
			this.children[index].Update(tree, elapsed);
		}
	}
}
