namespace TELROTRA.Data
{
    /// <summary>
    /// One CODE/CAPTION row of COMMON_GET_CODE_DEF, as the combos hold it. No combo sets a display
    /// member, so the caption is what ToString shows.
    /// </summary>
    public class CommonData
    {
        public string CODE { get; set; }
        public string CAPTION { get; set; }

        public override string ToString()
        {
            return CAPTION;
        }
    }
}
