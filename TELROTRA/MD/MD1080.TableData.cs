/*
 * Holds one record of a mold release request as a nested class inside the MD1080 page: request
 * date, mold code and name, a status code with its two times, and the request number with its
 * sequence.
 */
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using DevExpress.XamarinForms.DataGrid;
using static TELROTRA.MainPage;
using DevExpress.XamarinForms.Editors;
using Xamarin.Forms.PlatformConfiguration;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using static TELROTRA.MD.MD1080;
namespace TELROTRA.MD
{
    public partial class MD1080 : ContentPage
    {
        /// <summary>
        /// Every property is a plain string with a public getter and setter, including the date,
        /// both times and SEQ, so a reader must parse any value it needs as a number or a date.
        /// Nothing here checks that DWTMCD holds one of its documented letters.
        /// </summary>
        public class TableData
        {
            /// <summary>
            /// 출고일자
            /// </summary>
            public string REQ_DATE { get; set; }
            /// <summary>
            /// 금형코드
            /// </summary>
            public string MOLDCD { get; set; }
            /// <summary>
            /// 금형명
            /// </summary>
            public string MOLD_NAME { get; set; }
            /// <summary>
            /// A:현장진입,B:의뢰,C:도착,D:현장출발,E:반납,F:점검요청,G:점검완료
            /// </summary>
            public string DWTMCD { get; set; }
            /// <summary>
            /// DWTMCD(A):Start time
            /// </summary>
            public string DW_S_TIME { get; set; }
            /// <summary>
            /// DWTMCD(B),(C):Arrival time
            /// </summary>
            public string DW_E_TIME { get; set; }
            /// <summary>
            /// 출고의뢰번호
            /// </summary>
            public string DOCNO { get; set; }
            /// <summary>
            /// seq
            /// </summary>
            public string SEQ { get; set; }
        }
    }
}
