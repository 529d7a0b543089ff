public interface ICopyable<T> : ICopyable
{
	new T MakeCopy() { return (T)Copy(); }
}
