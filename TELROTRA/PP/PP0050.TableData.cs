/*
 * Declares a nested class of the PP0050 page that holds five settable string properties per row.
 */
using Xamarin.Forms;
using DataTable = System.Data.DataTable;
using Xamarin.Essentials;

namespace TELROTRA.PP
{
	public partial class PP0050 : ContentPage
	{
		public class TableData
		{
			public string ITEMCD { get; set; }
			public string ITEMNM { get; set; }
			public string CLASSIFY1 { get; set; }
			/// <summary>
			/// Quantities are stored as text, so any arithmetic must parse them first.
			/// </summary>
			public string QTY { get; set; }
			public string UNIT_QTY { get; set; }
		}
    }    
}   
