/*
 * Shows an inventory-count lookup page where the user picks a warehouse, a date and a count
 * sequence, and Start opens MM0080_1 with those three values. Each time the page appears, InitForm
 * fills the warehouse combo and calls GetInvChkSeq, and SelectionChanged calls GetInvChkSeq again.
 * GetInvChkSeq queries the PDA web service for the chosen warehouse and date, fills CHK_SEQ with
 * the choices 1 to SEQ, and records the location flag in the static m_IsLocation. Two flags
 * coordinate this: m_IsStart holds off fetches until InitForm has finished once, and m_isFind
 * stops SelectionChanged from starting a fetch while one is running.
 */
using DevExpress.XamarinForms.Core;
using TELROTRA.Data;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MM
{
    /// <summary>
    /// 재고실사 조회 화면
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MM0080 : ContentPage
    {    
        #region △ Property 선언부분(시작) △
        /// <summary>
        /// Stays false until InitForm finishes its first pass, and both SelectionChanged and
        /// GetInvChkSeq do nothing while it is false.
        /// </summary>
        private bool m_IsStart = false; //화면 로딩시 강제호출 방어
        /// <summary>
        /// True only while GetInvChkSeq is querying. Its finally block resets it, so an exception
        /// cannot leave SelectionChanged blocked.
        /// </summary>
        private bool m_isFind = false;  //강제호출
        #endregion △ Property 선언부분(종료) △

        #region ☆ Global_Variable ☆
        /// <summary>
        /// Being static, the value from the last query outlives this page instance. It is set false
        /// when LOC_YN is N or no data comes back, and true otherwise.
        /// </summary>
        public static bool m_IsLocation = false; // 로케이션 사용구분(Y/N)
        #endregion

        #region ☆ Init Part ☆

        /// <summary>
        ///  화면 처음 초기화
        /// </summary>
        public MM0080()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 화면 Load시 Binding || SetData
        /// </summary>
        protected override void OnAppearing()
        {
            InitForm();
        }

        /// <summary>
        /// 화면 화면 사라질 시 작업 || SetData
        /// </summary>
        protected override void OnDisappearing()
        {            
        }
        #endregion

        #region ☆ Evnet Part ☆
        /// <summary>
        /// 물리적 뒤로 가기버튼 이벤트
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true tells Xamarin.Forms the press is handled, so the default page pop
            // does not happen and navigation is left to ClsModule.BackBtnClick.
            return true;
        }

        /// <summary>
        /// 뒤로가기 버튼 이벤트
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {            
            ClsModule.BackBtnClick();
        }

        /// <summary>
        /// 메뉴호출(Pop-up)
        /// </summary>
        private void Menu_Clicked(object sender, EventArgs e)
        {
            //선택화면 폼 읽기
            ClsModule.MenuPopup(null);
        }

        /// <summary>
        /// 재고 실사등록
        /// </summary>
        private async void Start_Clicked(object sender, System.EventArgs e)
        {
            await ClsModule.RunIsBusyTaskAsync(async () =>
            {
                try
                {
                    #region ● Validation Check
                    // The pattern match checks the type and binds mWH in one step. A warehouse
                    // must be selected and displayed before the date or sequence is read.
                    if (!(WH_CD.SelectedItem is CommonData mWH)
                            || string.IsNullOrEmpty(WH_CD.DisplayText))
                    {
                        ClsModule.GpMsgBox("MSG226");
                        return;
                    }

                    string mWh = mWH.CODE;
                    DateTime mDate = (DateTime)DATE.Date;

                    if (CHK_SEQ.SelectedItem == null
                        || string.IsNullOrEmpty(CHK_SEQ.DisplayText))
                    {
                        ClsModule.GpMsgBox("Selected SEQ!!!", "CHECK");
                        return;
                    }


                    // The selected item is one of the strings built in GetInvChkSeq, so ToString
                    // yields the sequence number as text, for example "2".
                    string mChkSeq = CHK_SEQ.SelectedItem.ToString();

                    #endregion ● Validation Check

                    // Opens MM0080_1 with the warehouse code, date and sequence text. Each failed
                    // check above returns before reaching this point.
                    await ClsModule.NavigationPushAsync(new MM0080_1(mWh, mDate, mChkSeq));
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "Start_Clicked");
                }
            });            
        }

        /// <summary>
        /// 물류센터 변경시 자동 SEQ 불러오기
        /// </summary>
        private async void SelectionChanged(object sender, EventArgs e)
        {
            // Ignores events raised before the first load completes and while a fetch is in
            // progress, so changes made during loading or fetching do not start another query.
            if (m_IsStart && !m_isFind)
            {
                await GetInvChkSeq();
            }
        }

        #endregion

        #region ☆ Basic Function Part ☆

        /// <summary>
        /// 초기화 Function
        /// </summary>
        public async void InitForm()
        {
            try
            {
                //타이틀 설정
                TITLE.Text = Global_Variable.gsPageTitle;
                WH_TITLE.Text = Global_Variable.gsWhDiv;

                #region ● Combo Data Setting
                // 창고코드
                await ClsModule.GetCommonData(WH_CD, "ALL_PER_WH_CD", "", "", "");
                #endregion ● Combo Data Setting

                //재고실사 정보
                await GetInvChkSeq();
                // Set after the first pass. From here on, GetInvChkSeq and SelectionChanged run
                // their queries.
                m_IsStart = true;
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "Init");
            }
        }

        /// <summary>
        /// 재고 실사 정보
        /// </summary>
        private async Task GetInvChkSeq()
        {
            try
            {
                if (!m_IsStart)
                {
                    return;
                }

                #region ● Validation Check                
                if (!(WH_CD.SelectedItem is CommonData mWH)
                    || string.IsNullOrEmpty(WH_CD.DisplayText))
                {
                    ClsModule.GpMsgBox("MSG226");
                    return;
                }

                #endregion ● Validation Check

                string mWh = mWH.CODE;
                DateTime mDate = (DateTime)DATE.Date;

                // Raised before the service call so that SelectionChanged ignores events while the
                // results are applied to the controls.
                m_isFind = true;

                #region ● Setting SEQ 정보(해당 일자 창고 실사 정보)
                // Labels and values are matched by position, so both arrays must keep the same
                // order. S_DATE is sent as eight digits: year, then month, then day.
                string[] mlabel = new string[] { "COCD", "PLANT_CD", "S_DATE",
                                                 "WH_CD", "USER_ID", "LANG_SET"};
                object[] mValue = new object[] { Global_Variable.Cocd, Global_Variable.PlantCd, mDate.ToString("yyyyMMdd"),
                                                 mWh, Global_Variable.gsUserID, Global_Variable.gsLangSet};

                DataSet mDs = await ClsModule.ExecuteDBWebService_PDA("PDA_MM0080_GET_INV_CHK_SEQ", mlabel, mValue);

                // If the check fails, the SEQ list is left as it was and only the location flag is
                // cleared.
                if (ClsModule.GfCheckDataSet(mDs))
                {
                    // SEQ정보 셋팅
                    double mSeq;
                    // SEQ is parsed as a double and converted to int. If it cannot be parsed,
                    // CHK_SEQ keeps its previous items, but LOC_YN is still read.
                    if (double.TryParse(mDs.Tables[0].Rows[0]["SEQ"].ToString(), out mSeq))
                    {
                        int mDefault = Convert.ToInt32(mSeq);
                        ObservableCollection<string> mSeqList = new ObservableCollection<string>();
                        // Builds one entry per sequence. SEQ 3 gives "1", "2", "3", and the last
                        // one, "3", is preselected.
                        for (int i = 1; i <= mDefault; i++)
                        {
                            mSeqList.Add(i.ToString());
                        }

                        CHK_SEQ.ItemsSource = mSeqList;
                        // With SEQ 0 or less the loop adds nothing, the list is empty, and no item
                        // is selected here.
                        if (mDefault > 0)
                        {
                            CHK_SEQ.SelectedItem = mDefault.ToString();
                        }
                    }
                    // Only the exact text N disables locations. Any other value, including an
                    // empty one, enables them.
                    if (mDs.Tables[0].Rows[0]["LOC_YN"].ToString() == "N")
                    {
                        //로케이션 사용 미설정
                        m_IsLocation = false;
                    }
                    else
                    {
                        //로케이션 사용
                        m_IsLocation = true;
                    }
                }
                else
                {
                    //로케이션 사용 미설정
                    m_IsLocation = false;
                }
                #endregion ● Setting SEQ 정보(해당 일자 창고 실사 정보)
            }
            catch (Exception ex)
            {
                ClsModule.GpMsgBox(ex.Message, "PDA_MM0080_GET_INV_CHK_SEQ");
            }
            finally
            {
                m_isFind = false;
            }
        }
        #endregion
    }
}
