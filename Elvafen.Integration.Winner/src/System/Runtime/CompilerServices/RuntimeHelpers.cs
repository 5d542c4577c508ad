namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Local definition of the helper the compiler calls for array slices such as args[1..], which
    /// .NET Framework lacks; the namespace and name must match exactly.
    /// </summary>
    internal static class RuntimeHelpers
    {
        public static T[] GetSubArray<T>(T[] array, Range range)
        {
            var (offset, length) = range.GetOffsetAndLength(array.Length);
            var result = new T[length];
            Array.Copy(array, offset, result, 0, length);
            return result;
        }
    }
}
