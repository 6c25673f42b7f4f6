/*
 * Writes diagnostic crash reports to a log file beside the executing assembly and lets the user
 * choose to exit after a fatal error. ShowFatalError calls BuildErrorReport and discards any
 * failure, then shows a Yes/No box and ends the process on Yes. BuildErrorReport gets its log path
 * from GetLogFileName, which shares the lazily set static logFileName with the constructor. It
 * joins environment, process and per-exception details into one string and appends that to the
 * file. Each risky section catches its own errors, so a partial report is still written.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Data.OleDb;
using System.Threading;

namespace DataAccess
{
    public class ErrorLogger
    {
        /// <summary>
        /// Shared by every instance and by GetLogFileName; set once when first needed and reused
        /// afterward.
        /// </summary>
        static string logFileName;
        public ErrorLogger()
        {
            // Same initialization as GetLogFileName, so whichever runs first fixes the path for
            // the rest of the process.
            if (logFileName == null)
            {
                logFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + Strings.StringTable.StringEntry19();
            }

        }

        public void ShowFatalError(Exception exception, bool bFirstFlag, bool bSecondFlag)
        {
            string errorReport = null;
            try
            {
                // The returned path is ignored, and any exception from building or writing the
                // report is swallowed so the dialog still appears.
                BuildErrorReport(exception, DateTime.Now, errorReport, null, null);
            }
            catch { }

            // The exception message sits between two string-table fragments; only a Yes answer
            // ends the process, and No returns to the caller.
            if (MessageBox.Show(Strings.StringTable.StringEntry20() + exception.Message + Strings.StringTable.StringEntry21(), Strings.StringTable.StringEntry22(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                try
                {
                    // Exit code 0 is passed; the surrounding catch discards anything Exit throws.
                    System.Environment.Exit(0);
                }
                catch { }
            }

        }

        static public string GetLogFileName()
        {
            if (logFileName == null)
            {
                logFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + Strings.StringTable.StringEntry19();
            }
            return logFileName;
        }

        /// <summary>
        /// Returns the path written to, or null when the file could not be opened or written; a
        /// null or empty strLogFile falls back to the shared log path.
        /// </summary>
        static public string BuildErrorReport(Exception exception, DateTime timestamp, string strExtra, string strLogFile, string strRecipient)
        {
            if ((strLogFile == null) || (strLogFile.Length < 1))
            {
                strLogFile = GetLogFileName();
            }

            // strLog holds only the header; strDetails collects everything else and is appended
            // after the exception loop.
            string strLog = Strings.StringTable.StringEntry23() + Environment.NewLine;
            string strDetails = Strings.StringTable.StringEntry3();
            strDetails += Strings.StringTable.StringEntry24() + timestamp + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry25() + Thread.CurrentThread.CurrentCulture.ToString() + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry26() + Thread.CurrentPrincipal.Identity.Name + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry27() + Thread.CurrentThread.Name + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry28() + Environment.UserDomainName + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry29() + Environment.OSVersion + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry30() + Environment.MachineName + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry31() + Environment.Version + Environment.NewLine;
            strDetails += Strings.StringTable.StringEntry32() + Environment.CommandLine + Environment.NewLine;

            // The recipient line is added only for a non-null recipient; an empty string still
            // produces the line.
            if (strRecipient != null)
            {
                strDetails += Strings.StringTable.StringEntry33() + strRecipient + Environment.NewLine;
            }

            try
            {

                // For a concurrency failure, dumps the offending row as one name/value line per
                // column of its table; a null Row gets a single marker line instead.
                if (exception is DBConcurrencyException)
                {
                    DataRow row = ((DBConcurrencyException)exception).Row;
                    if (row == null)
                    {
                        strDetails += Strings.StringTable.StringEntry34() + Environment.NewLine;
                    }
                    else
                    {
                        strDetails += Strings.StringTable.StringEntry35() + row.Table.TableName + Environment.NewLine;
                        strDetails += Strings.StringTable.StringEntry36() + Environment.NewLine;
                        for (int i = 0; i < row.Table.Columns.Count; i++)
                        {
                            strDetails += row.Table.Columns[i].ColumnName + Strings.StringTable.StringEntry37() + row[row.Table.Columns[i].ColumnName].ToString() + Environment.NewLine;
                        }
                    }

                }
            }
            catch (Exception ex1)
            {
                // Any error while dumping the row becomes one line with its message, and the
                // report continues.
                strDetails += Strings.StringTable.StringEntry38() + ex1.Message + Environment.NewLine;
            }

            //Display current process statistics.
            try
            {
                // Process statistics are best effort: if a property read throws, the lines
                // gathered so far stay and the failure's stack trace is added.
                Process process = Process.GetCurrentProcess();

                strDetails += Strings.StringTable.StringEntry39() + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry40() + process.Responding + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry41() + process.ProcessName + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry42() + process.TotalProcessorTime + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry43() + process.UserProcessorTime + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry44() + process.StartTime + Environment.NewLine;
                if (process.StartInfo != null)
                {
                    strDetails += Strings.StringTable.StringEntry45() + process.StartInfo.WorkingDirectory + Environment.NewLine;
                }

            }
            catch (Exception ex2)
            {
                strDetails += Strings.StringTable.StringEntry46() + ex2.StackTrace + Environment.NewLine;
            }

            // Walks the exception and then each InnerException, outermost first, and writes one
            // block per level closed by a separator line. For example, a wrapper around a
            // FileNotFoundException yields two blocks, and the second also holds the file name and
            // fusion log.
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                strDetails += Strings.StringTable.StringEntry47() + current.GetType().ToString() + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry48() + current.Message + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry49() + current.Source + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry50() + current.TargetSite + Environment.NewLine;
                strDetails += Strings.StringTable.StringEntry51() + Environment.NewLine + current.StackTrace + Environment.NewLine;
                // The HelpLink read is wrapped on its own so a failure there does not lose the
                // rest of the block.
                try { strDetails += Strings.StringTable.StringEntry52() + current.HelpLink + Environment.NewLine; }
                catch { }

                if (current is FileNotFoundException)
                {
                    FileNotFoundException tmpException = (FileNotFoundException)current;
                    strDetails += Strings.StringTable.StringEntry53() + tmpException.FileName + Environment.NewLine;
                    strDetails += Strings.StringTable.StringEntry54() + tmpException.FusionLog + Environment.NewLine;
                }

                // ExceptionState is optional; null is shown as a fixed string-table entry rather
                // than left blank.
                if (current is ThreadAbortException)
                {
                    ThreadAbortException tmpException = (ThreadAbortException)current;
                    string state = Strings.StringTable.StringEntry3();
                    if (tmpException.ExceptionState == null)
                    {
                        state += Strings.StringTable.StringEntry55();
                    }
                    else
                    {
                        state += tmpException.ExceptionState.ToString();
                    }
                    strDetails += Strings.StringTable.StringEntry56() + state + Environment.NewLine;
                }


                // Lists each OleDbError with its message, native code, source and SQL state; a
                // null Errors collection leaves only the heading line.
                if (current is OleDbException)
                {
                    strDetails += Strings.StringTable.StringEntry57() + Environment.NewLine;
                    OleDbException tmpException = (OleDbException)current;
                    if (tmpException.Errors != null)
                    {
                        foreach (OleDbError error in tmpException.Errors)
                        {
                            strDetails += Strings.StringTable.StringEntry58() + error.Message + Environment.NewLine;
                            strDetails += Strings.StringTable.StringEntry59() + error.NativeError.ToString() + Environment.NewLine;
                            strDetails += Strings.StringTable.StringEntry60() + error.Source + Environment.NewLine;
                            strDetails += Strings.StringTable.StringEntry61() + error.SQLState + Environment.NewLine;
                        }
                    }
                }
                strDetails += Strings.StringTable.StringEntry62() + Environment.NewLine;
            }

            strLog = strLog + strDetails;

            //Attempt to write to crash report file.
            try
            {
                // OpenOrCreate creates the file on first use, and moving the position to the end
                // appends to an existing log instead of overwriting it.
                using (FileStream output = File.Open(strLogFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    output.Position = output.Length;
                    using (StreamWriter writer = new StreamWriter(output))
                    {
                        writer.WriteLine(strLog);
                        // Returning from inside both using blocks still disposes the writer, which
                        // flushes the report, and then the stream.
                        return strLogFile;
                    }

                }
            }
            catch
            {
                //Ignore any error writing to file.
            }

            // Reached only when opening or writing the file threw, so callers get null instead of
            // an exception.
            return null;

        }

    }
}
