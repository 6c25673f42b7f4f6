/*
 * Declares a six-level warning scale and an interface that returns FWObject sequences looked up by
 * name: general, port and protocol lookups.
 */
using System.Collections.Generic;

namespace WallParse.DatabaseObjects
{
    /// <summary>
    /// Members take the default values 0 to 5 in declared order, so numeric comparison ranks None
    /// lowest and Critical highest.
    /// </summary>
    public enum WarningLevel
    {
        None,
        Informational,
        Low,
        Medium,
        High,
        Critical
    }

    public interface IFWObjectProvider
    {
        IEnumerable<FWObject> getAllObjectsByName(string strName);
        IEnumerable<FWObject> getAllPortObjectsByName(string strName);
        IEnumerable<FWObject> getAllProtocolObjectsByName(string strName);
    }
}
