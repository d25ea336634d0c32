/*
 * Class-only attribute holding a name; the parameterless constructor leaves Name null.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : Attribute
{
	public readonly string Name;

	public PrefabAttribute(string name)
	{
		this.Name = name;
	}

	public PrefabAttribute()
	{
		this.Name = null;
	}
}
