namespace Solribex
{
    /// <summary>
    /// The type argument that stands for no value, such as the input of a run that takes none or
    /// the output of a run that returns none.
    /// </summary>
    public readonly struct Void
    {
    }
}
