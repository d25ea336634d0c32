// Stand-in for Unity's UnityEngine.Object (the engine is not here).
namespace UnityEngine { public class Object { } }
