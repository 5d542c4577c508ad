// ReSharper disable once CheckNamespace

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Private copy of the compiler's marker attribute, kept in its expected namespace so the
    /// compiler finds it.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
