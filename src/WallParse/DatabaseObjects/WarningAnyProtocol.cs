/*
 * Low-level check with ID 5 that flags active rules whose protocol is missing, exactly "ip", or
 * matches ACLWarning.isAny.
 */
namespace WallParse.DatabaseObjects {
    public class WarningAnyProtocol : ACLWarning {
        public WarningAnyProtocol() {
            warningLevel = WarningLevel.Low;
        }

        public override bool parseACL(ACLRule rule) {
            if (string.Compare(rule.strStatus, "inactive", true) == 0)
                return false;
            // A null protocol is flagged just like "ip" or ANY, and "ip" must match exactly,
            // including case.
            if ((rule.strProtocol == null || rule.strProtocol == "ip" || ACLWarning.isAny(rule.strProtocol)))
                return true;
            return false;
        }

        public override string getDescription() {
            return "The rule specifies a broad range of protocols. This is uncommon and may indicate misconfiguration.";
        }

        public override string getID() {
            return "5";
        }
    }
}
