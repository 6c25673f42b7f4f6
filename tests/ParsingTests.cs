/*
 * Tests configuration type guessing, the parsing of single ASA and IOS rule lines, and whole
 * configurations loaded through Progress, including remarks, warning legends, resolution of
 * service and protocol groups, and rules bound to a shut-down interface. WriteConfig and Load are
 * shared with DataAccessTests. Load runs LoadFile and then ParseConfig on a temporary file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataAccess;
using WallParse;
using WallParse.DatabaseObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WallParse.Tests
{
    public class ParsingTests
    {
        /// <summary>
        /// Writes the lines to a new temporary file and returns its path.
        /// </summary>
        static public string WriteConfig(params string[] lines)
        {
            string strFile = Path.GetTempFileName();
            File.WriteAllLines(strFile, lines);
            return strFile;
        }

        static public Progress Load(params string[] lines)
        {
            Progress progress = new Progress();
            progress.LoadFile(WriteConfig(lines));
            progress.ParseConfig();
            return progress;
        }

        [Fact]
        public void GuessesEachConfigType()
        {
            // A 'version' first line is not enough: a CSV header or an ASA header later in the
            // file decides the type. A '!' line followed by 'version' gives a router, and an
            // indented ' version 2' gives Unknown.
            Assert.Equal(ConfigTypes.ConfigType.FortigateCSV, FirewallTypeGuesser.getConfigType(WriteConfig("version 15.1", Strings.StringTable.StringEntry63())));
            Assert.Equal(ConfigTypes.ConfigType.Cisco, FirewallTypeGuesser.getConfigType(WriteConfig("version 15.1", "ASA Version 9.8(4)")));
            Assert.Equal(ConfigTypes.ConfigType.CiscoRouter, FirewallTypeGuesser.getConfigType(WriteConfig("!", "version 15.1")));
            Assert.Equal(ConfigTypes.ConfigType.Unknown, FirewallTypeGuesser.getConfigType(WriteConfig("hostname fw", " version 2")));
        }

        [Fact]
        public void ParsesAsaIosAndTruncatedLines()
        {
            ACLRule asa = new ACLRule();
            asa.parse("access-list outside_access_in extended permit tcp object-group admins eq 1024 host 10.0.0.2 eq 22 log inactive");
            Assert.Null(asa.parseException);
            // An object-group source gets the name prefix, each port is kept both as text and as a
            // number, the action is capitalised, 'log' sets bLog, and 'inactive' gives the status
            // Inactive.
            Assert.Equal(new object[] { "outside_access_in", "extended", "Permit", "tcp", "#admins", "1024", 1024, "10.0.0.2", "22", 22, true, "Inactive" },
                new object[] { asa.strInterface, asa.strTypename, asa.strAction, asa.strProtocol, asa.strSource, asa.strSourcePort, asa.iSourcePort, asa.strDestination, asa.strDestinationPort, asa.iDestinationPort, asa.bLog, asa.strStatus });

            ACLRule hostToNet = new ACLRule();
            hostToNet.parse("access-list L extended permit tcp host 10.0.0.1 10.1.0.0 255.255.0.0 eq 22");
            // A network is written as 'address/mask', whether it is the destination after a host
            // or a source followed by a port.
            Assert.Equal(new[] { "10.0.0.1", "10.1.0.0/255.255.0.0", "22" }, new[] { hostToNet.strSource, hostToNet.strDestination, hostToNet.strDestinationPort });
            ACLRule netWithPort = new ACLRule();
            netWithPort.parse("access-list L extended permit tcp 10.0.0.0 255.255.255.0 eq 1024 any");
            Assert.Equal(new[] { "10.0.0.0/255.255.255.0", "1024", "any" }, new[] { netWithPort.strSource, netWithPort.strSourcePort, netWithPort.strDestination });

            // The indented IOS lines take their list name and type from the header; a wildcard
            // mask is kept as written.
            ACLRule[] ios = Load("version 15.1", "ip access-list extended VTY", " permit tcp 10.0.0.0 0.0.0.255 host 10.0.0.5 eq 22", " deny tcp any any eq 23").GetAccessListRules("VTY");
            Assert.Equal(new[] { "Permit", "VTY", "10.0.0.0/0.0.0.255", "10.0.0.5", "22" }, new[] { ios[0].strAction, ios[0].strInterface, ios[0].strSource, ios[0].strDestination, ios[0].strDestinationPort });
            Assert.Equal(new[] { "Deny", "VTY", "extended", "tcp", "any", "23" }, new[] { ios[1].strAction, ios[1].strInterface, ios[1].strTypename, ios[1].strProtocol, ios[1].strDestination, ios[1].strDestinationPort });

            ACLRule truncated = new ACLRule();
            truncated.parse("access-list outside_access_in extended permit tcp object-group");
            // A line cut off after 'object-group' does not throw; the IndexOutOfRangeException is
            // stored in parseException.
            Assert.IsType<System.IndexOutOfRangeException>(truncated.parseException);
        }

        [Fact]
        public void LoadedRulesGetTheirWarningLegends()
        {
            Progress progress = Load("ASA Version 9.8(4)",
                "access-list L remark opened for the backup job",
                "access-list L extended permit tcp any eq 1024 any",
                "access-list L extended permit ip any any",
                "access-list L extended permit tcp 10.0.0.0 255.255.255.0 host 10.0.0.2 eq telnet",
                "access-list L extended deny ip any any",
                "access-list L extended permit ip any any inactive",
                "access-list other extended permit ip any any");
            ACLRule[] rules = progress.GetAccessListRules("L");
            // Legends are warning IDs joined by ', '. A deny rule and an inactive rule get none,
            // and the rule of list 'other' is left out.
            Assert.Equal(new[] { "1, 2, 3, 4", "2, 3, 4, 5", "6", "", "" }, rules.Select(x => x.getWarningLegends()));
            // The remark goes only to the rule right after it.
            Assert.Equal(new[] { "opened for the backup job", null }, new[] { rules[0].strRemark, rules[1].strRemark });
            // A file without a recognised header gives no rules at all.
            Assert.Empty(Load("hostname fw", "access-list L extended permit ip any any").GetAccessListRules("L"));
        }

        [Fact]
        public void TelnetLikeWarningResolvesServiceAndProtocolGroups()
        {
            ACLRule[] rules = Load("ASA Version 9.8(4)",
                "object-group service admin tcp",
                " port-object eq telnet",
                "object-group service ftp-data tcp",
                " port-object range 20 21",
                "object-group protocol tcp-only",
                " protocol-object tcp",
                "access-list T extended permit tcp host 10.0.0.1 host 10.0.0.2 object-group admin",
                "access-list T extended permit tcp host 10.0.0.1 host 10.0.0.2 object-group ftp-data",
                "access-list T extended permit object-group tcp-only host 10.0.0.1 host 10.0.0.2 eq telnet").GetAccessListRules("T");
            // A service group with port telnet warns, a group with the range 20 to 21 does not,
            // and a protocol group holding tcp, combined with eq telnet, warns.
            Assert.Equal(new[] { "6", "", "6" }, rules.Select(x => x.getWarningLegends()));

            ACLRule withoutProvider = new ACLRule();
            withoutProvider.parse("access-list T extended permit udp any any eq 23");
            withoutProvider.addWarningsToTest(new List<ACLWarning> { new WarningTelnetLike() });
            withoutProvider.checkForWarnings();
            // A rule without a provider, set up by hand, gets no legend from this check.
            Assert.Equal("", withoutProvider.getWarningLegends());
        }

        [Fact]
        public void RulesOnAShutDownInterfaceGetNoWarnings()
        {
            Progress progress = Load("ASA Version 9.8(4)",
                "interface GigabitEthernet0/2",
                " nameif dmz",
                " shutdown",
                "interface GigabitEthernet0/3",
                " nameif lab",
                "access-list dmz_in extended permit ip any any",
                "access-list lab_in extended permit ip any any",
                "access-group dmz_in in interface dmz",
                "access-group lab_in in interface lab");
            // dmz is shut down and its rules get no warnings; lab stays enabled, so the same rule
            // there gets its usual legends.
            Assert.Equal("", progress.GetAccessListRules("dmz_in")[0].getWarningLegends());
            Assert.Equal("2, 3, 4, 5", progress.GetAccessListRules("lab_in")[0].getWarningLegends());
        }
    }
}
