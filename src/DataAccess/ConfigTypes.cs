namespace DataAccess
{
    public class ConfigTypes
    {
        /// <summary>
        /// The kinds of configuration FirewallTypeGuesser tells apart.
        /// </summary>
        public enum ConfigType
        {
            Unknown,
            Cisco,
            CiscoRouter,
            FortigateCSV
        }
    }
}
