/*
 * Untyped value and type access; the generic form narrows Value to a nullable T.
 */
namespace Helper.Interfaces.Diag
{
    public interface IParamValue
    {
        object Value { get; set; }

        object ValueType { get; }
    }

    public interface IParamValue<T> : IParamValue where T : struct
    {
        new T? Value { get; set; }

        new object ValueType { get; }
    }
}
