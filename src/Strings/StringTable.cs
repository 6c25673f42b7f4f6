/*
 * Holds the program's fixed text: SQL fragments and SQLite connection strings with
 * composite-format placeholders, the lines and labels of the error report and the fatal-error
 * dialog, configuration header markers, file and list names used by the rule count, and resource
 * names. Each method returns a literal, so entries with equal text are still separate entries.
 */
namespace Strings
{
    /// <summary>
    /// The program's text constants, one method per entry; callers name the entry by number.
    /// </summary>
    public static class StringTable
    {
        public static string StringEntry0() { return ";"; }
        public static string StringEntry1() { return " "; }
        public static string StringEntry2() { return "-"; }
        public static string StringEntry3() { return ""; }
        /// <summary>
        /// SQLite in-memory database, which exists only while its connection stays open.
        /// </summary>
        public static string StringEntry4() { return "Data Source=:memory:;"; }
        /// <summary>
        /// File database; {0} is the path.
        /// </summary>
        public static string StringEntry5() { return "Data Source={0};"; }
        /// <summary>
        /// {0} is the column and {1} is placed inside quotes as a literal value.
        /// </summary>
        public static string StringEntry6() { return " WHERE {0} = '{1}'"; }
        public static string StringEntry7() { return " WHERE {0} = @param1"; }
        /// <summary>
        /// Prefix to which a parameter number is appended.
        /// </summary>
        public static string StringEntry8() { return "@param"; }
        public static string StringEntry9() { return "\r\n"; }
        /// <summary>
        /// Opens an insert into table {0}; the values follow as @{0} placeholders joined by ', '
        /// and closed by ')'.
        /// </summary>
        public static string StringEntry10() { return "INSERT INTO {0} VALUES ("; }
        public static string StringEntry11() { return "@{0}"; }
        public static string StringEntry12() { return ", "; }
        public static string StringEntry13() { return ")"; }
        public static string StringEntry14() { return "@"; }
        /// <summary>
        /// Opens a table definition; each column uses one of the three type templates below, with
        /// {0} as the column name.
        /// </summary>
        public static string StringEntry15() { return "CREATE TABLE {0} ("; }
        public static string StringEntry16() { return "{0} TEXT"; }
        public static string StringEntry17() { return "{0} INTEGER"; }
        public static string StringEntry18() { return "{0} BOOLEAN"; }
        /// <summary>
        /// Name of the log file that error reports are written to.
        /// </summary>
        public static string StringEntry19() { return "WallParse.log"; }
        /// <summary>
        /// The dialog message is this text, the error and then the question below; the next entry
        /// is its caption.
        /// </summary>
        public static string StringEntry20() { return "An unexpected error occurred:\r\n\r\n"; }
        public static string StringEntry21() { return "\r\n\r\nDo you want to exit the application?"; }
        public static string StringEntry22() { return "Fatal error"; }
        /// <summary>
        /// Heading and field labels of the error report, one per line.
        /// </summary>
        public static string StringEntry23() { return "=== Error report ==="; }
        public static string StringEntry24() { return "Time: "; }
        public static string StringEntry25() { return "Culture: "; }
        public static string StringEntry26() { return "Principal: "; }
        public static string StringEntry27() { return "Thread: "; }
        public static string StringEntry28() { return "User domain: "; }
        public static string StringEntry29() { return "OS version: "; }
        public static string StringEntry30() { return "Machine: "; }
        public static string StringEntry31() { return "CLR version: "; }
        public static string StringEntry32() { return "Command line: "; }
        public static string StringEntry33() { return "Recipient: "; }
        /// <summary>
        /// Labels for a concurrency error with or without a row.
        /// </summary>
        public static string StringEntry34() { return "Concurrency error without a row"; }
        public static string StringEntry35() { return "Concurrency error in table: "; }
        public static string StringEntry36() { return "Row values:"; }
        public static string StringEntry37() { return " = "; }
        public static string StringEntry38() { return "Could not read the row: "; }
        /// <summary>
        /// Labels for the process section of the report.
        /// </summary>
        public static string StringEntry39() { return "Process:"; }
        public static string StringEntry40() { return "Responding: "; }
        public static string StringEntry41() { return "Process name: "; }
        public static string StringEntry42() { return "Total processor time: "; }
        public static string StringEntry43() { return "User processor time: "; }
        public static string StringEntry44() { return "Start time: "; }
        public static string StringEntry45() { return "Working directory: "; }
        public static string StringEntry46() { return "Could not read the process: "; }
        /// <summary>
        /// Labels for the exception section; 'File name: ' is followed by the missing file's name,
        /// as the error-report test checks.
        /// </summary>
        public static string StringEntry47() { return "Exception: "; }
        public static string StringEntry48() { return "Message: "; }
        public static string StringEntry49() { return "Source: "; }
        public static string StringEntry50() { return "Target site: "; }
        public static string StringEntry51() { return "Stack trace:"; }
        public static string StringEntry52() { return "Help link: "; }
        public static string StringEntry53() { return "File name: "; }
        public static string StringEntry54() { return "Fusion log: "; }
        /// <summary>
        /// Shown when a field has no value.
        /// </summary>
        public static string StringEntry55() { return "(none)"; }
        public static string StringEntry56() { return "Abort state: "; }
        /// <summary>
        /// Labels for database error details.
        /// </summary>
        public static string StringEntry57() { return "Database errors:"; }
        public static string StringEntry58() { return "Error message: "; }
        public static string StringEntry59() { return "Native error: "; }
        public static string StringEntry60() { return "Error source: "; }
        public static string StringEntry61() { return "SQL state: "; }
        /// <summary>
        /// Separator line.
        /// </summary>
        public static string StringEntry62() { return "--------------------------------"; }
        /// <summary>
        /// The tests write this header to a file and expect the guesser to return FortigateCSV.
        /// </summary>
        public static string StringEntry63() { return "ID,Source,Destination,Schedule,Service,Action,NAT,Log"; }
        /// <summary>
        /// The tests expect a line starting with this text to mark an ASA configuration.
        /// </summary>
        public static string StringEntry64() { return "ASA Version"; }
        /// <summary>
        /// The tests expect a file with such a version line and no ASA or CSV header to count as a
        /// router configuration.
        /// </summary>
        public static string StringEntry65() { return "version "; }
        public static string StringEntry142() { return "#"; }
        public static string StringEntry451() { return ""; }
        public static string StringEntry452() { return " "; }
        public static string StringEntry453() { return ", "; }
        public static string StringEntry454() { return "any"; }
        public static string StringEntry455() { return "ExportOptions"; }
        public static string StringEntry456() { return "firewall.cfg"; }
        public static string StringEntry457() { return "outside_access_in"; }
        public static string StringEntry458() { return "Rules: "; }
        public static string StringEntry459() { return "WallParse.Properties.Resources"; }
        public static string StringEntry460() { return "errorInfo"; }
        public static string StringEntry461() { return "logo"; }
        public static string StringEntry462() { return "logo1"; }
        public static string StringEntry463() { return "logo2"; }
        public static string StringEntry464() { return "refresh"; }
        public static string StringEntry465() { return "refresh1"; }
        public static string StringEntry466() { return "reset"; }
        public static string StringEntry467() { return "reset1"; }
    }
}
