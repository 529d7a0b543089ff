/// <summary>
/// Adds a typed MakeCopy that casts the untyped Copy result to T.
/// </summary>
public interface ICopyable<T> : ICopyable
{
	T MakeCopy() { return (T)Copy(); }
}
