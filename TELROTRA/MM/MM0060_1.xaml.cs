/*
 * Shows the current user's kanban assignment in header labels and fills a grid with kanban rows.
 * Both come from stored procedures called through ClsModule's web service with company, plant,
 * user and language. The constructor starts InitForm, which sets the titles and then awaits
 * GetWorker. GetWorker's finally block awaits GetKANBAN, so the grid loads even when the worker
 * query fails or returns nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.DataGrid;
using Rg.Plugins.Popup.Services;

namespace TELROTRA.MM
{
	/// <summary>
	/// Kanban Monitering
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MM0060_1 : ContentPage
	{
		#region 이벤트

		protected override void OnAppearing() { }

		protected override void OnDisappearing() { }

		protected override bool OnBackButtonPressed()
		{
			// Sends the hardware back key through the same handler as the on-screen button, and
			// returning true stops the default navigation.
			BackButton_Clicked(null, null);
			return true; // true is always returned
		}

		private void BackButton_Clicked(object sender, EventArgs e)
		{
			ClsModule.BackBtnClick();
		}

		private void Menu_Clicked(object sender, EventArgs e)
		{
			ClsModule.MenuPopup();
		}

		#endregion event


		public MM0060_1()
		{
			InitializeComponent();

			InitForm();
		}

		/// <summary>
		/// Declared async void so the constructor can start it without awaiting, so any exception
		/// is caught here and shown in a message box.
		/// </summary>
		public async void InitForm()
		{
			try
			{
				TITLE.Text = Resx.AppResources.KANBAN;
				WH_TITLE.Text = Global_Variable.gsWhDiv;

				await GetWorker();
			}
			catch (Exception ex)
			{
				ClsModule.GpMsgBox(ex.Message, "Init");
			}
		}

		private async Task GetWorker()
		{
			try
			{
				//DB 호출
				string[] spName = { "PDA_COMMON_GET_KANBAN_WORKER" };
				string[] paramName = { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
				string[] paramVal = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

				DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName[0], paramName, paramVal);

				if (ClsModule.GfCheckDataSet(ds))
				{
					// Reads only the first row of the last table in the result, and any further
					// rows are ignored.
					var dr = ds.Tables[ds.Tables.Count - 1].Rows[0];
					WORKER.Text = dr["WORKER"].ToString();
					FIFO.Text = dr["FIFO"].ToString();
					LOT_NO.Text = dr["LOT_NO"].ToString();
					ITEMCD.Text = dr["ITEMCD"].ToString();
					NEED_QTY.Text = dr["NEED_QTY"].ToString();
					ITEM_NAME.Text = dr["ITEM_NAME"].ToString();
					// Plays OK when data arrives and NG when the check fails, and in the NG case
					// the labels keep their earlier text.
					ClsModule.GpPlaySound(Sound.OK);
				}
				else
				{
					ClsModule.GpPlaySound(Sound.NG);
				}
			}
			catch (Exception ex)
			{
				ClsModule.GpMsgBox(ex.Message, "PDA_COMMON_GET_KANBAN_WORKER");
			}
			finally
			{
				// Placed in finally so the grid refresh runs after success, an empty result or an
				// exception.
				await GetKANBAN();
			}

		}

        

        private async Task GetKANBAN()
        {
            try
			{
                //DB 호출
                string[] spName = { "PDA_COMMON_GET_KANBAN" };
                string[] paramName = { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" };
                string[] paramVal = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                DataSet ds = await ClsModule.ExecuteDBWebService_PDA(spName[0], paramName, paramVal);

                if (ClsModule.GfCheckDataSet(ds))
                {
					// Uses the first table, unlike GetWorker, and when the check fails the grid
					// keeps its previous source.
					TABLE.ItemsSource = GetTableData(ds.Tables[0]);
					TABLE.SelectedItem = null;
				}
			}
			catch (Exception ex)
			{
				ClsModule.GpMsgBox(ex.Message, "PDA_COMMON_GET_KANBAN");
			}
		}

		/// <summary>
		/// Converts every column to a string, and an empty table gives an empty collection.
		/// </summary>
		private ObservableCollection<TableData> GetTableData(DataTable dt)
        {
			ObservableCollection<TableData> customers = new ObservableCollection<TableData>();

			foreach (DataRow dr in dt.Rows)
			{
				TableData item = new TableData()
				{
					ITEMCD = dr["ITEMCD"].ToString(),
					FROM_ = dr["FROM_"].ToString(),
					TO_ = dr["TO_"].ToString(),
					ITEM_NAME = dr["ITEM_NAME"].ToString(),
					NEED_QTY = dr["NEED_QTY"].ToString(),
					WORKER = dr["WORKER"].ToString(),
				};
				customers.Add(item);
			}

			return customers;
        }
    }
}
