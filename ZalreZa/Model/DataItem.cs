/*
 * Lowercase member names, including tablename and key, listed in excluded.
 */
using System.Collections.Generic;

namespace ZalreZa.Model
{
    internal class DataItem
    {
        public List<string> excluded = new List<string> { "tablename", "key", "isdeleted", "password", "keyvalue", "isreadonly", "isvalid", "database" };
    }
}
