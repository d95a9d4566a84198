/*
 * Change tracking for settings: query for changes, then undo or accept them.
 */
namespace Helper.Interfaces.Configuration;

public interface IConfirmSettings
{
    bool IsChanged { get; }
    void UndoChanges();
    void AcceptChanges();
}
