/*
 * Medium-level check with ID 6 that flags active rules whose destination port is telnet, ftp or
 * ftp-data, by name or as 23, 21 or 20, over a protocol that can carry TCP. parseACL first tests
 * the rule's own port string with isStringWarning. If that fails and the port begins with '#', it
 * resolves port objects of that name through fwProvider and tests each child's name against the
 * parent object's protocol. isTCP accepts null, tcp and tcp-udp at once; any other protocol needs
 * fwProvider to find a tcp, tcp-udp or ip child.
 */
using System.Collections.Generic;

namespace WallParse.DatabaseObjects {
    public class WarningTelnetLike : ACLWarning {
        public WarningTelnetLike() {
            warningLevel = WarningLevel.Medium;
        }

        private bool isTCP(string strProtocol) {
            // basically any object that can indirectly reference to tcp, can be ip, or tcp-udp
            if (strProtocol == null)
                return true; // 'ip' for this is considered a tcp
            if (strProtocol == "tcp")
                return true;
            if (strProtocol == "tcp-udp")
                return true;
            // Without a provider, named protocol objects cannot be resolved, so every other name
            // counts as not TCP.
            if (fwProvider == null)
                return false;
            IEnumerable<FWObject> fwosProtocolObjects = fwProvider.getAllProtocolObjectsByName(strProtocol);
            // Only direct children are examined; an object whose children are udp and tcp returns
            // true because of tcp.
            foreach (FWObject fwo in fwosProtocolObjects)
            {
                List<FWObject> lstFwo = fwo.getChildren();
                if (lstFwo != null)
                    for (int o = 0; o < lstFwo.Count; o++)
                        if (lstFwo[o].strName == "tcp" || lstFwo[o].strName == "tcp-udp" || lstFwo[o].strName == "ip")
                            return true;
            }
            return false;
        }

        private bool isStringWarning(string strDestinationPort, string strProtocol) {
            if (strDestinationPort == null || strDestinationPort.Length < 1)
                return false;
            // Matches are exact and case-sensitive, so a range such as 20-23 or an upper-case
            // TELNET is not caught here.
            if (strDestinationPort == "23" || strDestinationPort == "21" || strDestinationPort == "20" || strDestinationPort == "ftp" || strDestinationPort == "telnet" || strDestinationPort == "ftp-data") {
                if (isTCP(strProtocol))
                    return true;
            }
            return false;
        }

        public override bool parseACL(ACLRule rule) {
            if (string.Compare(rule.strStatus, "inactive", true) == 0)
                return false;
            if (rule.strDestinationPort == null || rule.strDestinationPort.Length < 1)
                return false;
            if (isStringWarning(rule.strDestinationPort, rule.strProtocol))
                return true;
            // The length check above guarantees at least one character to index.
            if (rule.strDestinationPort[0] == '#' && fwProvider != null)
            {
                IEnumerable<FWObject> fwosPortObjects = fwProvider.getAllPortObjectsByName(rule.strDestinationPort);
                foreach (FWObject fwo in fwosPortObjects)
                {
                    // Each child's name is paired with the port object's own protocol, not the
                    // rule's protocol.
                    List<FWObject> lstFwo = fwo.getChildren();
                    if (lstFwo != null)
                        for (int o = 0; o < lstFwo.Count; o++)
                            if (isStringWarning(lstFwo[o].strName, fwo.strProtocol))
                                return true;
                }
            }
            return false;
        }

        public override string getDescription() {
            return "The rule allows ports that are normally used for administration over an unencrypted connection (telnet and similar).";
        }

        public override string getID() {
            return "6";
        }
    }
}
