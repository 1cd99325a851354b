// Stand-in for Mono.Android's GeneratedEnumAttribute: marks an int of the Java API bound as a C# enum.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
