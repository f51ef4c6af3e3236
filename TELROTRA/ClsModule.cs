/*
 * Static helpers for a Xamarin.Forms data-collection client: stored-procedure calls through a web
 * service, result checking with sounds and alerts, combo box and data grid filling, caption
 * lookup, barcode text cleanup, camera scanning, navigation and app self-update. Most data flows
 * the same way: a caller builds a procedure name plus parallel parameter-name and parameter-value
 * arrays, ExecuteDBWebService_PDA shows a loading popup and checks that the server answers before
 * calling it, and GfCheckDataSet reads the MSG_CODE row of the last returned table to decide
 * success and what to show. Shared static state is the single loading popup, the IsScanning flag
 * used by both scanner methods and the IsBusy flag that drops repeated taps. Grid captions and
 * widths depend on Global_Variable.dtLanguage and DroidSvr, which must be set before grids are
 * filled.
 */
using DevExpress.XamarinForms.Editors;
using DevExpress.XamarinForms.DataGrid;
using TELROTRA.Data;
using BarcodeScanner.Mobile.XamarinForms;
using TELROTRA.POPUP;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Threading;
using Rg.Plugins.Popup.Pages;
using TELROTRA.Effects;
using static TELROTRA.Global_Variable;
using TELROTRA.Resx;

namespace TELROTRA
{
    public class ClsModule
    {
        /// <summary>
        /// One shared popup instance for every web service call, so the code can test whether it is
        /// already on the popup stack instead of stacking copies.
        /// </summary>
        private static LoadingPage loading = new LoadingPage();
        /// <summary>
        /// Shared by both LoadCameraScanner overloads, so a second scan request is ignored while
        /// the first is starting.
        /// </summary>
        private static bool IsScanning = false;

        #region DB Method

        /// <summary>
        /// Loads code/caption pairs for aPart through COMMON_GET_CODE_DEF and binds them to the
        /// combo box. If the call fails or returns no rows, the combo box is left untouched.
        /// </summary>
        public static async Task GetCommonData(ComboBoxEdit comboBoxEdit,
           string aPart, string aCodeDef = "", string aCodeValue = "", string aDefaultValue = "")
        {
            ObservableCollection<CommonData> lists = new ObservableCollection<CommonData>();

            string aProcName = "COMMON_GET_CODE_DEF";

            string[] vParamName = { "COCD", "PLANT_CD", "PART", "CODE_DEF",
                                    "CODE_VALUE", "USER_ID", "LANG_SET"};
            object[] vParamValue = { Global_Variable.Cocd, Global_Variable.PlantCd, aPart, aCodeDef,
                                     aCodeValue, Global_Variable.gsUserID, Global_Variable.gsLangSet};

            DataSet ds = await ExecuteDBWebService_PDA(aProcName, vParamName, vParamValue, null);
            // The false argument suppresses the OK sound here, so filling a list stays silent and
            // only errors beep.
            if (GfCheckDataSet(ds, false))
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    lists.Add(new CommonData
                    {
                        CODE = ds.Tables[0].Rows[i]["CODE"].ToString(),
                        CAPTION = ds.Tables[0].Rows[i]["CAPTION"].ToString(),
                    });
                }

                comboBoxEdit.ItemsSource = lists;

                // An empty default leaves the selection as the control had it. Otherwise
                // SelectedIndex moves over each item until a trimmed CODE equals the default. For
                // example, with codes "A ", "B" and default "A", index 0 stays selected. If
                // nothing matches, selection falls back to the first item.
                if (aDefaultValue != "")
                {
                    bool IsCheck = false;
                    for (int i = 0; i < lists.Count; i++)
                    {
                        comboBoxEdit.SelectedIndex = i;
                        if (lists[i].CODE.Trim() == aDefaultValue)
                        {
                            IsCheck = true;
                            break;
                        }
                    }
                    if (!IsCheck && lists.Count > 0)
                        comboBoxEdit.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Same binding and default selection as the overload above, but for a DataSet the caller
        /// already fetched. The caller must pass a non-null set whose first table has CODE and
        /// CAPTION columns.
        /// </summary>
        public static void GetCommonData(ComboBoxEdit comboBoxEdit, DataSet ds, string aDefaultValue)
        {
            ObservableCollection<CommonData> lists = new ObservableCollection<CommonData>();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                lists.Add(new CommonData
                {
                    CODE = ds.Tables[0].Rows[i]["CODE"].ToString(),
                    CAPTION = ds.Tables[0].Rows[i]["CAPTION"].ToString(),
                });
            }

            comboBoxEdit.ItemsSource = lists;

            if (aDefaultValue != "")
            {
                bool IsCheck = false;
                for (int i = 0; i < lists.Count; i++)
                {
                    comboBoxEdit.SelectedIndex = i;
                    if (lists[i].CODE.Trim() == aDefaultValue)
                    {
                        IsCheck = true;
                        break;
                    }
                }
                if (!IsCheck && lists.Count > 0)
                    comboBoxEdit.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Runs on a thread-pool task and returns null whenever the server is unreachable or
        /// anything throws, so callers must null-check or pass the result to GfCheckDataSet. The
        /// cursor argument is not forwarded; null is always sent.
        /// </summary>
        public static Task<DataSet> ExecuteDBWebService_PDA(string procName, string[] paramName, object[] paramValue, string[] cursor = null)
        {
            return Task.Run(async () => {
                DataSet rtDB = null;

                try
                {
                    // The Contains check keeps nested or overlapping calls from pushing the shared
                    // popup twice. Wait(1) blocks for at most one millisecond, so the push is
                    // started but not awaited.
                    if (!PopupNavigation.Instance.PopupStack.Contains(loading))
                    {
                        PopupNavigation.Instance.PushAsync(loading).Wait(1);
                    }

                    // An unreachable server skips the call and leaves rtDB null. WebAccessible has
                    // already shown its own network alert in that case.
                    bool isWebAccessible = await WebAccessible(Global_Variable.WebUrl);
                    if (isWebAccessible)
                    {
                        rtDB = await Global_Variable.DroidSvr.ExecuteWebService_PDA(procName, paramName, paramValue, null);
                    }

                    if (PopupNavigation.Instance.PopupStack.Contains(loading))
                    {
                        loading.PopAsync();
                    }
                }
                catch
                {
                    // Any failure clears every popup, not only the loading page, so a popup opened
                    // by the caller is closed as well.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAllAsync();
                    }
                    rtDB = null;
                }

                return rtDB;
            });
        }

        /// <summary>
        /// Fetches caption translations for the current language. Returns null when the call fails
        /// or returns no tables, otherwise only the first table.
        /// </summary>
        public async static Task<DataTable> GetDictionary()
        {

            string aProcName = "COMMON_GET_DICTIONARY";

            string[] vParamName = { "LANG_SET" };
            object[] vParamValue = { Global_Variable.gsLangSet };

            DataSet ds = await ExecuteDBWebService_PDA(aProcName, vParamName, vParamValue, null);

            if (ds == null || ds.Tables.Count == 0)
                return null;

            return ds.Tables[0];
        }

        /// <summary>
        /// Looks up a message by code and lets GfCheckDataSet show it. Being async void, the caller
        /// cannot await it or see its failures.
        /// </summary>
        public async static void GpMsgBox(string Code)
        {
            string[] vParamName = null;
            object[] vParamValue = null;
            string aProcName = string.Empty;

            aProcName = "COMMON_GET_MSGCD";

            vParamName = new string[] { "CODE", "LANG_SET" };
            vParamValue = new object[] { Code, Global_Variable.gsLangSet };

            GfCheckDataSet(await ExecuteDBWebService_PDA(aProcName, vParamName, vParamValue, null));
        }

        /// <summary>
        /// Plays the error sound and queues an alert. It returns before the alert is shown or
        /// closed.
        /// </summary>
        public static void GpMsgBox(string title, string FunctionName)
        {
            try
            {
                GpPlaySound(Sound.NG);
                DisplayAlert(title, FunctionName);
            }
            catch (Exception e)
            {
                DisplayAlert("", e.Message);
            }
        }

        /// <summary>
        /// Returns true only when the user presses ok. Cancel, or any exception while showing the
        /// dialog, yields false.
        /// </summary>
        public static async Task<bool> GpMsgBox(string title, string msg, bool isOkCancel)
        {
            bool rtn = false;
            try
            {
                rtn = await DisplayAlertOkCancel(title, msg);
            }
            catch (Exception e)
            {
                DisplayAlert("", e.Message);
            }

            return rtn;
        }

        /// <summary>
        /// Hands the alert to the main thread, so it can be called from the background tasks in
        /// this class. The call does not wait for the user.
        /// </summary>
        public static void DisplayAlert(string title, string msg)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, msg, "ok");
            });
        }

        /// <summary>
        /// Completes when the dialog closes, with true for "ok" and false for "cancel".
        /// </summary>
        public static Task<bool> DisplayAlertOkCancel(string title, string msg)
        {
            return Device.InvokeOnMainThreadAsync(() =>
                Application.Current.MainPage.DisplayAlert(title, msg, "ok", "cancel"));
        }

        public static bool GfCheckDataSet(DataSet ds)
        {
            if (ds != null)
            {
                if (ds.Tables[ds.Tables.Count - 1].Rows.Count > 0)
                {
                    if (ds.Tables[ds.Tables.Count - 1].Columns.Contains("MSG_CODE"))
                    {
                        if (ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_CODE"].ToString() == "@ERR1000" || ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_CODE"].ToString() == "@NG")
                        {
                            GpMsgBox(ds.Tables[ds.Tables.Count - 1].Rows[0]["PRG_ID"].ToString(), ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_NOTE"].ToString());
                            return false;
                        }
                        else
                        {
                            GpMsgBox(ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_CODE"].ToString(), ds.Tables[ds.Tables.Count - 1].Rows[0]["MESSAGE"].ToString());
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same checks as the one-argument version, but a normal MSG_CODE shows nothing, and sounds
        /// are added. Error codes and a null set play NG. Success plays OK only when isOkSound is
        /// set. An empty last table still returns false, and it too plays OK when isOkSound is set.
        /// </summary>
        public static bool GfCheckDataSet(DataSet ds, bool isOkSound)
        {
            if (ds != null)
            {
                if (ds.Tables[ds.Tables.Count - 1].Rows.Count > 0)
                {
                    if (ds.Tables[ds.Tables.Count - 1].Columns.Contains("MSG_CODE"))
                    {
                        if (ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_CODE"].ToString() == "@ERR1000" || ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_CODE"].ToString() == "@NG")
                        {
                            GpPlaySound(Sound.NG);
                            GpMsgBox(ds.Tables[ds.Tables.Count - 1].Rows[0]["PRG_ID"].ToString(), ds.Tables[ds.Tables.Count - 1].Rows[0]["MSG_NOTE"].ToString());
                            return false;
                        }
                        else
                        {
                            if (isOkSound)
                                GpPlaySound(Sound.OK);
                            return true;
                        }
                    }
                    else
                    {
                        if (isOkSound)
                            GpPlaySound(Sound.OK);
                        return true;
                    }
                }
                else
                {
                    if (isOkSound)
                        GpPlaySound(Sound.OK);
                    return false;
                }
            }
            else
            {
                GpPlaySound(Sound.NG);
                return false;
            }
        }
        #endregion

        #region DataGrid

        /// <summary>
        /// Binds a copy of dTable to the grid with every column turned into a string column, so
        /// generated columns show plain text and the width calculation can use ToString on each
        /// cell.
        /// </summary>
        public static void SetDataGrid(DataGridView dGrid, DataTable dTable)
        {
            try
            {
                // Removing the handler before adding it keeps exactly one subscription, however
                // often the same grid is refilled.
                dGrid.AutoGeneratingColumn -= dGrid_AutoGeneratingColumn;
                dGrid.AutoGeneratingColumn += new AutoGeneratingColumnEventHandler(dGrid_AutoGeneratingColumn);

                // Clone copies only the schema. The column types must be changed before any row is
                // imported, because a column's type cannot change once it holds data.
                DataTable DT = dTable.Clone();
                foreach (DataColumn col in DT.Columns)
                {
                    if (col.DataType != typeof(string))
                    {
                        col.DataType = typeof(string);
                    }
                }
                foreach (DataRow row in dTable.Rows)
                {
                    DT.ImportRow(row);
                }
                dGrid.ItemsSource = DT;
                dGrid.SelectedItem = null;
            }
            catch
            {
                // On any failure the grid is emptied instead of keeping stale rows.
                dGrid.ItemsSource = null;
            }
        }
        /// <summary>
        /// Sizes each generated column to its widest content. The width starts from the caption's
        /// width and is raised to the widest cell, then scaled by 1.6. For example, a caption width
        /// of 40 and a longest cell of 70 give 112. MinWidth 65 keeps short columns usable. Any
        /// exception is swallowed and leaves the column's default caption and width.
        /// </summary>
        static void dGrid_AutoGeneratingColumn(object sender, AutoGeneratingColumnEventArgs e)
        {
            try
            {
                e.Column.MinWidth = 65;
                // Reads the rows back from the grid's ItemsSource, which SetDataGrid has set to
                // the string copy.
                DataTable dt = ((DataGridView)sender).ItemsSource as DataTable;
                string ColName = e.Column.FieldName;
                string ColCaption = GetMessageStr(ColName);
                double MaxLength = Global_Variable.DroidSvr.CalculateWidth(ColCaption);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    double ColWidth = Global_Variable.DroidSvr.CalculateWidth(dt.Rows[i][ColName].ToString());
                    if (MaxLength < ColWidth)
                        MaxLength = ColWidth;
                }

                e.Column.Caption = ColCaption;
                e.Column.Width = new GridLength(MaxLength * 1.6);
                e.Column.IsReadOnly = true;
            }
            catch { }
        }

        /// <summary>
        /// Recomputes widths with the same caption-or-widest-cell times 1.6 rule as column
        /// generation, for a grid whose data has changed. Columns of dTable that the grid does not
        /// have are skipped.
        /// </summary>
        public static void ResizeDataGrid(DataGridView dGrid, DataTable dTable)
        {
            try
            {
                if (dGrid.ItemsSource == null || dTable == null)
                {
                    return;
                }
                for (int i = 0; i < dTable.Columns.Count; i++)
                {
                    double MaxLength = 1;
                    string ColName = dTable.Columns[i].ColumnName;
                    string ColCaption = GetMessageStr(ColName);
                    MaxLength = Global_Variable.DroidSvr.CalculateWidth(ColCaption);
                    for (int j = 0; j < dTable.Rows.Count; j++)
                    {
                        double ColWidth = Global_Variable.DroidSvr.CalculateWidth(dTable.Rows[j][ColName].ToString());
                        if (MaxLength < ColWidth)
                            MaxLength = ColWidth;
                    }
                    GridColumn column = dGrid.Columns.GetColumnByFieldName(ColName);
                    if (column != null)
                        column.Width = new GridLength(MaxLength * 1.6);
                }

                dGrid.SelectedItem = null;
            }
            catch { }
        }
        #endregion

        #region Resource

        /// <summary>
        /// Turns a column or message code into a localized caption. Underscores become spaces
        /// before the lookup, so "LOT_NO" is searched as "LOT NO". If no row matches, "LOT NO" is
        /// returned. When dtLanguage is missing or empty, the code comes back unchanged,
        /// underscores included.
        /// </summary>
        public static string GetMessageStr(string sCode)
        {
            string str = sCode;
            try
            {
                if (Global_Variable.dtLanguage == null || Global_Variable.dtLanguage.Rows.Count == 0)
                {
                    return str;
                }
                sCode = sCode.Replace('_', ' ');
                // Single quotes are doubled so a code containing an apostrophe stays a valid
                // DataTable.Select filter literal.
                DataRow[] drs = Global_Variable.dtLanguage.Select(string.Format("CODE = '{0}'", sCode.Replace("'", "''")));
                if (drs.Length != 0)
                {
                    str = drs[0]["NAME"].ToString();
                }
                else
                {
                    str = sCode;
                }
            }
            catch
            {
                str = sCode;
            }
            return str;
        }

        /// <summary>
        /// Reads a string from the app's resource file. A missing or empty entry returns the key
        /// itself, so callers always get displayable text.
        /// </summary>
        public static string GetResourceStr(string str)
        {
            string vStr = "";

            ResourceManager manager = new ResourceManager(typeof(TELROTRA.Resx.AppResources));

            vStr = manager.GetString(str);

            if (String.IsNullOrEmpty(vStr))
            {
                vStr = str;
            }

            return vStr;
        }
        #endregion

        #region DataTable method

        /// <summary>
        /// Goes through DefaultView, so any sort or row filter set on the view is kept. The false
        /// argument keeps duplicate rows, and only the named columns are copied, in the order
        /// given.
        /// </summary>
        public static DataTable DataViewToTable(DataTable dt, params string[] columns)
        {

            return dt.DefaultView.ToTable(false, columns);
        }
        #endregion

        #region Sound Method

        /// <summary>
        /// Sound failures are swallowed, so a missing audio file never interrupts the message or
        /// check that asked for the sound.
        /// </summary>
        public static void GpPlaySound(Sound sound)
        {
            try
            {
                Global_Variable.DroidSvr.PlayAudioFile(sound);
            }
            catch
            {

            }
        }
        #endregion

        #region Check Method

        /// <summary>
        /// Treats the server as reachable only when a GET on the URL returns a success status
        /// within 5 seconds. With IsLoading, it shows its own loading page while it waits.
        /// </summary>
        public static Task<bool> WebAccessible(String url, bool IsLoading = false)
        {
            return Task.Run(async () =>
            {
                bool isResponse = false;
                try
                {
                    if (IsLoading)
                    {
                        PopupNavigation.Instance.PushAsync(new LoadingPage()).Wait(1);
                    }
                    HttpClient client = new HttpClient()
                    {
                        Timeout = TimeSpan.FromSeconds(5),
                    };
                    HttpResponseMessage response = await client.GetAsync(url);
                    isResponse = response.IsSuccessStatusCode;
                    if (IsLoading)
                    {
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            await PopupNavigation.Instance.PopAllAsync();
                    }
                }
                catch(Exception e)
                {
                    // On failure every popup is cleared, including a loading page pushed by
                    // ExecuteDBWebService_PDA, and a network alert naming the URL is shown.
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAllAsync();
                    ClsModule.GpMsgBox("Network failed", "Please reconfigure the server ip. ("+ url+")");
                    isResponse = false;
                }
                return isResponse;
            });
        }
        #endregion

        #region Method

        /// <summary>
        /// Puts scanned text into the focused editor, or, if none has focus, into the first empty
        /// one. A null scan is written as empty text, and text is uppercased. If every editor is
        /// filled and none is focused, the scan is dropped.
        /// </summary>
        public static void ScanEditText(List<TextEdit> TextEditList, string scanText = null)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TextEdit textedit;
                if (TextEditList.Where(x => x.IsFocused == true).Count() > 0)
                {
                    textedit = TextEditList.Where(x => x.IsFocused == true).FirstOrDefault();
                }
                else
                {
                    textedit = TextEditList.Where(x => string.IsNullOrEmpty(x.Text)).FirstOrDefault();
                }

                if (textedit != null)
                {
                    textedit.Text = (scanText ?? string.Empty).ToUpper();
                    textedit.SelectAll();
                    // After the text is set, EnterKeyboard is called on DroidSvr with the editor's
                    // text selected.
                    Global_Variable.DroidSvr.EnterKeyboard();
                }
            });
        }

        /// <summary>
        /// Moves focus to the editor after edit in the list and wraps to the first one after the
        /// last. If edit is not in the list, SkipWhile consumes everything and focus also goes to
        /// the first editor. An empty list throws inside the try and nothing happens.
        /// </summary>
        public static async void NextEditText(TextEdit edit, List<TextEdit> TextEditList)
        {
            try
            {
                // The 100 ms delay lets the current editor finish its own handling before focus
                // moves.
                await Task.Delay(100);
                TextEdit ute = TextEditList.SkipWhile(x => x != edit).Skip(1).FirstOrDefault();
                if (ute != null)
                {
                    ute.Focus();
                    ute.SelectAll();
                    return;
                }
                ute = TextEditList.FirstOrDefault();
                ute.Focus();
                ute.SelectAll();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only selects the text after a 100 ms delay. It does not move focus itself.
        /// </summary>
        public static async void SetFocus(TextEdit edit)
        {
            await Task.Delay(100);
            edit.SelectAll();
        }

        /// <summary>
        /// Returns the editor's text once line breaks are removed and it parses as a number under
        /// the current culture, writing that cleaned text back to the editor. Empty text becomes
        /// "0". Text that does not parse returns "0", but the editor keeps the cleaned, non-numeric
        /// text.
        /// </summary>
        public static string GfCheckNumeric(TextEdit textEdit)
        {
            try
            {
                if (textEdit.Text.Length == 0)
                {
                    textEdit.Text = "0";
                }
                textEdit.Text = textEdit.Text.Replace("\r\n", "").Trim();
                Convert.ToDouble(textEdit.Text);
                return textEdit.Text;
            }
            catch
            {

            }

            return "0";
        }

        /// <summary>
        /// Selects the item whose CODE equals WH_CD exactly, without trimming, or the first item
        /// when there is no match. ItemsSource must be the CommonData collection that GetCommonData
        /// binds.
        /// </summary>
        public static void GpSetWhcd(ComboBoxEdit comboBox, string WH_CD)
        {
            bool IsCheck = false;

            var items = comboBox.ItemsSource as ObservableCollection<CommonData>;
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].CODE == WH_CD)
                {
                    IsCheck = true;
                    comboBox.SelectedIndex = i;
                    break;
                }
            }

            if (!IsCheck && items.Count > 0)
                comboBox.SelectedIndex = 0;
        }

        public static bool GfCheckInt(String aStr)
        {
            try
            {
                double result = Convert.ToDouble(aStr);
                return true;
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// True when the text contains "MOD", "REM" or "MOV", or starts with "202" or "203". Text
        /// shorter than three characters makes Substring throw, which is caught, giving false.
        /// </summary>
        public static bool GfCheckOrder(String aStr)
        {
            try
            {
                if (aStr.IndexOf("MOD") > -1 || aStr.IndexOf("REM") > -1 || aStr.IndexOf("MOV") > -1 || aStr.IndexOf("MOV") > -1)
                {
                    return true;
                }
                else if (aStr.Substring(0, 3) == "202" || aStr.Substring(0, 3) == "203")
                {
                    return true;
                }
            }
            catch
            { }

            return false;
        }

        /// <summary>
        /// Asks the server for its current date. The first cell is read as an eight-character
        /// value: year in characters 0–3, month in 4–5 and day in 6–7, giving midnight of that day.
        /// </summary>
        public static async Task<DateTime> GetToday()
        {
            string[] vParamName = { "COCD", "PLANT_CD", "LANG_SET" };
            object[] vParamValue = { Global_Variable.Cocd, Global_Variable.PlantCd, Global_Variable.gsLangSet };

            DataSet ds = await ClsModule.ExecuteDBWebService_PDA("COMMON_GET_TODAY", vParamName, vParamValue, null);
            try
            {
                if (ClsModule.GfCheckDataSet(ds, false))
                {
                    int Year = int.Parse(ds.Tables[0].Rows[0][0].ToString().Substring(0, 4));
                    int Month = int.Parse(ds.Tables[0].Rows[0][0].ToString().Substring(4, 2));
                    int Date = int.Parse(ds.Tables[0].Rows[0][0].ToString().Substring(6, 2));

                    return new DateTime(Year, Month, Date);
                }
            }
            catch
            {

            }
            // Any failed call or parse falls back to the device clock, which also carries the time
            // of day, unlike the server branch.
            return System.DateTime.Now;
        }

        /// <summary>
        /// Normalizes raw scanner text. Div "A" maps the control characters 29, 30 and 4 to "@",
        /// "_" and "!" and trims the ends. Any other Div also strips every CR and LF, or, for text
        /// starting with "[)&gt;", returns only the sixth field split on character 29. Null input,
        /// or a "[)&gt;" text with fewer than six fields, returns null.
        /// </summary>
        public static string GetConvertBarcode(string LotNo, string Div)
        {
            try
            {
                string CR = Convert.ToChar(13).ToString();
                string LF = Convert.ToChar(10).ToString();

                string ASCII_29 = Convert.ToChar(29).ToString();
                string ASCII_30 = Convert.ToChar(30).ToString();
                string ASCII_4 = Convert.ToChar(4).ToString();

                string Replacestr_1 = "@";
                string Replacestr_2 = "_";
                string Replacestr_3 = "!";

                if (Div == "A")
                {
                    //text            
                    return LotNo.Replace(ASCII_29, Replacestr_1).Replace(ASCII_30, Replacestr_2).Replace(ASCII_4, Replacestr_3).Trim();
                }
                else
                {
                    //STRLOT : 250211125893-5
                    if (LotNo.Length >= 3 && LotNo.Substring(0, 3) == "[)>")
                    {
                        //2D 바코드 처리
                        return LotNo.Split(Convert.ToChar(29))[5];
                    }
                    else
                    {
                        //text 
                        return LotNo.Replace(ASCII_29, Replacestr_1).Replace(ASCII_30, Replacestr_2).Replace(ASCII_4, Replacestr_3)
                            .Replace(CR, "").Replace(LF, "").Trim();
                    }
                }

            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Opens the camera scanner for one editor on the main thread. A non-empty result is
        /// uppercased into the editor, which is then focused, and 100 ms later EnterKeyboard is
        /// called on DroidSvr. A cancelled or empty scan leaves the editor as it was.
        /// </summary>
        public static void LoadCameraScanner(TextEdit edit)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IsScanning)
                    return;

                var hasCameraPermission = await BarcodeScanner.Mobile.XamarinForms.Methods.AskForRequiredPermission();

                if (hasCameraPermission)
                {
                    IsScanning = true;
                    ScannerPage popup = new ScannerPage();
                    await PopupNavigation.Instance.PushAsync(popup);
                    // IsScanning is cleared as soon as the popup is on screen, so the guard only
                    // covers the permission prompt and the push, not the whole time the scanner is
                    // open.
                    IsScanning = false;
                    string _barcodeResult = await popup.PopupClosedTask;
                    popup = null;

                    if (!string.IsNullOrEmpty(_barcodeResult))
                    {
                        edit.Text = _barcodeResult.ToUpper();
                        edit.Focus();
                        await Task.Delay(100);
                        Global_Variable.DroidSvr.EnterKeyboard();
                    }
                }
                else
                {
                    DisplayAlert("Alert", "You have to provide Camera permission");
                    IsScanning = false;
                }
            });

        }

        /// <summary>
        /// Awaitable form of the scanner for callers that handle the text themselves. It returns ""
        /// when a scan is already starting or permission is refused. Unlike the editor overload, it
        /// does not uppercase the result.
        /// </summary>
        public static async Task<string> LoadCameraScanner()
        {
            if (IsScanning)
                return "";

            var hasCameraPermission = await BarcodeScanner.Mobile.XamarinForms.Methods.AskForRequiredPermission();

            if (hasCameraPermission)
            {
                IsScanning = true;
                ScannerPage popup = new ScannerPage();
                await PopupNavigation.Instance.PushAsync(popup);
                IsScanning = false;
                return await popup.PopupClosedTask;
            }
            else
            {
                DisplayAlert("Alert", "You have to provide Camera permission");
                IsScanning = false;
                return "";
            }
        }

        /// <summary>
        /// Compares the server's update.xml with the installed build and offers an update. It
        /// returns false when permission is refused, the server is unreachable, no newer version
        /// exists or anything throws. After the user picks Update it returns true, even though the
        /// download has only been started, and on non-Android platforms no download happens.
        /// </summary>
        public static async Task<bool> CheckVersion(bool versionCheckClick)
        {
            try
            {
                bool _downloadGranted = await AskForDownloadPermission();
                if (!_downloadGranted)
                {
                    return false;
                }

                bool isWebAccessible = await WebAccessible(Global_Variable.WebUrl, true);
                if (!isWebAccessible)
                {
                    return false;
                }

                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(Global_Variable.AutoUpdateUrl + "update.xml");

                // Only the first PDAUpdate element is read. Its ReleaseNote, VersionCode,
                // AppVersion and AndroidPath children must each have a text node, or the resulting
                // exception makes the method return false.
                var xName = xDoc.GetElementsByTagName("PDAUpdate");
                AppVersionData updatedVersion = new AppVersionData
                {
                    ReleaseNotes = xName[0]["ReleaseNote"].FirstChild.Value,
                    VersionCode = int.Parse(xName[0]["VersionCode"].FirstChild.Value),
                    AppVersion = xName[0]["AppVersion"].FirstChild.Value,
                    AndroidPath = Global_Variable.AutoUpdateUrl + xName[0]["AndroidPath"].FirstChild.Value

                };

                // VersionCode is compared numerically with the installed build number. For
                // example, server 12 against installed "11" shows the prompt, while 11 or lower
                // goes to the latest-version branch.
                if (updatedVersion.VersionCode > Int32.Parse(VersionTracking.CurrentBuild))
                {
                    bool isUpdate = false;


                    isUpdate = await Application.Current.MainPage.DisplayAlert("New version " + updatedVersion.AppVersion, "Release notes : \n" + updatedVersion.ReleaseNotes, "Update", "Skip");

                    if (isUpdate)
                    {
                        #region Update

                        try
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                WebRequest.DefaultWebProxy = null; //PROXY 설정
                                // The APK is always written to the same file name in the public
                                // download folder, so each update replaces the previous download.
                                string installPath = Path.Combine(Global_Variable.DroidSvr.GetPublicDownloadPath(), "APK.APK");
                                
                                using (WebClient wc = new WebClient())
                                {
                                    UpdatingPage popup = new UpdatingPage();
                                    // The progress popup is pushed on the main thread. If its
                                    // closed task returns true, the download is cancelled, which
                                    // sends DownloadFileCompleted through the Cancelled branch.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await PopupNavigation.Instance.PushAsync(popup);
                                        if (await popup.PopupClosedTask)
                                        {
                                            wc.CancelAsync();
                                        }
                                    });
                                    wc.DownloadProgressChanged += (sender, e) =>
                                    {
                                        popup.SetUpdate(e.ProgressPercentage);
                                    };

                                    // On completion all popups are cleared first. Installation is
                                    // attempted only when the download was neither cancelled nor
                                    // failed.
                                    wc.DownloadFileCompleted += async (sender, e) =>
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                                                await PopupNavigation.Instance.PopAllAsync();
                                        });
                                        if (e.Cancelled)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("", "Update failed", "OK");
                                        }
                                        else if (e.Error != null)
                                        {
                                            await Application.Current.MainPage.DisplayAlert("", "Update error", "OK");
                                        }
                                        else
                                        {
                                            await Global_Variable.DroidSvr.InstallApp(installPath);
                                        }
                                    };

                                    wc.Proxy = null; //PROXY 설정
                                    wc.DownloadFileAsync(new Uri(updatedVersion.AndroidPath), installPath);

                                }
                            }

                        }
                        catch(Exception ex)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Application.Current.MainPage.DisplayAlert("", "Update failed", "OK");
                            });
                        }
                        #endregion

                        return isUpdate;
                    }

                }
                else
                {
                    // The "already latest" alert appears only for a check the user asked for, so
                    // automatic checks stay silent.
                    if (versionCheckClick)
                    {
                        DisplayAlert("Version check", "Latest version already installed.");
                    }
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Asks DroidSvr for the permission required before the update file is downloaded.
        /// </summary>
        public static async Task<bool> AskForDownloadPermission()
        {
            return await Global_Variable.DroidSvr.AskForRequiredPermission();
        }

        /// <summary>
        /// Asks the scanner library for the camera permission it needs.
        /// </summary>
        public static async Task<bool> AskForCameraPermission()
        {
            return await Methods.AskForRequiredPermission();
        }

        /// <summary>
        /// Closes all popups if any are open, otherwise leaves the current page without animation.
        /// RunIsBusyTaskAsync makes a fast double tap do only one of these.
        /// </summary>
        public async static void BackBtnClick()
        {
            await RunIsBusyTaskAsync(async () =>
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAllAsync(true);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PopAsync(false);
                }
            });
        }

        /// <summary>
        /// Pushes a page on the main navigation stack without animation.
        /// </summary>
        public async static Task NavigationPushAsync(Page page)
        {
            await Application.Current.MainPage.Navigation.PushAsync(page, false);
        }

        /// <summary>
        /// Leaves the current page of the main navigation stack without animation.
        /// </summary>
        public async static Task NavigationPopAsync()
        {
            await Application.Current.MainPage.Navigation.PopAsync(false);
        }

        /// <summary>
        /// Opens the settings popup. When its closed task returns true and editors were passed,
        /// their keyboard and camera-icon settings are applied again.
        /// </summary>
        public async static void MenuPopup(List<TextEdit> lists = null)
        {
            await RunIsBusyTaskAsync(async () =>
            {
                SettingsPage popup = new SettingsPage();
                await PopupNavigation.Instance.PushAsync(popup);

                if (await popup.PopupClosedTask)
                {
                    if(lists != null)
                        KeyboardSetting(lists);
                }
            });
        }

        /// <summary>
        /// Removing and re-adding NoKeyboardEffect detaches and re-attaches it, so its attach logic
        /// runs again after settings change. The end icon follows Global_Variable.Camera.
        /// </summary>
        public static void KeyboardSetting(List<TextEdit> lists)
        {
            foreach (TextEdit ute in lists)
            {
                NoKeyboardEffect Ncb = ute.Effects.OfType<NoKeyboardEffect>().FirstOrDefault();
                if (Ncb != null)
                {
                    ute.Effects.Remove(Ncb);
                    ute.Effects.Add(Ncb);
                }
                ute.IsEndIconVisible = Global_Variable.Camera;
            }
        }
        /// <summary>
        /// Set while a RunIsBusyTaskAsync action runs, and shared by every caller of it.
        /// </summary>
        private static bool IsBusy { get; set; }
        /// <summary>
        /// Drops calls made while another one is running. The action is an Action, so an async
        /// lambda runs only until its first await. IsBusy is cleared 200 ms after that point, not
        /// when the lambda's remaining work completes.
        /// </summary>
        public async static Task RunIsBusyTaskAsync(Action awaitableTask)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                awaitableTask.Invoke();
                await Task.Delay(200);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Passes the message to DroidSvr.ShowToast.
        /// </summary>
        public static void ShowToast(string msg)
        {
            Global_Variable.DroidSvr.ShowToast(msg);
        }

        #endregion
    }
}
