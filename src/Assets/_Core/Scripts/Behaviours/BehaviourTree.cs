/*
 * Runs a behaviour tree for one agent, and keys nodes, conditions and tasks by the same unique
 * name. Update ticks at updateRate. With no current node it starts at the root; otherwise it first
 * lets Priority ancestors of the current node switch to a higher passing child, then resumes that
 * node. TaskNode calls ExecuteTask and sets current to itself, a sequence sibling or null. A
 * slower timer rerolls midTermProbability, which Probability composites read.
 */
using System;
using System.Collections.Generic;
using Behaviours.Composites;
using UnityEngine;

namespace Behaviours {
	public class BehaviourTree {
		/// <summary>
		/// Set by ExecuteTask: running tasks A, A, B in turn leaves it true, false, true.
		/// </summary>
		public Boolean newTaskExecuted { get; private set; }

		public delegate void MidTermDecisionsUpdateCallback();
		public delegate void PreExecutionCallback();

		public event PreExecutionCallback PreExecution;
		public event MidTermDecisionsUpdateCallback MidTermDecisions;

		/// <summary>
		/// Roll in [0, 1] redrawn every midTermUpdateRate seconds in Update; it is 0 before the
		/// first reroll.
		/// </summary>
		internal Single midTermProbability;

		BaseTreeAgent agent;
		Node current;
		Node root;

		Single accumUpdateRate;
		Single accumMidTermUpdateRate;

		readonly Dictionary<String, Task> tasks = new Dictionary<String, Task>();
		readonly Dictionary<String, Condition> conditions = new Dictionary<String, Condition>();
		readonly Dictionary<String, Node> tree = new Dictionary<String, Node>();

		String lastExecutedTask = String.Empty;
		String secondToLastExecutedTask = String.Empty;
		Single updateRate = 0.1f;
		Single midTermUpdateRate = 5.0f;

		public BehaviourTree(BaseTreeAgent agent) {
			this.agent = agent;
		}

		public Node AddChild(String parent, String name, NodeType type, Condition condition = null, Task task = null) {
			var p = FindNode(parent);
			// Passing a task forces a TaskNode whatever type was asked for.
			var node = this.CreateNode(name, task != null ? NodeType.Task : type);

			if (p == null) {
				throw new ArgumentException("Could not found the specified Behaviour tree node parent for node: " + name);
			}

			p.AddChild(node);
			node.parent = p;

			if (condition != null) this.AddCondition(name, condition);
			if (task != null) this.AddTask(name, task);

			return node;
		}

		public Node AddDecorator(Node decorated, Decorator decorator) {
			return decorated.AddDecorator(decorator);
		}

		public void ChangeState(String state) {
			var node = this.FindNode(state);

			if (node == null) {
				throw new ArgumentException();
			}

			this.SetCurrent(node);
		}

		public Node CreateRoot(String name, NodeType type = NodeType.Selector_Priority, Condition condition = null, Task task = null) {

			var node = this.CreateNode(name, type);

			if (node == null) {
				throw new ArgumentException();
			}

			node.parent = null;
			this.root = node;
			// Cleared so the next tick starts from the new root rather than a node of an earlier
			// tree.
			this.current = null;

			if (condition != null) this.AddCondition(name, condition);
			if (task != null) this.AddTask(name, task);

			return node;
		}

		public NodeResult ExecuteTask(String name, Single elapsed) {
			Task task = null;

			if (this.tasks.TryGetValue(name, out task) == false) {
				throw new KeyNotFoundException("Could not found the specified task: " + name);
			}

			// History shifts only on a name change, so repeats keep the earlier different task as
			// second-to-last.
			if (name != this.lastExecutedTask) {
				this.secondToLastExecutedTask = this.lastExecutedTask;
				this.lastExecutedTask = name;
				this.newTaskExecuted = true;
			} else {
				this.newTaskExecuted = false;
			}

			return task(this.agent, elapsed);
		}

		public String GetLastExecutedTaskId() {
			return this.lastExecutedTask;
		}

		public String GetSecondToLastExecutedTaskId() {
			return this.secondToLastExecutedTask;
		}

		public Boolean TestCondition(String name, Single elapsed) {
			Condition condition = null;

			// Nodes without a registered condition always pass.
			if (this.conditions.TryGetValue(name, out condition) == false) {
				return true;
			}

			return condition(this.agent, elapsed);
		}

		public Boolean TestBranchDecorators(Node decorated, Single elapsed) {
			bool decoratorResult = true;
			var node = (Node)decorated;

			// Walks up to the root, ANDing each level's decorators and stopping at the first level
			// that fails.
			do {
				decoratorResult &= this.TestDecorators(node, elapsed);
				node = node.parent;
			} while (decoratorResult && node != null);

			return decoratorResult;
		}

		public Boolean TestDecorators(Node decorated, Single elapsed) {
			bool decoratorResult = true;

			for (var i = 0; i < decorated.decorators.Count && decoratorResult != false; i++) {
				decoratorResult &= decorated.decorators[i](this.agent, elapsed);
			}

			return decoratorResult;
		}

		public void Reset() {
			this.current = null;
		}
		
		public void SetCurrent(Node node) {
			this.current = node;
		}
		
		public void Update() {
			this.accumUpdateRate += Time.deltaTime;
			this.accumMidTermUpdateRate += Time.deltaTime;

			// Runs every frame regardless of the tick gate below, raising MidTermDecisions after
			// each reroll.
			if (this.midTermUpdateRate <= this.accumMidTermUpdateRate) {
				this.midTermProbability = UnityEngine.Random.Range(0.0f, 1.0f);
				if (this.MidTermDecisions != null) {
					this.MidTermDecisions();
				}
				this.accumMidTermUpdateRate = 0;
			}

			// Tick gate: with 0.016 s frames the accumulator reaches 0.112 on the seventh frame,
			// and that whole accumulated time is passed on as elapsed.
			if (this.accumUpdateRate < this.updateRate) {
				return;
			}

			if (this.PreExecution != null) {
				this.PreExecution();
			}

			if (this.current == null) {
				this.root.Update(this, this.accumUpdateRate);
			} else {
				/*
				 * This needs to be performed every update in order to insure that the highest priority is chosen
				 * regardless of whether a higher child just started or stopped passing the predicate.
				 **/
				Node parent = null;
				Node childCursor = this.current;

				// At each Priority ancestor the first child passing its condition and decorators
				// wins, and it replaces current if it is not the child on the current path. The
				// climb continues along the old path, so a switch found at a higher ancestor
				// overrides one found lower.
				while (childCursor.parent != null) {
					parent = childCursor.parent;
					if (parent.type == NodeType.Selector_Priority) {
						for (var i = 0; i < parent.children.Count; i++) {
							var childNode = parent.children[i];

							if (this.TestCondition(childNode.name, this.accumUpdateRate) == true
								&& this.TestDecorators(childNode, this.accumUpdateRate) == true) {
								if (childNode.name != childCursor.name) {
									this.current = childNode;
								}
								break;
							}
						}
					}

					childCursor = parent;
				}

				this.current.Update(this, this.accumUpdateRate);
			}

			// Reset only after a tick runs, so skipped frames add up into the next elapsed.
			this.accumUpdateRate = 0f;
		}

		void AddTask(String name, Task task) {
			if (this.tasks.ContainsKey(name)) {
				throw new ArgumentException();
			}

			this.tasks[name] = task;
		}

		void AddCondition(String name, Condition condition) {
			if (this.conditions.ContainsKey(name)) {
				throw new ArgumentException();
			}

			this.conditions[name] = condition;
		}

		Node CreateNode(String name, NodeType type) {
			Node node = null;

			if (this.FindNode(name) != null) {
				// Names must be unique across the whole tree because tasks, conditions and the
				// node lookup all share them.
				throw new ArgumentException("Duplicate node name detected: " + name);
			}

			switch (type) {
				case NodeType.Task: {
					node = new TaskNode(name);
					break;
				}

				case NodeType.Selector_Priority: {
					node = new Priority(name);
					break;
				}

				case NodeType.Selector_Probability: {
					node = new Probability(name);
					break;
				}

				case NodeType.Selector_Random: {
					node = new Composites.Random(name);
					break;
				}

				case NodeType.Selector_Sequence: {
					node = new Sequence(name);
					break;
				}
			}

			if (node == null) {
				throw new ArgumentException("Could not create a Node for the provided type: " + type);
			}

			this.tree[name] = node;
			return node;
		}

		Node FindNode(String name) {
			Node node = null;

			if (!this.tree.TryGetValue(name, out node)) {
				return null;
			}

			return node;
		}
	}
}
