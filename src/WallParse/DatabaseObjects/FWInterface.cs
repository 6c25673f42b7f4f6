namespace WallParse.DatabaseObjects
{
    /// <summary>
    /// An interface of a configuration; rules of an access list bound to it refer to it.
    /// </summary>
    public class FWInterface
    {
        public string strName;
        public bool bIsEnabled = true;
        public bool bCheckWhenDisabled;

        /// <summary>
        /// Whether rules on this interface are still audited while it is shut down.
        /// </summary>
        public bool checkForWarningsWhenDisabled()
        {
            return bCheckWhenDisabled;
        }
    }
}
