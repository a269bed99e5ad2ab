#pragma warning disable 1591

namespace Fenrovo.Taltedex
{
	/// <summary>
	///  Application data resources
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{

		public partial class Layout
		{
			
			// aapt resource value: 0x7f050000
			public const int abc_action_bar_title_item = 2130968576;
			
			// aapt resource value: 0x7f050001
			public const int abc_action_bar_up_container = 2130968577;
			
			// aapt resource value: 0x7f050002
			public const int abc_action_menu_item_layout = 2130968578;
			
			// aapt resource value: 0x7f050003
			public const int abc_action_menu_layout = 2130968579;
			
			// aapt resource value: 0x7f050004
			public const int abc_action_mode_bar = 2130968580;
			
			// aapt resource value: 0x7f050005
			public const int abc_action_mode_close_item_material = 2130968581;
			
			// aapt resource value: 0x7f050006
			public const int abc_activity_chooser_view = 2130968582;
			
			// aapt resource value: 0x7f050007
			public const int abc_activity_chooser_view_list_item = 2130968583;
			
			// aapt resource value: 0x7f050008
			public const int abc_alert_dialog_button_bar_material = 2130968584;
			
			// aapt resource value: 0x7f050009
			public const int abc_alert_dialog_material = 2130968585;
			
			// aapt resource value: 0x7f05000a
			public const int abc_alert_dialog_title_material = 2130968586;
			
			// aapt resource value: 0x7f05000b
			public const int abc_dialog_title_material = 2130968587;
			
			// aapt resource value: 0x7f05000c
			public const int abc_expanded_menu_layout = 2130968588;
			
			// aapt resource value: 0x7f05000d
			public const int abc_list_menu_item_checkbox = 2130968589;
			
			// aapt resource value: 0x7f05000e
			public const int abc_list_menu_item_icon = 2130968590;
			
			// aapt resource value: 0x7f05000f
			public const int abc_list_menu_item_layout = 2130968591;
			
			// aapt resource value: 0x7f050010
			public const int abc_list_menu_item_radio = 2130968592;
			
			// aapt resource value: 0x7f050011
			public const int abc_popup_menu_header_item_layout = 2130968593;
			
			// aapt resource value: 0x7f050012
			public const int abc_popup_menu_item_layout = 2130968594;
			
			// aapt resource value: 0x7f050013
			public const int abc_screen_content_include = 2130968595;
			
			// aapt resource value: 0x7f050014
			public const int abc_screen_simple = 2130968596;
			
			// aapt resource value: 0x7f050015
			public const int abc_screen_simple_overlay_action_mode = 2130968597;
			
			// aapt resource value: 0x7f050016
			public const int abc_screen_toolbar = 2130968598;
			
			// aapt resource value: 0x7f050017
			public const int abc_search_dropdown_item_icons_2line = 2130968599;
			
			// aapt resource value: 0x7f050018
			public const int abc_search_view = 2130968600;
			
			// aapt resource value: 0x7f050019
			public const int abc_select_dialog_material = 2130968601;
			
			// aapt resource value: 0x7f05001a
			public const int AboutFeatureRow = 2130968602;
			
			// aapt resource value: 0x7f05001b
			public const int AboutFooter = 2130968603;
			
			// aapt resource value: 0x7f05001c
			public const int AboutFragment = 2130968604;
			
			// aapt resource value: 0x7f05001d
			public const int AboutModuleRow = 2130968605;
			
			// aapt resource value: 0x7f05001e
			public const int ActivityReportDashboardCard = 2130968606;
			
			// aapt resource value: 0x7f05001f
			public const int ArrangeListItem = 2130968607;
			
			// aapt resource value: 0x7f050020
			public const int BaseOperationDetailsLayout = 2130968608;
			
			// aapt resource value: 0x7f050021
			public const int BaseOperationHeaderLayout = 2130968609;
			
			// aapt resource value: 0x7f050022
			public const int BaseOperationHeaderListLayout = 2130968610;
			
			// aapt resource value: 0x7f050023
			public const int ButtonsPanel = 2130968611;
			
			// aapt resource value: 0x7f050024
			public const int CampaignDetails = 2130968612;
			
			// aapt resource value: 0x7f050025
			public const int CampaignListHeader = 2130968613;
			
			// aapt resource value: 0x7f050026
			public const int CashRegisterRow = 2130968614;
			
			// aapt resource value: 0x7f050027
			public const int ChartDashboardCard = 2130968615;
			
			// aapt resource value: 0x7f050028
			public const int ChartDashboardView = 2130968616;
			
			// aapt resource value: 0x7f050029
			public const int ChooseCustomersFragment = 2130968617;
			
			// aapt resource value: 0x7f05002a
			public const int CollapsingToolbar = 2130968618;
			
			// aapt resource value: 0x7f05002b
			public const int CollapsingToolbarWithText = 2130968619;
			
			// aapt resource value: 0x7f05002c
			public const int CollapsingToolbarWithTextAndTabs = 2130968620;
			
			// aapt resource value: 0x7f05002d
			public const int CustomerInfoDrawerHeader = 2130968621;
			
			// aapt resource value: 0x7f05002e
			public const int CustomerInfoFragment = 2130968622;
			
			// aapt resource value: 0x7f05002f
			public const int CustomizableCard = 2130968623;
			
			// aapt resource value: 0x7f050030
			public const int CustomizableRow = 2130968624;
			
			// aapt resource value: 0x7f050031
			public const int Dashboard = 2130968625;
			
			// aapt resource value: 0x7f050032
			public const int DashboardCard = 2130968626;
			
			// aapt resource value: 0x7f050033
			public const int DashboardControl = 2130968627;
			
			// aapt resource value: 0x7f050034
			public const int DataGridView = 2130968628;
			
			// aapt resource value: 0x7f050035
			public const int DataListActionRow = 2130968629;
			
			// aapt resource value: 0x7f050036
			public const int DataListCheckedIconMultiTextInfoRow = 2130968630;
			
			// aapt resource value: 0x7f050037
			public const int DataListCheckedMultiTextRow = 2130968631;
			
			// aapt resource value: 0x7f050038
			public const int DataListCheckedTextRow = 2130968632;
			
			// aapt resource value: 0x7f050039
			public const int DataListIconMultiTextInfoRow = 2130968633;
			
			// aapt resource value: 0x7f05003a
			public const int DataListIconMultiTextRow = 2130968634;
			
			// aapt resource value: 0x7f05003b
			public const int DataListIconTextRow = 2130968635;
			
			// aapt resource value: 0x7f05003c
			public const int DataListMultiTextInfoRow = 2130968636;
			
			// aapt resource value: 0x7f05003d
			public const int DataListMultiTextRow = 2130968637;
			
			// aapt resource value: 0x7f05003e
			public const int DataListTextRow = 2130968638;
			
			// aapt resource value: 0x7f05003f
			public const int DataListView = 2130968639;
			
			// aapt resource value: 0x7f050040
			public const int DataListViewFooter = 2130968640;
			
			// aapt resource value: 0x7f050041
			public const int DataListViewHeader = 2130968641;
			
			// aapt resource value: 0x7f050042
			public const int DataListViewTitle = 2130968642;
			
			// aapt resource value: 0x7f050043
			public const int DateTimePicker = 2130968643;
			
			// aapt resource value: 0x7f050044
			public const int design_bottom_navigation_item = 2130968644;
			
			// aapt resource value: 0x7f050045
			public const int design_bottom_sheet_dialog = 2130968645;
			
			// aapt resource value: 0x7f050046
			public const int design_layout_snackbar = 2130968646;
			
			// aapt resource value: 0x7f050047
			public const int design_layout_snackbar_include = 2130968647;
			
			// aapt resource value: 0x7f050048
			public const int design_layout_tab_icon = 2130968648;
			
			// aapt resource value: 0x7f050049
			public const int design_layout_tab_text = 2130968649;
			
			// aapt resource value: 0x7f05004a
			public const int design_menu_item_action_area = 2130968650;
			
			// aapt resource value: 0x7f05004b
			public const int design_navigation_item = 2130968651;
			
			// aapt resource value: 0x7f05004c
			public const int design_navigation_item_header = 2130968652;
			
			// aapt resource value: 0x7f05004d
			public const int design_navigation_item_separator = 2130968653;
			
			// aapt resource value: 0x7f05004e
			public const int design_navigation_item_subheader = 2130968654;
			
			// aapt resource value: 0x7f05004f
			public const int design_navigation_menu = 2130968655;
			
			// aapt resource value: 0x7f050050
			public const int design_navigation_menu_item = 2130968656;
			
			// aapt resource value: 0x7f050051
			public const int design_text_input_password_icon = 2130968657;
			
			// aapt resource value: 0x7f050052
			public const int DetailButtonItem = 2130968658;
			
			// aapt resource value: 0x7f050053
			public const int DetailCheckBoxItem = 2130968659;
			
			// aapt resource value: 0x7f050054
			public const int DetailComboBoxItem = 2130968660;
			
			// aapt resource value: 0x7f050055
			public const int DetailComboBoxSpinnerDropDownItem = 2130968661;
			
			// aapt resource value: 0x7f050056
			public const int DetailComboBoxSpinnerItem = 2130968662;
			
			// aapt resource value: 0x7f050057
			public const int DetailDateTimeItem = 2130968663;
			
			// aapt resource value: 0x7f050058
			public const int DetailDateTimeItemPicker = 2130968664;
			
			// aapt resource value: 0x7f050059
			public const int DetailDocumentSeriesItem = 2130968665;
			
			// aapt resource value: 0x7f05005a
			public const int DetailFragment = 2130968666;
			
			// aapt resource value: 0x7f05005b
			public const int DetailHistoryChoiceItem = 2130968667;
			
			// aapt resource value: 0x7f05005c
			public const int DetailHistoryComboBoxItem = 2130968668;
			
			// aapt resource value: 0x7f05005d
			public const int DetailHistoryDateTimeItem = 2130968669;
			
			// aapt resource value: 0x7f05005e
			public const int DetailHistoryItem = 2130968670;
			
			// aapt resource value: 0x7f05005f
			public const int DetailHistoryNumericItem = 2130968671;
			
			// aapt resource value: 0x7f050060
			public const int DetailHistoryPanel = 2130968672;
			
			// aapt resource value: 0x7f050061
			public const int DetailHistoryTextItem = 2130968673;
			
			// aapt resource value: 0x7f050062
			public const int DetailHtmlItem = 2130968674;
			
			// aapt resource value: 0x7f050063
			public const int DetailLabelItem = 2130968675;
			
			// aapt resource value: 0x7f050064
			public const int DetailLinkItem = 2130968676;
			
			// aapt resource value: 0x7f050065
			public const int DetailMapItem = 2130968677;
			
			// aapt resource value: 0x7f050066
			public const int DetailNumericItem = 2130968678;
			
			// aapt resource value: 0x7f050067
			public const int DetailPeriodItem = 2130968679;
			
			// aapt resource value: 0x7f050068
			public const int DetailPeriodItemPicker = 2130968680;
			
			// aapt resource value: 0x7f050069
			public const int DetailSeparatorItem = 2130968681;
			
			// aapt resource value: 0x7f05006a
			public const int DetailTextItem = 2130968682;
			
			// aapt resource value: 0x7f05006b
			public const int DetailUpDownItem = 2130968683;
			
			// aapt resource value: 0x7f05006c
			public const int DetailView = 2130968684;
			
			// aapt resource value: 0x7f05006d
			public const int DiscountInfoRow = 2130968685;
			
			// aapt resource value: 0x7f05006e
			public const int DocumentsDashboardCard = 2130968686;
			
			// aapt resource value: 0x7f05006f
			public const int DocumentSeriesEditor = 2130968687;
			
			// aapt resource value: 0x7f050070
			public const int DocumentsOperationFooter = 2130968688;
			
			// aapt resource value: 0x7f050071
			public const int DocumentsOperationFooterLayout = 2130968689;
			
			// aapt resource value: 0x7f050072
			public const int EditDiscountPercentWithPriceDialog = 2130968690;
			
			// aapt resource value: 0x7f050073
			public const int EditPictureFragment = 2130968691;
			
			// aapt resource value: 0x7f050074
			public const int FiltersDialog = 2130968692;
			
			// aapt resource value: 0x7f050075
			public const int FooterButtons = 2130968693;
			
			// aapt resource value: 0x7f050076
			public const int FragmentActivity = 2130968694;
			
			// aapt resource value: 0x7f050077
			public const int GridFragment = 2130968695;
			
			// aapt resource value: 0x7f050078
			public const int ImageQRCodeLayout = 2130968696;
			
			// aapt resource value: 0x7f050079
			public const int InsertOtherActivityRow = 2130968697;
			
			// aapt resource value: 0x7f05007a
			public const int IRBuildJsonFragment = 2130968698;
			
			// aapt resource value: 0x7f05007b
			public const int IRRecognizedProductRowItem = 2130968699;
			
			// aapt resource value: 0x7f05007c
			public const int KPIsListHeader = 2130968700;
			
			// aapt resource value: 0x7f05007d
			public const int KPIsListItem = 2130968701;
			
			// aapt resource value: 0x7f05007e
			public const int KPIsVisitSummaryInfo = 2130968702;
			
			// aapt resource value: 0x7f05007f
			public const int KPIsVisitSummaryProductsFooter = 2130968703;
			
			// aapt resource value: 0x7f050080
			public const int KPIsVisitSummaryTabKpis = 2130968704;
			
			// aapt resource value: 0x7f050081
			public const int ListFragment = 2130968705;
			
			// aapt resource value: 0x7f050082
			public const int LoginFragment = 2130968706;
			
			// aapt resource value: 0x7f050083
			public const int MainDrawerHeader = 2130968707;
			
			// aapt resource value: 0x7f050084
			public const int MarkOutDiscountsFragment = 2130968708;
			
			// aapt resource value: 0x7f050085
			public const int MessageRow = 2130968709;
			
			// aapt resource value: 0x7f050086
			public const int MessagesDashboardView = 2130968710;
			
			// aapt resource value: 0x7f050087
			public const int ModalDialogFragment = 2130968711;
			
			// aapt resource value: 0x7f050088
			public const int NavigationButtons = 2130968712;
			
			// aapt resource value: 0x7f050089
			public const int NavigationButtonsPanel = 2130968713;
			
			// aapt resource value: 0x7f05008a
			public const int NavigationItemDashboardCard = 2130968714;
			
			// aapt resource value: 0x7f05008b
			public const int NavigationItemDashboardView = 2130968715;
			
			// aapt resource value: 0x7f05008c
			public const int NextVisitFragment = 2130968716;
			
			// aapt resource value: 0x7f05008d
			public const int notification_action = 2130968717;
			
			// aapt resource value: 0x7f05008e
			public const int notification_action_tombstone = 2130968718;
			
			// aapt resource value: 0x7f05008f
			public const int notification_media_action = 2130968719;
			
			// aapt resource value: 0x7f050090
			public const int notification_media_cancel_action = 2130968720;
			
			// aapt resource value: 0x7f050091
			public const int notification_template_big_media = 2130968721;
			
			// aapt resource value: 0x7f050092
			public const int notification_template_big_media_custom = 2130968722;
			
			// aapt resource value: 0x7f050093
			public const int notification_template_big_media_narrow = 2130968723;
			
			// aapt resource value: 0x7f050094
			public const int notification_template_big_media_narrow_custom = 2130968724;
			
			// aapt resource value: 0x7f050095
			public const int notification_template_custom_big = 2130968725;
			
			// aapt resource value: 0x7f050096
			public const int notification_template_icon_group = 2130968726;
			
			// aapt resource value: 0x7f050097
			public const int notification_template_lines_media = 2130968727;
			
			// aapt resource value: 0x7f050098
			public const int notification_template_media = 2130968728;
			
			// aapt resource value: 0x7f050099
			public const int notification_template_media_custom = 2130968729;
			
			// aapt resource value: 0x7f05009a
			public const int notification_template_part_chronometer = 2130968730;
			
			// aapt resource value: 0x7f05009b
			public const int notification_template_part_time = 2130968731;
			
			// aapt resource value: 0x7f05009c
			public const int NumberEditors = 2130968732;
			
			// aapt resource value: 0x7f05009d
			public const int NumberEditorsPanel = 2130968733;
			
			// aapt resource value: 0x7f05009e
			public const int NumberPicker = 2130968734;
			
			// aapt resource value: 0x7f05009f
			public const int OperationDetailsFooter = 2130968735;
			
			// aapt resource value: 0x7f0500a0
			public const int OperationDetailsFooterCondensed = 2130968736;
			
			// aapt resource value: 0x7f0500a1
			public const int OperationDetailsLayout = 2130968737;
			
			// aapt resource value: 0x7f0500a2
			public const int OperationDetailsToolbar = 2130968738;
			
			// aapt resource value: 0x7f0500a3
			public const int OperationFooter = 2130968739;
			
			// aapt resource value: 0x7f0500a4
			public const int OperationFooterCondensed = 2130968740;
			
			// aapt resource value: 0x7f0500a5
			public const int OperationHeaderLayout = 2130968741;
			
			// aapt resource value: 0x7f0500a6
			public const int PasswordFragment = 2130968742;
			
			// aapt resource value: 0x7f0500a7
			public const int PeriodPicker = 2130968743;
			
			// aapt resource value: 0x7f0500a8
			public const int PictureInfoRow = 2130968744;
			
			// aapt resource value: 0x7f0500a9
			public const int preference = 2130968745;
			
			// aapt resource value: 0x7f0500aa
			public const int preference_category = 2130968746;
			
			// aapt resource value: 0x7f0500ab
			public const int preference_category_material = 2130968747;
			
			// aapt resource value: 0x7f0500ac
			public const int preference_dialog_edittext = 2130968748;
			
			// aapt resource value: 0x7f0500ad
			public const int preference_dropdown = 2130968749;
			
			// aapt resource value: 0x7f0500ae
			public const int preference_dropdown_material = 2130968750;
			
			// aapt resource value: 0x7f0500af
			public const int preference_information = 2130968751;
			
			// aapt resource value: 0x7f0500b0
			public const int preference_information_material = 2130968752;
			
			// aapt resource value: 0x7f0500b1
			public const int preference_list_fragment = 2130968753;
			
			// aapt resource value: 0x7f0500b2
			public const int preference_material = 2130968754;
			
			// aapt resource value: 0x7f0500b3
			public const int preference_recyclerview = 2130968755;
			
			// aapt resource value: 0x7f0500b4
			public const int preference_widget_checkbox = 2130968756;
			
			// aapt resource value: 0x7f0500b5
			public const int preference_widget_seekbar = 2130968757;
			
			// aapt resource value: 0x7f0500b6
			public const int preference_widget_seekbar_material = 2130968758;
			
			// aapt resource value: 0x7f0500b7
			public const int preference_widget_switch = 2130968759;
			
			// aapt resource value: 0x7f0500b8
			public const int preference_widget_switch_compat = 2130968760;
			
			// aapt resource value: 0x7f0500b9
			public const int ProductBatchesLayout = 2130968761;
			
			// aapt resource value: 0x7f0500ba
			public const int ProductDetailsActivity = 2130968762;
			
			// aapt resource value: 0x7f0500bb
			public const int ProductDetailsTabOther = 2130968763;
			
			// aapt resource value: 0x7f0500bc
			public const int ProductHistoryActivity_ListItem = 2130968764;
			
			// aapt resource value: 0x7f0500bd
			public const int PromotionDetails = 2130968765;
			
			// aapt resource value: 0x7f0500be
			public const int PromotionInfoRow = 2130968766;
			
			// aapt resource value: 0x7f0500bf
			public const int Questionnaire_PageListGroups = 2130968767;
			
			// aapt resource value: 0x7f0500c0
			public const int Questionnaire_PageListQuestions = 2130968768;
			
			// aapt resource value: 0x7f0500c1
			public const int Questionnaire_QuestionListItem = 2130968769;
			
			// aapt resource value: 0x7f0500c2
			public const int Questionnaire_QuestionListItemDateTime = 2130968770;
			
			// aapt resource value: 0x7f0500c3
			public const int Questionnaire_QuestionListItemGroupChecks = 2130968771;
			
			// aapt resource value: 0x7f0500c4
			public const int Questionnaire_QuestionListItemGroupRadios = 2130968772;
			
			// aapt resource value: 0x7f0500c5
			public const int Questionnaire_QuestionListItemIntegerUpDown = 2130968773;
			
			// aapt resource value: 0x7f0500c6
			public const int Questionnaire_QuestionListItemScanText = 2130968774;
			
			// aapt resource value: 0x7f0500c7
			public const int Questionnaire_QuestionListItemSpinner = 2130968775;
			
			// aapt resource value: 0x7f0500c8
			public const int Questionnaire_QuestionListItemText2 = 2130968776;
			
			// aapt resource value: 0x7f0500c9
			public const int Questionnaire_SubgroupListItem = 2130968777;
			
			// aapt resource value: 0x7f0500ca
			public const int QuestionnaireActivity = 2130968778;
			
			// aapt resource value: 0x7f0500cb
			public const int QuestionnaireFragment = 2130968779;
			
			// aapt resource value: 0x7f0500cc
			public const int QuestionnaireNavigationBar = 2130968780;
			
			// aapt resource value: 0x7f0500cd
			public const int QuestionnaireNavigationPage = 2130968781;
			
			// aapt resource value: 0x7f0500ce
			public const int ReasonPhotoNotTakenFragment = 2130968782;
			
			// aapt resource value: 0x7f0500cf
			public const int ReceiptDetailsHeader = 2130968783;
			
			// aapt resource value: 0x7f0500d0
			public const int ReportDetailsFooter = 2130968784;
			
			// aapt resource value: 0x7f0500d1
			public const int select_dialog_item_material = 2130968785;
			
			// aapt resource value: 0x7f0500d2
			public const int select_dialog_multichoice_material = 2130968786;
			
			// aapt resource value: 0x7f0500d3
			public const int select_dialog_singlechoice_material = 2130968787;
			
			// aapt resource value: 0x7f0500d4
			public const int SettingsFragment = 2130968788;
			
			// aapt resource value: 0x7f0500d5
			public const int SignatureFragment = 2130968789;
			
			// aapt resource value: 0x7f0500d6
			public const int SimpleSelectAllToolbar = 2130968790;
			
			// aapt resource value: 0x7f0500d7
			public const int SmartPartContainerFragment = 2130968791;
			
			// aapt resource value: 0x7f0500d8
			public const int StockRequestToolbar = 2130968792;
			
			// aapt resource value: 0x7f0500d9
			public const int support_simple_spinner_dropdown_item = 2130968793;
			
			// aapt resource value: 0x7f0500da
			public const int SurveysDetailsLayout = 2130968794;
			
			// aapt resource value: 0x7f0500db
			public const int SurveysDetailsToolbar = 2130968795;
			
			// aapt resource value: 0x7f0500dc
			public const int SurveysHeaderLayout = 2130968796;
			
			// aapt resource value: 0x7f0500dd
			public const int SynchronizationFragment = 2130968797;
			
			// aapt resource value: 0x7f0500de
			public const int SyncPasswordFragment = 2130968798;
			
			// aapt resource value: 0x7f0500df
			public const int SyncProfilesFragment = 2130968799;
			
			// aapt resource value: 0x7f0500e0
			public const int TabFragment = 2130968800;
			
			// aapt resource value: 0x7f0500e1
			public const int TabFragmentActivity = 2130968801;
			
			// aapt resource value: 0x7f0500e2
			public const int TabLayout = 2130968802;
			
			// aapt resource value: 0x7f0500e3
			public const int TabularDataRowSwipeLayout = 2130968803;
			
			// aapt resource value: 0x7f0500e4
			public const int TargetCard = 2130968804;
			
			// aapt resource value: 0x7f0500e5
			public const int TargetCustomerExpressionToolbar = 2130968805;
			
			// aapt resource value: 0x7f0500e6
			public const int TargetTabChart = 2130968806;
			
			// aapt resource value: 0x7f0500e7
			public const int TargetTabDetails = 2130968807;
			
			// aapt resource value: 0x7f0500e8
			public const int TargetTabTop = 2130968808;
			
			// aapt resource value: 0x7f0500e9
			public const int TestSyncTableCard = 2130968809;
			
			// aapt resource value: 0x7f0500ea
			public const int Toolbar = 2130968810;
			
			// aapt resource value: 0x7f0500eb
			public const int tooltip = 2130968811;
			
			// aapt resource value: 0x7f0500ec
			public const int UDetailRow = 2130968812;
			
			// aapt resource value: 0x7f0500ed
			public const int UnpaidDocumentRow = 2130968813;
			
			// aapt resource value: 0x7f0500ee
			public const int UnpaidInvoicesFooter = 2130968814;
			
			// aapt resource value: 0x7f0500ef
			public const int UnpaidInvoicesListFooter = 2130968815;
			
			// aapt resource value: 0x7f0500f0
			public const int UProductBasicRow = 2130968816;
			
			// aapt resource value: 0x7f0500f1
			public const int zxingscanneractivitylayout = 2130968817;
			
			// aapt resource value: 0x7f0500f2
			public const int zxingscannerfragmentlayout = 2130968818;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Mipmap
		{
			
			// aapt resource value: 0x7f020000
			public const int TaltedexIcon = 2130903040;
			
			// aapt resource value: 0x7f020001
			public const int TaltedexSplash = 2130903041;
			
			// aapt resource value: 0x7f020002
			public const int TaltedexSplashClean = 2130903042;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
	}
}
#pragma warning restore 1591
