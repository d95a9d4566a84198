/*
 * Marks a parameter keyed by a byte index value.
 */
namespace Helper.Interfaces.Diag
{
    public interface IParamUniqueByIndex
    {
        byte Index { get; }
    }
}
