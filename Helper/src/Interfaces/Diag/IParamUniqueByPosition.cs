/*
 * Marks a parameter keyed by a byte position value.
 */
namespace Helper.Interfaces.Diag
{
    public interface IParamUniqueByPosition
    {
        byte Position { get; }
    }
}
