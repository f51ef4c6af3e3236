/*
 * Declares a row type nested in the MD1041 page that stores each field as a string property, and
 * turns off the compiler warning about members hiding inherited members without the new keyword.
 */
#pragma warning disable CS0108 // 멤버가 상속된 멤버를 숨깁니다. new 키워드가 없습니다.
using Xamarin.Forms;

namespace TELROTRA.MD
{
    public partial class MD1041 : ContentPage
    {
        /// <summary>
        /// Every property is a public auto-property with no parsing or checks, so values are kept
        /// exactly as assigned, and any property never set stays null.
        /// </summary>
        public class TableData
        {
            public string PLAN_DATE { get; set; }
            public string CHK_DIV { get; set; }
            public string CHK_ITEM { get; set; }
            public string MEAS_DETAIL { get; set; }
            public string CHK_BF { get; set; }
            public string CHK_AF { get; set; }
            public string AF_MEAS { get; set; }
            public string CHK_DIV_CODE { get; set; }
            public string CHK_SEQ { get; set; }
        }
    }
}
