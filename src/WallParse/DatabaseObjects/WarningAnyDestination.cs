/*
 * Medium-level rule check with ID 3 that flags active rules whose destination is missing or
 * matches ACLWarning.isAny.
 */
namespace WallParse.DatabaseObjects {
    public class WarningAnyDestination : ACLWarning {
        public WarningAnyDestination() {
            warningLevel = WarningLevel.Medium;
        }

        public override bool parseACL(ACLRule rule) {
            // The comparison ignores case, and a null status does not match, so any status except
            // inactive moves on to the check.
            if (string.Compare(rule.strStatus, "inactive", true) == 0)
                return false;
            // A null destination is flagged the same way as an explicit ANY.
            if ((rule.strDestination == null || ACLWarning.isAny(rule.strDestination)))
                return true;
            return false;
        }

        public override string getDescription() {
            return "The rule specifies ANY as allowed destination. This may indicate that the rule allows unnecessary access for hosts.";
        }

        public override string getID() {
            return "3";
        }
    }
}
