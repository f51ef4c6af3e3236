/*
 * Builds this page's whole layout in code rather than XAML, and assigns the named controls so the
 * page's handlers can read and update them. A fixed 50-unit header row holds the back button, two
 * labels and the menu button. Below it, a scrolling grid stacks seven editors and one read-only
 * field, with a save row at the bottom. Each control's event is hooked here once, when the control
 * is created, so the handlers can rely on the fields already being set. Colours and the camera
 * flag come from application resources.
 */
using Xamarin.Forms;

using DevExpress.XamarinForms.Editors;

using TELROTRA.Effects;
using TELROTRA.Resx;

namespace TELROTRA.PP
{
	public partial class PP0071 : ContentPage
	{
		private void InitializeComponent ()
		{
			// Each resource lookup below unboxes with a cast, so every key used must exist and
			// hold the expected type (Color or bool); otherwise building the page throws.
			var resources = Application.Current.Resources;
			var commonColor = (Color)resources["CommonColor"];

			// The built-in navigation bar is hidden because the header grid replaces it, so
			// leaving the page depends on BackButton_Clicked.
			NavigationPage.SetHasNavigationBar (this, false);
			BackgroundColor = (Color)resources["AppBackgroundColor"];

			// Page header: back button, title, warehouse title, menu button
			var backButton = new SimpleButton
			{
				Padding = new Thickness (0, 18, 0, 18),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				CornerRadius = new CornerRadius (0),
				Icon = "back",
				IconColor = Color.Black
			};
			backButton.Clicked += BackButton_Clicked;
			Grid.SetColumn (backButton, 0);

			TITLE = new Label
			{
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 16
			};
			Grid.SetColumn (TITLE, 1);

			WH_TITLE = new Label
			{
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = 16
			};
			Grid.SetColumn (WH_TITLE, 2);

			var menuButton = new SimpleButton
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				CornerRadius = new CornerRadius (0),
				Icon = "menu",
				IconColor = Color.Black
			};
			menuButton.Clicked += Menu_Clicked;
			Grid.SetColumn (menuButton, 3);

			var headerGrid = new Grid
			{
				Padding = new Thickness (0, 0, 0, 0),
				VerticalOptions = LayoutOptions.StartAndExpand,
				RowSpacing = 0
			};
			// The header has four columns. The two 50-unit columns keep both icon buttons a fixed
			// size, WH_TITLE's Auto column fits its text, and TITLE's star column takes what is
			// left. For example, on a 360-wide header with an 80-wide WH_TITLE, TITLE gets 180
			// less any column spacing.
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (50) });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (50) });
			headerGrid.Children.Add (backButton);
			headerGrid.Children.Add (TITLE);
			headerGrid.Children.Add (WH_TITLE);
			headerGrid.Children.Add (menuButton);
			// This sets the header's row in pageGrid, not in its own grid.
			Grid.SetRow (headerGrid, 0);

			// Input fields
			PROC_DIV = new ComboBoxEdit
			{
				Prefix = AppResources.WORKDIV,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor
			};
			Grid.SetRow (PROC_DIV, 0);

			LOC_CD = new TextEdit
			{
				Text = "",
				Prefix = AppResources.LOCATION,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor,
				BackgroundColor = (Color)resources["ScanBackground"],
				EndIcon = "scan",
				IsEndIconVisible = (bool)resources["EnableCamera"]
			};
			LOC_CD.Completed += LOC_CD_Completed;
			LOC_CD.EndIconClicked += Scanner_Clicked;
			LOC_CD.Effects.Add (new NoKeyboardEffect ());
			Grid.SetRow (LOC_CD, 1);

			ITEMCD = new ComboBoxEdit
			{
				Prefix = AppResources.ITEMCD,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor
			};
			ITEMCD.SelectionChanged += ITEMCD_SelectionChanged;
			Grid.SetRow (ITEMCD, 2);

			ITEMNM = new TextEdit
			{
				Text = "",
				Prefix = AppResources.ITEMNAME,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor,
				IsReadOnly = true,
				ClearIconVisibility = IconVisibility.Never
			};
			Grid.SetRow (ITEMNM, 3);

			UNIT_QTY = new TextEdit
			{
				Text = "",
				Prefix = AppResources.UNIT_QTY,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor,
				IsReadOnly = true,
				ClearIconVisibility = IconVisibility.Never
			};
			Grid.SetRow (UNIT_QTY, 4);

			BOX_QTY = new TextEdit
			{
				Text = "",
				Prefix = AppResources.BOX_QTY,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor,
				Keyboard = Keyboard.Numeric
			};
			Grid.SetRow (BOX_QTY, 5);

			LINE_WH = new ComboBoxEdit
			{
				Prefix = AppResources.LINE_WH,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor
			};
			// LINE_WH is the only combo besides ITEMCD with a selection handler. PROC_DIV and
			// LINE_CD are read only when the handlers need their values.
			LINE_WH.SelectionChanged += LINE_WH_SelectionChanged;
			Grid.SetRow (LINE_WH, 6);

			LINE_CD = new ComboBoxEdit
			{
				Prefix = AppResources.LINE_CD,
				AffixColor = commonColor,
				AffixFontSize = 18,
				TextFontSize = 18,
				AffixIndent = 10,
				BorderThickness = 1,
				CornerRadius = new CornerRadius (10),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FocusedBorderColor = commonColor,
				BorderColor = commonColor
			};
			Grid.SetRow (LINE_CD, 7);

			// Save button and running total
			BUTTON_OK = new SimpleButton
			{
				Text = AppResources.Save,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				CornerRadius = new CornerRadius (10),
				BackgroundColor = (Color)resources["MenuButtonColor"],
				TextColor = (Color)resources["MenuTextColor"]
			};
			// The save handler is wired here, and WORKTOTAL starts at "0" until code updates it.
			BUTTON_OK.Clicked += BUTTON_OK_Clicked;
			Grid.SetColumn (BUTTON_OK, 0);

			WORKTOTAL = new Label
			{
				Text = "0",
				TextColor = Color.Black,
				FontSize = 15,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetColumn (WORKTOTAL, 1);

			var buttonGrid = new Grid
			{
				VerticalOptions = LayoutOptions.End
			};
			buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			// The total sits in a fixed 50-unit column, so the button stretches over the rest of
			// the width and a long total is clipped rather than resizing the button.
			buttonGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (50) });
			buttonGrid.Children.Add (BUTTON_OK);
			buttonGrid.Children.Add (WORKTOTAL);
			Grid.SetRow (buttonGrid, 8);

			var inputGrid = new Grid
			{
				Padding = new Thickness (10, 0, 10, 10),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			// Nine fixed 50-unit rows cover rows 0–8 used by the SetRow calls above. Adding a
			// field means adding a row here too, or the new child will overlap another one. The
			// content is at least 450 units tall plus spacing and padding, which is why it sits
			// inside a ScrollView.
			for (int i = 0; i < 9; i++)
			{
				inputGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });
			}
			inputGrid.Children.Add (PROC_DIV);
			inputGrid.Children.Add (LOC_CD);
			inputGrid.Children.Add (ITEMCD);
			inputGrid.Children.Add (ITEMNM);
			inputGrid.Children.Add (UNIT_QTY);
			inputGrid.Children.Add (BOX_QTY);
			inputGrid.Children.Add (LINE_WH);
			inputGrid.Children.Add (LINE_CD);
			inputGrid.Children.Add (buttonGrid);

			var scrollView = new ScrollView
			{
				Content = inputGrid
			};
			Grid.SetRow (scrollView, 1);

			var pageGrid = new Grid
			{
				Padding = new Thickness (0),
				RowSpacing = 0
			};
			pageGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });
			// The star row gives the scrolling area all the height left below the 50-unit header.
			pageGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			pageGrid.Children.Add (headerGrid);
			pageGrid.Children.Add (scrollView);

			Content = pageGrid;
		}
	}
}
