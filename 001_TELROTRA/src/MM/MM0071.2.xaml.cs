using BarcodeScanner.Mobile;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Class;
using TELROTRA.MM.POP;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MM0071 : ContentPage
	{
		/// <summary>
		/// One row of the item list; every field is a string and stays null until assigned.
		/// </summary>
		public class TableData
		{
			public string ITEMCD { get; set; }
			public string ITEM_NAME { get; set; }
			/// <summary>
			/// Quantities are held as text, so sums or comparisons must parse them first.
			/// </summary>
			public string ORD_QTY { get; set; }
			public string RST_QTY { get; set; }
		}
	}
}
