/*
 * Holds one table row as six string properties nested inside the MM0060_1 page, so every value,
 * quantity included, is stored as text.
 */
#pragma warning disable
namespace TELROTRA.MM {
    
    
    public partial class MM0060_1 : global::Xamarin.Forms.ContentPage {

        /// <summary>
        /// 데이터 테이블 class [ select_table ]
        /// </summary>
        public class TableData {
            public string ITEMCD { get; set; }
            public string FROM_ { get; set; } 
            public string TO_ { get; set; }
            public string ITEM_NAME { get; set; } 
            /// <summary>
            /// Stored as a string, so any numeric use must parse it first.
            /// </summary>
            public string NEED_QTY { get; set; } 
            public string WORKER { get; set; }  
        }
    }
}
