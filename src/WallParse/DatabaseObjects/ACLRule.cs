/*
 * Parses one firewall access-list line into a flat record of action, protocol, source,
 * destination, ports and flags, and runs warning checks against it. parse walks the space- and
 * tab-separated tokens through a small state machine, prefixes object references with STR_ADDER
 * and joins address/mask pairs with a slash. Checks come in through addWarningsToTest and
 * setFWProvider; checkForWarnings runs them and keeps the hits, and getWarningLegends turns the
 * hits into a cached, comma-separated ID string. Each instance takes a sequential ID from a static
 * counter shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Serialization;

namespace WallParse.DatabaseObjects
{
    public class ACLRule
    {
        /// <summary>
        /// ANY is the port number kept when a rule names no numeric port.
        /// </summary>
        [XmlIgnore]
        public const int ANY = -1;
        /// <summary>
        /// parse puts this before the name that follows object or object-group, so object-group WEB
        /// becomes #WEB.
        /// </summary>
        [XmlIgnore]
        public const string STR_ADDER = "#";
        /// <summary>
        /// States of the token walk in parse, in the order a line is read; the port states are
        /// reached only after an operator or object token.
        /// </summary>
        private enum ParseState
        {
            Type = 0,
            Action,
            Protocol,
            Source,
            SourcePort,
            Destination,
            DestinationPort,
            Active
        }
        /// <summary>
        /// Advanced by every constructor call, subclass ones included, so IDs follow creation
        /// order.
        /// </summary>
        public static uint idCounter;
        public uint myID;
        #region Table Values
        public uint rowNumber;
        public string strAction;
        public string strStatus;
        public string strInterface;
        public string strTypename;
        public string strSource;
        public string strDestination;
        public string strRemark;
        public string strProtocol;
        public string strAuditorComment;
        public string strWarnings;                        //in form of "A, B, C" etc.
        public string strParsed;
        public uint previousID = 99999999;

        public bool bLog;
        public bool bDebug;

        public int placeWithinInterface = -1;
        public int placeWithinInterfaceBefore = -1;

        #region Cisco Group Changes
        public bool changedSincePreviousConfig;
        public bool onlyInPreviousConfig;
        public bool isInPreviousConfig;
        public bool movedSincePreviousConfig;
        public string strDestinationInterface;
        #endregion

        public string strUUID;
        #endregion

        #region Port Changes

        /// <summary>
        /// "any" and ANY are the defaults kept when the rule names no port.
        /// </summary>
        public string strSourcePort = "any";
        public int iSourcePort = ANY;
        public int iDestinationPort = ANY;
        public string strDestinationPort = "any";
        /// <summary>
        /// Cleared when the protocol token is icmp.
        /// </summary>
        public bool bPortsRelevant = true;

        #endregion

        #region Helper indicators

        /// <summary>
        /// Set by the caller; when present, checkForWarnings skips the rule on a disabled interface
        /// unless the interface asks for checks anyway.
        /// </summary>
        [XmlIgnore]
        public FWInterface fwInterface;
        /// <summary>
        /// Holds the exception that stopped parse; fields filled before the failure keep their
        /// values.
        /// </summary>
        [XmlIgnore]
        public Exception parseException;

        #endregion


        #region Warnings

        /// <summary>
        /// Candidate checks from addWarningsToTest; while null, checkForWarnings does nothing.
        /// </summary>
        [XmlIgnore]
        List<ACLWarning> myWarnings;

        /// <summary>
        /// Checks that reported a hit for this rule, in the order of myWarnings.
        /// </summary>
        [XmlIgnore]
        List<ACLWarning> concernedWarnings = new List<ACLWarning>();

        [XmlIgnore]
        IFWObjectProvider fwProvider;
        
        /// <summary>
        /// Stores a reference to the caller's list, not a copy.
        /// </summary>
        public void addWarningsToTest(List<ACLWarning> warnings)
        {
            myWarnings = warnings;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the current counter value and then advances it, so the first rule gets the
        /// counter's starting value.
        /// </summary>
        public ACLRule()
        {
            myID = ACLRule.idCounter;
            ACLRule.idCounter++;
        }

        #endregion

        #region Properties

        /// <summary>
        /// isInPreviousConfig decides between New and the rest. Within it, Changed wins over
        /// Removed, and a rule that is in both configs and unchanged gives an empty string.
        /// </summary>
        public string getPreviousDescription ()
        {
            if (isInPreviousConfig)
            {
                if (changedSincePreviousConfig)
                {
                    return "Changed";
                }
                else if (onlyInPreviousConfig)
                {
                    return "Removed";
                }
                else
                {

                    return "";
                }
            }
            else
            {
                return "New";
            }

        }

        #endregion

        public void setFWProvider(IFWObjectProvider fwProvider)
        {
            this.fwProvider = fwProvider;
        }

        public List<ACLWarning> getWarnings()
        {
            return concernedWarnings;
        }

        /// <summary>
        /// Builds the legend only while strWarnings is null and caches it there; for example, hits
        /// with IDs A and C give "A, C". A non-null value is returned as it is.
        /// </summary>
        public string getWarningLegends()
        {
            if (strWarnings == null)
            {
                strWarnings = "";
                for (int i = 0; i < concernedWarnings.Count; i++)
                {
                    String newID = concernedWarnings[i].getID();
                    strWarnings += newID;

                    if (i + 1 < concernedWarnings.Count)
                    {
                        strWarnings += ", ";
                    }
                }
            }
            return strWarnings;
        }

        /// <summary>
        /// Returns early when no checks were supplied, for Deny rules, and on a disabled interface
        /// whose checkForWarningsWhenDisabled is false. Otherwise each check gets this rule's
        /// provider before parseACL, and those that return true are kept.
        /// </summary>
        public void checkForWarnings ()
        {
            if (myWarnings == null)
            {
                return;
            }

            if (strAction == "Deny")
            {
                return;
            }

            if (fwInterface != null)
            {
                if (!fwInterface.bIsEnabled && !fwInterface.checkForWarningsWhenDisabled())
                {
                    return;
                }
            }

            for (int i = 0; i < myWarnings.Count; i++)
            {
                myWarnings[i].setFWProvider(fwProvider);
                bool warn = myWarnings[i].parseACL(this);
                if (warn)
                {
                    concernedWarnings.Add(myWarnings[i]);
                }
            }

            strWarnings = getWarningLegends();

        }

        static public bool isIP(string str)
        {
            IPAddress tmp;
            if (IPAddress.TryParse(str, out tmp))
            {
                return true;
            }
            return false;
        }

        static public bool isObject(string strObj)
        {
            return ((strObj == "object") || (strObj == "object-group"));
        }

        /// <summary>
        /// Joins strAll from startIndex onward with single spaces; {"a","b","c"} from 1 gives "b
        /// c". A null or empty array gives an empty string.
        /// </summary>
        static public string arrayToString(string[] strAll, int startIndex)
        {
            if ((strAll == null) || (strAll.Length < 1))
            {
                return "";
            }

            string str = strAll[startIndex];
            for (int i = startIndex + 1; i < strAll.Length; i++)
            {
                str += " " + strAll[i];
            }
            return str;
        }

        static public bool isHost(string strObj)
        {
            return ((strObj == "host"));
        }

        /// <summary>
        /// Only eq, gt and lt count, compared case-sensitively.
        /// </summary>
        static public bool isOperator(string strOperator)
        {
            return ((strOperator == "eq") || (strOperator == "gt") || (strOperator == "lt"));
        }

        /// <summary>
        /// Case-insensitive, unlike ACLWarning.isAny, and matches only any, not any4 or any6.
        /// </summary>
        static public bool isAny(string strOperator)
        {
            return (strOperator.ToLower() == "any");
        }

        public void parse (string strToParse)
        {
            try
            {
                if (strToParse == null)
                {
                    return;
                }

                // The raw line is stored before any parsing so it survives a parse failure.
                strParsed = strToParse;
                string[] split = strToParse.Split(new char[] { ' ', '\t' });

                ParseState pstate = ParseState.Type;
                // A line not starting with "permit" or "deny" has the interface and type at tokens
                // 1 and 2, so the walk begins at the type token.
                int startIndex = 2;

                // A line that starts with permit or deny has no interface or type token and begins
                // in the Action state.
                if (split[0] == "permit" || split[0] == "deny")
                {
                    startIndex = 0;
                    pstate = ParseState.Action;
                }
                else
                {
                    strInterface = split[1];
                    strTypename = split[2];
                }

                // Branches may advance i themselves to consume keyword tokens, so one pass can use
                // more than one token.
                for (int i = startIndex; i < split.Length; i++)
                {
                    if (pstate == ParseState.Type)
                    {
                        strTypename = split[i];
                        pstate = ParseState.Action;
                    }
                    else if (pstate == ParseState.Action)
                    {
                        if (split[i] == "permit")
                        {
                            strAction = "Permit";
                        }
                        else if (split[i] == "deny")
                        {
                            strAction = "Deny";
                        }
                        pstate = ParseState.Protocol;
                        // Standard lists carry no protocol token, so the protocol is set to any
                        // and the walk goes straight to the source.
                        if (strTypename == "standard")
                        {
                            strProtocol = "any";
                            pstate = ParseState.Source;
                        }
                    }
                    else if (pstate == ParseState.Protocol)
                    {
                        string adder = "";
                        // object and object-group are skipped, and the following name is stored
                        // with the marker prefix.
                        if (isObject(split[i]))
                        {
                            adder = STR_ADDER;
                            i++;
                        }
                        strProtocol = adder + split[i];

                        if (split[i] == "icmp")
                        {
                            bPortsRelevant = false;
                        }

                        pstate = ParseState.Source;
                    }
                    else if (pstate == ParseState.Source)
                    {

                        string adder = "";
                        bool bSourceIsObject = false;
                        bool isAnySource = false;
                        bool bSourceIsHost = false;
                        // object and host consume their keyword, so the next token is the address
                        // or object name.
                        if (isObject(split[i]))
                        {
                            bSourceIsObject = true;
                            adder = STR_ADDER;
                            i++;
                        }
                        else if (split[i] == "host")
                        {
                            bSourceIsHost = true;
                            i++;
                        }
                        
                        // Detect "any"
                        isAnySource = isAny(split[i]);
                        
                        strSource = adder + split[i];
                        pstate = ParseState.Destination;


                        if ((!bSourceIsObject) && (!bSourceIsHost) && (split.Length > i + 1))
                        {
                            if ((!isAnySource) && (isIP(split[i + 1])))
                            {
                                i++;
                                strSource = strSource + "/" + split[i];
                            }
                        }
                        // An operator after the source moves to SourcePort and consumes the
                        // operator, so only the port value reaches that state.
                        if ((split.Length > i + 1) && (isOperator(split[i + 1])))
                        {
                            i++;
                            pstate = ParseState.SourcePort;
                        }

                    }
                    else if (pstate == ParseState.SourcePort)
                    {
                        string adder = "";
                        if (isObject(split[i]))
                        {
                            adder = STR_ADDER;
                            i++;
                        }
                        else
                        {
                            try
                            {
                                // Non-numeric port names keep iSourcePort at ANY and survive only
                                // in strSourcePort.
                                iSourcePort = Convert.ToInt32(split[i]);
                            }
                            catch (FormatException)
                            {
                            }
                        }

                        strSourcePort = adder + split[i];
                        pstate = ParseState.Destination;


                    }
                    else if (pstate == ParseState.Destination)
                    {
                        string adder = "";
                        if (isObject(split[i]))
                        {
                            adder = STR_ADDER;
                            i++;
                        }
                        else if (split[i] == "host")
                        {
                            i++;
                        }
                        // host only skips its keyword here and sets no flag.
                        strDestination = adder + split[i];
                        pstate = ParseState.Active;

                        // The mask join on this side applies whenever the next token is an IP
                        // address.
                        if ((split.Length > i + 1) && (isIP(split[i + 1])))
                        {
                            i++;
                            strDestination = strDestination + "/" + split[i];
                        }
                        // An operator is consumed before the DestinationPort state; an object
                        // keyword is left for that state to consume together with its name.
                        if (split.Length > i + 1)
                        {
                            if (isOperator(split[i+1]))
                            {
                                i++;
                                pstate = ParseState.DestinationPort;
                            }
                            else if (isObject(split[i + 1]))
                            {
                                pstate = ParseState.DestinationPort;
                                //not increasing i because that means we have two port tags and we need to parse the second one
                            }
                        }
                         
                        
                    }
                    else if (pstate == ParseState.DestinationPort)
                    {
                        string adder = "";
                        if (isObject(split[i]))
                        {
                            adder = STR_ADDER;
                            i++;
                        }
                        else
                        {
                            try
                            {
                                iDestinationPort = Convert.ToInt32(split[i]);
                            }
                            catch (FormatException)
                            {
                            }
                        }

                        strDestinationPort = adder + split[i];
                        pstate = ParseState.Active;

                    }
                    else if (pstate == ParseState.Active)
                    {
                        // Trailing tokens are matched on their own, so inactive, debugging and log
                        // may come in any order; other tokens are ignored.
                        if (split[i] == "inactive")
                        {
                            strStatus = "Inactive";
                        }
                        if (split[i] == "debugging")
                        {
                            bDebug = true;
                        }
                        if (split[i] == "log")
                        {
                            bLog = true;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an index past the end when a line stops right after a
                // keyword, is stored instead of thrown, leaving the rule partly filled.
                parseException = ex;
            }
        }

    }
}
