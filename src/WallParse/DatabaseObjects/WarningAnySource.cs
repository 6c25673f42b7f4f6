/*
 * Medium-level check with ID 2 that flags active rules whose source is missing or matches
 * ACLWarning.isAny.
 */
namespace WallParse.DatabaseObjects {
    public class WarningAnySource : ACLWarning {
        public WarningAnySource() {
            warningLevel = WarningLevel.Medium;
        }

        public override bool parseACL(ACLRule rule) {
            if (string.Compare(rule.strStatus, "inactive", true) == 0)
                return false;
            // A null source is treated the same as an explicit ANY.
            if ((rule.strSource == null || ACLWarning.isAny(rule.strSource)))
                return true;
            return false;
        }

        public override string getDescription() {
            return "The rule specifies ANY as allowed source. This may indicate that the rule allows unnecessary access for hosts.";
        }

        public override string getID() {
            return "2";
        }
    }
}
