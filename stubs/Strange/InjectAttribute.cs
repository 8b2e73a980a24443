// Stand-in for strange-ioc: the global [Inject] attribute that marks injection points.
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
public class InjectAttribute : Attribute
{
}
