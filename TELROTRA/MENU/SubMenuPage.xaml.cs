/*
 * Shows the child menu entries under a parent menu and opens the page for whichever entry is
 * tapped. The constructor fills the header labels and binds a SubMenuViewModel, which loads the
 * entries from the PDA_COMMON_GET_SUB_MENU web-service call into DataList. Tapping an entry sets
 * the shared page title and pushes a page built by reflection from its MENUCD. Load and navigation
 * errors are shown as message boxes. The hardware back key and the on-screen back button both go
 * through ClsModule.BackBtnClick.
 */
using TELROTRA.Data;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MENU
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubMenuPage : ContentPage
    {
        public SubMenuPage(MenuData data)
        {
            InitializeComponent();

            SubTitle.Text = data.MENU_NAME;
            WH_TITLE.Text = Global_Variable.gsWhDiv;
            // Creating the view model starts the submenu query, so the list fills in after the
            // page is already bound.
            this.BindingContext = new SubMenuViewModel(data);
        }

        protected override bool OnBackButtonPressed()
        {
            BackButton_Clicked(null, null);
            // Returning true cancels the default back navigation, leaving ClsModule.BackBtnClick
            // as the only back handling.
            return true;
        }

        //Event - CommandItem Click
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup();
        }

        #region Class - SubMenuViewModel
        public class SubMenuViewModel : INotifyPropertyChanged
        {
            #region 생성자
            public SubMenuViewModel(MenuData mainMenuData)
            {
                DataList = new ObservableCollection<MenuData>();

                // GetSubMenu is async void, so the constructor returns before any rows arrive.
                // DataList stays the empty collection until the query result replaces it, and
                // failures are caught inside GetSubMenu instead of reaching the caller.
                GetSubMenu(mainMenuData);

                //프로그램 실행
                SelectedCommand = new Command<MenuData>(async (data) => await ClsModule.RunIsBusyTaskAsync(async () =>
                {
                    // The title is set before the push, so it changes even when the push then
                    // throws. For example, a MENU_NAME of "Stock" with a MENUCD of "ST01" gives
                    // "Stock(ST01)".
                    try
                    {
                        //Title String
                        Global_Variable.gsPageTitle = (data.MENU_NAME + "(" + data.MENUCD + ")");
                        // The page type is resolved by name as "TELROTRA." + first two characters
                        // of MENUCD + "." + MENUCD, so MENUCD must match an existing page class in
                        // a namespace named by its own prefix. A MENUCD shorter than two
                        // characters, or with no matching type, throws and lands in the catch
                        // below.
                        await ClsModule.NavigationPushAsync((Page)Activator.CreateInstance(Type.GetType("TELROTRA." + data.MENUCD.Substring(0, 2) + "." + data.MENUCD)));
                    }
                    catch (Exception ex)
                    {
                        ClsModule.GpMsgBox(ex.Message, "Exception");
                    }
                }));

                LongSelectedCommand = new Command(() =>
                {
                    //LongTouch Event
                });
            }
            #endregion

            #region Binding Data
            private ObservableCollection<MenuData> dataList;
            public ObservableCollection<MenuData> DataList
            {
                get
                {
                    return dataList;
                }
                set
                {
                    dataList = value;
                    // Loading replaces the whole collection rather than adding to it, so this
                    // notification is what makes the bound list show the new rows.
                    OnPropertyChanged();
                }
            }

            public ICommand SelectedCommand { get; }

            public ICommand LongSelectedCommand { get; }

            #region 서브메뉴
            private async void GetSubMenu(MenuData data)
            {
                try
                {
                    string[] param_name = { "COCD", "MENU_DIV", "USER_ID", "LANG_SET" };
                    // Values are matched to the names above by position, so both arrays must keep
                    // the same order.
                    object[] param_value = { Global_Variable.Cocd, data.MENUCD, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                    DataSet result = await ClsModule.ExecuteDBWebService_PDA("PDA_COMMON_GET_SUB_MENU", param_name, param_value);
                    // When the DataSet check fails, the list keeps the empty collection created in
                    // the constructor.
                    if (ClsModule.GfCheckDataSet(result))
                        DataList = GetTableData(result.Tables[0]);
                }
                catch (Exception ex)
                {
                    ClsModule.GpMsgBox(ex.Message, "SubMenuList");
                }
            }
            #endregion

            //Table 조회
            private ObservableCollection<MenuData> GetTableData(DataTable dt)
            {
                ObservableCollection<MenuData> resultDt = new ObservableCollection<MenuData>();

                foreach (DataRow dr in dt.Rows)
                {
                    // Rows whose MENUCD is exactly "BACK" (case-sensitive) are dropped. A DBNull
                    // code is not equal to "BACK", so that row is kept with an empty MENUCD.
                    if (!dr["MENUCD"].Equals("BACK"))
                    {
                        // A missing MENU_NAME, MENUCD or SEQ column throws here, and the exception
                        // is reported by the catch in GetSubMenu.
                        MenuData temp = new MenuData()
                        {
                            MENU_NAME = dr["MENU_NAME"].ToString(),
                            MENUCD = dr["MENUCD"].ToString(),
                            SEQ = dr["SEQ"].ToString(),
                        };

                        resultDt.Add(temp);
                    }
                }

                // Entries keep the row order returned by the query.
                return resultDt;
            }
            #endregion
            #region Default Function
            public event PropertyChangedEventHandler PropertyChanged;
            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                // From the DataList setter, CallerMemberName supplies "DataList" as the property
                // name.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
        #endregion
    }
}
