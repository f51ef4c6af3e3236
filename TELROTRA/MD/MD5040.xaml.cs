/*
 * Looks up one piece of equipment (a mold) by its code and shows its details. The code can be
 * typed, scanned through the "ScanReceived" message or read by the camera. Search, the field's
 * Completed event and scans all end in GetEquipInfo, which sends the uppercased code with company,
 * plant, user and language globals to a web-service procedure. It then fills nine labels from the
 * first returned row, or clears them, plays an OK or NG sound and refocuses the code field for the
 * next scan.
 */
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.Navigation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TELROTRA.MD
{
	public partial class MD5040 : ContentPage
	{
		/// <summary>
		/// Editors that scan input and the menu popup act on; InitForm adds EQUIP_CD only.
		/// </summary>
		public List<TextEdit> TextEditList = new List<TextEdit>();

		public MD5040()
		{
			InitializeComponent();
			InitForm();
		}

		protected override void OnAppearing()
		{
			// Subscribing here and unsubscribing in OnDisappearing means only the visible page
			// gets scans, and handlers don't pile up on repeated visits.
			MessagingCenter.Subscribe<object, string>(this, "ScanReceived", (sender, arg) =>
			{
				ClsModule.ScanEditText(TextEditList, arg);
			});
		}

		protected override void OnDisappearing()
		{
			MessagingCenter.Unsubscribe<object, string>(this, "ScanReceived");
		}

		protected override bool OnBackButtonPressed()
		{
			BackButton_Clicked(null, null);
			// Returning true cancels the default back navigation, so BackBtnClick alone decides
			// what happens.
			return true;
		}

		private void BackButton_Clicked(System.Object sender, System.EventArgs e)
		{
			ClsModule.BackBtnClick();
		}

		private void Menu_Clicked(System.Object sender, System.EventArgs e)
		{
			ClsModule.MenuPopup(TextEditList);
		}

		private async void Search_Clicked(System.Object sender, System.EventArgs e)
		{
			await ClsModule.RunIsBusyTaskAsync(new Action(async () =>
			{
				try
				{
					await GetEquipInfo(EQUIP_CD.Text.ToUpper());
				}
				catch (Exception ex)
				{
					ClsModule.GpMsgBox(ex.Message, "Search_Clicked");
				}
			}));
		}

		private async void EQUIP_CD_Completed(System.Object sender, System.EventArgs e)
		{
			try
			{
				await GetEquipInfo(EQUIP_CD.Text.ToUpper());
			}
			catch (Exception ex)
			{
				ClsModule.GpMsgBox(ex.Message, "EQUIP_CD_Completed");
			}
		}

		private void Scanner_Clicked(System.Object sender, System.EventArgs e)
		{
			try
			{
				// The sender is cast to TextEdit; a sender of any other type throws, and the
				// message box shows the error.
				ClsModule.LoadCameraScanner((TextEdit)sender);
			}
			catch (Exception ex)
			{
				ClsModule.GpMsgBox(ex.Message, "Scan error");
			}
		}

		public void InitForm()
		{
			try
			{
				TextEditList.Add(EQUIP_CD);
				TITLE.Text = Global_Variable.gsPageTitle;
				WH_TITLE.Text = Global_Variable.gsWhDiv;

				ClsModule.SetFocus(EQUIP_CD);
			}
			catch (Exception ex)
			{
				ClsModule.GpMsgBox(ex.Message, "Init");
			}
		}

		private async Task GetEquipInfo(string ReaderData)
		{
			try
			{
				// Names and values pair by position, so both arrays must keep the same order.
				string[] Parameter = { "COCD", "PLANT_CD", "EQUIP_CD", "USER_ID", "LANG_SET" };
				object[] ObjValue = { Global_Variable.Cocd, Global_Variable.PlantCd, ReaderData, Global_Variable.gsUserID, Global_Variable.gsLangSet };

				DataSet ds = await ClsModule.ExecuteDBWebService_PDA("PDA_MD5040_GET_EQUIP", Parameter, ObjValue, null);

				// Writes the uppercased code back, so "ab12" shows as "AB12", the value actually
				// queried.
				EQUIP_CD.Text = ReaderData;

				if (ClsModule.GfCheckDataSet(ds) && ds.Tables[0].Rows.Count > 0)
				{
					// An empty first table goes to the not-found branch, which clears the previous
					// mold's fields.
					if (ds.Tables[0].Rows.Count > 0)
					{
						// Only the first row is read; ToString turns DBNull into an empty string.
						MOLD_NM.Text = ds.Tables[0].Rows[0]["MOLD_NAME"].ToString();
						MAKE_DATE.Text = ds.Tables[0].Rows[0]["MFG_DATE"].ToString();
						TOTAL_SHOT.Text = ds.Tables[0].Rows[0]["TOTAL_SHOT"].ToString();
						CHK_DATE.Text = ds.Tables[0].Rows[0]["LAST_DATE"].ToString();
						PLAN_DATE.Text = ds.Tables[0].Rows[0]["PLAN_DATE"].ToString();
						MAX_SHOT.Text = ds.Tables[0].Rows[0]["LMTD_SHOT"].ToString();
						LOC_CD.Text = ds.Tables[0].Rows[0]["LOC_CD"].ToString();
						LOC_NM.Text = ds.Tables[0].Rows[0]["LOC_NM"].ToString();
						WH_NM.Text = ds.Tables[0].Rows[0]["WH_NM"].ToString();
					}

					ClsModule.GpPlaySound(Sound.OK);
				}
				else
				{
					MOLD_NM.Text = "";
					MAKE_DATE.Text = "";
					TOTAL_SHOT.Text = "";
					CHK_DATE.Text = "";
					PLAN_DATE.Text = "";
					MAX_SHOT.Text = "";
					LOC_CD.Text = "";
					LOC_NM.Text = "";
					WH_NM.Text = "";

					ClsModule.GpPlaySound(Sound.NG);
				}

				// Refocusing on both branches readies the field for the next scan.
				ClsModule.SetFocus(EQUIP_CD);
			}
			catch (Exception ex)
			{
				// Service errors or a missing column end here, captioned with the procedure name.
				ClsModule.GpMsgBox(ex.Message, "PDA_MD5040_GET_EQUIP");
			}
		}
	}
}
