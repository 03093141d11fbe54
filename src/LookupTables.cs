using System.Collections.Generic;

namespace DormeRen
{
    /// <summary>
    /// The name tables ParseToUSBCode builds on first use and keeps for later calls.
    /// </summary>
    public class LookupTables
    {
        public static Dictionary<string, int> TokenIdsPrimary;
        public static Dictionary<string, int> TokenIdsSecondary;
    }
}
