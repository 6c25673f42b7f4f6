/*
 * Plain settings object holding a range marker, plus default text and an item separator that start
 * out as string-table values.
 */
namespace DataAccess
{
    public class ExportOptions
    {
        public string RangeMarker;
        public string DefaultText = Strings.StringTable.StringEntry451();
        public string ItemSeparator = Strings.StringTable.StringEntry452();
    }
}
