/*
 * Copies an ACLRule's parsed fields into a row that adds warning description and ID columns. The
 * base constructor still advances ACLRule.idCounter, but myID is then overwritten, so the copy
 * shares the source's ID. Previous-config flags, placement, UUID, provider and warning lists are
 * not copied and keep their defaults, so getWarnings on the copy returns an empty list.
 */
namespace WallParse.DatabaseObjects
{
    public class ACLWarningTable : ACLRule
    {
        public ACLWarningTable (ACLRule acl) : base()
        {
            strAction = acl.strAction;
            strAuditorComment = acl.strAuditorComment;
            strDestination = acl.strDestination;
            strDestinationPort = acl.strDestinationPort;
            strInterface = acl.strInterface;
            strParsed = acl.strParsed;
            strProtocol = acl.strProtocol;
            strRemark = acl.strRemark;
            strSource = acl.strSource;
            strSourcePort = acl.strSourcePort;
            strStatus = acl.strStatus;
            strTypename = acl.strTypename;
            strWarnings = acl.strWarnings;

            bDebug = acl.bDebug;
            bLog = acl.bLog;
            bPortsRelevant = acl.bPortsRelevant;
            fwInterface = acl.fwInterface;
            iDestinationPort = acl.iDestinationPort;
            iSourcePort = acl.iSourcePort;

            myID = acl.myID;
            parseException = acl.parseException;

            rowNumber = acl.rowNumber;

        }
        #region Additional Table Fields
        public string strWarningDescription;
        public string strWarningID;
        #endregion
    }
}
