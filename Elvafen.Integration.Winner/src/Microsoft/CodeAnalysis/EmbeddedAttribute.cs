using System;

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the compiler can emit this type into consuming assemblies if needed.
    /// This allows this assembly to be a dependency of a source generator without actually
    /// taking a runtime dependency on it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Constructor |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Interface |
        AttributeTargets.Delegate)]
    internal sealed class EmbeddedAttribute : Attribute { }
}
