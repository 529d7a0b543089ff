/// <summary>
/// Lets an object produce a copy of itself through Copy.
/// </summary>
public interface ICopyable
{
    public ICopyable Copy();
}
