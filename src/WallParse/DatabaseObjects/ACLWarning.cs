/*
 * Base for a single warning check run against ACLRule records: subclasses implement parseACL to
 * report whether a rule triggers, and supply a description and ID. The provider is injected before
 * each check, and isAny matches any, any4 and any6 exactly.
 */
namespace WallParse.DatabaseObjects
{
    public abstract class ACLWarning
    {
        [System.Xml.Serialization.XmlIgnore]
        protected IFWObjectProvider fwProvider;
        public WarningLevel warningLevel;
        public abstract bool parseACL(ACLRule rule);
        public abstract string getDescription();
        public abstract string getID();

        public void setFWProvider(IFWObjectProvider fwProvider)
        {
            this.fwProvider = fwProvider;
        }

        public WarningLevel getWarningLevel()
        {
            return warningLevel;
        }

        static public bool isAny(string strObj)
        {
            return ((strObj == "any") || (strObj == "any4") || (strObj == "any6"));
        }
    }
}
