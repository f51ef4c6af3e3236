/*
 * Holds one row of item data as three string properties with public getters and setters, nested
 * inside the MM0050_2 page class.
 */
using Xamarin.Forms;
using static TELROTRA.MM.MM0051;
using static TELROTRA.MM.MM0050;
using System.Net.Http;
using System.Net.Http.Headers;

namespace TELROTRA.MM
{
    public partial class MM0050_2 : ContentPage
    {
        #region 파일 다운로드, 데이터 바인딩 등 데이터 처리
        //Json데이터 Table전용 변수.
        public class TableData
        {
            public string ITEMCD { get; set; }
            public string ITEMNM { get; set; }
            /// <summary>
            /// Kept as a string, so callers must parse it before doing arithmetic.
            /// </summary>
            public string UNIT_QTY { get; set; }
        }
        #endregion
    }
}
