/*
 * Lists four record kinds numbered zero to three in declared order.
 */
#nullable enable


namespace Helper.Interfaces.Diag
{
   public enum TRecType { SEND = 0, RECEIVE, DELAY, SUB_MACRO }
}
