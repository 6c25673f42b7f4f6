/*
 * Critical-level check with ID 1 that flags active rules naming a specific source port, meaning
 * one that is non-null, non-empty and not ANY.
 */
namespace WallParse.DatabaseObjects {
    public class WarningSourceRule : ACLWarning {
        public WarningSourceRule() {
            warningLevel = WarningLevel.Critical;
        }

        public override bool parseACL(ACLRule rule) {
            if (string.Compare(rule.strStatus,"inactive",true) == 0)
                return false;
            // Unlike the ANY checks, a null or empty value here means no source port and produces
            // no warning.
            if ((rule.strSourcePort != null && rule.strSourcePort.Length > 0 && (!ACLWarning.isAny(rule.strSourcePort))))
                return true;
            return false;
        }

        public override string getDescription() {
            return "The rule is defined on a source port. This is uncommon and rarely needed.";
        }

        public override string getID() {
            return "1";
        }
    }
}
