/*
 * Reads a firewall configuration into memory and, for Cisco ASA and IOS configurations, parses it
 * line by line into access-list rules, named address, service and protocol objects, and
 * interfaces. It then runs a fixed set of warning checks over every rule. LoadFile must run first,
 * because it sets the configuration type and the lines that ParseConfig walks; for any other type
 * ParseConfig returns at once and the lookups find nothing. Parsing is a single pass, so a group
 * member or an access-group binding only sees objects, interfaces and rules that appear earlier in
 * the file. The instance then serves as the object provider the rule checks use to resolve named
 * groups.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WallParse;
using WallParse.DatabaseObjects;

namespace DataAccess
{
    /// <summary>
    /// A loaded configuration: LoadFile reads the file, ParseConfig parses its rules and objects
    /// and audits the rules, GetAccessListRules hands out the rules of one access list.
    /// </summary>
    public class Progress : IFWObjectProvider
    {
        /// <summary>
        /// Stays empty until LoadFile runs.
        /// </summary>
        string[] strLines = new string[0];
        /// <summary>
        /// Stays Unknown until LoadFile runs; ParseConfig parses only Cisco and CiscoRouter.
        /// </summary>
        ConfigTypes.ConfigType configType = ConfigTypes.ConfigType.Unknown;
        /// <summary>
        /// Rules in file order; GetAccessListRules filters this list.
        /// </summary>
        List<ACLRule> lstRules = new List<ACLRule>();
        /// <summary>
        /// Every object and object-group, including the service and protocol ones that are also
        /// added to the two lists below. Names carry the ACLRule.STR_ADDER prefix.
        /// </summary>
        List<FWObject> lstObjects = new List<FWObject>();
        List<FWObject> lstPortObjects = new List<FWObject>();
        List<FWObject> lstProtocolObjects = new List<FWObject>();

        #region Loading

        public void LoadFile(string strFilename)
        {
            // The type is guessed from the file before its lines are read; both calls open the
            // file by name.
            configType = FirewallTypeGuesser.getConfigType(strFilename);
            strLines = File.ReadAllLines(strFilename);
        }

        /// <summary>
        /// Header lines start a block (object, object-group, interface, IOS named list); the
        /// indented lines below fill it. Remarks go to the next rule of the file.
        /// </summary>
        public void ParseConfig()
        {
            // Unknown and FortigateCSV files leave every list empty, so GetAccessListRules returns
            // no rules for them.
            if (configType != ConfigTypes.ConfigType.Cisco && configType != ConfigTypes.ConfigType.CiscoRouter)
            {
                return;
            }

            // Parse state: fwCurrent and fwCurrentInterface are the open block, strNamedList is
            // the open IOS named list, and strRemark waits for the next rule.
            List<FWInterface> lstInterfaces = new List<FWInterface>();
            FWObject fwCurrent = null;
            FWInterface fwCurrentInterface = null;
            string strNamedList = null;
            string strNamedType = null;
            string strRemark = null;

            for (int i = 0; i < strLines.Length; i++)
            {
                string strLine = strLines[i].Trim();
                string[] split = strLine.Split(' ');
                // Indentation is judged on the untrimmed line: only a leading space marks a member
                // line, and any other line closes the open block. strNamedType and strRemark are
                // not reset here.
                if (!strLines[i].StartsWith(" "))
                {
                    fwCurrent = null;
                    fwCurrentInterface = null;
                    strNamedList = null;
                }

                ACLRule rule = null;
                // For 'access-list L remark opened for the backup job' the words from index 3 on
                // are kept, and no rule is made for the line.
                if (split[0] == "access-list" && split.Length > 3 && split[2] == "remark")
                {
                    strRemark = ACLRule.arrayToString(split, 3);
                }
                else if (split[0] == "access-list")
                {
                    // ACLRule.parse below reads the whole trimmed line, including the list name
                    // and type.
                    rule = new ACLRule();
                }
                else if (split[0] == "ip" && split.Length > 3 && split[1] == "access-list" && (split[2] == "extended" || split[2] == "standard"))
                {
                    // An IOS header such as 'ip access-list extended VTY' opens a named list; its
                    // indented permit and deny lines become rules in the branch below.
                    strNamedList = split[3];
                    strNamedType = split[2];
                }
                else if (strNamedList != null && (split[0] == "permit" || split[0] == "deny"))
                {
                    // IOS entry lines carry neither the list name nor the type, so both are taken
                    // from the open header before parse runs.
                    rule = new ACLRule();
                    rule.strInterface = strNamedList;
                    rule.strTypename = strNamedType;
                }
                else if ((split[0] == "object" || split[0] == "object-group") && split.Length > 2)
                {
                    fwCurrent = new FWObject();
                    // The prefix makes these names match how rules and member lines refer to
                    // objects. For 'object-group service admin tcp' the name comes from 'admin'
                    // and the protocol is 'tcp'; a service line without a fourth word gets a null
                    // protocol.
                    fwCurrent.strName = ACLRule.STR_ADDER + split[2];
                    lstObjects.Add(fwCurrent);
                    if (split[1] == "service")
                    {
                        fwCurrent.strProtocol = split.Length > 3 ? split[3] : null;
                        lstPortObjects.Add(fwCurrent);
                    }
                    else if (split[1] == "protocol")
                    {
                        lstProtocolObjects.Add(fwCurrent);
                    }
                }
                else if (fwCurrent != null && split.Length > 1)
                {
                    // Any indented line of two or more words inside an object block is treated as
                    // a member.
                    readObjectLine(fwCurrent, split);
                }
                else if (split[0] == "interface")
                {
                    // Interfaces are kept only for this pass, to be found by their nameif when an
                    // access-group line binds a list.
                    fwCurrentInterface = new FWInterface();
                    lstInterfaces.Add(fwCurrentInterface);
                }
                else if (fwCurrentInterface != null && split[0] == "nameif" && split.Length > 1)
                {
                    fwCurrentInterface.strName = split[1];
                }
                else if (fwCurrentInterface != null && split[0] == "shutdown")
                {
                    // Interfaces start enabled; a shutdown line under one turns it off, and the
                    // shut-down interface test expects its rules to get no warnings.
                    fwCurrentInterface.bIsEnabled = false;
                }
                else if (split[0] == "access-group" && split.Length > 4 && split[3] == "interface")
                {
                    // For 'access-group dmz_in in interface dmz', list split[1] is bound to the
                    // interface named split[4]. Only rules already parsed and interfaces defined
                    // earlier are found; with no match, the rules get a null interface.
                    FWInterface fwInterface = lstInterfaces.Find(x => x.strName == split[4]);
                    foreach (ACLRule boundRule in GetAccessListRules(split[1]))
                    {
                        boundRule.fwInterface = fwInterface;
                    }
                }

                if (rule != null)
                {
                    // A remark applies only to the next rule, whatever its list, and is cleared
                    // once it has been used.
                    rule.strRemark = strRemark;
                    strRemark = null;
                    rule.parse(strLine);
                    lstRules.Add(rule);
                }
            }

            // One instance of each check, shared by all rules.
            List<ACLWarning> lstWarnings = new List<ACLWarning> { new WarningSourceRule(), new WarningAnySource(), new WarningAnyDestination(), new WarningAnyDestinationPort(), new WarningAnyProtocol(), new WarningTelnetLike() };
            // The checks run after the whole file is parsed, so through this provider a rule can
            // resolve any group, wherever in the file the group was defined.
            foreach (ACLRule rule in lstRules)
            {
                rule.addWarningsToTest(lstWarnings);
                rule.setFWProvider(this);
                rule.checkForWarnings();
            }
        }

        /// <summary>
        /// One member line of an object or object-group: its address, range or port, or a member
        /// that becomes a child.
        /// </summary>
        void readObjectLine(FWObject fwObject, string[] split)
        {
            if (split[0] == "host")
            {
                fwObject.strIP = split[1];
                return;
            }
            if (split[0] == "subnet" && split.Length > 2)
            {
                fwObject.strIP = split[1];
                fwObject.strMask = split[2];
                return;
            }
            if (split[0] == "range" && split.Length > 2)
            {
                fwObject.strIPRangeStart = split[1];
                fwObject.strIPRangeEnd = split[2];
                return;
            }

            FWObject fwChild = new FWObject();
            if ((split[0] == "network-object" && split[1] == "object") || split[0] == "group-object")
            {
                // A reference uses the last word, as in 'network-object object pool' or
                // 'group-object inner', and takes the first object defined under that name so far.
                // An undefined or later-defined name gives null, which the check below drops.
                fwChild = getAllObjectsByName(ACLRule.STR_ADDER + split[split.Length - 1]).FirstOrDefault();
            }
            else if (split[0] == "network-object" && split.Length > 2)
            {
                fwChild.strIP = split[split[1] == "host" ? 2 : 1];
                fwChild.strMask = split[1] == "host" ? null : split[2];
            }
            else if (split[0] == "port-object" && split[1] == "eq" && split.Length > 2)
            {
                fwChild.strName = split[2];
            }
            else if (split[0] == "port-object" && split[1] == "range" && split.Length > 3)
            {
                fwChild.bIsPortRange = true;
                // A word that is not a number leaves the bound at 0.
                int.TryParse(split[2], out fwChild.iStartRange);
                int.TryParse(split[3], out fwChild.iEndRange);
            }
            else if (split[0] == "protocol-object")
            {
                fwChild.strName = split[1];
            }
            else
            {
                // An unrecognised member line adds nothing.
                return;
            }

            if (fwChild != null)
            {
                // The list is created with the first member, so an object without members keeps
                // null.
                if (fwObject.lstChildren == null)
                {
                    fwObject.lstChildren = new List<FWObject>();
                }
                fwObject.lstChildren.Add(fwChild);
            }
        }

        #endregion

        #region Lookups

        /// <summary>
        /// The rules of the access list strName, in file order.
        /// </summary>
        public ACLRule[] GetAccessListRules(string strName)
        {
            // Matches the list name exactly; an unknown name gives an empty array.
            return lstRules.Where(x => x.strInterface == strName).ToArray();
        }

        /// <summary>
        /// These lookups are lazy: each enumeration filters the list as it stands at that moment,
        /// and one name can match several entries.
        /// </summary>
        public IEnumerable<FWObject> getAllObjectsByName(string strName)
        {
            return lstObjects.Where(x => x.strName == strName);
        }

        public IEnumerable<FWObject> getAllPortObjectsByName(string strName)
        {
            return lstPortObjects.Where(x => x.strName == strName);
        }

        public IEnumerable<FWObject> getAllProtocolObjectsByName(string strName)
        {
            return lstProtocolObjects.Where(x => x.strName == strName);
        }

        #endregion
    }
}
