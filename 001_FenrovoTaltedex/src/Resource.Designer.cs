#pragma warning disable 1591

namespace Fenrovo.Taltedex {

	/// <summary>
	/// Fast access to Android application resources.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {

		public partial class Drawable {

			// aapt resource value: 0x7f020000
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;

			// aapt resource value: 0x7f020001
			public const int abc_action_bar_item_background_material = 2130837505;

			// aapt resource value: 0x7f020002
			public const int abc_btn_borderless_material = 2130837506;

			// aapt resource value: 0x7f020003
			public const int abc_btn_check_material = 2130837507;

			// aapt resource value: 0x7f020004
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;

			// aapt resource value: 0x7f020005
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;

			// aapt resource value: 0x7f020006
			public const int abc_btn_colored_material = 2130837510;

			// aapt resource value: 0x7f020007
			public const int abc_btn_default_mtrl_shape = 2130837511;

			// aapt resource value: 0x7f020008
			public const int abc_btn_radio_material = 2130837512;

			// aapt resource value: 0x7f020009
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;

			// aapt resource value: 0x7f02000a
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;

			// aapt resource value: 0x7f02000b
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;

			// aapt resource value: 0x7f02000c
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;

			// aapt resource value: 0x7f02000d
			public const int abc_cab_background_internal_bg = 2130837517;

			// aapt resource value: 0x7f02000e
			public const int abc_cab_background_top_material = 2130837518;

			// aapt resource value: 0x7f02000f
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;

			// aapt resource value: 0x7f020010
			public const int abc_control_background_material = 2130837520;

			// aapt resource value: 0x7f020011
			public const int abc_dialog_material_background = 2130837521;

			// aapt resource value: 0x7f020012
			public const int abc_edit_text_material = 2130837522;

			// aapt resource value: 0x7f020013
			public const int abc_ic_ab_back_material = 2130837523;

			// aapt resource value: 0x7f020014
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;

			// aapt resource value: 0x7f020015
			public const int abc_ic_clear_material = 2130837525;

			// aapt resource value: 0x7f020016
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;

			// aapt resource value: 0x7f020017
			public const int abc_ic_go_search_api_material = 2130837527;

			// aapt resource value: 0x7f020018
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;

			// aapt resource value: 0x7f020019
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;

			// aapt resource value: 0x7f02001a
			public const int abc_ic_menu_overflow_material = 2130837530;

			// aapt resource value: 0x7f02001b
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;

			// aapt resource value: 0x7f02001c
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;

			// aapt resource value: 0x7f02001d
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;

			// aapt resource value: 0x7f02001e
			public const int abc_ic_search_api_material = 2130837534;

			// aapt resource value: 0x7f02001f
			public const int abc_ic_star_black_16dp = 2130837535;

			// aapt resource value: 0x7f020020
			public const int abc_ic_star_black_36dp = 2130837536;

			// aapt resource value: 0x7f020021
			public const int abc_ic_star_black_48dp = 2130837537;

			// aapt resource value: 0x7f020022
			public const int abc_ic_star_half_black_16dp = 2130837538;

			// aapt resource value: 0x7f020023
			public const int abc_ic_star_half_black_36dp = 2130837539;

			// aapt resource value: 0x7f020024
			public const int abc_ic_star_half_black_48dp = 2130837540;

			// aapt resource value: 0x7f020025
			public const int abc_ic_voice_search_api_material = 2130837541;

			// aapt resource value: 0x7f020026
			public const int abc_item_background_holo_dark = 2130837542;

			// aapt resource value: 0x7f020027
			public const int abc_item_background_holo_light = 2130837543;

			// aapt resource value: 0x7f020028
			public const int abc_list_divider_mtrl_alpha = 2130837544;

			// aapt resource value: 0x7f020029
			public const int abc_list_focused_holo = 2130837545;

			// aapt resource value: 0x7f02002a
			public const int abc_list_longpressed_holo = 2130837546;

			// aapt resource value: 0x7f02002b
			public const int abc_list_pressed_holo_dark = 2130837547;

			// aapt resource value: 0x7f02002c
			public const int abc_list_pressed_holo_light = 2130837548;

			// aapt resource value: 0x7f02002d
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;

			// aapt resource value: 0x7f02002e
			public const int abc_list_selector_background_transition_holo_light = 2130837550;

			// aapt resource value: 0x7f02002f
			public const int abc_list_selector_disabled_holo_dark = 2130837551;

			// aapt resource value: 0x7f020030
			public const int abc_list_selector_disabled_holo_light = 2130837552;

			// aapt resource value: 0x7f020031
			public const int abc_list_selector_holo_dark = 2130837553;

			// aapt resource value: 0x7f020032
			public const int abc_list_selector_holo_light = 2130837554;

			// aapt resource value: 0x7f020033
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;

			// aapt resource value: 0x7f020034
			public const int abc_popup_background_mtrl_mult = 2130837556;

			// aapt resource value: 0x7f020035
			public const int abc_ratingbar_indicator_material = 2130837557;

			// aapt resource value: 0x7f020036
			public const int abc_ratingbar_material = 2130837558;

			// aapt resource value: 0x7f020037
			public const int abc_ratingbar_small_material = 2130837559;

			// aapt resource value: 0x7f020038
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;

			// aapt resource value: 0x7f020039
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;

			// aapt resource value: 0x7f02003a
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;

			// aapt resource value: 0x7f02003b
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;

			// aapt resource value: 0x7f02003c
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;

			// aapt resource value: 0x7f02003d
			public const int abc_seekbar_thumb_material = 2130837565;

			// aapt resource value: 0x7f02003e
			public const int abc_seekbar_tick_mark_material = 2130837566;

			// aapt resource value: 0x7f02003f
			public const int abc_seekbar_track_material = 2130837567;

			// aapt resource value: 0x7f020040
			public const int abc_spinner_mtrl_am_alpha = 2130837568;

			// aapt resource value: 0x7f020041
			public const int abc_spinner_textfield_background_material = 2130837569;

			// aapt resource value: 0x7f020042
			public const int abc_switch_thumb_material = 2130837570;

			// aapt resource value: 0x7f020043
			public const int abc_switch_track_mtrl_alpha = 2130837571;

			// aapt resource value: 0x7f020044
			public const int abc_tab_indicator_material = 2130837572;

			// aapt resource value: 0x7f020045
			public const int abc_tab_indicator_mtrl_alpha = 2130837573;

			// aapt resource value: 0x7f020046
			public const int abc_text_cursor_material = 2130837574;

			// aapt resource value: 0x7f020047
			public const int abc_text_select_handle_left_mtrl_dark = 2130837575;

			// aapt resource value: 0x7f020048
			public const int abc_text_select_handle_left_mtrl_light = 2130837576;

			// aapt resource value: 0x7f020049
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837577;

			// aapt resource value: 0x7f02004a
			public const int abc_text_select_handle_middle_mtrl_light = 2130837578;

			// aapt resource value: 0x7f02004b
			public const int abc_text_select_handle_right_mtrl_dark = 2130837579;

			// aapt resource value: 0x7f02004c
			public const int abc_text_select_handle_right_mtrl_light = 2130837580;

			// aapt resource value: 0x7f02004d
			public const int abc_textfield_activated_mtrl_alpha = 2130837581;

			// aapt resource value: 0x7f02004e
			public const int abc_textfield_default_mtrl_alpha = 2130837582;

			// aapt resource value: 0x7f02004f
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837583;

			// aapt resource value: 0x7f020050
			public const int abc_textfield_search_default_mtrl_alpha = 2130837584;

			// aapt resource value: 0x7f020051
			public const int abc_textfield_search_material = 2130837585;

			// aapt resource value: 0x7f020052
			public const int abc_vector_test = 2130837586;

			// aapt resource value: 0x7f020053
			public const int ActionAccept = 2130837587;

			// aapt resource value: 0x7f020054
			public const int ActionAddProfile = 2130837588;

			// aapt resource value: 0x7f020055
			public const int ActionBack = 2130837589;

			// aapt resource value: 0x7f020056
			public const int ActionBluetoothSystemSettings = 2130837590;

			// aapt resource value: 0x7f020057
			public const int ActionCancel = 2130837591;

			// aapt resource value: 0x7f020058
			public const int ActionChooseBluetoothPrinter = 2130837592;

			// aapt resource value: 0x7f020059
			public const int ActionChooseCustomers = 2130837593;

			// aapt resource value: 0x7f02005a
			public const int ActionClose = 2130837594;

			// aapt resource value: 0x7f02005b
			public const int ActionDelete = 2130837595;

			// aapt resource value: 0x7f02005c
			public const int ActionDeleteContact = 2130837596;

			// aapt resource value: 0x7f02005d
			public const int ActionDeleteDatabase = 2130837597;

			// aapt resource value: 0x7f02005e
			public const int ActionDeleteProfile = 2130837598;

			// aapt resource value: 0x7f02005f
			public const int ActionDiscount = 2130837599;

			// aapt resource value: 0x7f020060
			public const int ActionDownload = 2130837600;

			// aapt resource value: 0x7f020061
			public const int ActionEditProfile = 2130837601;

			// aapt resource value: 0x7f020062
			public const int ActionExportErrorLog = 2130837602;

			// aapt resource value: 0x7f020063
			public const int ActionFilter = 2130837603;

			// aapt resource value: 0x7f020064
			public const int ActionFilterFilled = 2130837604;

			// aapt resource value: 0x7f020065
			public const int ActionForward = 2130837605;

			// aapt resource value: 0x7f020066
			public const int ActionInfo = 2130837606;

			// aapt resource value: 0x7f020067
			public const int ActionMenu = 2130837607;

			// aapt resource value: 0x7f020068
			public const int ActionNewContact = 2130837608;

			// aapt resource value: 0x7f020069
			public const int ActionNewCustomer = 2130837609;

			// aapt resource value: 0x7f02006a
			public const int ActionNewMessage = 2130837610;

			// aapt resource value: 0x7f02006b
			public const int ActionOnlyUnreadMessages = 2130837611;

			// aapt resource value: 0x7f02006c
			public const int ActionPrint = 2130837612;

			// aapt resource value: 0x7f02006d
			public const int ActionSave = 2130837613;

			// aapt resource value: 0x7f02006e
			public const int ActionSearch = 2130837614;

			// aapt resource value: 0x7f02006f
			public const int ActionSendDatabase = 2130837615;

			// aapt resource value: 0x7f020070
			public const int ActionSendErrorLog = 2130837616;

			// aapt resource value: 0x7f020071
			public const int ActionSendMessage = 2130837617;

			// aapt resource value: 0x7f020072
			public const int ActionShowImageLink = 2130837618;

			// aapt resource value: 0x7f020073
			public const int ActionSort = 2130837619;

			// aapt resource value: 0x7f020074
			public const int ActionSyncMessages = 2130837620;

			// aapt resource value: 0x7f020075
			public const int ActionSyncOnline = 2130837621;

			// aapt resource value: 0x7f020076
			public const int ActionTakeIRPicture = 2130837622;

			// aapt resource value: 0x7f020077
			public const int ActionTakeIRPictureCompleted = 2130837623;

			// aapt resource value: 0x7f020078
			public const int ActionTakeMandatoryPicture = 2130837624;

			// aapt resource value: 0x7f020079
			public const int ActionTakeMandatoryPictureCompleted = 2130837625;

			// aapt resource value: 0x7f02007a
			public const int ActionTakePicture = 2130837626;

			// aapt resource value: 0x7f02007b
			public const int ActionTakePictureCompleted = 2130837627;

			// aapt resource value: 0x7f02007c
			public const int ActionUnvisitedCustomers = 2130837628;

			// aapt resource value: 0x7f02007d
			public const int ActionUpdateLocation = 2130837629;

			// aapt resource value: 0x7f02007e
			public const int Add = 2130837630;

			// aapt resource value: 0x7f02007f
			public const int AddProfile = 2130837631;

			// aapt resource value: 0x7f020080
			public const int AdvanceReceipt = 2130837632;

			// aapt resource value: 0x7f020081
			public const int AvailableEmployee = 2130837633;

			// aapt resource value: 0x7f020082
			public const int avd_hide_password = 2130837634;

			// aapt resource value: 0x7f0201e5
			public const int avd_hide_password_1 = 2130837989;

			// aapt resource value: 0x7f0201e6
			public const int avd_hide_password_2 = 2130837990;

			// aapt resource value: 0x7f0201e7
			public const int avd_hide_password_3 = 2130837991;

			// aapt resource value: 0x7f020083
			public const int avd_show_password = 2130837635;

			// aapt resource value: 0x7f0201e8
			public const int avd_show_password_1 = 2130837992;

			// aapt resource value: 0x7f0201e9
			public const int avd_show_password_2 = 2130837993;

			// aapt resource value: 0x7f0201ea
			public const int avd_show_password_3 = 2130837994;

			// aapt resource value: 0x7f020084
			public const int ButtonEdit = 2130837636;

			// aapt resource value: 0x7f020085
			public const int ButtonInfo = 2130837637;

			// aapt resource value: 0x7f020086
			public const int ButtonInfoGray = 2130837638;

			// aapt resource value: 0x7f020087
			public const int ButtonOptions = 2130837639;

			// aapt resource value: 0x7f020088
			public const int CategoryAll = 2130837640;

			// aapt resource value: 0x7f020089
			public const int CategoryPlanned = 2130837641;

			// aapt resource value: 0x7f02008a
			public const int CategoryUnplanned = 2130837642;

			// aapt resource value: 0x7f02008b
			public const int ChartEmptyContent = 2130837643;

			// aapt resource value: 0x7f02008c
			public const int ChevronDown = 2130837644;

			// aapt resource value: 0x7f02008d
			public const int ChevronRight = 2130837645;

			// aapt resource value: 0x7f02008e
			public const int ChevronUp = 2130837646;

			// aapt resource value: 0x7f02008f
			public const int common_full_open_on_phone = 2130837647;

			// aapt resource value: 0x7f020090
			public const int common_google_signin_btn_icon_dark = 2130837648;

			// aapt resource value: 0x7f020091
			public const int common_google_signin_btn_icon_dark_focused = 2130837649;

			// aapt resource value: 0x7f020092
			public const int common_google_signin_btn_icon_dark_normal = 2130837650;

			// aapt resource value: 0x7f020093
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837651;

			// aapt resource value: 0x7f020094
			public const int common_google_signin_btn_icon_disabled = 2130837652;

			// aapt resource value: 0x7f020095
			public const int common_google_signin_btn_icon_light = 2130837653;

			// aapt resource value: 0x7f020096
			public const int common_google_signin_btn_icon_light_focused = 2130837654;

			// aapt resource value: 0x7f020097
			public const int common_google_signin_btn_icon_light_normal = 2130837655;

			// aapt resource value: 0x7f020098
			public const int common_google_signin_btn_icon_light_normal_background = 2130837656;

			// aapt resource value: 0x7f020099
			public const int common_google_signin_btn_text_dark = 2130837657;

			// aapt resource value: 0x7f02009a
			public const int common_google_signin_btn_text_dark_focused = 2130837658;

			// aapt resource value: 0x7f02009b
			public const int common_google_signin_btn_text_dark_normal = 2130837659;

			// aapt resource value: 0x7f02009c
			public const int common_google_signin_btn_text_dark_normal_background = 2130837660;

			// aapt resource value: 0x7f02009d
			public const int common_google_signin_btn_text_disabled = 2130837661;

			// aapt resource value: 0x7f02009e
			public const int common_google_signin_btn_text_light = 2130837662;

			// aapt resource value: 0x7f02009f
			public const int common_google_signin_btn_text_light_focused = 2130837663;

			// aapt resource value: 0x7f0200a0
			public const int common_google_signin_btn_text_light_normal = 2130837664;

			// aapt resource value: 0x7f0200a1
			public const int common_google_signin_btn_text_light_normal_background = 2130837665;

			// aapt resource value: 0x7f0200a2
			public const int ControlStatusFinished = 2130837666;

			// aapt resource value: 0x7f0200a3
			public const int ControlStatusPreparing = 2130837667;

			// aapt resource value: 0x7f0200a4
			public const int ControlStatusReady = 2130837668;

			// aapt resource value: 0x7f0200a5
			public const int ControlStatusStarted = 2130837669;

			// aapt resource value: 0x7f0200a6
			public const int ControlStatusSuspended = 2130837670;

			// aapt resource value: 0x7f0200a7
			public const int CustomerContravisit = 2130837671;

			// aapt resource value: 0x7f0200a8
			public const int CustomerEmployeeVisit = 2130837672;

			// aapt resource value: 0x7f0200a9
			public const int CustomerExplicitNextVisit = 2130837673;

			// aapt resource value: 0x7f0200aa
			public const int CustomersDrawerHeader = 2130837674;

			// aapt resource value: 0x7f0200ab
			public const int CustomersEdit = 2130837675;

			// aapt resource value: 0x7f0200ac
			public const int CustomersInfo = 2130837676;

			// aapt resource value: 0x7f0200ad
			public const int CustomersLocation = 2130837677;

			// aapt resource value: 0x7f0200ae
			public const int CustomersMapLocation = 2130837678;

			// aapt resource value: 0x7f0200af
			public const int CustomersPlaceholder = 2130837679;

			// aapt resource value: 0x7f0200b0
			public const int CustomersVisit = 2130837680;

			// aapt resource value: 0x7f0200b1
			public const int CustomersVisitDone = 2130837681;

			// aapt resource value: 0x7f0200b2
			public const int CustomersVisitedLayer = 2130837682;

			// aapt resource value: 0x7f0200b3
			public const int CustomersVisitedPlaceholder = 2130837683;

			// aapt resource value: 0x7f0200b4
			public const int DashFillProductInfo = 2130837684;

			// aapt resource value: 0x7f0200b5
			public const int DashFillQuestionnaires = 2130837685;

			// aapt resource value: 0x7f0200b6
			public const int DashFillSurveys = 2130837686;

			// aapt resource value: 0x7f0200b7
			public const int DashMakeReceipt = 2130837687;

			// aapt resource value: 0x7f0200b8
			public const int DashMakeReturn = 2130837688;

			// aapt resource value: 0x7f0200b9
			public const int DashMakeSale = 2130837689;

			// aapt resource value: 0x7f0200ba
			public const int DashTakeOrder = 2130837690;

			// aapt resource value: 0x7f0200bb
			public const int DashTakePictures = 2130837691;

			// aapt resource value: 0x7f0200bc
			public const int DashTakeRetailOrder = 2130837692;

			// aapt resource value: 0x7f0200bd
			public const int DecorInstallRequest = 2130837693;

			// aapt resource value: 0x7f0200be
			public const int DerogationAccepted = 2130837694;

			// aapt resource value: 0x7f0200bf
			public const int DerogationAcceptedSync = 2130837695;

			// aapt resource value: 0x7f0200c0
			public const int DerogationPending = 2130837696;

			// aapt resource value: 0x7f0200c1
			public const int DerogationPendingSync = 2130837697;

			// aapt resource value: 0x7f0200c2
			public const int DerogationRejected = 2130837698;

			// aapt resource value: 0x7f0200c3
			public const int DerogationRejectedSync = 2130837699;

			// aapt resource value: 0x7f0200c4
			public const int design_bottom_navigation_item_background = 2130837700;

			// aapt resource value: 0x7f0200c5
			public const int design_fab_background = 2130837701;

			// aapt resource value: 0x7f0200c6
			public const int design_ic_visibility = 2130837702;

			// aapt resource value: 0x7f0200c7
			public const int design_ic_visibility_off = 2130837703;

			// aapt resource value: 0x7f0200c8
			public const int design_password_eye = 2130837704;

			// aapt resource value: 0x7f0200c9
			public const int design_snackbar_background = 2130837705;

			// aapt resource value: 0x7f0200ca
			public const int DetailCheckBoxItem = 2130837706;

			// aapt resource value: 0x7f0200cb
			public const int DetailComboBoxItem = 2130837707;

			// aapt resource value: 0x7f0200cc
			public const int DetailDateItem = 2130837708;

			// aapt resource value: 0x7f0200cd
			public const int DetailDateTimeItem = 2130837709;

			// aapt resource value: 0x7f0200ce
			public const int DetailGroupCheckItem = 2130837710;

			// aapt resource value: 0x7f0200cf
			public const int DetailGroupRadioItem = 2130837711;

			// aapt resource value: 0x7f0200d0
			public const int DetailLabelItem = 2130837712;

			// aapt resource value: 0x7f0200d1
			public const int DetailLinkItem = 2130837713;

			// aapt resource value: 0x7f0200d2
			public const int DetailMandatoryLayerItem = 2130837714;

			// aapt resource value: 0x7f0200d3
			public const int DetailNumericItem = 2130837715;

			// aapt resource value: 0x7f0200d4
			public const int DetailPeriodDateItem = 2130837716;

			// aapt resource value: 0x7f0200d5
			public const int DetailPeriodItem = 2130837717;

			// aapt resource value: 0x7f0200d6
			public const int DetailPeriodTimeItem = 2130837718;

			// aapt resource value: 0x7f0200d7
			public const int DetailTextItem = 2130837719;

			// aapt resource value: 0x7f0200d8
			public const int DetailTimeItem = 2130837720;

			// aapt resource value: 0x7f0200d9
			public const int DiscountExclusive = 2130837721;

			// aapt resource value: 0x7f0200da
			public const int DiscountMandatory = 2130837722;

			// aapt resource value: 0x7f0200db
			public const int DiscountPlaceholder = 2130837723;

			// aapt resource value: 0x7f0200dc
			public const int DocumentTypeAvi = 2130837724;

			// aapt resource value: 0x7f0200dd
			public const int DocumentTypeDoc = 2130837725;

			// aapt resource value: 0x7f0200de
			public const int DocumentTypeImg = 2130837726;

			// aapt resource value: 0x7f0200df
			public const int DocumentTypePdf = 2130837727;

			// aapt resource value: 0x7f0200e0
			public const int DocumentTypePpt = 2130837728;

			// aapt resource value: 0x7f0200e1
			public const int DocumentTypeUnknown = 2130837729;

			// aapt resource value: 0x7f0200e2
			public const int DocumentTypeXls = 2130837730;

			// aapt resource value: 0x7f0200e3
			public const int Fridge = 2130837731;

			// aapt resource value: 0x7f0200e4
			public const int FridgeInstallRequest = 2130837732;

			// aapt resource value: 0x7f0200e5
			public const int FridgeServiceRequest = 2130837733;

			// aapt resource value: 0x7f0200e6
			public const int FridgeUninstallRequest = 2130837734;

			// aapt resource value: 0x7f0200e7
			public const int googleg_disabled_color_18 = 2130837735;

			// aapt resource value: 0x7f0200e8
			public const int googleg_standard_color_18 = 2130837736;

			// aapt resource value: 0x7f0200e9
			public const int TaltedexBanner = 2130837737;

			// aapt resource value: 0x7f0200ea
			public const int TaltedexLogo = 2130837738;

			// aapt resource value: 0x7f0200eb
			public const int TaltedexSyncLogo = 2130837739;

			// aapt resource value: 0x7f0200ec
			public const int Hierarchy = 2130837740;

			// aapt resource value: 0x7f0200ed
			public const int HorizontalDivider = 2130837741;

			// aapt resource value: 0x7f0200ee
			public const int ImageRecognitionLayer = 2130837742;

			// aapt resource value: 0x7f0200ef
			public const int InfoAddress = 2130837743;

			// aapt resource value: 0x7f0200f0
			public const int InfoAnswers = 2130837744;

			// aapt resource value: 0x7f0200f1
			public const int InfoCheckmark = 2130837745;

			// aapt resource value: 0x7f0200f2
			public const int InfoEmployee = 2130837746;

			// aapt resource value: 0x7f0200f3
			public const int InfoFiscal = 2130837747;

			// aapt resource value: 0x7f0200f4
			public const int InfoInvalid = 2130837748;

			// aapt resource value: 0x7f0200f5
			public const int InfoLinked = 2130837749;

			// aapt resource value: 0x7f0200f6
			public const int InfoLocation = 2130837750;

			// aapt resource value: 0x7f0200f7
			public const int InfoMandatory = 2130837751;

			// aapt resource value: 0x7f0200f8
			public const int InfoOffer = 2130837752;

			// aapt resource value: 0x7f0200f9
			public const int InfoOrderTaken = 2130837753;

			// aapt resource value: 0x7f0200fa
			public const int InfoOwner = 2130837754;

			// aapt resource value: 0x7f0200fb
			public const int InfoSaleTaken = 2130837755;

			// aapt resource value: 0x7f0200fc
			public const int InfoSynced = 2130837756;

			// aapt resource value: 0x7f0200fd
			public const int InfoSynchronized = 2130837757;

			// aapt resource value: 0x7f0200fe
			public const int InfoValid = 2130837758;

			// aapt resource value: 0x7f0200ff
			public const int ItemMoveDown = 2130837759;

			// aapt resource value: 0x7f020100
			public const int ItemMoveUp = 2130837760;

			// aapt resource value: 0x7f020101
			public const int KPIsAchievedProgressBar = 2130837761;

			// aapt resource value: 0x7f020102
			public const int KPIsOutOfStock = 2130837762;

			// aapt resource value: 0x7f020103
			public const int ListHeaderBackground = 2130837763;

			// aapt resource value: 0x7f020104
			public const int MainAbout = 2130837764;

			// aapt resource value: 0x7f020105
			public const int MainAssetsRequests = 2130837765;

			// aapt resource value: 0x7f020106
			public const int MainCampaigns = 2130837766;

			// aapt resource value: 0x7f020107
			public const int MainCreditInfo = 2130837767;

			// aapt resource value: 0x7f020108
			public const int MainCustomerRanks = 2130837768;

			// aapt resource value: 0x7f020109
			public const int MainCustomers = 2130837769;

			// aapt resource value: 0x7f02010a
			public const int MainDistributorCustomers = 2130837770;

			// aapt resource value: 0x7f02010b
			public const int MainDocumentSeries = 2130837771;

			// aapt resource value: 0x7f02010c
			public const int MainExchangeRates = 2130837772;

			// aapt resource value: 0x7f02010d
			public const int MainFillProductInfo = 2130837773;

			// aapt resource value: 0x7f02010e
			public const int MainFridgeInventory = 2130837774;

			// aapt resource value: 0x7f02010f
			public const int MainFridgeManagement = 2130837775;

			// aapt resource value: 0x7f020110
			public const int MainFridgeSurvey = 2130837776;

			// aapt resource value: 0x7f020111
			public const int MainKPIs = 2130837777;

			// aapt resource value: 0x7f020112
			public const int MainKPIsVisitSummary = 2130837778;

			// aapt resource value: 0x7f020113
			public const int MainMessages = 2130837779;

			// aapt resource value: 0x7f020114
			public const int MainOffers = 2130837780;

			// aapt resource value: 0x7f020115
			public const int MainOrder = 2130837781;

			// aapt resource value: 0x7f020116
			public const int MainOtherActivities = 2130837782;

			// aapt resource value: 0x7f020117
			public const int MainPackagings = 2130837783;

			// aapt resource value: 0x7f020118
			public const int MainPictures = 2130837784;

			// aapt resource value: 0x7f020119
			public const int MainPresentations = 2130837785;

			// aapt resource value: 0x7f02011a
			public const int MainProductInfo = 2130837786;

			// aapt resource value: 0x7f02011b
			public const int MainProducts = 2130837787;

			// aapt resource value: 0x7f02011c
			public const int MainPromotions = 2130837788;

			// aapt resource value: 0x7f02011d
			public const int MainQuestionnaires = 2130837789;

			// aapt resource value: 0x7f02011e
			public const int MainRealSales = 2130837790;

			// aapt resource value: 0x7f02011f
			public const int MainReceipt = 2130837791;

			// aapt resource value: 0x7f020120
			public const int MainReceipts = 2130837792;

			// aapt resource value: 0x7f020121
			public const int MainRetailOrder = 2130837793;

			// aapt resource value: 0x7f020122
			public const int MainReturn = 2130837794;

			// aapt resource value: 0x7f020123
			public const int MainSale = 2130837795;

			// aapt resource value: 0x7f020124
			public const int MainSalesPotential = 2130837796;

			// aapt resource value: 0x7f020125
			public const int MainSecurity = 2130837797;

			// aapt resource value: 0x7f020126
			public const int MainSettings = 2130837798;

			// aapt resource value: 0x7f020127
			public const int MainStockDocuments = 2130837799;

			// aapt resource value: 0x7f020128
			public const int MainStocks = 2130837800;

			// aapt resource value: 0x7f020129
			public const int MainSupervise = 2130837801;

			// aapt resource value: 0x7f02012a
			public const int MainSurveys = 2130837802;

			// aapt resource value: 0x7f02012b
			public const int MainTargets = 2130837803;

			// aapt resource value: 0x7f02012c
			public const int MainTotals = 2130837804;

			// aapt resource value: 0x7f02012d
			public const int MainUnpaidInvoices = 2130837805;

			// aapt resource value: 0x7f02012e
			public const int MessageContent = 2130837806;

			// aapt resource value: 0x7f02012f
			public const int MessageImportantOff = 2130837807;

			// aapt resource value: 0x7f020130
			public const int MessageImportantOn = 2130837808;

			// aapt resource value: 0x7f020131
			public const int MessageRecipient = 2130837809;

			// aapt resource value: 0x7f020132
			public const int MessagesImportantPlaceholder = 2130837810;

			// aapt resource value: 0x7f020133
			public const int MessagesPlaceholder = 2130837811;

			// aapt resource value: 0x7f020134
			public const int MessageSubject = 2130837812;

			// aapt resource value: 0x7f020135
			public const int MinusRed = 2130837813;

			// aapt resource value: 0x7f020136
			public const int Module = 2130837814;

			// aapt resource value: 0x7f020137
			public const int navigation_empty_icon = 2130837815;

			// aapt resource value: 0x7f020138
			public const int notification_action_background = 2130837816;

			// aapt resource value: 0x7f020139
			public const int notification_bg = 2130837817;

			// aapt resource value: 0x7f02013a
			public const int notification_bg_low = 2130837818;

			// aapt resource value: 0x7f02013b
			public const int notification_bg_low_normal = 2130837819;

			// aapt resource value: 0x7f02013c
			public const int notification_bg_low_pressed = 2130837820;

			// aapt resource value: 0x7f02013d
			public const int notification_bg_normal = 2130837821;

			// aapt resource value: 0x7f02013e
			public const int notification_bg_normal_pressed = 2130837822;

			// aapt resource value: 0x7f02013f
			public const int notification_icon_background = 2130837823;

			// aapt resource value: 0x7f0201e3
			public const int notification_template_icon_bg = 2130837987;

			// aapt resource value: 0x7f0201e4
			public const int notification_template_icon_low_bg = 2130837988;

			// aapt resource value: 0x7f020140
			public const int notification_tile_bg = 2130837824;

			// aapt resource value: 0x7f020141
			public const int notify_panel_notification_icon_bg = 2130837825;

			// aapt resource value: 0x7f020142
			public const int OperationBank = 2130837826;

			// aapt resource value: 0x7f020143
			public const int OperationCode = 2130837827;

			// aapt resource value: 0x7f020144
			public const int OperationComment = 2130837828;

			// aapt resource value: 0x7f020145
			public const int OperationCurrency = 2130837829;

			// aapt resource value: 0x7f020146
			public const int OperationCurrencyPrice = 2130837830;

			// aapt resource value: 0x7f020147
			public const int OperationCustomerStock = 2130837831;

			// aapt resource value: 0x7f020148
			public const int OperationDamaged = 2130837832;

			// aapt resource value: 0x7f020149
			public const int OperationDeliveryDate = 2130837833;

			// aapt resource value: 0x7f02014a
			public const int OperationDepot = 2130837834;

			// aapt resource value: 0x7f02014b
			public const int OperationDerogationAccepted = 2130837835;

			// aapt resource value: 0x7f02014c
			public const int OperationDerogationPending = 2130837836;

			// aapt resource value: 0x7f02014d
			public const int OperationDerogationRejected = 2130837837;

			// aapt resource value: 0x7f02014e
			public const int OperationDiscountedCurrencyPrice = 2130837838;

			// aapt resource value: 0x7f02014f
			public const int OperationDiscountedPrice = 2130837839;

			// aapt resource value: 0x7f020150
			public const int OperationDiscountedPriceVAT = 2130837840;

			// aapt resource value: 0x7f020151
			public const int OperationDiscountPercent = 2130837841;

			// aapt resource value: 0x7f020152
			public const int OperationDiscountValue = 2130837842;

			// aapt resource value: 0x7f020153
			public const int OperationDistributorDepot = 2130837843;

			// aapt resource value: 0x7f020154
			public const int OperationMeasureUnit = 2130837844;

			// aapt resource value: 0x7f020155
			public const int OperationMinPrice = 2130837845;

			// aapt resource value: 0x7f020156
			public const int OperationOperator = 2130837846;

			// aapt resource value: 0x7f020157
			public const int OperationPaymentMode = 2130837847;

			// aapt resource value: 0x7f020158
			public const int OperationPaymentTerm = 2130837848;

			// aapt resource value: 0x7f020159
			public const int OperationPaymentType = 2130837849;

			// aapt resource value: 0x7f02015a
			public const int OperationPreview = 2130837850;

			// aapt resource value: 0x7f02015b
			public const int OperationPrice = 2130837851;

			// aapt resource value: 0x7f02015c
			public const int OperationPriceTVA = 2130837852;

			// aapt resource value: 0x7f02015d
			public const int OperationPriceVAT = 2130837853;

			// aapt resource value: 0x7f02015e
			public const int OperationQuantity = 2130837854;

			// aapt resource value: 0x7f02015f
			public const int OperationSeries = 2130837855;

			// aapt resource value: 0x7f020160
			public const int OperationTotalValue = 2130837856;

			// aapt resource value: 0x7f020161
			public const int OperationTotalValueDelivered = 2130837857;

			// aapt resource value: 0x7f020162
			public const int OperationTVA = 2130837858;

			// aapt resource value: 0x7f020163
			public const int OperationValue = 2130837859;

			// aapt resource value: 0x7f020164
			public const int OperationVanStock = 2130837860;

			// aapt resource value: 0x7f020165
			public const int OperationVAT = 2130837861;

			// aapt resource value: 0x7f020166
			public const int OperationWeight = 2130837862;

			// aapt resource value: 0x7f020167
			public const int OperationWeightDelivered = 2130837863;

			// aapt resource value: 0x7f020168
			public const int OrderMainPlaceholder = 2130837864;

			// aapt resource value: 0x7f020169
			public const int OrderRetailPlaceholder = 2130837865;

			// aapt resource value: 0x7f02016a
			public const int OtherActivity = 2130837866;

			// aapt resource value: 0x7f02016b
			public const int OtherActivityAdd = 2130837867;

			// aapt resource value: 0x7f02016c
			public const int OtherActivityTimer = 2130837868;

			// aapt resource value: 0x7f02016d
			public const int OtherActivityVisit = 2130837869;

			// aapt resource value: 0x7f02016e
			public const int PackagingInvoice = 2130837870;

			// aapt resource value: 0x7f02016f
			public const int PictureAvailable = 2130837871;

			// aapt resource value: 0x7f020170
			public const int PictureComment = 2130837872;

			// aapt resource value: 0x7f020171
			public const int PictureInfo = 2130837873;

			// aapt resource value: 0x7f020172
			public const int PictureSynced = 2130837874;

			// aapt resource value: 0x7f020173
			public const int PictureTag = 2130837875;

			// aapt resource value: 0x7f020174
			public const int PictureTags = 2130837876;

			// aapt resource value: 0x7f020175
			public const int PictureUnavailable = 2130837877;

			// aapt resource value: 0x7f020176
			public const int PlusGreen = 2130837878;

			// aapt resource value: 0x7f020177
			public const int PopupBackground = 2130837879;

			// aapt resource value: 0x7f020178
			public const int preference_list_divider_material = 2130837880;

			// aapt resource value: 0x7f020179
			public const int ProductInfoFocus = 2130837881;

			// aapt resource value: 0x7f02017a
			public const int ProductInfoMandatory = 2130837882;

			// aapt resource value: 0x7f02017b
			public const int ProductInfoMandatoryCompleted = 2130837883;

			// aapt resource value: 0x7f02017c
			public const int ProductInfoNoStock = 2130837884;

			// aapt resource value: 0x7f02017d
			public const int ProductInfoPlaceHolder = 2130837885;

			// aapt resource value: 0x7f02017e
			public const int ProductInfoPromotion = 2130837886;

			// aapt resource value: 0x7f02017f
			public const int ProductInfoRecommended = 2130837887;

			// aapt resource value: 0x7f020180
			public const int ProductInfoUsed = 2130837888;

			// aapt resource value: 0x7f020181
			public const int ProductPlaceholder = 2130837889;

			// aapt resource value: 0x7f020182
			public const int ProductsBarcode = 2130837890;

			// aapt resource value: 0x7f020183
			public const int ProductsBarcodeSelected = 2130837891;

			// aapt resource value: 0x7f020184
			public const int ProductsFocus = 2130837892;

			// aapt resource value: 0x7f020185
			public const int ProductsFocusRed = 2130837893;

			// aapt resource value: 0x7f020186
			public const int ProductsFocusSelected = 2130837894;

			// aapt resource value: 0x7f020187
			public const int ProductsMandatory = 2130837895;

			// aapt resource value: 0x7f020188
			public const int ProductsMandatorySelected = 2130837896;

			// aapt resource value: 0x7f020189
			public const int ProductsRecommended = 2130837897;

			// aapt resource value: 0x7f02018a
			public const int ProductsRecommendedSelected = 2130837898;

			// aapt resource value: 0x7f02018b
			public const int ProductsUsed = 2130837899;

			// aapt resource value: 0x7f02018c
			public const int ProductsUsedSelected = 2130837900;

			// aapt resource value: 0x7f02018d
			public const int PromotionsExclusivePackPlaceholder = 2130837901;

			// aapt resource value: 0x7f02018e
			public const int PromotionsExclusivePlaceholder = 2130837902;

			// aapt resource value: 0x7f02018f
			public const int PromotionsPackagePlaceholder = 2130837903;

			// aapt resource value: 0x7f020190
			public const int PromotionsPlaceholder = 2130837904;

			// aapt resource value: 0x7f020191
			public const int PromotionsQuantityInvalid = 2130837905;

			// aapt resource value: 0x7f020192
			public const int PromotionsQuantityValid = 2130837906;

			// aapt resource value: 0x7f020193
			public const int PromotionsValueInvalid = 2130837907;

			// aapt resource value: 0x7f020194
			public const int PromotionsValueValid = 2130837908;

			// aapt resource value: 0x7f020195
			public const int QuestionnaireComplete = 2130837909;

			// aapt resource value: 0x7f020196
			public const int QuestionnaireDelete = 2130837910;

			// aapt resource value: 0x7f020197
			public const int QuestionnaireEdit = 2130837911;

			// aapt resource value: 0x7f020198
			public const int QuestionnaireGroup = 2130837912;

			// aapt resource value: 0x7f020199
			public const int QuestionnaireHistory = 2130837913;

			// aapt resource value: 0x7f02019a
			public const int QuestionnaireHistoryControl = 2130837914;

			// aapt resource value: 0x7f02019b
			public const int QuestionnaireInfoImageLink = 2130837915;

			// aapt resource value: 0x7f02019c
			public const int QuestionnaireInfoPhoto = 2130837916;

			// aapt resource value: 0x7f02019d
			public const int QuestionnaireInfoPhotoMandatory = 2130837917;

			// aapt resource value: 0x7f02019e
			public const int QuestionnaireInfoPhotoMandatoryTaken = 2130837918;

			// aapt resource value: 0x7f02019f
			public const int QuestionnaireInfoPhotoTaken = 2130837919;

			// aapt resource value: 0x7f0201a0
			public const int QuestionnaireMandatory = 2130837920;

			// aapt resource value: 0x7f0201a1
			public const int QuestionnaireMandatoryComplete = 2130837921;

			// aapt resource value: 0x7f0201a2
			public const int QuestionnaireMultiple = 2130837922;

			// aapt resource value: 0x7f0201a3
			public const int QuestionnaireMultipleComplete = 2130837923;

			// aapt resource value: 0x7f0201a4
			public const int QuestionnaireMultipleMandatory = 2130837924;

			// aapt resource value: 0x7f0201a5
			public const int QuestionnaireMultipleMandatoryComplete = 2130837925;

			// aapt resource value: 0x7f0201a6
			public const int QuestionnairePlaceHolder = 2130837926;

			// aapt resource value: 0x7f0201a7
			public const int QuestionnaireQuestion = 2130837927;

			// aapt resource value: 0x7f0201a8
			public const int QuestionnaireSimple = 2130837928;

			// aapt resource value: 0x7f0201a9
			public const int RadioChecked = 2130837929;

			// aapt resource value: 0x7f0201aa
			public const int RadioUnchecked = 2130837930;

			// aapt resource value: 0x7f0201ab
			public const int ReceiptsAddress = 2130837931;

			// aapt resource value: 0x7f0201ac
			public const int ReceiptsDate = 2130837932;

			// aapt resource value: 0x7f0201ad
			public const int ReceiptsDueDate = 2130837933;

			// aapt resource value: 0x7f0201ae
			public const int ReceiptsFiscalCode = 2130837934;

			// aapt resource value: 0x7f0201af
			public const int ReceiptsPaymentMode = 2130837935;

			// aapt resource value: 0x7f0201b0
			public const int ReceiptsRegNo = 2130837936;

			// aapt resource value: 0x7f0201b1
			public const int ReceiptsSerial = 2130837937;

			// aapt resource value: 0x7f0201b2
			public const int ReceiptsType = 2130837938;

			// aapt resource value: 0x7f0201b3
			public const int ReceiptsValue = 2130837939;

			// aapt resource value: 0x7f0201b4
			public const int ReturnPlaceholder = 2130837940;

			// aapt resource value: 0x7f0201b5
			public const int SaleInvoice = 2130837941;

			// aapt resource value: 0x7f0201b6
			public const int SalePlaceholder = 2130837942;

			// aapt resource value: 0x7f0201b7
			public const int ScanBarcode = 2130837943;

			// aapt resource value: 0x7f0201b8
			public const int ShapeImage = 2130837944;

			// aapt resource value: 0x7f0201b9
			public const int SignMinus = 2130837945;

			// aapt resource value: 0x7f0201ba
			public const int SignPlus = 2130837946;

			// aapt resource value: 0x7f0201bb
			public const int Splash = 2130837947;

			// aapt resource value: 0x7f0201bc
			public const int SplashClean = 2130837948;

			// aapt resource value: 0x7f0201bd
			public const int StockAdjustment = 2130837949;

			// aapt resource value: 0x7f0201be
			public const int StockNote = 2130837950;

			// aapt resource value: 0x7f0201bf
			public const int StockProposal = 2130837951;

			// aapt resource value: 0x7f0201c0
			public const int StockRequest = 2130837952;

			// aapt resource value: 0x7f0201c1
			public const int StopWatch = 2130837953;

			// aapt resource value: 0x7f0201c2
			public const int SurveyERPPackaging = 2130837954;

			// aapt resource value: 0x7f0201c3
			public const int SurveyERPPackagingSelected = 2130837955;

			// aapt resource value: 0x7f0201c4
			public const int SurveyMandatoryPlaceHolder = 2130837956;

			// aapt resource value: 0x7f0201c5
			public const int SurveyPackaging = 2130837957;

			// aapt resource value: 0x7f0201c6
			public const int SurveyPackagingPlaceHolder = 2130837958;

			// aapt resource value: 0x7f0201c7
			public const int SurveyPackagingSelected = 2130837959;

			// aapt resource value: 0x7f0201c8
			public const int SurveyPlaceHolder = 2130837960;

			// aapt resource value: 0x7f0201c9
			public const int SurveyPricePlaceHolder = 2130837961;

			// aapt resource value: 0x7f0201ca
			public const int SurveyPriorityPlaceHolder = 2130837962;

			// aapt resource value: 0x7f0201cb
			public const int SurveyStockPlaceHolder = 2130837963;

			// aapt resource value: 0x7f0201cc
			public const int TargetCircleProgressBar = 2130837964;

			// aapt resource value: 0x7f0201cd
			public const int ToggleSelector = 2130837965;

			// aapt resource value: 0x7f0201ce
			public const int ToggleStateOff = 2130837966;

			// aapt resource value: 0x7f0201cf
			public const int ToggleStateOn = 2130837967;

			// aapt resource value: 0x7f0201d0
			public const int ToolbarBackground = 2130837968;

			// aapt resource value: 0x7f0201d1
			public const int ToolbarImageProductsBarcode = 2130837969;

			// aapt resource value: 0x7f0201d2
			public const int ToolbarImageProductsFocus = 2130837970;

			// aapt resource value: 0x7f0201d3
			public const int ToolbarImageProductsMandatory = 2130837971;

			// aapt resource value: 0x7f0201d4
			public const int ToolbarImageProductsRecommended = 2130837972;

			// aapt resource value: 0x7f0201d5
			public const int ToolbarImageProductsUsed = 2130837973;

			// aapt resource value: 0x7f0201d6
			public const int ToolbarImageSurveyERPPackaging = 2130837974;

			// aapt resource value: 0x7f0201d7
			public const int ToolbarImageSurveyPackaging = 2130837975;

			// aapt resource value: 0x7f0201d8
			public const int ToolbarImageTargetExclude = 2130837976;

			// aapt resource value: 0x7f0201d9
			public const int tooltip_frame_dark = 2130837977;

			// aapt resource value: 0x7f0201da
			public const int tooltip_frame_light = 2130837978;

			// aapt resource value: 0x7f0201db
			public const int UnloadingNote = 2130837979;

			// aapt resource value: 0x7f0201dc
			public const int UnpaidInvoice = 2130837980;

			// aapt resource value: 0x7f0201dd
			public const int Up = 2130837981;

			// aapt resource value: 0x7f0201de
			public const int Wait = 2130837982;

			// aapt resource value: 0x7f0201df
			public const int Wait0 = 2130837983;

			// aapt resource value: 0x7f0201e0
			public const int Wait1 = 2130837984;

			// aapt resource value: 0x7f0201e1
			public const int Wait2 = 2130837985;

			// aapt resource value: 0x7f0201e2
			public const int Wait3 = 2130837986;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
