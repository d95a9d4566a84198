/*
 * Exposes a single table for a unit that carries one.
 */
#nullable enable


namespace Helper.Interfaces.Diag
{
   public interface ITableUnit
   {
      ITable Table { get; }
   }
}
