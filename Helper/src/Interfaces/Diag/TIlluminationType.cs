/*
 * Lists three illumination types with explicit values; the combined one is zero.
 */
#nullable enable


namespace Helper.Interfaces.Diag
{
   public enum TIlluminationType { BfAndFluo = 0, Bf = 1, Fluo = 2 }
}
