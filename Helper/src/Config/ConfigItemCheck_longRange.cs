/*
 * Range check over longs, mapped to `BIGINT` columns. `CheckSetOk` also accepts int ranges and int
 * lists, widening each number to long before checking it against the bounds.
 */
using System.Data.Linq.Mapping;

namespace Helper.Config
{
    public class ConfigItemCheck_longRange : ConfigItemCheck_Range<long>
    {

        //  key for config item check database upload for get non parameters instance; shall have same name
        public ConfigItemCheck_longRange():
        this(0,0)
        {

        }

        public ConfigItemCheck_longRange(long minValue, long maxValue)
        : base(minValue, maxValue)
        {

        }

        /// <summary>
        /// Override only adds the column mapping; storage stays in the base class.
        /// </summary>
        [Column(Storage = "minValue", DbType = "BIGINT")]
        public override long Min { get => base.Min; set => base.Min = value; }

        [Column(Storage = "maxValue", DbType = "BIGINT")]
        public override long Max { get => base.Max; set => base.Max = value; }

        #region publish interface

        public override void CheckSetOk(object value)
        {

            if (value is CfgType_IntRange)
            {
              // The int ends are cast to long so the base check compares them in the range's own
              // type.
              base.CheckSetOk((long)((CfgType_IntRange)value).Min);
              base.CheckSetOk((long)((CfgType_IntRange)value).Max);
              return;
            }

            if (value is CfgType_IntList) {
              // Every element is widened and checked; an empty list passes without any check.
              foreach (int tempItem in (CfgType_IntList)value)
              {
                base.CheckSetOk((long)tempItem);
              }
            }
            else
            {
              base.CheckSetOk(value);
            }
        }

        #endregion
    }
}
