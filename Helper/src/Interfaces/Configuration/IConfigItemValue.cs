/*
 * A named, described configuration value with a physical unit that can be renamed.
 */
namespace Helper.Interfaces.Configuration;

public interface IConfigItemValue
{
    string Name { get; }
    string Description { get; }
    string PhysicalUnit { get; }
    void Rename(string newName);
}
