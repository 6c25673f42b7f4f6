/*
 * Medium-level check with ID 4 that flags active rules whose destination port is missing or ANY,
 * but only when the protocol is tcp, ip or udp, or begins with '#'.
 */
using System;

namespace WallParse.DatabaseObjects {
    public class WarningAnyDestinationPort : ACLWarning {
        public WarningAnyDestinationPort() {
            warningLevel = WarningLevel.Medium;
        }

        public override bool parseACL(ACLRule rule) {
            if (string.Compare(rule.strStatus, "inactive", true) == 0)
                return false;
            if ((rule.strDestinationPort == null || ACLWarning.isAny(rule.strDestinationPort)))
            {
                // These matches are exact and case-sensitive, and a null protocol fails both
                // tests, so such a rule is not flagged.
                if (rule.strProtocol == "tcp" || rule.strProtocol == "ip" || rule.strProtocol == "udp")
                    return true;
                // Any protocol that begins with '#' is accepted without looking at what it names.
                if (rule.strProtocol != null && rule.strProtocol.IndexOf('#') == 0)
                    return true;
            }
            return false;
        }

        public override string getDescription() {
            return "The rule specifies ANY as allowed destination ports. This may indicate that the rule allows unnecessary access for hosts.";
        }

        public override string getID() {
            return "4";
        }
    }
}
