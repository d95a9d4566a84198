/*
 * A typed record entry that carries an editable comment.
 */
namespace Helper.Interfaces.Diag
{
    public interface IRecordItem
    {
        string Comment { get; set; }

        TRecType Type { get; }
    }
}
