/*
 * Lets a handheld user pick a location, look up a scanned or entered lot number, show the matching
 * rows in a grid, and send a delete request for that lot. The location choices are fetched again
 * each time the page appears. Changing the location clears the lot field and puts focus back on
 * it. A lookup sends the lot, the selected location and a warehouse division, then binds the
 * returned JSON to the grid as SH0063M rows.
 */
using DevExpress.XamarinForms.DataGrid;
using DevExpress.XamarinForms.Editors;
using TELROTRA.Common.DataAccess;
using TELROTRA.Common.UserMessage;
using TELROTRA.Models;
using TELROTRA.Pages;
using TELROTRA.Resx;
using TELROTRA.Spinner;
using TELROTRA.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Data = TELROTRA.Common.Models.Data;

namespace TELROTRA.SD
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SD0063 : ContentPage
    {
        public SD0063()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Clearing the source first makes the combo bind to a freshly fetched list on every
            // appearance.
            LOC_CD.ItemsSource = null;
            LOC_CD.ItemsSource = GetLocCombo();
            LOC_CD.SelectedIndex = 0;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            PagesUtil.NavigateBack();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
        }

        private void LOC_SelectionChanged(object sender, EventArgs e)
        {
            // A negative index means no location is selected, so the lot field is left as it is.
            if (LOC_CD.SelectedIndex < 0)
                return;

            LOTNO.Text = "";
            LOTNO.Focus();
        }

        private void Scanner_Clicked(object sender, EventArgs e)
        {
            // An empty or whitespace scan result ends the handler without changing the lot field
            // or searching.
            string lotno = Utility.DataMatrixScan(this);

            if (string.IsNullOrWhiteSpace(lotno))
                return;

            LOTNO.Text = lotno;

            LOTNO_Search();
        }

        private async void LOTNO_Completed(object sender, EventArgs e)
        {
            // A true result from the warehouse check stops the lookup; the scanner path searches
            // without this check.
            if (await Utility.WarehouseCheck(LOC_CD.SelectedItem.ToString(), TITLE.Text, this))
                return;

            LOTNO_Search();
        }

        private void LOTNO_Search()
        {
            string list = DataGetSH0063DS0();

            // Only null stops the binding; DataGetSH0063DS0 returns an empty string, not null,
            // when its query throws.
            if (list == null)
                return;

            TABLE.ItemsSource = DataSetToModel.ToDataModel<SH0063M>(list);
        }

        private async void Delete_Clicked(object sender, EventArgs e)
        {
            string lotno = LOTNO.Text;

            if (string.IsNullOrWhiteSpace(lotno))
                return;

            // Delete sends the selected item's CHILD_CD, while the lookup sends the selected
            // item's ToString() value; with no selection an empty string is sent.
            string loc_cd = LOC_CD.SelectedIndex < 0 ? null : ((ItemData)LOC_CD.SelectedItem).CHILD_CD;

            HSPINNER spinner = new HSPINNER();
            spinner.Show(this);

            string HHT_CODE = Application.Current.Properties["AppName"].ToString();
            // Keeps the text after the last space of the app name and appends the device name, so
            // "ABC HHT" on a device named X becomes "HHT X"; with no space LastIndexOf gives -1
            // and the whole name is kept.
            HHT_CODE = HHT_CODE.Substring(HHT_CODE.LastIndexOf(" ") + 1) + " " + DeviceInfo.Name;
            string jsonString = JsonConvert.SerializeObject(new
            {
                LOC_CD = loc_cd ?? "",
                ITEM_CD = ITEM_CD.Text.Trim(),
                LOTNO = LOTNO.Text.Trim(),
                PKG_QTY = PKG_QTY.Text.Trim(),
                HHT_CODE = HHT_CODE,
                BOX_QTY = BOX_QTY.Text.Trim()
            });

            Task<string> task = Warehouse.Delete(jsonString);

            await task;

            spinner.Dismiss();

            // The lot field is cleared whatever the outcome.
            LOTNO.Text = "";

            // The task has already completed here, so Result does not block; "E" is treated as
            // failure and any other value as success.
            if (task.Result == "E")
                MsgBox.Show("ERROR", AppResources.MSG_E);
            else
                MsgBox.Show("SUCCESS", "등록되었습니다.");
        }

        /// <summary>
        /// Returns an empty list when the query throws or yields null or "[]".
        /// </summary>
        private List<ItemData> GetLocCombo()
        {
            List<ItemData> list = new List<ItemData>();
            string returnString = "";

            try
            {
                // 지역번호 조회
                List<KeyValue> pList = new List<KeyValue>();

                string wh_cd = "520";
                string wh_div = "CODE";
                // "520" has three characters, so the division stays CODE.
                if (wh_cd.Length == 5)
                {
                    wh_div = "LINE";
                }

                pList.Add(new KeyValue("P_WH_CD", wh_cd));
                pList.Add(new KeyValue("P_WH_DIV", wh_div));
                pList.Add(new KeyValue("P_SELECT", "LOC_CDS"));

                // KeyValue List -> String Json
                string jsonString = JsonConvert.SerializeObject(pList);

                // Data Get
                returnString = MiretoJsonDataAccess.SelectObject<Data>("SH", "SH0063", "SH0063_S0_6", jsonString).DataJson;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }

            if (returnString != "[]" && returnString != null)
            {
                list = JsonConvert.DeserializeObject<List<ItemData>>(returnString);
            }

            return list;
        }

        /// <summary>
        /// Returns the raw JSON for the lot, or an empty string if building or running the query
        /// throws, including when no location is selected.
        /// </summary>
        private string DataGetSH0063DS0()
        {
            string returnString = "";

            try
            {
                // 라벨정보 조회
                List<KeyValue> pList = new List<KeyValue>();

                pList.Add(new KeyValue("P_LOTNO", LOTNO.Text));

                string loc_cd = LOC_CD.SelectedItem.ToString();
                string wh_cd = "520";
                string wh_div = "CODE";
                if (wh_cd.Length == 5)
                {
                    wh_div = "LINE";
                }

                // The location's ToString() value is sent as the warehouse code; the fixed "520"
                // only decides the division.
                pList.Add(new KeyValue("P_WH_CD", loc_cd.ToString()));
                pList.Add(new KeyValue("P_WH_DIV", wh_div));
                pList.Add(new KeyValue("P_SELECT", "LIST"));

                // KeyValue List -> String Json
                string jsonString = JsonConvert.SerializeObject(pList);

                // Data Get
                returnString = MiretoJsonDataAccess.SelectObject<Data>("SH", "SH0063", "SH0063_S0", jsonString).DataJson;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }

            return returnString;
        }
    }
}
