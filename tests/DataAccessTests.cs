/*
 * Tests the path from a parsed configuration to storage and output: the rule-count program run
 * against a config in the current directory, warning rows stored in a SQLite file and then queried
 * and exported, the written error report, and expansion of object references, both called directly
 * and used as an export column callback. Each test builds its Progress instances from temporary
 * files through ParsingTests.
 */
using System;
using System.IO;
using DataAccess;
using WallParse.DatabaseObjects;
using Xunit;

namespace WallParse.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// A group mixing a host, a subnet, a reference to a range object and a nested group; both
        /// referenced objects are defined above it, so the parser finds them.
        /// </summary>
        static readonly string[] strGroupConfig = { "ASA Version 9.8(4)",
            "object network pool",
            " range 10.2.0.1 10.2.0.9",
            "object-group network inner",
            " network-object host 10.3.0.1",
            "object-group network all",
            " network-object host 10.0.0.1",
            " network-object 10.1.0.0 255.255.0.0",
            " network-object object pool",
            " group-object inner",
            "access-list X extended permit ip object-group all any" };

        /// <summary>
        /// Exports the query into a temporary file with ';' between fields and returns the text. A
        /// null callback leaves the cells unchanged.
        /// </summary>
        static string ReadExport(SQLiteHelper helper, string strSQL, SQLiteHelper.CALLBACK_transformColumn callback)
        {
            string strFile = Path.GetTempFileName();
            using (StreamWriter writer = new StreamWriter(strFile))
            {
                helper.ExportTable(strSQL, writer, Strings.StringTable.StringEntry0(), callback);
            }
            return File.ReadAllText(strFile);
        }

        [Fact]
        public void ProgramCountsTheRulesOfOutsideAccessIn()
        {
            // Printed before the rule count, as in 'Rules: 2'.
            string strDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Base name of the project's resource file, as .NET resource managers expect.
            Directory.CreateDirectory(strDir);
            // Names of the image resources.
            File.Copy(ParsingTests.WriteConfig("ASA Version 9.8(4)",
                "access-list outside_access_in remark web",
                "access-list outside_access_in extended permit tcp any host 10.0.0.10 eq www",
                "access-list inside_access_in extended permit ip any any",
                "access-list outside_access_in extended deny ip any any"), Path.Combine(strDir, "firewall.cfg"));
            // The current directory and Console.Out are process-wide, so both are restored in
            // finally, even when the run throws.
            string strOldDir = Environment.CurrentDirectory;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Environment.CurrentDirectory = strDir;
                Console.SetOut(output);
                new RuleCountReporter().Run();
            }
            finally
            {
                Console.SetOut(oldOut);
                Environment.CurrentDirectory = strOldDir;
            }
            // Only the counting line is printed.
            Assert.Equal("Rules: 2" + Environment.NewLine, output.ToString());
        }

        [Fact]
        public void WarningRowsAreStoredQueriedAndExported()
        {
            // The first rule gives two warning rows and the second gives three, all of them
            // Permit.
            Progress progress = ParsingTests.Load("ASA Version 9.8(4)",
                "access-list L extended permit tcp any host 10.0.0.2 eq telnet",
                "access-list L extended permit ip host 10.0.0.1 any");
            string strDb = Path.GetTempFileName();
            SQLiteHelper helper = new SQLiteHelper();
            helper.OpenFile(strDb);
            helper.CreateTable(typeof(ACLWarningTable), "Warnings");
            foreach (ACLRule rule in progress.GetAccessListRules("L"))
            {
                foreach (ACLWarning warning in rule.getWarnings())
                {
                    ACLWarningTable row = new ACLWarningTable(rule);
                    row.strWarningID = warning.getID();
                    row.strWarningDescription = warning.getDescription();
                    helper.InsertObject("Warnings", row, typeof(ACLWarningTable));
                }
            }
            helper.Close();

            // Reopening the same file shows that the rows were stored on disk, not only in the
            // open connection.
            helper.OpenFile(strDb);
            // The action value comes in the parameter array; IDs come back in insertion order,
            // those of the first rule before those of the second.
            Assert.Equal(new[] { "2", "6", "3", "4", "5" }, helper.QueryColumnValues(null, "strWarningID", "SELECT strWarningID FROM Warnings" + SQLiteHelper.BuildWhereClause(null, "strAction", null), new[] { "Permit" }));
            // This form of BuildWhereClause takes the value '6' itself, and only the first rule's
            // destination matches.
            Assert.Equal(new[] { "10.0.0.2" }, helper.QueryColumn(null, "strDestination", "SELECT strDestination FROM Warnings" + SQLiteHelper.BuildWhereClause("strWarningID", "strWarningID", "6")));
            Assert.Equal("3;10.0.0.1\r\n4;10.0.0.1\r\n", ReadExport(helper, "SELECT strWarningID, strSource FROM Warnings WHERE strSource = '10.0.0.1' AND strWarningID < '5'", null));
            helper.Close();
        }

        [Fact]
        public void ErrorReportWritesTheMissingFileName()
        {
            string strLog = Path.GetTempFileName();
            // BuildErrorReport returns the path it wrote to.
            Assert.Equal(strLog, ErrorLogger.BuildErrorReport(new FileNotFoundException("gone", "/configs/missing.cfg"), DateTime.Now, null, strLog, null));
            Assert.Contains(Strings.StringTable.StringEntry53() + "/configs/missing.cfg", File.ReadAllText(strLog));
            // The default log file sits next to the assembly that holds ErrorLogger.
            Assert.Equal(Path.GetDirectoryName(typeof(ErrorLogger).Assembly.Location), Path.GetDirectoryName(ErrorLogger.GetLogFileName()));
        }

        [Fact]
        public void ExpandsObjectReferencesOfALoadedConfiguration()
        {
            DatabaseSettings settings = new DatabaseSettings();
            settings.ExpandObjectReferences = true;
            ObjectTreeExpander expander = new ObjectTreeExpander(settings, ParsingTests.Load(strGroupConfig));
            // Members come out in file order and are joined by spaces; a subnet keeps its mask
            // after a space, a range becomes 'start-end', and the nested group is expanded in
            // place.
            Assert.Equal("10.0.0.1 10.1.0.0 255.255.0.0 10.2.0.1-10.2.0.9 10.3.0.1", expander.ExpandObjectReference(0, "#all"));
            // An unknown reference and a plain address are both returned unchanged.
            Assert.Equal("#unknown", expander.ExpandObjectReference(0, "#unknown"));
            Assert.Equal("10.0.0.1", expander.ExpandObjectReference(0, "10.0.0.1"));
        }

        [Fact]
        public void ExportWithTheExpanderWritesTheExpandedCell()
        {
            DatabaseSettings settings = new DatabaseSettings();
            settings.ExpandObjectReferences = true;
            Progress progress = ParsingTests.Load(strGroupConfig);
            SQLiteHelper helper = new SQLiteHelper();
            helper.Open();
            helper.CreateTable(typeof(ACLRule), "Rules");
            helper.InsertObject("Rules", progress.GetAccessListRules("X")[0], typeof(ACLRule));
            // Passed as the export callback, the expander replaces the source cell '#all' with its
            // expanded addresses, while the action cell passes through.
            Assert.Equal("Permit;10.0.0.1 10.1.0.0 255.255.0.0 10.2.0.1-10.2.0.9 10.3.0.1\r\n",
                ReadExport(helper, "SELECT strAction, strSource FROM Rules", new ObjectTreeExpander(settings, progress).ExpandObjectReference));
            helper.Close();
        }
    }
}
