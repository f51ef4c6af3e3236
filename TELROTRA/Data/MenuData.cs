namespace TELROTRA.Data
{
    /// <summary>
    /// One menu row of PDA_COMMON_GET_MAIN_MENU / PDA_COMMON_GET_SUB_MENU; the menu buttons bind MENU_NAME.
    /// </summary>
    public class MenuData
    {
        public string MENU_NAME { get; set; }
        public string MENUCD { get; set; }
        public string SEQ { get; set; }
    }
}
