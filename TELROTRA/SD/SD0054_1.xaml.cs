/*
 * A page that loads order rows from the PDA_SD0054_GET_ORD web service into a grid and returns the
 * selected row's ORDERNO to its caller. Callers should await PopupClosedTask only after
 * OnAppearing has run, because that is where the completion source is created. OnDisappearing
 * completes the task with the chosen value.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Navigation;
using TELROTRA.Controls;
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TELROTRA.Global_Variable;

namespace TELROTRA.SD
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SD0054_1 : ContentPage
	{
		private TaskCompletionSource<string> _taskCompletionSource;
		public Task<string> PopupClosedTask
		{
			get { return _taskCompletionSource.Task; }
		}

        string result = string.Empty;
		public SD0054_1()
        {
			InitializeComponent();

			this.InitForm();
		}

		protected override void OnAppearing()
		{
			_taskCompletionSource = new TaskCompletionSource<string>();
		}

		protected override void OnDisappearing()
		{
			// If no row was selected or its ORDERNO was empty, the caller receives an empty
			// string.
			_taskCompletionSource.SetResult(result);

		}

		protected override bool OnBackButtonPressed()
		{
			BackButton_Clicked(null, null);

			// Returning true stops the default back navigation, because BackButton_Clicked
			// captures the selection and navigates itself.
			return true;
		}
		
		private void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
			if (TABLE != null && TABLE.SelectedItem != null)
			{
				DataRow dr = TABLE.SelectedItem as DataRow;

				if(!string.IsNullOrEmpty(dr["ORDERNO"].ToString()))
                {
					result = dr["ORDERNO"].ToString();
				}
			}
			ClsModule.BackBtnClick();
		}
		private void Menu_Clicked(System.Object sender, System.EventArgs e)
		{
			ClsModule.MenuPopup(null);
		}
		
		public void InitForm()
		{
			// The grid loads on the main thread after the constructor has returned, so it starts
			// empty.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					this.TITLE.Text = ClsModule.GetMessageStr("ORDERNO");
					WH_TITLE.Text = Global_Variable.gsWhDiv;

					await GET_ORD();
				}
				catch (Exception ex)
				{
					ClsModule.GpMsgBox(ex.Message, "Init");
				}
			});
		}

		private async Task GET_ORD()
		{
			try
			{
				DataSet result = await ClsModule.ExecuteDBWebService_PDA("PDA_SD0054_GET_ORD",
						  new string[] { "COCD", "PLANT_CD", "USER_ID", "LANG_SET" },
						  new object[] { Cocd ,PlantCd, gsUserID, gsLangSet });

				// When the check fails, the grid keeps its previous rows and only the NG sound
				// plays.
				if (ClsModule.GfCheckDataSet(result))
				{
					ClsModule.SetDataGrid(this.TABLE, result.Tables[0]);
					ClsModule.GpPlaySound(Sound.OK);
				}
				else
				{
					ClsModule.GpPlaySound(Sound.NG);
				}
			}
			catch (Exception ex)
			{
				ClsModule.GpPlaySound(Sound.NG);
				ClsModule.GpMsgBox(ex.Message, "PDA_SD0054_GET_ORD");
			}
		}
	}
}
