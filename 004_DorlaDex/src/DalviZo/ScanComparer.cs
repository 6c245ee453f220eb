using System;
using System.Collections.Generic;

namespace DalviZo
{
    /// <summary>
    /// Orders scans newest first; scans without a date go last.
    /// </summary>
    public class ScanComparer : IComparer<Scan>
    {
        public int Compare(Scan x, Scan y)
        {
            return Nullable.Compare(y?.ScanDateTimeUTC, x?.ScanDateTimeUTC);
        }
    }
}
