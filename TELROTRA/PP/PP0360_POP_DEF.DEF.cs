/*
 * Nested DEF type holds DEFCD, DEF_NAME and an integer TOT_NG_QTY, and turns itself into text as
 * code and name.
 */
using Rg.Plugins.Popup.Pages;

namespace TELROTRA.PP
{
    public partial class PP0360_POP_DEF : PopupPage
    {
        public class DEF
        {
            public string DEFCD { get; set; }
            public string DEF_NAME { get; set; }
            public int TOT_NG_QTY { get; set; }

            public override string ToString()
            {
                // A null part concatenates as empty, so DEFCD "A1" with a null DEF_NAME gives "A1
                // : ".
                return DEFCD + " : " + DEF_NAME;
            }
        }
    }
}
