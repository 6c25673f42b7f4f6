/*
 * Guesses a configuration's type by reading the whole file and scanning its lines in order. The
 * first line that equals one string-table marker, or starts with a second, decides the type at
 * once. A line starting with a third marker only records a possibility, used when the scan ends
 * with no deciding match; otherwise the result is Unknown.
 */
using System;
using System.IO;

namespace WallParse
{
    class FirewallTypeGuesser
    {
        #region Static Functions

        public static DataAccess.ConfigTypes.ConfigType getConfigType (string strFilename)
        {
            bool bCouldBeRouter = false;

            string[] allLines = File.ReadAllLines(strFilename);

            for (int i = 0; i < allLines.Length; i++)
            {
                if (allLines[i] == Strings.StringTable.StringEntry63())
                {
                    return DataAccess.ConfigTypes.ConfigType.FortigateCSV;
                }

                if (allLines[i].IndexOf(Strings.StringTable.StringEntry64()) == 0)
                {
                    return DataAccess.ConfigTypes.ConfigType.Cisco;
                }


                // Only a match at position 0 counts, and later lines can still return one of the
                // two deciding types.
                if (allLines[i].IndexOf(Strings.StringTable.StringEntry65()) == 0)
                {
                    bCouldBeRouter = true;
                }
            }

            if (bCouldBeRouter)
            {
                return DataAccess.ConfigTypes.ConfigType.CiscoRouter;
            }

            return DataAccess.ConfigTypes.ConfigType.Unknown;
        }
        #endregion

    }

}
