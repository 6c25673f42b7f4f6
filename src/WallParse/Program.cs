using System;
using DataAccess;

namespace WallParse
{
    static class Program
    {
        /// <summary>
        /// Counts the rules of one access list; an exception that escapes is reported through
        /// the crash log and the fatal-error dialog.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                new RuleCountReporter().Run();
            }
            catch (Exception ex)
            {
                new ErrorLogger().ShowFatalError(ex, true, true);
            }
        }
    }
}
