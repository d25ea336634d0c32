namespace Behaviours {
	// What a tree node runs or tests on its agent: tasks act, conditions and decorators gate.
	public delegate NodeResult Task(BaseTreeAgent agent, float elapsed);
	public delegate bool Condition(BaseTreeAgent agent, float elapsed);
	public delegate bool Decorator(BaseTreeAgent agent, float elapsed);
}
