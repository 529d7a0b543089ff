// A stand-in for Unity.Collections (no engine): a NativeArray made from a managed array, read by index.
namespace Unity.Collections
{
    public enum Allocator
    {
        Temp = 2,
        TempJob = 3,
        Persistent = 4,
    }

    public struct NativeArray<T> where T : struct
    {
        private readonly T[] buffer;

        public NativeArray(T[] array, Allocator allocator)
        {
            buffer = (T[])array.Clone();
        }

        public T this[int index] => buffer[index];
    }
}
