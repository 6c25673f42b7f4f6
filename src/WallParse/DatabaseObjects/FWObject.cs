using System.Collections.Generic;

namespace WallParse.DatabaseObjects
{
    /// <summary>
    /// A named object or object-group of a configuration, or one of its members; a group's
    /// members are its children.
    /// </summary>
    public class FWObject
    {
        public string strName;
        public string strIP;
        public string strIPRangeStart;
        public string strIPRangeEnd;
        public string strMask;
        public string strProtocol;
        public bool bIsPortRange;
        public int iStartRange;
        public int iEndRange;
        public List<FWObject> lstChildren;

        /// <summary>
        /// The members, or null when the object has none.
        /// </summary>
        public List<FWObject> getChildren()
        {
            return lstChildren;
        }
    }
}
