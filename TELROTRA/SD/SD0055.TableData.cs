/*
 * Declares a nested row type for the SD0055 page in which every column is a settable string, so
 * table values bind as text.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using Rg.Plugins.Popup.Extensions;

namespace TELROTRA.SD
{
    public partial class SD0055 : ContentPage
    {
		#region 테이블 string 데이터로 받기 위한 Binding
		public class TableData
		{
			public string ITEMCD { get; set; }
			public string ITEM_NAME { get; set; }
			public string CUST_ITEMCD { get; set; }
			/// <summary>
			/// RST_QTY, CONFIRM_QTY and SEQ are strings too, so numeric use needs parsing first.
			/// </summary>
			public string RST_QTY { get; set; }
			public string CONFIRM_QTY { get; set; }
			public string SEQ { get; set; }
		}
		#endregion
	}
}
