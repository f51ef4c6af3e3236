/*
 * Declares a plain data holder nested in MM0071, with four settable string properties and no logic
 * or validation.
 */
using Xamarin.Forms;

namespace TELROTRA.MM
{
	public partial class MM0071 : ContentPage
	{
		public class TableData
		{
			public string ITEMCD { get; set; }
			public string ITEM_NAME { get; set; }
			public string ORD_QTY { get; set; }
			public string RST_QTY { get; set; }
		}
	}
}
