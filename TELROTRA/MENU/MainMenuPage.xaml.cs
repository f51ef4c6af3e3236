/*
 * Shows the main menu, titled with the global value gsWhDiv, and binds a nested view model that
 * loads its entries from a web service. The view model runs the menu query once when it is built.
 * Each returned row except the "BACK" entry becomes a MenuData item, and the finished list
 * replaces DataList. Tapping an item pushes a SubMenuPage for it. The hardware back button and the
 * back button's click handler both route to the shared back handler.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DevExpress.XamarinForms.Grid;
using TELROTRA.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TELROTRA.MENU
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        public MainMenuPage()
        {
            InitializeComponent();

            WH_TITLE.Text = Global_Variable.gsWhDiv;

            // GetMainMenu starts inside this constructor, so the request is already under way when
            // the page gets its binding context.
            BindingContext = new MainMenuViewModel();   
        }

        protected override bool OnBackButtonPressed()
        {
            // The handler ignores its arguments, so nulls are passed.
            BackButton_Clicked(null, null);
            // Returning true stops the platform's default back navigation, leaving
            // ClsModule.BackBtnClick to decide what happens.
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ClsModule.BackBtnClick();
        }

        private void Menu_Clicked(object sender, EventArgs e)
        {
            ClsModule.MenuPopup();
        }

        public class MainMenuViewModel : INotifyPropertyChanged
        {
            private ObservableCollection<MenuData> dataList;
            public ObservableCollection<MenuData> DataList
            {
                get => dataList;
                set
                {
                    dataList = value;
                    // The loaded menu reaches the view through this notification, because
                    // GetMainMenu assigns a whole new collection rather than adding to the
                    // existing one.
                    OnPropertyChanged();
                }
            }

            public ICommand SelectedCommand { get; }
            public ICommand LongSelectedCommand { get; }

            public MainMenuViewModel()
            {
                DataList = new ObservableCollection<MenuData>();
                // GetMainMenu is async void, so the constructor returns before the data arrives
                // and the empty collection from the line above is shown meanwhile.
                GetMainMenu();

                SelectedCommand = new Command<MenuData>(async data =>
                {
                    await ClsModule.RunIsBusyTaskAsync(async () =>
                    {
                        await ClsModule.NavigationPushAsync(new SubMenuPage(data));
                    });
                });

                LongSelectedCommand = new Command(() =>
                {

                });
            }

            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            async void GetMainMenu()
            {
                try
                {
                    var sPgmID = "PDA_COMMON_GET_MAIN_MENU";
                    var vKey = new string[] { "COCD", "USER_ID", "LANG_SET" };
                    var vValue = new object[] { Global_Variable.Cocd, Global_Variable.gsUserID, Global_Variable.gsLangSet };

                    var dsRecv = await ClsModule.ExecuteDBWebService_PDA(sPgmID, vKey, vValue);

                    // If GfCheckDataSet rejects the result, or the first table has no rows,
                    // DataList stays empty.
                    if (ClsModule.GfCheckDataSet(dsRecv))
                    {
                        if(dsRecv.Tables[0].Rows.Count > 0)
                        {
                            DataList = GetTableData(dsRecv.Tables[0]);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are reported through GpMsgBox with the "MainMenuList" label instead
                    // of propagating.
                    ClsModule.GpMsgBox(e.Message, "MainMenuList");
                }
            }

            private ObservableCollection<MenuData> GetTableData(DataTable dt)
            {
                ObservableCollection<MenuData> pListItem = new ObservableCollection<MenuData>();

                foreach (DataRow dr in dt.Rows)
                {
                    // Rows keep their returned order minus "BACK": for MENUCD values HOME, BACK
                    // and STOCK, only HOME and STOCK are added.
                    if (dr["MENUCD"].Equals("BACK")) continue;
                    MenuData pItem = new MenuData
                    {
                        MENU_NAME = dr["MENU_NAME"].ToString(),
                        MENUCD = dr["MENUCD"].ToString(),
                        SEQ = dr["SEQ"].ToString()
                    };

                    pListItem.Add(pItem);
                }

                return pListItem;
            }
        }
    }
}
