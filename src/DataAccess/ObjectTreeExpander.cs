/*
 * Turns a reference value into one string listing the addresses, masks, port ranges and protocols
 * of every object with that name and of all their descendants. ExpandObjectReference asks the
 * Progress ruleset for the matching objects and walks each tree depth-first through
 * recursivelyAppendObjectTree, which adds items to one shared list. It then joins the list with
 * the settings' ItemSeparator, leaving the RangeMarker attached directly to its neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WallParse.DatabaseObjects;
using System.Xml.Serialization;
namespace DataAccess
{
    public class ObjectTreeExpander
    {
        DatabaseSettings appSettings;
        /// <summary>
        /// Source of the objects looked up by name during expansion.
        /// </summary>
        Progress ruleset;
        public ObjectTreeExpander(DatabaseSettings settings, Progress rules)
        {
            appSettings = settings;
            ruleset = rules;
        }
        /// <summary>
        /// Pre-order walk: an object's own items are added before any of its children's items.
        /// counter and strColumnValue are passed unchanged to each recursive call.
        /// </summary>
        void recursivelyAppendObjectTree(ref int counter, string strColumnValue, List<string> strToAdd, FWObject fwobj)
        {
            if (fwobj.strIP != null)
                strToAdd.Add(fwobj.strIP);
            // The range start is skipped when it equals strIP, so a single address is not listed
            // twice.
            if (fwobj.strIPRangeStart != null && fwobj.strIP != fwobj.strIPRangeStart)
                strToAdd.Add(fwobj.strIPRangeStart);
            // RangeMarker goes before the range end. ExpandObjectReference puts no separator on
            // either side of it.
            if (fwobj.strIPRangeEnd != null)
            {
                strToAdd.Add(appSettings.RangeMarker);
                strToAdd.Add(fwobj.strIPRangeEnd);
            }
            if (fwobj.strMask != null)
                strToAdd.Add(fwobj.strMask);
            // A port range becomes three items (start, marker, end), so 1024 to 2048 adds "1024",
            // RangeMarker, "2048".
            if (fwobj.bIsPortRange)
                strToAdd.Add(fwobj.iStartRange.ToString());
            if (fwobj.bIsPortRange)
                strToAdd.Add(appSettings.RangeMarker);
            if (fwobj.bIsPortRange)
                strToAdd.Add(fwobj.iEndRange.ToString());
            if (fwobj.strProtocol != null)
                strToAdd.Add(fwobj.strProtocol);
            // A null child list marks a leaf and ends this branch.
            List<FWObject> fwo = fwobj.getChildren();
            if (fwo != null)
                for (int i = 0; i < fwo.Count; i++)
                    recursivelyAppendObjectTree(ref counter, strColumnValue, strToAdd, fwo[i]);
        }
        /// <summary>
        /// Expands only when ExpandObjectReferences is set and val starts with the StringEntry142
        /// prefix. Otherwise, or when no object yields any item, val is returned unchanged.
        /// </summary>
        public string ExpandObjectReference(int index, string val)
        {
            // IndexOf returning 0 means val begins with the prefix; a match anywhere later does
            // not count.
            if (appSettings.ExpandObjectReferences && val != null && val.IndexOf(Strings.StringTable.StringEntry142()) == 0)
            {
                IEnumerable<FWObject> fwoQuery = ruleset.getAllObjectsByName(val);
                StringBuilder sb = new StringBuilder();
                List<string> lstStr = new List<string>();
                int counter = 0;
                foreach (FWObject fwo in fwoQuery)
                    recursivelyAppendObjectTree(ref counter, val, lstStr, fwo);
                // ItemSeparator separates items, except next to the range marker.
                for (int i = 0; i < lstStr.Count; i++)
                {
                    sb.Append(lstStr[i]);
                    //if not last element
                    if (i + 1 < lstStr.Count && lstStr[i] != appSettings.RangeMarker && lstStr[i + 1] != appSettings.RangeMarker)
                        sb.Append(appSettings.ItemSeparator);
                }
                // If no object matched or none added an item, the result is just val.
                if (lstStr.Count < 1)
                    sb.Append(val);
                return sb.ToString();
            }
            return val;
        }
    }
}
