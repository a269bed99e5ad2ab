#pragma warning disable 1591

namespace Fenrovo.Taltedex {

	/// <summary>
	/// Fast access to Android application resources.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {

		public partial class Animation {

			// aapt resource value: 0x7f050000
			public const int AnimationTest = 2131034112;

			// aapt resource value: 0x7f050001
			public const int AnimationTest1 = 2131034113;

			// aapt resource value: 0x7f050002
			public const int slide_in_from_right = 2131034114;

			// aapt resource value: 0x7f050003
			public const int slide_out_to_right = 2131034115;

			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Animation() {
			}
		}

		public partial class Attribute {

			// aapt resource value: 0x7f01002c
			public const int negativeButtonText = 2130772012;

			// aapt resource value: 0x7f01002d
			public const int positiveButtonText = 2130772013;

			// aapt resource value: 0x7f0100e8
			public const int dialogTheme = 2130772200;

			// aapt resource value: 0x7f010205
			public const int footerLayoutId = 2130772485;

			// aapt resource value: 0x7f010206
			public const int hasDividers = 2130772486;

			// aapt resource value: 0x7f010207
			public const int headerLayoutId = 2130772487;

			// aapt resource value: 0x7f010208
			public const int listBackground = 2130772488;

			// aapt resource value: 0x7f010211
			public const int caption = 2130772497;

			// aapt resource value: 0x7f01022f
			public const int helperText = 2130772527;

			// aapt resource value: 0x7f010230
			public const int helperTextAppearance = 2130772528;

			// aapt resource value: 0x7f010231
			public const int helperTextColor = 2130772529;

			// aapt resource value: 0x7f010236
			public const int backText = 2130772534;

			// aapt resource value: 0x7f010237
			public const int forwardText = 2130772535;

			// aapt resource value: 0x7f010238
			public const int navigationText = 2130772536;

			// aapt resource value: 0x7f01023a
			public const int isCondensed = 2130772538;

			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute() {
			}
		}

		public partial class Color {

			// aapt resource value: 0x7f0a0000
			public const int colorPrimary = 2131361792;

			// aapt resource value: 0x7f0a0001
			public const int Gray_200 = 2131361793;

			// aapt resource value: 0x7f0a0002
			public const int Gray_250 = 2131361794;

			// aapt resource value: 0x7f0a0003
			public const int statusColorCompleted = 2131361795;

			// aapt resource value: 0x7f0a0004
			public const int statusColorInCompleted = 2131361796;

			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color() {
			}
		}

		public partial class Dimension {

			// aapt resource value: 0x7f0b0000
			public const int abc_text_size_display_1_material = 2131427328;

			// aapt resource value: 0x7f0b0001
			public const int bottomsheetpeekheight = 2131427329;

			// aapt resource value: 0x7f0b0002
			public const int detailview_horizontal_margin = 2131427330;

			// aapt resource value: 0x7f0b0003
			public const int list_row_icon_divider_margin = 2131427331;

			// aapt resource value: 0x7f0b0004
			public const int list_row_icon_size = 2131427332;

			// aapt resource value: 0x7f0b0005
			public const int list_row_margin = 2131427333;

			// aapt resource value: 0x7f0b0006
			public const int list_row_text2_size = 2131427334;

			// aapt resource value: 0x7f0b0007
			public const int margin_default = 2131427335;

			// aapt resource value: 0x7f0b0008
			public const int padding_default = 2131427336;

			// aapt resource value: 0x7f0b0009
			public const int padding_strip_width = 2131427337;

			// aapt resource value: 0x7f0b000a
			public const int spacing_default = 2131427338;

			// aapt resource value: 0x7f0b000b
			public const int thumbHorizontalInset = 2131427339;

			// aapt resource value: 0x7f0b00a4
			public const int question_compound_button_spacing = 2131427492;

			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Dimension() {
			}
		}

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

			// aapt resource value: 0x7f0201eb
			public const int action_cancel_white = 2130837995;

			// aapt resource value: 0x7f0201ec
			public const int AniSync = 2130837996;

			// aapt resource value: 0x7f0201ed
			public const int ApplicationIcon_UserProduct = 2130837997;

			// aapt resource value: 0x7f0201ee
			public const int AppToolbarLogo = 2130837998;

			// aapt resource value: 0x7f0201ef
			public const int BackgroundGray = 2130837999;

			// aapt resource value: 0x7f0201f0
			public const int baseline_edit_gray_48 = 2130838000;

			// aapt resource value: 0x7f0201f1
			public const int bkgrnd_texture_white = 2130838001;

			// aapt resource value: 0x7f0201f2
			public const int blueIcon = 2130838002;

			// aapt resource value: 0x7f0201f3
			public const int browser_right_small = 2130838003;

			// aapt resource value: 0x7f0201f4
			public const int custom_counter = 2130838004;

			// aapt resource value: 0x7f0201f5
			public const int custom_customer_order = 2130838005;

			// aapt resource value: 0x7f0201f6
			public const int custom_document_basic = 2130838006;

			// aapt resource value: 0x7f0201f7
			public const int custom_document_mandatory = 2130838007;

			// aapt resource value: 0x7f0201f8
			public const int default_response = 2130838008;

			// aapt resource value: 0x7f0201f9
			public const int DerogationApprovedIcon = 2130838009;

			// aapt resource value: 0x7f0201fa
			public const int DerogationRejectedIcon = 2130838010;

			// aapt resource value: 0x7f0201fb
			public const int DerogationUnassignedIcon = 2130838011;

			// aapt resource value: 0x7f0201fc
			public const int Doc37DerogationValueAcceptedRedSmallIcon = 2130838012;

			// aapt resource value: 0x7f0201fd
			public const int Doc37DerogationValueAcceptedSmallIcon = 2130838013;

			// aapt resource value: 0x7f0201fe
			public const int Doc37DerogationValuePendingRedSmallIcon = 2130838014;

			// aapt resource value: 0x7f0201ff
			public const int Doc37DerogationValuePendingSmallIcon = 2130838015;

			// aapt resource value: 0x7f020200
			public const int Doc37DerogationValueRejectedRedSmallIcon = 2130838016;

			// aapt resource value: 0x7f020201
			public const int Doc37DerogationValueRejectedSmallIcon = 2130838017;

			// aapt resource value: 0x7f020202
			public const int Doc37SmallIcon = 2130838018;

			// aapt resource value: 0x7f020203
			public const int hand = 2130838019;

			// aapt resource value: 0x7f020204
			public const int hardwarebattery_0 = 2130838020;

			// aapt resource value: 0x7f020205
			public const int hardwaresecurity_white = 2130838021;

			// aapt resource value: 0x7f020206
			public const int I28_OK = 2130838022;

			// aapt resource value: 0x7f020207
			public const int ic_group = 2130838023;

			// aapt resource value: 0x7f020208
			public const int ic_image_link_24dp = 2130838024;

			// aapt resource value: 0x7f020209
			public const int ic_keyboard_arrow_left = 2130838025;

			// aapt resource value: 0x7f02020a
			public const int ic_keyboard_arrow_right = 2130838026;

			// aapt resource value: 0x7f02020b
			public const int ic_more_vert_white = 2130838027;

			// aapt resource value: 0x7f02020c
			public const int ic_multiplepics_back = 2130838028;

			// aapt resource value: 0x7f02020d
			public const int ic_no_preview_128 = 2130838029;

			// aapt resource value: 0x7f02020e
			public const int ic_packaging = 2130838030;

			// aapt resource value: 0x7f02020f
			public const int ic_photo_camera_24dp_orange = 2130838031;

			// aapt resource value: 0x7f020210
			public const int ic_photo_camera_24dp_red = 2130838032;

			// aapt resource value: 0x7f020211
			public const int ic_photo_camera_check_24dp = 2130838033;

			// aapt resource value: 0x7f020212
			public const int ic_photo_camera_check_24dp_red = 2130838034;

			// aapt resource value: 0x7f020213
			public const int ic_play_circle_outline_dp40 = 2130838035;

			// aapt resource value: 0x7f020214
			public const int ic_product_16 = 2130838036;

			// aapt resource value: 0x7f020215
			public const int ic_questionnaire_ready = 2130838037;

			// aapt resource value: 0x7f020216
			public const int ic_receipt_unpaid = 2130838038;

			// aapt resource value: 0x7f020217
			public const int ic_sale_receipt = 2130838039;

			// aapt resource value: 0x7f020218
			public const int ic_unconfirmed = 2130838040;

			// aapt resource value: 0x7f020219
			public const int ic_view_back = 2130838041;

			// aapt resource value: 0x7f02021a
			public const int ic_view_forward = 2130838042;

			// aapt resource value: 0x7f02021b
			public const int icon_question_empty_circle = 2130838043;

			// aapt resource value: 0x7f02021c
			public const int icon_question_ok_circle = 2130838044;

			// aapt resource value: 0x7f02021d
			public const int Image_NoImage = 2130838045;

			// aapt resource value: 0x7f02021e
			public const int ImageProdDefault = 2130838046;

			// aapt resource value: 0x7f02021f
			public const int InfoSmallPlaceholder = 2130838047;

			// aapt resource value: 0x7f020220
			public const int ListPlaceholder = 2130838048;

			// aapt resource value: 0x7f020221
			public const int ListPlaceholder6 = 2130838049;

			// aapt resource value: 0x7f020222
			public const int LocationToSmallEnabled = 2130838050;

			// aapt resource value: 0x7f020223
			public const int Logo = 2130838051;

			// aapt resource value: 0x7f020224
			public const int Product = 2130838052;

			// aapt resource value: 0x7f020225
			public const int product_default_icon = 2130838053;

			// aapt resource value: 0x7f020226
			public const int product_image_default = 2130838054;

			// aapt resource value: 0x7f020227
			public const int QuestionnaireCounter = 2130838055;

			// aapt resource value: 0x7f020228
			public const int Radio_Checked26 = 2130838056;

			// aapt resource value: 0x7f020229
			public const int Radio_Unchecked26 = 2130838057;

			// aapt resource value: 0x7f02022a
			public const int ReceiptAdvanceItemIcon = 2130838058;

			// aapt resource value: 0x7f02022b
			public const int ReceiptItemIcon = 2130838059;

			// aapt resource value: 0x7f02022c
			public const int RetailOrderIndicator = 2130838060;

			// aapt resource value: 0x7f02022d
			public const int rowitem_bg_selector = 2130838061;

			// aapt resource value: 0x7f02022e
			public const int sale = 2130838062;

			// aapt resource value: 0x7f02022f
			public const int sale_return = 2130838063;

			// aapt resource value: 0x7f020230
			public const int stock_small = 2130838064;

			// aapt resource value: 0x7f020231
			public const int SurveyAnswerPlaceHolder = 2130838065;

			// aapt resource value: 0x7f020232
			public const int U28_OK = 2130838066;

			// aapt resource value: 0x7f020233
			public const int UserIndicator = 2130838067;

			// aapt resource value: 0x7f020234
			public const int ActionClearFiles = 2130838068;

			// aapt resource value: 0x7f020235
			public const int ActionCloseDay = 2130838069;

			// aapt resource value: 0x7f020236
			public const int ActionComment = 2130838070;

			// aapt resource value: 0x7f020237
			public const int ActionCreateMessage = 2130838071;

			// aapt resource value: 0x7f020238
			public const int ActionNext = 2130838072;

			// aapt resource value: 0x7f020239
			public const int ActionOpenDay = 2130838073;

			// aapt resource value: 0x7f02023a
			public const int ActionPrevious = 2130838074;

			// aapt resource value: 0x7f02023b
			public const int ActionQuickSupport = 2130838075;

			// aapt resource value: 0x7f02023c
			public const int ActionReplyMessage = 2130838076;

			// aapt resource value: 0x7f02023d
			public const int ActionSyncPictures = 2130838077;

			// aapt resource value: 0x7f02023e
			public const int ActionTags = 2130838078;

			// aapt resource value: 0x7f02023f
			public const int ActionUpdateFiles = 2130838079;

			// aapt resource value: 0x7f020240
			public const int ContactCard = 2130838080;

			// aapt resource value: 0x7f020241
			public const int DocumentsAll = 2130838081;

			// aapt resource value: 0x7f020242
			public const int DocumentsHistory = 2130838082;

			// aapt resource value: 0x7f020243
			public const int DocumentsToday = 2130838083;

			// aapt resource value: 0x7f020244
			public const int NoImageLarge = 2130838084;

			// aapt resource value: 0x7f020245
			public const int SyncServer = 2130838085;

			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable() {
			}
		}

		public partial class Id
		{
			// aapt resource value: 0x7f0c004e
			public const int ALT = 2131492942;

			// aapt resource value: 0x7f0c004f
			public const int CTRL = 2131492943;

			// aapt resource value: 0x7f0c013f
			public const int EditPictureImage = 2131493183;

			// aapt resource value: 0x7f0c0050
			public const int FUNCTION = 2131492944;

			// aapt resource value: 0x7f0c015a
			public const int Login_PasswordLayout = 2131493210;

			// aapt resource value: 0x7f0c0158
			public const int Login_UserLayout = 2131493208;

			// aapt resource value: 0x7f0c015c
			public const int Login_btnLogin = 2131493212;

			// aapt resource value: 0x7f0c015b
			public const int Login_txtPassword = 2131493211;

			// aapt resource value: 0x7f0c0159
			public const int Login_txtUser = 2131493209;

			// aapt resource value: 0x7f0c0051
			public const int META = 2131492945;

			// aapt resource value: 0x7f0c01fb
			public const int NavigationCenterButton = 2131493371;

			// aapt resource value: 0x7f0c01fc
			public const int NavigationNextButton = 2131493372;

			// aapt resource value: 0x7f0c01f9
			public const int NavigationPrevButton = 2131493369;

			// aapt resource value: 0x7f0c01fa
			public const int NavigationSpinner = 2131493370;

			// aapt resource value: 0x7f0c0167
			public const int NextVisit_AllowSwitch = 2131493223;

			// aapt resource value: 0x7f0c0166
			public const int NextVisit_AllowSwitchLabel = 2131493222;

			// aapt resource value: 0x7f0c0168
			public const int NextVisit_DatePicker = 2131493224;

			// aapt resource value: 0x7f0c01e4
			public const int NumberUpDown_decreaseButton = 2131493348;

			// aapt resource value: 0x7f0c01e6
			public const int NumberUpDown_increaseButton = 2131493350;

			// aapt resource value: 0x7f0c01b7
			public const int Password_ConfirmPasswordLayout = 2131493303;

			// aapt resource value: 0x7f0c01b2
			public const int Password_EnableSwitch = 2131493298;

			// aapt resource value: 0x7f0c01b1
			public const int Password_EnableSwitchLabel = 2131493297;

			// aapt resource value: 0x7f0c01b5
			public const int Password_NewPasswordLayout = 2131493301;

			// aapt resource value: 0x7f0c01b3
			public const int Password_OldPasswordLayout = 2131493299;

			// aapt resource value: 0x7f0c01b9
			public const int Password_btnConfirm = 2131493305;

			// aapt resource value: 0x7f0c01b8
			public const int Password_txtConfirmPassword = 2131493304;

			// aapt resource value: 0x7f0c01b6
			public const int Password_txtNewPassword = 2131493302;

			// aapt resource value: 0x7f0c01b4
			public const int Password_txtOldPassword = 2131493300;

			// aapt resource value: 0x7f0c01ed
			public const int Questionare_GroupMaskQuestionLevel = 2131493357;

			// aapt resource value: 0x7f0c01f3
			public const int QuestionnaireNavigationBar = 2131493363;

			// aapt resource value: 0x7f0c01f5
			public const int QuestionnaireNavigationPage = 2131493365;

			// aapt resource value: 0x7f0c01f6
			public const int Questionnaire_BackButton = 2131493366;

			// aapt resource value: 0x7f0c01eb
			public const int Questionnaire_GroupImage = 2131493355;

			// aapt resource value: 0x7f0c01ec
			public const int Questionnaire_GroupName = 2131493356;

			// aapt resource value: 0x7f0c01f2
			public const int Questionnaire_InfoShowImage = 2131493362;

			// aapt resource value: 0x7f0c01f1
			public const int Questionnaire_InfoTakeImage = 2131493361;

			// aapt resource value: 0x7f0c01db
			public const int Questionnaire_ListGroups = 2131493339;

			// aapt resource value: 0x7f0c01dc
			public const int Questionnaire_ListQuestions = 2131493340;

			// aapt resource value: 0x7f0c01ef
			public const int Questionnaire_Progress = 2131493359;

			// aapt resource value: 0x7f0c01ee
			public const int Questionnaire_ResponseInfo = 2131493358;

			// aapt resource value: 0x7f0c01f0
			public const int Questionnaire_ResponseInfoIR = 2131493360;

			// aapt resource value: 0x7f0c01f7
			public const int Questionnaire_SpinnerGroupParents = 2131493367;

			// aapt resource value: 0x7f0c01ea
			public const int Questionnaire_SubgroupsListItem = 2131493354;

			// aapt resource value: 0x7f0c01f8
			public const int Questionnaire_Subtitle = 2131493368;

			// aapt resource value: 0x7f0c01f4
			public const int Questionnaire_ViewPager = 2131493364;

			// aapt resource value: 0x7f0c0052
			public const int SHIFT = 2131492946;

			// aapt resource value: 0x7f0c0053
			public const int SYM = 2131492947;

			// aapt resource value: 0x7f0c020b
			public const int Settings_container = 2131493387;

			// aapt resource value: 0x7f0c013c
			public const int StartPrice_TextView = 2131493180;

			// aapt resource value: 0x7f0c0222
			public const int SyncPassword_buttons = 2131493410;

			// aapt resource value: 0x7f0c0223
			public const int SyncPassword_buttonsPanel = 2131493411;

			// aapt resource value: 0x7f0c0225
			public const int SyncProfiles_buttons = 2131493413;

			// aapt resource value: 0x7f0c0226
			public const int SyncProfiles_buttonsPanel = 2131493414;

			// aapt resource value: 0x7f0c0224
			public const int SyncProfiles_detailView = 2131493412;

			// aapt resource value: 0x7f0c0221
			public const int Synchronization_btnRestore = 2131493409;

			// aapt resource value: 0x7f0c0220
			public const int Synchronization_btnSync = 2131493408;

			// aapt resource value: 0x7f0c0219
			public const int Synchronization_imgLogo = 2131493401;

			// aapt resource value: 0x7f0c021c
			public const int Synchronization_imgStatus = 2131493404;

			// aapt resource value: 0x7f0c021e
			public const int Synchronization_lblProgress = 2131493406;

			// aapt resource value: 0x7f0c021d
			public const int Synchronization_lblStatus = 2131493405;

			// aapt resource value: 0x7f0c021a
			public const int Synchronization_lblWelcome = 2131493402;

			// aapt resource value: 0x7f0c021b
			public const int Synchronization_lblWelcomeDetails = 2131493403;

			// aapt resource value: 0x7f0c021f
			public const int Synchronization_progress = 2131493407;

			// aapt resource value: 0x7f0c01c2
			public const int TabOther_Details = 2131493314;

			// aapt resource value: 0x7f0c0239
			public const int TargetTabChart = 2131493433;

			// aapt resource value: 0x7f0c023d
			public const int TargetTabDetails = 2131493437;

			// aapt resource value: 0x7f0c023e
			public const int TargetTabTop = 2131493438;

			// aapt resource value: 0x7f0c023c
			public const int achievedPercentTextView = 2131493436;

			// aapt resource value: 0x7f0c023b
			public const int achievedProgressCircle = 2131493435;

			// aapt resource value: 0x7f0c016c
			public const int action0 = 2131493228;

			// aapt resource value: 0x7f0c00a8
			public const int action_bar = 2131493032;

			// aapt resource value: 0x7f0c0001
			public const int action_bar_activity_content = 2131492865;

			// aapt resource value: 0x7f0c00a7
			public const int action_bar_container = 2131493031;

			// aapt resource value: 0x7f0c00a3
			public const int action_bar_root = 2131493027;

			// aapt resource value: 0x7f0c0002
			public const int action_bar_spinner = 2131492866;

			// aapt resource value: 0x7f0c0087
			public const int action_bar_subtitle = 2131492999;

			// aapt resource value: 0x7f0c0086
			public const int action_bar_title = 2131492998;

			// aapt resource value: 0x7f0c0169
			public const int action_container = 2131493225;

			// aapt resource value: 0x7f0c00a9
			public const int action_context_bar = 2131493033;

			// aapt resource value: 0x7f0c0170
			public const int action_divider = 2131493232;

			// aapt resource value: 0x7f0c016a
			public const int action_image = 2131493226;

			// aapt resource value: 0x7f0c0003
			public const int action_menu_divider = 2131492867;

			// aapt resource value: 0x7f0c0004
			public const int action_menu_presenter = 2131492868;

			// aapt resource value: 0x7f0c00a5
			public const int action_mode_bar = 2131493029;

			// aapt resource value: 0x7f0c00a4
			public const int action_mode_bar_stub = 2131493028;

			// aapt resource value: 0x7f0c0088
			public const int action_mode_close_button = 2131493000;

			// aapt resource value: 0x7f0c016b
			public const int action_text = 2131493227;

			// aapt resource value: 0x7f0c0179
			public const int actions = 2131493241;

			// aapt resource value: 0x7f0c0089
			public const int activity_chooser_view_content = 2131493001;

			// aapt resource value: 0x7f0c0044
			public const int @add = 2131492932;

			// aapt resource value: 0x7f0c0022
			public const int adjust_height = 2131492898;

			// aapt resource value: 0x7f0c0023
			public const int adjust_width = 2131492899;

			// aapt resource value: 0x7f0c009c
			public const int alertTitle = 2131493020;

			// aapt resource value: 0x7f0c002c
			public const int alignBounds = 2131492908;

			// aapt resource value: 0x7f0c002d
			public const int alignMargins = 2131492909;

			// aapt resource value: 0x7f0c0060
			public const int all = 2131492960;

			// aapt resource value: 0x7f0c0054
			public const int always = 2131492948;

			// aapt resource value: 0x7f0c00e0
			public const int appBar = 2131493088;

			// aapt resource value: 0x7f0c0070
			public const int @async = 2131492976;

			// aapt resource value: 0x7f0c0027
			public const int auto = 2131492903;

			// aapt resource value: 0x7f0c0161
			public const int backButton = 2131493217;

			// aapt resource value: 0x7f0c01e8
			public const int barcode_button = 2131493352;

			// aapt resource value: 0x7f0c006c
			public const int barrier = 2131492972;

			// aapt resource value: 0x7f0c004c
			public const int beginning = 2131492940;

			// aapt resource value: 0x7f0c0071
			public const int blocking = 2131492977;

			// aapt resource value: 0x7f0c002e
			public const int bottom = 2131492910;

			// aapt resource value: 0x7f0c00d8
			public const int bottom_navigation = 2131493080;

			// aapt resource value: 0x7f0c0237
			public const int btn_focus = 2131493431;

			// aapt resource value: 0x7f0c0074
			public const int button = 2131492980;

			// aapt resource value: 0x7f0c0216
			public const int buttonFocus = 2131493398;

			// aapt resource value: 0x7f0c0218
			public const int buttonOnlyERPPacks = 2131493400;

			// aapt resource value: 0x7f0c008f
			public const int buttonPanel = 2131493007;

			// aapt resource value: 0x7f0c0215
			public const int buttonRecommended = 2131493397;

			// aapt resource value: 0x7f0c0217
			public const int buttonShowPacks = 2131493399;

			// aapt resource value: 0x7f0c0214
			public const int buttonUsed = 2131493396;

			// aapt resource value: 0x7f0c00ca
			public const int campaign_row_lbl_details = 2131493066;

			// aapt resource value: 0x7f0c016d
			public const int cancel_action = 2131493229;

			// aapt resource value: 0x7f0c00f4
			public const int cardStub = 2131493108;

			// aapt resource value: 0x7f0c00cd
			public const int cash_register_row = 2131493069;

			// aapt resource value: 0x7f0c00cf
			public const int cash_register_row_banknote = 2131493071;

			// aapt resource value: 0x7f0c00ce
			public const int cash_register_row_grid = 2131493070;

			// aapt resource value: 0x7f0c00d0
			public const int cash_register_row_number_editor = 2131493072;

			// aapt resource value: 0x7f0c002f
			public const int center = 2131492911;

			// aapt resource value: 0x7f0c0030
			public const int center_horizontal = 2131492912;

			// aapt resource value: 0x7f0c0031
			public const int center_vertical = 2131492913;

			// aapt resource value: 0x7f0c006d
			public const int chains = 2131492973;

			// aapt resource value: 0x7f0c0075
			public const int checkBox = 2131492981;

			// aapt resource value: 0x7f0c009f
			public const int checkbox = 2131493023;

			// aapt resource value: 0x7f0c0175
			public const int chronometer = 2131493237;

			// aapt resource value: 0x7f0c0032
			public const int clip_horizontal = 2131492914;

			// aapt resource value: 0x7f0c0033
			public const int clip_vertical = 2131492915;

			// aapt resource value: 0x7f0c0055
			public const int collapseActionView = 2131492949;

			// aapt resource value: 0x7f0c0076
			public const int comboBox = 2131492982;

			// aapt resource value: 0x7f0c0108
			public const int container = 2131493128;

			// aapt resource value: 0x7f0c0142
			public const int contentFrame = 2131493186;

			// aapt resource value: 0x7f0c020f
			public const int contentLayout = 2131493391;

			// aapt resource value: 0x7f0c0092
			public const int contentPanel = 2131493010;

			// aapt resource value: 0x7f0c0109
			public const int coordinator = 2131493129;

			// aapt resource value: 0x7f0c0099
			public const int custom = 2131493017;

			// aapt resource value: 0x7f0c0098
			public const int customPanel = 2131493016;

			// aapt resource value: 0x7f0c0028
			public const int dark = 2131492904;

			// aapt resource value: 0x7f0c00d7
			public const int dashboard_item_action = 2131493079;

			// aapt resource value: 0x7f0c00d4
			public const int dashboard_item_chart = 2131493076;

			// aapt resource value: 0x7f0c00d5
			public const int dashboard_item_chart_legend = 2131493077;

			// aapt resource value: 0x7f0c00d3
			public const int dashboard_item_description = 2131493075;

			// aapt resource value: 0x7f0c00d1
			public const int dashboard_item_icon = 2131493073;

			// aapt resource value: 0x7f0c0164
			public const int dashboard_item_image = 2131493220;

			// aapt resource value: 0x7f0c0165
			public const int dashboard_item_info = 2131493221;

			// aapt resource value: 0x7f0c00d6
			public const int dashboard_item_spacer = 2131493078;

			// aapt resource value: 0x7f0c00d2
			public const int dashboard_item_text = 2131493074;

			// aapt resource value: 0x7f0c0104
			public const int datePicker = 2131493124;

			// aapt resource value: 0x7f0c0077
			public const int dateTime = 2131492983;

			// aapt resource value: 0x7f0c0080
			public const int @decimal = 2131492992;

			// aapt resource value: 0x7f0c00a6
			public const int decor_content_parent = 2131493030;

			// aapt resource value: 0x7f0c008c
			public const int default_activity_button = 2131493004;

			// aapt resource value: 0x7f0c010b
			public const int design_bottom_sheet = 2131493131;

			// aapt resource value: 0x7f0c0112
			public const int design_menu_item_action_area = 2131493138;

			// aapt resource value: 0x7f0c0111
			public const int design_menu_item_action_area_stub = 2131493137;

			// aapt resource value: 0x7f0c0110
			public const int design_menu_item_text = 2131493136;

			// aapt resource value: 0x7f0c010f
			public const int design_navigation_view = 2131493135;

			// aapt resource value: 0x7f0c011f
			public const int detailView = 2131493151;

			// aapt resource value: 0x7f0c0121
			public const int detail_datetime_item = 2131493153;

			// aapt resource value: 0x7f0c0123
			public const int detail_history_caption = 2131493155;

			// aapt resource value: 0x7f0c0122
			public const int detail_history_panel = 2131493154;

			// aapt resource value: 0x7f0c0124
			public const int detail_history_value = 2131493156;

			// aapt resource value: 0x7f0c011b
			public const int detail_item_button = 2131493147;

			// aapt resource value: 0x7f0c0117
			public const int detail_item_caption = 2131493143;

			// aapt resource value: 0x7f0c0118
			public const int detail_item_caption2 = 2131493144;

			// aapt resource value: 0x7f0c0114
			public const int detail_item_editor = 2131493140;

			// aapt resource value: 0x7f0c0125
			public const int detail_item_editorLayout = 2131493157;

			// aapt resource value: 0x7f0c0119
			public const int detail_item_error = 2131493145;

			// aapt resource value: 0x7f0c0115
			public const int detail_item_icon = 2131493141;

			// aapt resource value: 0x7f0c0116
			public const int detail_item_panel = 2131493142;

			// aapt resource value: 0x7f0c0120
			public const int detail_item_panel_with_history = 2131493152;

			// aapt resource value: 0x7f0c011a
			public const int detail_item_space_bottom = 2131493146;

			// aapt resource value: 0x7f0c011d
			public const int detail_item_stub = 2131493149;

			// aapt resource value: 0x7f0c011c
			public const int detail_item_switch = 2131493148;

			// aapt resource value: 0x7f0c00c3
			public const int detailsLayout = 2131493059;

			// aapt resource value: 0x7f0c00c4
			public const int detailsListView = 2131493060;

			// aapt resource value: 0x7f0c0213
			public const int detailsToolbar = 2131493395;

			// aapt resource value: 0x7f0c006e
			public const int dimensions = 2131492974;

			// aapt resource value: 0x7f0c006f
			public const int direct = 2131492975;

			// aapt resource value: 0x7f0c003e
			public const int disableHome = 2131492926;

			// aapt resource value: 0x7f0c012e
			public const int discount_row_btn_editbonus = 2131493166;

			// aapt resource value: 0x7f0c0128
			public const int discount_row_btn_info = 2131493160;

			// aapt resource value: 0x7f0c0130
			public const int discount_row_lbl_bonus = 2131493168;

			// aapt resource value: 0x7f0c012f
			public const int discount_row_lbl_bonus_caption = 2131493167;

			// aapt resource value: 0x7f0c012d
			public const int discount_row_lbl_condition = 2131493165;

			// aapt resource value: 0x7f0c012c
			public const int discount_row_lbl_condition_caption = 2131493164;

			// aapt resource value: 0x7f0c012a
			public const int discount_row_lbl_details = 2131493162;

			// aapt resource value: 0x7f0c0129
			public const int discount_row_pnl_details = 2131493161;

			// aapt resource value: 0x7f0c012b
			public const int discount_row_pnl_info = 2131493163;

			// aapt resource value: 0x7f0c0139
			public const int discountpercent_dialog = 2131493177;

			// aapt resource value: 0x7f0c013b
			public const int discountpercent_editor = 2131493179;

			// aapt resource value: 0x7f0c013a
			public const int discountpercent_editorLayout = 2131493178;

			// aapt resource value: 0x7f0c00b8
			public const int divider = 2131493048;

			// aapt resource value: 0x7f0c00be
			public const int dividerTop = 2131493054;

			// aapt resource value: 0x7f0c0136
			public const int docs_footer_lbl_counter = 2131493174;

			// aapt resource value: 0x7f0c0138
			public const int docs_footer_lbl_total_value = 2131493176;

			// aapt resource value: 0x7f0c0137
			public const int docs_footer_lbl_total_weight = 2131493175;

			// aapt resource value: 0x7f0c011e
			public const int document_series_layout = 2131493150;

			// aapt resource value: 0x7f0c0133
			public const int document_series_number = 2131493171;

			// aapt resource value: 0x7f0c0131
			public const int document_series_prefix = 2131493169;

			// aapt resource value: 0x7f0c0132
			public const int document_series_prefix_separator = 2131493170;

			// aapt resource value: 0x7f0c0135
			public const int document_series_suffix = 2131493173;

			// aapt resource value: 0x7f0c0134
			public const int document_series_suffix_separator = 2131493172;

			// aapt resource value: 0x7f0c00df
			public const int drawerLayout = 2131493087;

			// aapt resource value: 0x7f0c00aa
			public const int edit_query = 2131493034;

			// aapt resource value: 0x7f0c0081
			public const int email = 2131492993;

			// aapt resource value: 0x7f0c00fd
			public const int emptyView = 2131493117;

			// aapt resource value: 0x7f0c0034
			public const int end = 2131492916;

			// aapt resource value: 0x7f0c017b
			public const int end_padder = 2131493243;

			// aapt resource value: 0x7f0c0059
			public const int enterAlways = 2131492953;

			// aapt resource value: 0x7f0c005a
			public const int enterAlwaysCollapsed = 2131492954;

			// aapt resource value: 0x7f0c005b
			public const int exitUntilCollapsed = 2131492955;

			// aapt resource value: 0x7f0c008a
			public const int expand_activities_button = 2131493002;

			// aapt resource value: 0x7f0c009e
			public const int expanded_menu = 2131493022;

			// aapt resource value: 0x7f0c0035
			public const int fill = 2131492917;

			// aapt resource value: 0x7f0c0036
			public const int fill_horizontal = 2131492918;

			// aapt resource value: 0x7f0c0037
			public const int fill_vertical = 2131492919;

			// aapt resource value: 0x7f0c0140
			public const int filtersView = 2131493184;

			// aapt resource value: 0x7f0c0062
			public const int @fixed = 2131492962;

			// aapt resource value: 0x7f0c0102
			public const int footer = 2131493122;

			// aapt resource value: 0x7f0c0141
			public const int footerButtons = 2131493185;

			// aapt resource value: 0x7f0c00f7
			public const int footerLayout = 2131493111;

			// aapt resource value: 0x7f0c00f8
			public const int footerStub = 2131493112;

			// aapt resource value: 0x7f0c0072
			public const int forever = 2131492978;

			// aapt resource value: 0x7f0c0163
			public const int forwardButton = 2131493219;

			// aapt resource value: 0x7f0c000a
			public const int ghost_view = 2131492874;

			// aapt resource value: 0x7f0c0064
			public const int gone = 2131492964;

			// aapt resource value: 0x7f0c0147
			public const int grid_layout = 2131493191;

			// aapt resource value: 0x7f0c0103
			public const int header = 2131493123;

			// aapt resource value: 0x7f0c00fb
			public const int headerContainer = 2131493115;

			// aapt resource value: 0x7f0c00c6
			public const int headerDetailView = 2131493062;

			// aapt resource value: 0x7f0c01b0
			public const int headerFloatingButton = 2131493296;

			// aapt resource value: 0x7f0c00c5
			public const int headerLayout = 2131493061;

			// aapt resource value: 0x7f0c00c7
			public const int headerListView = 2131493063;

			// aapt resource value: 0x7f0c00f6
			public const int headerStub = 2131493110;

			// aapt resource value: 0x7f0c0005
			public const int home = 2131492869;

			// aapt resource value: 0x7f0c003f
			public const int homeAsUp = 2131492927;

			// aapt resource value: 0x7f0c002a
			public const int horizontal = 2131492906;

			// aapt resource value: 0x7f0c001d
			public const int hybrid = 2131492893;

			// aapt resource value: 0x7f0c008e
			public const int icon = 2131493006;

			// aapt resource value: 0x7f0c01bc
			public const int icon_frame = 2131493308;

			// aapt resource value: 0x7f0c017a
			public const int icon_group = 2131493242;

			// aapt resource value: 0x7f0c0024
			public const int icon_only = 2131492900;

			// aapt resource value: 0x7f0c0056
			public const int ifRoom = 2131492950;

			// aapt resource value: 0x7f0c008b
			public const int image = 2131493003;

			// aapt resource value: 0x7f0c00bc
			public const int imageLogo = 2131493052;

			// aapt resource value: 0x7f0c0176
			public const int info = 2131493238;

			// aapt resource value: 0x7f0c0243
			public const int info_edit = 2131493443;

			// aapt resource value: 0x7f0c0242
			public const int info_label = 2131493442;

			// aapt resource value: 0x7f0c0065
			public const int invisible = 2131492965;

			// aapt resource value: 0x7f0c0073
			public const int italic = 2131492979;

			// aapt resource value: 0x7f0c0000
			public const int item_touch_helper_previous_elevation = 2131492864;

			// aapt resource value: 0x7f0c0143
			public const int json_edit = 2131493187;

			// aapt resource value: 0x7f0c014b
			public const int kpis_lblBonusAchieved = 2131493195;

			// aapt resource value: 0x7f0c014a
			public const int kpis_lblachieved = 2131493194;

			// aapt resource value: 0x7f0c0149
			public const int kpis_lblbonus = 2131493193;

			// aapt resource value: 0x7f0c0146
			public const int kpis_lblname = 2131493190;

			// aapt resource value: 0x7f0c0148
			public const int kpis_lbltarget = 2131493192;

			// aapt resource value: 0x7f0c0078
			public const int label = 2131492984;

			// aapt resource value: 0x7f0c0107
			public const int largeLabel = 2131493127;

			// aapt resource value: 0x7f0c0227
			public const int layoutActions = 2131493415;

			// aapt resource value: 0x7f0c01e7
			public const int layout_buttons = 2131493351;

			// aapt resource value: 0x7f0c00ba
			public const int lblCopyright = 2131493050;

			// aapt resource value: 0x7f0c00b9
			public const int lblDeviceSN = 2131493049;

			// aapt resource value: 0x7f0c00bb
			public const int lblPrivacyNotice = 2131493051;

			// aapt resource value: 0x7f0c00bd
			public const int lblVersion = 2131493053;

			// aapt resource value: 0x7f0c0038
			public const int left = 2131492920;

			// aapt resource value: 0x7f0c0029
			public const int light = 2131492905;

			// aapt resource value: 0x7f0c0017
			public const int line1 = 2131492887;

			// aapt resource value: 0x7f0c0018
			public const int line3 = 2131492888;

			// aapt resource value: 0x7f0c0079
			public const int link = 2131492985;

			// aapt resource value: 0x7f0c01bd
			public const int list = 2131493309;

			// aapt resource value: 0x7f0c003c
			public const int listMode = 2131492924;

			// aapt resource value: 0x7f0c00bf
			public const int listView = 2131493055;

			// aapt resource value: 0x7f0c008d
			public const int list_item = 2131493005;

			// aapt resource value: 0x7f0c0100
			public const int list_row_action_description = 2131493120;

			// aapt resource value: 0x7f0c00fe
			public const int list_row_action_icon = 2131493118;

			// aapt resource value: 0x7f0c00ff
			public const int list_row_action_text = 2131493119;

			// aapt resource value: 0x7f0c00f1
			public const int list_row_btn_more = 2131493105;

			// aapt resource value: 0x7f0c00e5
			public const int list_row_btn_options = 2131493093;

			// aapt resource value: 0x7f0c00e4
			public const int list_row_checkbox = 2131493092;

			// aapt resource value: 0x7f0c00ef
			public const int list_row_divider1 = 2131493103;

			// aapt resource value: 0x7f0c00ee
			public const int list_row_editors = 2131493102;

			// aapt resource value: 0x7f0c00c0
			public const int list_row_icon = 2131493056;

			// aapt resource value: 0x7f0c00e6
			public const int list_row_icon_small = 2131493094;

			// aapt resource value: 0x7f0c00c1
			public const int list_row_icondown = 2131493057;

			// aapt resource value: 0x7f0c00c2
			public const int list_row_iconup = 2131493058;

			// aapt resource value: 0x7f0c00ea
			public const int list_row_info1 = 2131493098;

			// aapt resource value: 0x7f0c00eb
			public const int list_row_info2 = 2131493099;

			// aapt resource value: 0x7f0c00ec
			public const int list_row_info3 = 2131493100;

			// aapt resource value: 0x7f0c00f3
			public const int list_row_info_large = 2131493107;

			// aapt resource value: 0x7f0c00e7
			public const int list_row_info_small = 2131493095;

			// aapt resource value: 0x7f0c0144
			public const int list_row_inneritem = 2131493188;

			// aapt resource value: 0x7f0c00e8
			public const int list_row_pnl_container = 2131493096;

			// aapt resource value: 0x7f0c00e9
			public const int list_row_pnl_info = 2131493097;

			// aapt resource value: 0x7f0c00f0
			public const int list_row_pnl_properties = 2131493104;

			// aapt resource value: 0x7f0c00dd
			public const int list_row_pnl_text = 2131493085;

			// aapt resource value: 0x7f0c00f2
			public const int list_row_space_bottom = 2131493106;

			// aapt resource value: 0x7f0c00ed
			public const int list_row_space_right = 2131493101;

			// aapt resource value: 0x7f0c00b7
			public const int list_row_text1 = 2131493047;

			// aapt resource value: 0x7f0c00dc
			public const int list_row_text2 = 2131493084;

			// aapt resource value: 0x7f0c0145
			public const int list_row_text3 = 2131493189;

			// aapt resource value: 0x7f0c0101
			public const int loadingLayout = 2131493121;

			// aapt resource value: 0x7f0c007a
			public const int map = 2131492986;

			// aapt resource value: 0x7f0c0126
			public const int mapView = 2131493158;

			// aapt resource value: 0x7f0c015e
			public const int markout_list_discount_products = 2131493214;

			// aapt resource value: 0x7f0c015d
			public const int markout_list_entities = 2131493213;

			// aapt resource value: 0x7f0c025e
			public const int masked = 2131493470;

			// aapt resource value: 0x7f0c016f
			public const int media_actions = 2131493231;

			// aapt resource value: 0x7f0c0244
			public const int message = 2131493444;

			// aapt resource value: 0x7f0c004d
			public const int middle = 2131492941;

			// aapt resource value: 0x7f0c0061
			public const int mini = 2131492961;

			// aapt resource value: 0x7f0c0045
			public const int multiply = 2131492933;

			// aapt resource value: 0x7f0c0160
			public const int navigationButtons = 2131493216;

			// aapt resource value: 0x7f0c0162
			public const int navigationText = 2131493218;

			// aapt resource value: 0x7f0c00e3
			public const int navigationView = 2131493091;

			// aapt resource value: 0x7f0c010e
			public const int navigation_header_container = 2131493134;

			// aapt resource value: 0x7f0c00c8
			public const int negativeButton = 2131493064;

			// aapt resource value: 0x7f0c00f9
			public const int nestedScrollView = 2131493113;

			// aapt resource value: 0x7f0c0057
			public const int never = 2131492951;

			// aapt resource value: 0x7f0c001e
			public const int none = 2131492894;

			// aapt resource value: 0x7f0c001f
			public const int normal = 2131492895;

			// aapt resource value: 0x7f0c0178
			public const int notification_background = 2131493240;

			// aapt resource value: 0x7f0c0172
			public const int notification_main_column = 2131493234;

			// aapt resource value: 0x7f0c0171
			public const int notification_main_column_container = 2131493233;

			// aapt resource value: 0x7f0c0082
			public const int number = 2131492994;

			// aapt resource value: 0x7f0c0240
			public const int number_edit = 2131493440;

			// aapt resource value: 0x7f0c023f
			public const int number_label = 2131493439;

			// aapt resource value: 0x7f0c0180
			public const int number_picker_btn_decrement = 2131493248;

			// aapt resource value: 0x7f0c0182
			public const int number_picker_btn_increment = 2131493250;

			// aapt resource value: 0x7f0c017f
			public const int number_picker_lbl_caption = 2131493247;

			// aapt resource value: 0x7f0c0181
			public const int number_picker_txt_editor = 2131493249;

			// aapt resource value: 0x7f0c007b
			public const int numeric = 2131492987;

			// aapt resource value: 0x7f0c018d
			public const int operation_footer_btn_toggle = 2131493261;

			// aapt resource value: 0x7f0c018b
			public const int operation_footer_lbl_active_total = 2131493259;

			// aapt resource value: 0x7f0c018c
			public const int operation_footer_lbl_active_total_extra = 2131493260;

			// aapt resource value: 0x7f0c018a
			public const int operation_footer_lbl_counter = 2131493258;

			// aapt resource value: 0x7f0c01af
			public const int operation_footer_lbl_current_credit = 2131493295;

			// aapt resource value: 0x7f0c0196
			public const int operation_footer_lbl_discountvalue = 2131493270;

			// aapt resource value: 0x7f0c01ae
			public const int operation_footer_lbl_initial_credit = 2131493294;

			// aapt resource value: 0x7f0c0192
			public const int operation_footer_lbl_initialvalue = 2131493266;

			// aapt resource value: 0x7f0c018f
			public const int operation_footer_lbl_main = 2131493263;

			// aapt resource value: 0x7f0c0197
			public const int operation_footer_lbl_main_discountvalue = 2131493271;

			// aapt resource value: 0x7f0c0193
			public const int operation_footer_lbl_main_initialvalue = 2131493267;

			// aapt resource value: 0x7f0c01ab
			public const int operation_footer_lbl_main_quantity = 2131493291;

			// aapt resource value: 0x7f0c01a3
			public const int operation_footer_lbl_main_totalvalue = 2131493283;

			// aapt resource value: 0x7f0c019b
			public const int operation_footer_lbl_main_value = 2131493275;

			// aapt resource value: 0x7f0c019f
			public const int operation_footer_lbl_main_vatvalue = 2131493279;

			// aapt resource value: 0x7f0c01a7
			public const int operation_footer_lbl_main_weight = 2131493287;

			// aapt resource value: 0x7f0c0191
			public const int operation_footer_lbl_overall = 2131493265;

			// aapt resource value: 0x7f0c0199
			public const int operation_footer_lbl_overall_discountvalue = 2131493273;

			// aapt resource value: 0x7f0c0195
			public const int operation_footer_lbl_overall_initialvalue = 2131493269;

			// aapt resource value: 0x7f0c01ad
			public const int operation_footer_lbl_overall_quantity = 2131493293;

			// aapt resource value: 0x7f0c01a5
			public const int operation_footer_lbl_overall_totalvalue = 2131493285;

			// aapt resource value: 0x7f0c019d
			public const int operation_footer_lbl_overall_value = 2131493277;

			// aapt resource value: 0x7f0c01a1
			public const int operation_footer_lbl_overall_vatvalue = 2131493281;

			// aapt resource value: 0x7f0c01a9
			public const int operation_footer_lbl_overall_weight = 2131493289;

			// aapt resource value: 0x7f0c01aa
			public const int operation_footer_lbl_quantity = 2131493290;

			// aapt resource value: 0x7f0c0190
			public const int operation_footer_lbl_retail = 2131493264;

			// aapt resource value: 0x7f0c0198
			public const int operation_footer_lbl_retail_discountvalue = 2131493272;

			// aapt resource value: 0x7f0c0194
			public const int operation_footer_lbl_retail_initialvalue = 2131493268;

			// aapt resource value: 0x7f0c01ac
			public const int operation_footer_lbl_retail_quantity = 2131493292;

			// aapt resource value: 0x7f0c01a4
			public const int operation_footer_lbl_retail_totalvalue = 2131493284;

			// aapt resource value: 0x7f0c019c
			public const int operation_footer_lbl_retail_value = 2131493276;

			// aapt resource value: 0x7f0c01a0
			public const int operation_footer_lbl_retail_vatvalue = 2131493280;

			// aapt resource value: 0x7f0c01a8
			public const int operation_footer_lbl_retail_weight = 2131493288;

			// aapt resource value: 0x7f0c01a2
			public const int operation_footer_lbl_totalvalue = 2131493282;

			// aapt resource value: 0x7f0c019a
			public const int operation_footer_lbl_value = 2131493274;

			// aapt resource value: 0x7f0c019e
			public const int operation_footer_lbl_vatvalue = 2131493278;

			// aapt resource value: 0x7f0c01a6
			public const int operation_footer_lbl_weight = 2131493286;

			// aapt resource value: 0x7f0c0189
			public const int operation_footer_pnl_general = 2131493257;

			// aapt resource value: 0x7f0c018e
			public const int operation_footer_pnl_totals = 2131493262;

			// aapt resource value: 0x7f0c0188
			public const int operations_btn_barcode = 2131493256;

			// aapt resource value: 0x7f0c0185
			public const int operations_btn_focus = 2131493253;

			// aapt resource value: 0x7f0c0187
			public const int operations_btn_mandatory = 2131493255;

			// aapt resource value: 0x7f0c0186
			public const int operations_btn_recommended = 2131493254;

			// aapt resource value: 0x7f0c0184
			public const int operations_btn_used = 2131493252;

			// aapt resource value: 0x7f0c0183
			public const int operations_toolbar = 2131493251;

			// aapt resource value: 0x7f0c006a
			public const int packed = 2131492970;

			// aapt resource value: 0x7f0c007c
			public const int pageBreak = 2131492988;

			// aapt resource value: 0x7f0c0127
			public const int pagesStub = 2131493159;

			// aapt resource value: 0x7f0c017c
			public const int panel_captions_row = 2131493244;

			// aapt resource value: 0x7f0c017d
			public const int panel_editors_row = 2131493245;

			// aapt resource value: 0x7f0c017e
			public const int panel_info_row = 2131493246;

			// aapt resource value: 0x7f0c005e
			public const int parallax = 2131492958;

			// aapt resource value: 0x7f0c0066
			public const int parent = 2131492966;

			// aapt resource value: 0x7f0c0091
			public const int parentPanel = 2131493009;

			// aapt resource value: 0x7f0c000b
			public const int parent_matrix = 2131492875;

			// aapt resource value: 0x7f0c0067
			public const int percent = 2131492967;

			// aapt resource value: 0x7f0c007d
			public const int period = 2131492989;

			// aapt resource value: 0x7f0c0083
			public const int phone = 2131492995;

			// aapt resource value: 0x7f0c01bb
			public const int pickerEnd = 2131493307;

			// aapt resource value: 0x7f0c01ba
			public const int pickerStart = 2131493306;

			// aapt resource value: 0x7f0c005f
			public const int pin = 2131492959;

			// aapt resource value: 0x7f0c00c9
			public const int positiveButton = 2131493065;

			// aapt resource value: 0x7f0c013e
			public const int price_editor = 2131493182;

			// aapt resource value: 0x7f0c013d
			public const int price_editorLayout = 2131493181;

			// aapt resource value: 0x7f0c01c1
			public const int productStockDetailView = 2131493313;

			// aapt resource value: 0x7f0c01c5
			public const int product_history_customerstock = 2131493317;

			// aapt resource value: 0x7f0c01c3
			public const int product_history_date = 2131493315;

			// aapt resource value: 0x7f0c01cf
			public const int product_history_delivered = 2131493327;

			// aapt resource value: 0x7f0c01c4
			public const int product_history_details = 2131493316;

			// aapt resource value: 0x7f0c01c6
			public const int product_history_empty = 2131493318;

			// aapt resource value: 0x7f0c01cd
			public const int product_history_orderdiscount = 2131493325;

			// aapt resource value: 0x7f0c01ce
			public const int product_history_orderdiscountedprice = 2131493326;

			// aapt resource value: 0x7f0c01cb
			public const int product_history_ordered = 2131493323;

			// aapt resource value: 0x7f0c01cc
			public const int product_history_orderprice = 2131493324;

			// aapt resource value: 0x7f0c01c9
			public const int product_history_salediscount = 2131493321;

			// aapt resource value: 0x7f0c01ca
			public const int product_history_salediscountedprice = 2131493322;

			// aapt resource value: 0x7f0c01c8
			public const int product_history_saleprice = 2131493320;

			// aapt resource value: 0x7f0c01c7
			public const int product_history_sold = 2131493319;

			// aapt resource value: 0x7f0c00fc
			public const int progressBar = 2131493116;

			// aapt resource value: 0x7f0c0006
			public const int progress_circular = 2131492870;

			// aapt resource value: 0x7f0c0007
			public const int progress_horizontal = 2131492871;

			// aapt resource value: 0x7f0c01d5
			public const int promotion_row_btn_more = 2131493333;

			// aapt resource value: 0x7f0c01d8
			public const int promotion_row_lbl_available = 2131493336;

			// aapt resource value: 0x7f0c01d4
			public const int promotion_row_lbl_bonuses = 2131493332;

			// aapt resource value: 0x7f0c01d1
			public const int promotion_row_lbl_comment = 2131493329;

			// aapt resource value: 0x7f0c01d3
			public const int promotion_row_lbl_conditions = 2131493331;

			// aapt resource value: 0x7f0c01d9
			public const int promotion_row_lbl_granted = 2131493337;

			// aapt resource value: 0x7f0c01da
			public const int promotion_row_lbl_pending = 2131493338;

			// aapt resource value: 0x7f0c01d0
			public const int promotion_row_lbl_properties = 2131493328;

			// aapt resource value: 0x7f0c01d7
			public const int promotion_row_lbl_stock = 2131493335;

			// aapt resource value: 0x7f0c01d6
			public const int promotion_row_pnl_stocks = 2131493334;

			// aapt resource value: 0x7f0c01d2
			public const int promotion_row_txt_quantity = 2131493330;

			// aapt resource value: 0x7f0c01e3
			public const int question_button = 2131493347;

			// aapt resource value: 0x7f0c01de
			public const int question_caption = 2131493342;

			// aapt resource value: 0x7f0c01e5
			public const int question_editor = 2131493349;

			// aapt resource value: 0x7f0c01e2
			public const int question_groupchecks = 2131493346;

			// aapt resource value: 0x7f0c01dd
			public const int question_icon = 2131493341;

			// aapt resource value: 0x7f0c01df
			public const int question_response = 2131493343;

			// aapt resource value: 0x7f0c01e9
			public const int question_spinner = 2131493353;

			// aapt resource value: 0x7f0c01e1
			public const int question_stub = 2131493345;

			// aapt resource value: 0x7f0c01e0
			public const int question_switch = 2131493344;

			// aapt resource value: 0x7f0c00a1
			public const int radio = 2131493025;

			// aapt resource value: 0x7f0c0200
			public const int radioGroup = 2131493376;

			// aapt resource value: 0x7f0c0202
			public const int radio_no = 2131493378;

			// aapt resource value: 0x7f0c0201
			public const int radio_yes = 2131493377;

			// aapt resource value: 0x7f0c0204
			public const int reasonnottaken_commentedit = 2131493380;

			// aapt resource value: 0x7f0c0203
			public const int reasonnottaken_commentlabel = 2131493379;

			// aapt resource value: 0x7f0c01fe
			public const int reasonnottaken_info = 2131493374;

			// aapt resource value: 0x7f0c01ff
			public const int reasonnottaken_question = 2131493375;

			// aapt resource value: 0x7f0c0205
			public const int receiptdetailsheader = 2131493381;

			// aapt resource value: 0x7f0c00f5
			public const int recyclerView = 2131493109;

			// aapt resource value: 0x7f0c0206
			public const int report_details_footer_lbl_counter = 2131493382;

			// aapt resource value: 0x7f0c0207
			public const int report_details_footer_lbl_quantity = 2131493383;

			// aapt resource value: 0x7f0c0208
			public const int report_details_footer_lbl_value_withVAT = 2131493384;

			// aapt resource value: 0x7f0c020a
			public const int report_details_footer_lbl_value_withoutVAT = 2131493386;

			// aapt resource value: 0x7f0c0209
			public const int report_details_footer_lbl_weight = 2131493385;

			// aapt resource value: 0x7f0c01fd
			public const int resonphotonottaken = 2131493373;

			// aapt resource value: 0x7f0c0039
			public const int right = 2131492921;

			// aapt resource value: 0x7f0c0177
			public const int right_icon = 2131493239;

			// aapt resource value: 0x7f0c0173
			public const int right_side = 2131493235;

			// aapt resource value: 0x7f0c0085
			public const int same_level = 2131492997;

			// aapt resource value: 0x7f0c0020
			public const int satellite = 2131492896;

			// aapt resource value: 0x7f0c000c
			public const int save_image_matrix = 2131492876;

			// aapt resource value: 0x7f0c000d
			public const int save_non_transition_alpha = 2131492877;

			// aapt resource value: 0x7f0c000e
			public const int save_scale_type = 2131492878;

			// aapt resource value: 0x7f0c0046
			public const int screen = 2131492934;

			// aapt resource value: 0x7f0c005c
			public const int scroll = 2131492956;

			// aapt resource value: 0x7f0c00fa
			public const int scrollContainer = 2131493114;

			// aapt resource value: 0x7f0c0097
			public const int scrollIndicatorDown = 2131493015;

			// aapt resource value: 0x7f0c0093
			public const int scrollIndicatorUp = 2131493011;

			// aapt resource value: 0x7f0c0094
			public const int scrollView = 2131493012;

			// aapt resource value: 0x7f0c0063
			public const int scrollable = 2131492963;

			// aapt resource value: 0x7f0c00ac
			public const int search_badge = 2131493036;

			// aapt resource value: 0x7f0c00ab
			public const int search_bar = 2131493035;

			// aapt resource value: 0x7f0c00ad
			public const int search_button = 2131493037;

			// aapt resource value: 0x7f0c00b2
			public const int search_close_btn = 2131493042;

			// aapt resource value: 0x7f0c00ae
			public const int search_edit_frame = 2131493038;

			// aapt resource value: 0x7f0c00b4
			public const int search_go_btn = 2131493044;

			// aapt resource value: 0x7f0c00af
			public const int search_mag_icon = 2131493039;

			// aapt resource value: 0x7f0c00b0
			public const int search_plate = 2131493040;

			// aapt resource value: 0x7f0c00b1
			public const int search_src_text = 2131493041;

			// aapt resource value: 0x7f0c00b5
			public const int search_voice_btn = 2131493045;

			// aapt resource value: 0x7f0c01be
			public const int seekbar = 2131493310;

			// aapt resource value: 0x7f0c01bf
			public const int seekbar_value = 2131493311;

			// aapt resource value: 0x7f0c020e
			public const int select_all_toolbar_checkbox = 2131493390;

			// aapt resource value: 0x7f0c00b6
			public const int select_dialog_listview = 2131493046;

			// aapt resource value: 0x7f0c007e
			public const int separator = 2131492990;

			// aapt resource value: 0x7f0c00a0
			public const int shortcut = 2131493024;

			// aapt resource value: 0x7f0c0040
			public const int showCustom = 2131492928;

			// aapt resource value: 0x7f0c0041
			public const int showHome = 2131492929;

			// aapt resource value: 0x7f0c0042
			public const int showTitle = 2131492930;

			// aapt resource value: 0x7f0c020c
			public const int signatureView = 2131493388;

			// aapt resource value: 0x7f0c020d
			public const int simple_select_all_toolbar = 2131493389;

			// aapt resource value: 0x7f0c0106
			public const int smallLabel = 2131493126;

			// aapt resource value: 0x7f0c010d
			public const int snackbar_action = 2131493133;

			// aapt resource value: 0x7f0c010c
			public const int snackbar_text = 2131493132;

			// aapt resource value: 0x7f0c005d
			public const int snap = 2131492957;

			// aapt resource value: 0x7f0c0090
			public const int spacer = 2131493008;

			// aapt resource value: 0x7f0c00cc
			public const int spinner = 2131493068;

			// aapt resource value: 0x7f0c00cb
			public const int spinner_label = 2131493067;

			// aapt resource value: 0x7f0c0008
			public const int split_action_bar = 2131492872;

			// aapt resource value: 0x7f0c0068
			public const int spread = 2131492968;

			// aapt resource value: 0x7f0c006b
			public const int spread_inside = 2131492971;

			// aapt resource value: 0x7f0c0047
			public const int src_atop = 2131492935;

			// aapt resource value: 0x7f0c0048
			public const int src_in = 2131492936;

			// aapt resource value: 0x7f0c0049
			public const int src_over = 2131492937;

			// aapt resource value: 0x7f0c0025
			public const int standard = 2131492901;

			// aapt resource value: 0x7f0c003a
			public const int start = 2131492922;

			// aapt resource value: 0x7f0c016e
			public const int status_bar_latest_event_content = 2131493230;

			// aapt resource value: 0x7f0c0212
			public const int stock_request_on_document = 2131493394;

			// aapt resource value: 0x7f0c0211
			public const int stock_request_only_van = 2131493393;

			// aapt resource value: 0x7f0c0210
			public const int stock_request_toolbar = 2131493392;

			// aapt resource value: 0x7f0c00e2
			public const int stub = 2131493090;

			// aapt resource value: 0x7f0c00a2
			public const int submenuarrow = 2131493026;

			// aapt resource value: 0x7f0c00b3
			public const int submit_area = 2131493043;

			// aapt resource value: 0x7f0c01c0
			public const int switchWidget = 2131493312;

			// aapt resource value: 0x7f0c00de
			public const int tabLayout = 2131493086;

			// aapt resource value: 0x7f0c003d
			public const int tabMode = 2131492925;

			// aapt resource value: 0x7f0c0019
			public const int tag_transition_group = 2131492889;

			// aapt resource value: 0x7f0c022e
			public const int target_details = 2131493422;

			// aapt resource value: 0x7f0c0236
			public const int target_row_btn_more = 2131493430;

			// aapt resource value: 0x7f0c022d
			public const int target_row_divider1 = 2131493421;

			// aapt resource value: 0x7f0c0229
			public const int target_row_image = 2131493417;

			// aapt resource value: 0x7f0c022a
			public const int target_row_lbl_achieved = 2131493418;

			// aapt resource value: 0x7f0c0231
			public const int target_row_lbl_achievedpercent = 2131493425;

			// aapt resource value: 0x7f0c0234
			public const int target_row_lbl_dailyachieved = 2131493428;

			// aapt resource value: 0x7f0c0235
			public const int target_row_lbl_dailyachievedpercent = 2131493429;

			// aapt resource value: 0x7f0c0233
			public const int target_row_lbl_dailytarget = 2131493427;

			// aapt resource value: 0x7f0c0230
			public const int target_row_lbl_enddate = 2131493424;

			// aapt resource value: 0x7f0c022b
			public const int target_row_lbl_name = 2131493419;

			// aapt resource value: 0x7f0c0232
			public const int target_row_lbl_rankno = 2131493426;

			// aapt resource value: 0x7f0c022f
			public const int target_row_lbl_startdate = 2131493423;

			// aapt resource value: 0x7f0c022c
			public const int target_row_lbl_target = 2131493420;

			// aapt resource value: 0x7f0c0228
			public const int target_row_pnl_layout = 2131493416;

			// aapt resource value: 0x7f0c0021
			public const int terrain = 2131492897;

			// aapt resource value: 0x7f0c001a
			public const int text = 2131492890;

			// aapt resource value: 0x7f0c015f
			public const int text1 = 2131493215;

			// aapt resource value: 0x7f0c001b
			public const int text2 = 2131492891;

			// aapt resource value: 0x7f0c0241
			public const int text3 = 2131493441;

			// aapt resource value: 0x7f0c0096
			public const int textSpacerNoButtons = 2131493014;

			// aapt resource value: 0x7f0c0095
			public const int textSpacerNoTitle = 2131493013;

			// aapt resource value: 0x7f0c0238
			public const int textView1 = 2131493432;

			// aapt resource value: 0x7f0c0113
			public const int text_input_password_toggle = 2131493139;

			// aapt resource value: 0x7f0c0014
			public const int textinput_counter = 2131492884;

			// aapt resource value: 0x7f0c0015
			public const int textinput_error = 2131492885;

			// aapt resource value: 0x7f0c0174
			public const int time = 2131493236;

			// aapt resource value: 0x7f0c0105
			public const int timePicker = 2131493125;

			// aapt resource value: 0x7f0c001c
			public const int title = 2131492892;

			// aapt resource value: 0x7f0c023a
			public const int titleChart = 2131493434;

			// aapt resource value: 0x7f0c009d
			public const int titleDividerNoCustom = 2131493021;

			// aapt resource value: 0x7f0c009b
			public const int title_template = 2131493019;

			// aapt resource value: 0x7f0c00da
			public const int toolbar = 2131493082;

			// aapt resource value: 0x7f0c00d9
			public const int toolbarBackground = 2131493081;

			// aapt resource value: 0x7f0c00db
			public const int toolbarContent = 2131493083;

			// aapt resource value: 0x7f0c00e1
			public const int toolbarLayout = 2131493089;

			// aapt resource value: 0x7f0c003b
			public const int top = 2131492923;

			// aapt resource value: 0x7f0c009a
			public const int topPanel = 2131493018;

			// aapt resource value: 0x7f0c010a
			public const int touch_outside = 2131493130;

			// aapt resource value: 0x7f0c000f
			public const int transition_current_scene = 2131492879;

			// aapt resource value: 0x7f0c0010
			public const int transition_layout_save = 2131492880;

			// aapt resource value: 0x7f0c0011
			public const int transition_position = 2131492881;

			// aapt resource value: 0x7f0c0012
			public const int transition_scene_layoutid_cache = 2131492882;

			// aapt resource value: 0x7f0c0013
			public const int transition_transform = 2131492883;

			// aapt resource value: 0x7f0c0249
			public const int udetail_row_lbl_damaged = 2131493449;

			// aapt resource value: 0x7f0c024b
			public const int udetail_row_lbl_discount = 2131493451;

			// aapt resource value: 0x7f0c024d
			public const int udetail_row_lbl_price = 2131493453;

			// aapt resource value: 0x7f0c024e
			public const int udetail_row_lbl_price_vat = 2131493454;

			// aapt resource value: 0x7f0c024c
			public const int udetail_row_lbl_promo = 2131493452;

			// aapt resource value: 0x7f0c0247
			public const int udetail_row_lbl_quantity = 2131493447;

			// aapt resource value: 0x7f0c0248
			public const int udetail_row_lbl_rebate = 2131493448;

			// aapt resource value: 0x7f0c0246
			public const int udetail_row_lbl_total_value = 2131493446;

			// aapt resource value: 0x7f0c024f
			public const int udetail_row_lbl_value = 2131493455;

			// aapt resource value: 0x7f0c0250
			public const int udetail_row_lbl_vat_value = 2131493456;

			// aapt resource value: 0x7f0c024a
			public const int udetail_row_pnl_details = 2131493450;

			// aapt resource value: 0x7f0c0245
			public const int udetail_row_pnl_values = 2131493445;

			// aapt resource value: 0x7f0c004a
			public const int uniform = 2131492938;

			// aapt resource value: 0x7f0c0253
			public const int unpaid_invoices_footer_btn_toggle = 2131493459;

			// aapt resource value: 0x7f0c025b
			public const int unpaid_invoices_footer_cash = 2131493467;

			// aapt resource value: 0x7f0c0252
			public const int unpaid_invoices_footer_counter = 2131493458;

			// aapt resource value: 0x7f0c0259
			public const int unpaid_invoices_footer_packagings = 2131493465;

			// aapt resource value: 0x7f0c025a
			public const int unpaid_invoices_footer_packagings_unpaid = 2131493466;

			// aapt resource value: 0x7f0c0251
			public const int unpaid_invoices_footer_pnl_general = 2131493457;

			// aapt resource value: 0x7f0c0254
			public const int unpaid_invoices_footer_pnl_totals = 2131493460;

			// aapt resource value: 0x7f0c0257
			public const int unpaid_invoices_footer_produce = 2131493463;

			// aapt resource value: 0x7f0c0258
			public const int unpaid_invoices_footer_produce_unpaid = 2131493464;

			// aapt resource value: 0x7f0c0255
			public const int unpaid_invoices_footer_total = 2131493461;

			// aapt resource value: 0x7f0c0256
			public const int unpaid_invoices_footer_total_unpaid = 2131493462;

			// aapt resource value: 0x7f0c025c
			public const int unpaid_invoices_footer_unconfirmed = 2131493468;

			// aapt resource value: 0x7f0c0009
			public const int up = 2131492873;

			// aapt resource value: 0x7f0c007f
			public const int upDown = 2131492991;

			// aapt resource value: 0x7f0c0084
			public const int url = 2131492996;

			// aapt resource value: 0x7f0c0043
			public const int useLogo = 2131492931;

			// aapt resource value: 0x7f0c002b
			public const int vertical = 2131492907;

			// aapt resource value: 0x7f0c0016
			public const int view_offset_helper = 2131492886;

			// aapt resource value: 0x7f0c025d
			public const int visible = 2131493469;

			// aapt resource value: 0x7f0c014c
			public const int visitsummary_kpi = 2131493196;

			// aapt resource value: 0x7f0c0150
			public const int visitsummary_kpiachieved = 2131493200;

			// aapt resource value: 0x7f0c0151
			public const int visitsummary_kpiachievedtext = 2131493201;

			// aapt resource value: 0x7f0c014d
			public const int visitsummary_kpiname = 2131493197;

			// aapt resource value: 0x7f0c0153
			public const int visitsummary_kpitarget = 2131493203;

			// aapt resource value: 0x7f0c0154
			public const int visitsummary_kpitargettext = 2131493204;

			// aapt resource value: 0x7f0c0152
			public const int visitsummary_kpitargettext2 = 2131493202;

			// aapt resource value: 0x7f0c014e
			public const int visitsummary_kpivaluedanone = 2131493198;

			// aapt resource value: 0x7f0c014f
			public const int visitsummary_kpivaluetotal = 2131493199;

			// aapt resource value: 0x7f0c0155
			public const int visitsummary_outofstockstatus = 2131493205;

			// aapt resource value: 0x7f0c0156
			public const int visitsummary_pricestatus = 2131493206;

			// aapt resource value: 0x7f0c0157
			public const int visitsummary_tabkpi = 2131493207;

			// aapt resource value: 0x7f0c0026
			public const int wide = 2131492902;

			// aapt resource value: 0x7f0c0058
			public const int withText = 2131492952;

			// aapt resource value: 0x7f0c0069
			public const int wrap = 2131492969;

			// aapt resource value: 0x7f0c004b
			public const int wrap_content = 2131492939;

			// aapt resource value: 0x7f0c025f
			public const int achieved_percent_text = 2131493471;

			// aapt resource value: 0x7f0c0260
			public const int achieved_text = 2131493472;

			// aapt resource value: 0x7f0c0261
			public const int barcode_btn = 2131493473;

			// aapt resource value: 0x7f0c0262
			public const int btn_more = 2131493474;

			// aapt resource value: 0x7f0c0263
			public const int btnBarcode = 2131493475;

			// aapt resource value: 0x7f0c0264
			public const int btnEditBonus = 2131493476;

			// aapt resource value: 0x7f0c0265
			public const int btnFocus = 2131493477;

			// aapt resource value: 0x7f0c0266
			public const int btnInfo = 2131493478;

			// aapt resource value: 0x7f0c0267
			public const int btnMore = 2131493479;

			// aapt resource value: 0x7f0c0268
			public const int btnOnlyERPPacks = 2131493480;

			// aapt resource value: 0x7f0c0269
			public const int btnOptions = 2131493481;

			// aapt resource value: 0x7f0c026a
			public const int btnRecommended = 2131493482;

			// aapt resource value: 0x7f0c026b
			public const int btnRestore = 2131493483;

			// aapt resource value: 0x7f0c026c
			public const int btnShowPacks = 2131493484;

			// aapt resource value: 0x7f0c026d
			public const int btnSync = 2131493485;

			// aapt resource value: 0x7f0c026e
			public const int btnToggle = 2131493486;

			// aapt resource value: 0x7f0c026f
			public const int btnUsed = 2131493487;

			// aapt resource value: 0x7f0c0270
			public const int buttonNav_Back = 2131493488;

			// aapt resource value: 0x7f0c0271
			public const int buttonNav_Spinner = 2131493489;

			// aapt resource value: 0x7f0c0272
			public const int buttonNav_Title = 2131493490;

			// aapt resource value: 0x7f0c0273
			public const int buttonOnlyDocument = 2131493491;

			// aapt resource value: 0x7f0c0274
			public const int buttonOnlyVAN = 2131493492;

			// aapt resource value: 0x7f0c0275
			public const int buttonSelectAll = 2131493493;

			// aapt resource value: 0x7f0c0276
			public const int buttonsPanel = 2131493494;

			// aapt resource value: 0x7f0c0277
			public const int buttonsPanel_Editor = 2131493495;

			// aapt resource value: 0x7f0c0278
			public const int cb_NotApplicable = 2131493496;

			// aapt resource value: 0x7f0c0279
			public const int centerButton = 2131493497;

			// aapt resource value: 0x7f0c027a
			public const int CheckBox = 2131493498;

			// aapt resource value: 0x7f0c027b
			public const int content = 2131493499;

			// aapt resource value: 0x7f0c027c
			public const int ctablayout = 2131493500;

			// aapt resource value: 0x7f0c027d
			public const int daily_achieved_percent_text = 2131493501;

			// aapt resource value: 0x7f0c027e
			public const int daily_achieved_text = 2131493502;

			// aapt resource value: 0x7f0c027f
			public const int daily_target_text = 2131493503;

			// aapt resource value: 0x7f0c0280
			public const int dateTimePickerStub = 2131493504;

			// aapt resource value: 0x7f0c0281
			public const int DecreaseButtonImageView = 2131493505;

			// aapt resource value: 0x7f0c0282
			public const int detailItemCaption = 2131493506;

			// aapt resource value: 0x7f0c0283
			public const int detailItemError = 2131493507;

			// aapt resource value: 0x7f0c0284
			public const int detailItemIcon = 2131493508;

			// aapt resource value: 0x7f0c0285
			public const int detailItemInput = 2131493509;

			// aapt resource value: 0x7f0c0286
			public const int detView_SyncProfiles = 2131493510;

			// aapt resource value: 0x7f0c0287
			public const int divider1 = 2131493511;

			// aapt resource value: 0x7f0c0288
			public const int EditButtonWidget = 2131493512;

			// aapt resource value: 0x7f0c0289
			public const int editorsStub = 2131493513;

			// aapt resource value: 0x7f0c028a
			public const int end_date_text = 2131493514;

			// aapt resource value: 0x7f0c028b
			public const int entityDetailIew = 2131493515;

			// aapt resource value: 0x7f0c028c
			public const int entityListView = 2131493516;

			// aapt resource value: 0x7f0c028d
			public const int et_DataValue = 2131493517;

			// aapt resource value: 0x7f0c028e
			public const int etMultiplier = 2131493518;

			// aapt resource value: 0x7f0c028f
			public const int etPackDose = 2131493519;

			// aapt resource value: 0x7f0c0290
			public const int etPercentageEdit = 2131493520;

			// aapt resource value: 0x7f0c0291
			public const int etPriceEdit = 2131493521;

			// aapt resource value: 0x7f0c0292
			public const int etProductInfo = 2131493522;

			// aapt resource value: 0x7f0c0293
			public const int focus_btn = 2131493523;

			// aapt resource value: 0x7f0c0294
			public const int GroupCompoundButtons = 2131493524;

			// aapt resource value: 0x7f0c0295
			public const int groupImage = 2131493525;

			// aapt resource value: 0x7f0c0296
			public const int GroupMaskLevelView = 2131493526;

			// aapt resource value: 0x7f0c0297
			public const int groupMaskLevelView = 2131493527;

			// aapt resource value: 0x7f0c0298
			public const int groupName = 2131493528;

			// aapt resource value: 0x7f0c0299
			public const int groupNameTextView = 2131493529;

			// aapt resource value: 0x7f0c029a
			public const int headerFilterButton = 2131493530;

			// aapt resource value: 0x7f0c029b
			public const int headerFilterLabel = 2131493531;

			// aapt resource value: 0x7f0c029c
			public const int historyCaption = 2131493532;

			// aapt resource value: 0x7f0c029d
			public const int historyValue = 2131493533;

			// aapt resource value: 0x7f0c029e
			public const int IconWidget = 2131493534;

			// aapt resource value: 0x7f0c029f
			public const int ImagePicture = 2131493535;

			// aapt resource value: 0x7f0c02a0
			public const int imageView = 2131493536;

			// aapt resource value: 0x7f0c02a1
			public const int imageView_MoveDown = 2131493537;

			// aapt resource value: 0x7f0c02a2
			public const int imageView_MoveUp = 2131493538;

			// aapt resource value: 0x7f0c02a3
			public const int img_ItemStatus = 2131493539;

			// aapt resource value: 0x7f0c02a4
			public const int imgIcon = 2131493540;

			// aapt resource value: 0x7f0c02a5
			public const int imgIconSmall = 2131493541;

			// aapt resource value: 0x7f0c02a6
			public const int imgStatus = 2131493542;

			// aapt resource value: 0x7f0c02a7
			public const int IncreaseButtonImageView = 2131493543;

			// aapt resource value: 0x7f0c02a8
			public const int infoPanel = 2131493544;

			// aapt resource value: 0x7f0c02a9
			public const int infoShowImage = 2131493545;

			// aapt resource value: 0x7f0c02aa
			public const int infoTakeImage = 2131493546;

			// aapt resource value: 0x7f0c02ab
			public const int Item_Line1 = 2131493547;

			// aapt resource value: 0x7f0c02ac
			public const int Item_Line2 = 2131493548;

			// aapt resource value: 0x7f0c02ad
			public const int Item_Line3 = 2131493549;

			// aapt resource value: 0x7f0c02ae
			public const int Item_Line5 = 2131493550;

			// aapt resource value: 0x7f0c02af
			public const int Item_Line6 = 2131493551;

			// aapt resource value: 0x7f0c02b0
			public const int ivPackIndicator = 2131493552;

			// aapt resource value: 0x7f0c02b1
			public const int labelComment = 2131493553;

			// aapt resource value: 0x7f0c02b2
			public const int layout_notApplicable = 2131493554;

			// aapt resource value: 0x7f0c02b3
			public const int lblAvailable = 2131493555;

			// aapt resource value: 0x7f0c02b4
			public const int lblBanknote = 2131493556;

			// aapt resource value: 0x7f0c02b5
			public const int lblBonus = 2131493557;

			// aapt resource value: 0x7f0c02b6
			public const int lblCondition = 2131493558;

			// aapt resource value: 0x7f0c02b7
			public const int lblDetails = 2131493559;

			// aapt resource value: 0x7f0c02b8
			public const int lblFilter1 = 2131493560;

			// aapt resource value: 0x7f0c02b9
			public const int lblGranted = 2131493561;

			// aapt resource value: 0x7f0c02ba
			public const int lblInfoLarge = 2131493562;

			// aapt resource value: 0x7f0c02bb
			public const int lblInfoSmall = 2131493563;

			// aapt resource value: 0x7f0c02bc
			public const int lblPending = 2131493564;

			// aapt resource value: 0x7f0c02bd
			public const int lblPrivacy = 2131493565;

			// aapt resource value: 0x7f0c02be
			public const int lblProgress = 2131493566;

			// aapt resource value: 0x7f0c02bf
			public const int lblSerialNumber = 2131493567;

			// aapt resource value: 0x7f0c02c0
			public const int lblStatus = 2131493568;

			// aapt resource value: 0x7f0c02c1
			public const int lblStock = 2131493569;

			// aapt resource value: 0x7f0c02c2
			public const int lblText = 2131493570;

			// aapt resource value: 0x7f0c02c3
			public const int lblWelcome = 2131493571;

			// aapt resource value: 0x7f0c02c4
			public const int lblWelcomeDetails = 2131493572;

			// aapt resource value: 0x7f0c02c5
			public const int ListDiscountProducts = 2131493573;

			// aapt resource value: 0x7f0c02c6
			public const int listGroups = 2131493574;

			// aapt resource value: 0x7f0c02c7
			public const int ListMarkOutInfo = 2131493575;

			// aapt resource value: 0x7f0c02c8
			public const int listQuestions = 2131493576;

			// aapt resource value: 0x7f0c02c9
			public const int listViewGroupPack = 2131493577;

			// aapt resource value: 0x7f0c02ca
			public const int listViewQuestionPack = 2131493578;

			// aapt resource value: 0x7f0c02cb
			public const int login_btnLogin = 2131493579;

			// aapt resource value: 0x7f0c02cc
			public const int login_layout_password = 2131493580;

			// aapt resource value: 0x7f0c02cd
			public const int login_layout_user = 2131493581;

			// aapt resource value: 0x7f0c02ce
			public const int login_txtPassword = 2131493582;

			// aapt resource value: 0x7f0c02cf
			public const int login_txtUser = 2131493583;

			// aapt resource value: 0x7f0c02d0
			public const int main_layout = 2131493584;

			// aapt resource value: 0x7f0c02d1
			public const int mandatory_btn = 2131493585;

			// aapt resource value: 0x7f0c02d2
			public const int name_text = 2131493586;

			// aapt resource value: 0x7f0c02d3
			public const int navigation_center_button = 2131493587;

			// aapt resource value: 0x7f0c02d4
			public const int nextButton = 2131493588;

			// aapt resource value: 0x7f0c02d5
			public const int nextVisitView_AllowNextVisitLabel = 2131493589;

			// aapt resource value: 0x7f0c02d6
			public const int nextVisitView_AllowNextVisitSwitch = 2131493590;

			// aapt resource value: 0x7f0c02d7
			public const int nextVisitView_DatePicker = 2131493591;

			// aapt resource value: 0x7f0c02d8
			public const int numberEdit = 2131493592;

			// aapt resource value: 0x7f0c02d9
			public const int NumberEditText = 2131493593;

			// aapt resource value: 0x7f0c02da
			public const int OperationFooter_btnToggle = 2131493594;

			// aapt resource value: 0x7f0c02db
			public const int OperationFooter_lblActiveTotal = 2131493595;

			// aapt resource value: 0x7f0c02dc
			public const int OperationFooter_lblActiveTotalExtra = 2131493596;

			// aapt resource value: 0x7f0c02dd
			public const int OperationFooter_lblCounter = 2131493597;

			// aapt resource value: 0x7f0c02de
			public const int OperationFooter_lblCurrentCredit = 2131493598;

			// aapt resource value: 0x7f0c02df
			public const int OperationFooter_lblInitialCredit = 2131493599;

			// aapt resource value: 0x7f0c02e0
			public const int OperationFooter_lblMain = 2131493600;

			// aapt resource value: 0x7f0c02e1
			public const int OperationFooter_lblMainDiscountValue = 2131493601;

			// aapt resource value: 0x7f0c02e2
			public const int OperationFooter_lblMainQuantity = 2131493602;

			// aapt resource value: 0x7f0c02e3
			public const int OperationFooter_lblMainTotalValue = 2131493603;

			// aapt resource value: 0x7f0c02e4
			public const int OperationFooter_lblMainValue = 2131493604;

			// aapt resource value: 0x7f0c02e5
			public const int OperationFooter_lblMainValueWithoutDiscount = 2131493605;

			// aapt resource value: 0x7f0c02e6
			public const int OperationFooter_lblMainVATValue = 2131493606;

			// aapt resource value: 0x7f0c02e7
			public const int OperationFooter_lblMainWeight = 2131493607;

			// aapt resource value: 0x7f0c02e8
			public const int OperationFooter_lblOverall = 2131493608;

			// aapt resource value: 0x7f0c02e9
			public const int OperationFooter_lblOverallDiscountValue = 2131493609;

			// aapt resource value: 0x7f0c02ea
			public const int OperationFooter_lblOverallQuantity = 2131493610;

			// aapt resource value: 0x7f0c02eb
			public const int OperationFooter_lblOverallTotalValue = 2131493611;

			// aapt resource value: 0x7f0c02ec
			public const int OperationFooter_lblOverallValue = 2131493612;

			// aapt resource value: 0x7f0c02ed
			public const int OperationFooter_lblOverallValueWithoutDiscount = 2131493613;

			// aapt resource value: 0x7f0c02ee
			public const int OperationFooter_lblOverallVATValue = 2131493614;

			// aapt resource value: 0x7f0c02ef
			public const int OperationFooter_lblOverallWeight = 2131493615;

			// aapt resource value: 0x7f0c02f0
			public const int OperationFooter_lblQuantity = 2131493616;

			// aapt resource value: 0x7f0c02f1
			public const int OperationFooter_lblRetail = 2131493617;

			// aapt resource value: 0x7f0c02f2
			public const int OperationFooter_lblRetailDiscountValue = 2131493618;

			// aapt resource value: 0x7f0c02f3
			public const int OperationFooter_lblRetailQuantity = 2131493619;

			// aapt resource value: 0x7f0c02f4
			public const int OperationFooter_lblRetailTotalValue = 2131493620;

			// aapt resource value: 0x7f0c02f5
			public const int OperationFooter_lblRetailValue = 2131493621;

			// aapt resource value: 0x7f0c02f6
			public const int OperationFooter_lblRetailValueWithoutDiscount = 2131493622;

			// aapt resource value: 0x7f0c02f7
			public const int OperationFooter_lblRetailVATValue = 2131493623;

			// aapt resource value: 0x7f0c02f8
			public const int OperationFooter_lblRetailWeight = 2131493624;

			// aapt resource value: 0x7f0c02f9
			public const int OperationFooter_pnlGeneral = 2131493625;

			// aapt resource value: 0x7f0c02fa
			public const int OperationFooter_pnlTotals = 2131493626;

			// aapt resource value: 0x7f0c02fb
			public const int password_btnChangePassword = 2131493627;

			// aapt resource value: 0x7f0c02fc
			public const int password_enableSwitch = 2131493628;

			// aapt resource value: 0x7f0c02fd
			public const int password_layout_confirmpassword = 2131493629;

			// aapt resource value: 0x7f0c02fe
			public const int password_layout_newpassword = 2131493630;

			// aapt resource value: 0x7f0c02ff
			public const int password_layout_oldpassword = 2131493631;

			// aapt resource value: 0x7f0c0300
			public const int password_txtConfirmPassword = 2131493632;

			// aapt resource value: 0x7f0c0301
			public const int password_txtEnableSwitchDesc = 2131493633;

			// aapt resource value: 0x7f0c0302
			public const int password_txtNewPassword = 2131493634;

			// aapt resource value: 0x7f0c0303
			public const int password_txtOldPassword = 2131493635;

			// aapt resource value: 0x7f0c0304
			public const int pnlContainer = 2131493636;

			// aapt resource value: 0x7f0c0305
			public const int pnlDetails = 2131493637;

			// aapt resource value: 0x7f0c0306
			public const int pnlGeneral = 2131493638;

			// aapt resource value: 0x7f0c0307
			public const int pnlInfo = 2131493639;

			// aapt resource value: 0x7f0c0308
			public const int pnlProperties = 2131493640;

			// aapt resource value: 0x7f0c0309
			public const int pnlStocks = 2131493641;

			// aapt resource value: 0x7f0c030a
			public const int pnlTotals = 2131493642;

			// aapt resource value: 0x7f0c030b
			public const int PrefixEditText = 2131493643;

			// aapt resource value: 0x7f0c030c
			public const int PrefixSeparatorTextView = 2131493644;

			// aapt resource value: 0x7f0c030d
			public const int prevButton = 2131493645;

			// aapt resource value: 0x7f0c030e
			public const int product_filter_barcode = 2131493646;

			// aapt resource value: 0x7f0c030f
			public const int product_filter_focus = 2131493647;

			// aapt resource value: 0x7f0c0310
			public const int product_filter_recommended = 2131493648;

			// aapt resource value: 0x7f0c0311
			public const int ProductHistoryCustomerStock = 2131493649;

			// aapt resource value: 0x7f0c0312
			public const int ProductHistoryDate = 2131493650;

			// aapt resource value: 0x7f0c0313
			public const int ProductHistoryDelivered = 2131493651;

			// aapt resource value: 0x7f0c0314
			public const int ProductHistoryOrderDiscount = 2131493652;

			// aapt resource value: 0x7f0c0315
			public const int ProductHistoryOrderDiscountedPrice = 2131493653;

			// aapt resource value: 0x7f0c0316
			public const int ProductHistoryOrdered = 2131493654;

			// aapt resource value: 0x7f0c0317
			public const int ProductHistoryOrderPrice = 2131493655;

			// aapt resource value: 0x7f0c0318
			public const int ProductHistorySaleDiscount = 2131493656;

			// aapt resource value: 0x7f0c0319
			public const int ProductHistorySaleDiscountedPrice = 2131493657;

			// aapt resource value: 0x7f0c031a
			public const int ProductHistorySalePrice = 2131493658;

			// aapt resource value: 0x7f0c031b
			public const int ProductHistorySold = 2131493659;

			// aapt resource value: 0x7f0c031c
			public const int progress = 2131493660;

			// aapt resource value: 0x7f0c031d
			public const int progressBar_KPIValue = 2131493661;

			// aapt resource value: 0x7f0c031e
			public const int progressCircle = 2131493662;

			// aapt resource value: 0x7f0c031f
			public const int progressCircleText = 2131493663;

			// aapt resource value: 0x7f0c0320
			public const int qrcode = 2131493664;

			// aapt resource value: 0x7f0c0321
			public const int radioButton1 = 2131493665;

			// aapt resource value: 0x7f0c0322
			public const int radioButton2 = 2131493666;

			// aapt resource value: 0x7f0c0323
			public const int recommended_btn = 2131493667;

			// aapt resource value: 0x7f0c0324
			public const int responseInfoIRTextView = 2131493668;

			// aapt resource value: 0x7f0c0325
			public const int responseInfoTextView = 2131493669;

			// aapt resource value: 0x7f0c0326
			public const int row_no_text = 2131493670;

			// aapt resource value: 0x7f0c0327
			public const int SelectAll = 2131493671;

			// aapt resource value: 0x7f0c0328
			public const int sep = 2131493672;

			// aapt resource value: 0x7f0c0329
			public const int show_group_spinner = 2131493673;

			// aapt resource value: 0x7f0c032a
			public const int show_next_group_button = 2131493674;

			// aapt resource value: 0x7f0c032b
			public const int show_previous_group_button = 2131493675;

			// aapt resource value: 0x7f0c032c
			public const int signaturePad = 2131493676;

			// aapt resource value: 0x7f0c032d
			public const int spaceBottom = 2131493677;

			// aapt resource value: 0x7f0c032e
			public const int spaceRight = 2131493678;

			// aapt resource value: 0x7f0c032f
			public const int spinnerFilter1 = 2131493679;

			// aapt resource value: 0x7f0c0330
			public const int spinnerGroupPages = 2131493680;

			// aapt resource value: 0x7f0c0331
			public const int spinnerGroupParents = 2131493681;

			// aapt resource value: 0x7f0c0332
			public const int SpinnerWidget = 2131493682;

			// aapt resource value: 0x7f0c0333
			public const int start_date_text = 2131493683;

			// aapt resource value: 0x7f0c0334
			public const int subtitleTextView = 2131493684;

			// aapt resource value: 0x7f0c0335
			public const int subtitleView = 2131493685;

			// aapt resource value: 0x7f0c0336
			public const int SuffixEditText = 2131493686;

			// aapt resource value: 0x7f0c0337
			public const int SuffixSeparatorTextView = 2131493687;

			// aapt resource value: 0x7f0c0338
			public const int SwitchWidget = 2131493688;

			// aapt resource value: 0x7f0c0339
			public const int target_text = 2131493689;

			// aapt resource value: 0x7f0c033a
			public const int targetDetails = 2131493690;

			// aapt resource value: 0x7f0c033b
			public const int Text1Widget = 2131493691;

			// aapt resource value: 0x7f0c033c
			public const int Text2Widget = 2131493692;

			// aapt resource value: 0x7f0c033d
			public const int text_cash = 2131493693;

			// aapt resource value: 0x7f0c033e
			public const int text_counter = 2131493694;

			// aapt resource value: 0x7f0c033f
			public const int text_pack = 2131493695;

			// aapt resource value: 0x7f0c0340
			public const int text_pack_unpaid = 2131493696;

			// aapt resource value: 0x7f0c0341
			public const int text_prod = 2131493697;

			// aapt resource value: 0x7f0c0342
			public const int text_prod_unpaid = 2131493698;

			// aapt resource value: 0x7f0c0343
			public const int text_total = 2131493699;

			// aapt resource value: 0x7f0c0344
			public const int text_total_unpaid = 2131493700;

			// aapt resource value: 0x7f0c0345
			public const int text_unconfirmed = 2131493701;

			// aapt resource value: 0x7f0c0346
			public const int textPanel = 2131493702;

			// aapt resource value: 0x7f0c0347
			public const int TextPlaceholder1 = 2131493703;

			// aapt resource value: 0x7f0c0348
			public const int TextPlaceholder2 = 2131493704;

			// aapt resource value: 0x7f0c0349
			public const int TextPlaceholder3 = 2131493705;

			// aapt resource value: 0x7f0c034a
			public const int textView2 = 2131493706;

			// aapt resource value: 0x7f0c034b
			public const int textView3 = 2131493707;

			// aapt resource value: 0x7f0c034c
			public const int textView5 = 2131493708;

			// aapt resource value: 0x7f0c034d
			public const int textView_ArrangeUrlsTitle = 2131493709;

			// aapt resource value: 0x7f0c034e
			public const int textview_detailhistoryitem_history_caption = 2131493710;

			// aapt resource value: 0x7f0c034f
			public const int textview_detailhistoryitem_history_value = 2131493711;

			// aapt resource value: 0x7f0c0350
			public const int textView_KPIName = 2131493712;

			// aapt resource value: 0x7f0c0351
			public const int textView_KPITotalValue = 2131493713;

			// aapt resource value: 0x7f0c0352
			public const int textView_KPIValue = 2131493714;

			// aapt resource value: 0x7f0c0353
			public const int textView_KPIValueAchieved = 2131493715;

			// aapt resource value: 0x7f0c0354
			public const int textView_KPIValueTarget = 2131493716;

			// aapt resource value: 0x7f0c0355
			public const int textView_Label = 2131493717;

			// aapt resource value: 0x7f0c0356
			public const int textView_StatusValue1 = 2131493718;

			// aapt resource value: 0x7f0c0357
			public const int textView_StatusValue2 = 2131493719;

			// aapt resource value: 0x7f0c0358
			public const int textViewComment = 2131493720;

			// aapt resource value: 0x7f0c0359
			public const int textViewFacingCount = 2131493721;

			// aapt resource value: 0x7f0c035a
			public const int textViewHeadline = 2131493722;

			// aapt resource value: 0x7f0c035b
			public const int til_DataValue = 2131493723;

			// aapt resource value: 0x7f0c035c
			public const int tilPercentageEdit = 2131493724;

			// aapt resource value: 0x7f0c035d
			public const int tilPriceEdit = 2131493725;

			// aapt resource value: 0x7f0c035e
			public const int titleTextView = 2131493726;

			// aapt resource value: 0x7f0c035f
			public const int toolbar_tab = 2131493727;

			// aapt resource value: 0x7f0c0360
			public const int tv_subtitle = 2131493728;

			// aapt resource value: 0x7f0c0361
			public const int tv_title = 2131493729;

			// aapt resource value: 0x7f0c0362
			public const int tvAmount = 2131493730;

			// aapt resource value: 0x7f0c0363
			public const int tvInfo = 2131493731;

			// aapt resource value: 0x7f0c0364
			public const int tvInfoLineDiscount = 2131493732;

			// aapt resource value: 0x7f0c0365
			public const int tvProductId = 2131493733;

			// aapt resource value: 0x7f0c0366
			public const int txt_Achieved = 2131493734;

			// aapt resource value: 0x7f0c0367
			public const int txt_Bonus = 2131493735;

			// aapt resource value: 0x7f0c0368
			public const int txt_BonusAchieved = 2131493736;

			// aapt resource value: 0x7f0c0369
			public const int txt_control = 2131493737;

			// aapt resource value: 0x7f0c036a
			public const int txt_Name = 2131493738;

			// aapt resource value: 0x7f0c036b
			public const int txt_Target = 2131493739;

			// aapt resource value: 0x7f0c036c
			public const int txtPassword = 2131493740;

			// aapt resource value: 0x7f0c036d
			public const int txtPasswordLayout = 2131493741;

			// aapt resource value: 0x7f0c036e
			public const int txtUser = 2131493742;

			// aapt resource value: 0x7f0c036f
			public const int txtUserLayout = 2131493743;

			// aapt resource value: 0x7f0c0370
			public const int used_btn = 2131493744;

			// aapt resource value: 0x7f0c0371
			public const int viewNavigationBar = 2131493745;

			// aapt resource value: 0x7f0c0372
			public const int viewPager = 2131493746;

			// aapt resource value: 0x7f0c0373
			public const int viewPagerQuestions = 2131493747;

			// aapt resource value: 0x7f0c0374
			public const int EditTextWidget = 2131493748;

			// aapt resource value: 0x7f0c0375
			public const int barcodeButton = 2131493749;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}
		}

		public partial class Integer
		{
			// aapt resource value: 0x7f080001
			public const int abc_config_activityDefaultDur = 2131230721;

			// aapt resource value: 0x7f080002
			public const int abc_config_activityShortDur = 2131230722;

			// aapt resource value: 0x7f080006
			public const int app_bar_elevation_anim_duration = 2131230726;

			// aapt resource value: 0x7f080007
			public const int bottom_sheet_slide_duration = 2131230727;

			// aapt resource value: 0x7f080003
			public const int cancel_button_image_alpha = 2131230723;

			// aapt resource value: 0x7f080004
			public const int config_tooltipAnimTime = 2131230724;

			// aapt resource value: 0x7f080005
			public const int design_snackbar_text_max_lines = 2131230725;

			// aapt resource value: 0x7f080000
			public const int google_play_services_version = 2131230720;

			// aapt resource value: 0x7f080008
			public const int hide_password_duration = 2131230728;

			// aapt resource value: 0x7f080009
			public const int show_password_duration = 2131230729;

			// aapt resource value: 0x7f08000a
			public const int status_bar_notification_info_maxnum = 2131230730;

			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}
		}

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

			// aapt resource value: 0x7f0400f3
			public const int AboutLayout = 2130968819;

			// aapt resource value: 0x7f0400f4
			public const int activity_info_row_item = 2130968820;

			// aapt resource value: 0x7f0400f5
			public const int activity_target_details = 2130968821;

			// aapt resource value: 0x7f0400f6
			public const int ActivitySettings = 2130968822;

			// aapt resource value: 0x7f0400f7
			public const int agenda_list_row_item = 2130968823;

			// aapt resource value: 0x7f0400f8
			public const int AppHeaderLayout = 2130968824;

			// aapt resource value: 0x7f0400f9
			public const int asset_inventory_list_row = 2130968825;

			// aapt resource value: 0x7f0400fa
			public const int BaseDocumentLayout = 2130968826;

			// aapt resource value: 0x7f0400fb
			public const int basefragmentactivity_layout = 2130968827;

			// aapt resource value: 0x7f0400fc
			public const int BatchRowItem = 2130968828;

			// aapt resource value: 0x7f0400fd
			public const int BluetoothInfoRow = 2130968829;

			// aapt resource value: 0x7f0400fe
			public const int campaign_details_row = 2130968830;

			// aapt resource value: 0x7f0400ff
			public const int campaign_list_row = 2130968831;

			// aapt resource value: 0x7f040100
			public const int campaigns = 2130968832;

			// aapt resource value: 0x7f040101
			public const int cardview_1 = 2130968833;

			// aapt resource value: 0x7f040102
			public const int cardview_2 = 2130968834;

			// aapt resource value: 0x7f040103
			public const int cardview_3 = 2130968835;

			// aapt resource value: 0x7f040104
			public const int CashRegisterRowItemView = 2130968836;

			// aapt resource value: 0x7f040105
			public const int CenterSingleFragment = 2130968837;

			// aapt resource value: 0x7f040106
			public const int ChooseQuestionnaireRowItemView = 2130968838;

			// aapt resource value: 0x7f040107
			public const int ComboBoxDropDown = 2130968839;

			// aapt resource value: 0x7f040108
			public const int ComboBoxItemView = 2130968840;

			// aapt resource value: 0x7f040109
			public const int control_receiptseriespart = 2130968841;

			// aapt resource value: 0x7f04010a
			public const int ControlOperationFooter = 2130968842;

			// aapt resource value: 0x7f04010b
			public const int ControlOperationFooter_Condensed = 2130968843;

			// aapt resource value: 0x7f04010c
			public const int coreFragmentPlaceholder = 2130968844;

			// aapt resource value: 0x7f04010d
			public const int CustomerInfoNavigationRow = 2130968845;

			// aapt resource value: 0x7f04010e
			public const int CustomerInfoRow = 2130968846;

			// aapt resource value: 0x7f04010f
			public const int CustomerRowItem = 2130968847;

			// aapt resource value: 0x7f040110
			public const int cylerex_fragment = 2130968848;

			// aapt resource value: 0x7f040111
			public const int cylerex_indicator_item = 2130968849;

			// aapt resource value: 0x7f040112
			public const int DataRowItem_KPIsInfo = 2130968850;

			// aapt resource value: 0x7f040113
			public const int DataRowItem_Simple = 2130968851;

			// aapt resource value: 0x7f040114
			public const int DataRowItemView_KPIInfo = 2130968852;

			// aapt resource value: 0x7f040115
			public const int DataRowView_KPIs_List = 2130968853;

			// aapt resource value: 0x7f040116
			public const int DeliveryAddressRowItem = 2130968854;

			// aapt resource value: 0x7f040117
			public const int detail_groups_choice_index = 2130968855;

			// aapt resource value: 0x7f040118
			public const int detail_groups_combo_index = 2130968856;

			// aapt resource value: 0x7f040119
			public const int detail_groups_datetime_index = 2130968857;

			// aapt resource value: 0x7f04011a
			public const int detail_history_numeric_item = 2130968858;

			// aapt resource value: 0x7f04011b
			public const int detail_history_text_item = 2130968859;

			// aapt resource value: 0x7f04011c
			public const int DetailDocumentSeriesItemView = 2130968860;

			// aapt resource value: 0x7f04011d
			public const int discount_info_row_layout = 2130968861;

			// aapt resource value: 0x7f04011e
			public const int DiscountListView = 2130968862;

			// aapt resource value: 0x7f04011f
			public const int DistributorCustomerRowItem = 2130968863;

			// aapt resource value: 0x7f040120
			public const int doc_preview_header = 2130968864;

			// aapt resource value: 0x7f040121
			public const int doc_preview_header_details_item = 2130968865;

			// aapt resource value: 0x7f040122
			public const int document_header = 2130968866;

			// aapt resource value: 0x7f040123
			public const int DocumentRow = 2130968867;

			// aapt resource value: 0x7f040124
			public const int Documents = 2130968868;

			// aapt resource value: 0x7f040125
			public const int DocumentSeriesRowItem = 2130968869;

			// aapt resource value: 0x7f040126
			public const int Editable_EmployeeProductStockRowItem = 2130968870;

			// aapt resource value: 0x7f040127
			public const int EditDiscountPercentWithPrice = 2130968871;

			// aapt resource value: 0x7f040128
			public const int employee_day_row_item = 2130968872;

			// aapt resource value: 0x7f040129
			public const int EmployeeProductStockRowItemHolderLayout = 2130968873;

			// aapt resource value: 0x7f04012a
			public const int EmptyFragmentView = 2130968874;

			// aapt resource value: 0x7f04012b
			public const int EntityDetail = 2130968875;

			// aapt resource value: 0x7f04012c
			public const int ExpressionElementRowItem = 2130968876;

			// aapt resource value: 0x7f04012d
			public const int FeatureRowItemHolderLayout = 2130968877;

			// aapt resource value: 0x7f04012e
			public const int filter_list_header1 = 2130968878;

			// aapt resource value: 0x7f04012f
			public const int form_item_questionnaire_GrupPackDetail = 2130968879;

			// aapt resource value: 0x7f040130
			public const int form_item_questionnaire_QuestionsList = 2130968880;

			// aapt resource value: 0x7f040131
			public const int form_table_item_actioncell = 2130968881;

			// aapt resource value: 0x7f040132
			public const int fragment_questionnaire = 2130968882;

			// aapt resource value: 0x7f040133
			public const int fragment_SyncProfiles = 2130968883;

			// aapt resource value: 0x7f040134
			public const int fragment_target_chart = 2130968884;

			// aapt resource value: 0x7f040135
			public const int fragment_target_details = 2130968885;

			// aapt resource value: 0x7f040136
			public const int fragment_target_top = 2130968886;

			// aapt resource value: 0x7f040137
			public const int Fragment_UnpaidDocumentList = 2130968887;

			// aapt resource value: 0x7f040138
			public const int FragmentActivityWithAppBarAndDrawer = 2130968888;

			// aapt resource value: 0x7f040139
			public const int FragmentListShareOfShelfInfoTableRow = 2130968889;

			// aapt resource value: 0x7f04013a
			public const int FridgeRowItem = 2130968890;

			// aapt resource value: 0x7f04013b
			public const int gridview_header_targetfilters = 2130968891;

			// aapt resource value: 0x7f04013c
			public const int gridview_row_expressionelement = 2130968892;

			// aapt resource value: 0x7f04013d
			public const int gridview_row_targettop = 2130968893;

			// aapt resource value: 0x7f04013e
			public const int HostedSimpleDataList = 2130968894;

			// aapt resource value: 0x7f04013f
			public const int inventory_RowItem = 2130968895;

			// aapt resource value: 0x7f040140
			public const int IRPictureInfo2Item = 2130968896;

			// aapt resource value: 0x7f040141
			public const int IRPictureInfoRowItem = 2130968897;

			// aapt resource value: 0x7f040142
			public const int item_AssetDetailHeader = 2130968898;

			// aapt resource value: 0x7f040143
			public const int item_DetailHeader = 2130968899;

			// aapt resource value: 0x7f040144
			public const int item_promotion = 2130968900;

			// aapt resource value: 0x7f040145
			public const int item_promotion_details = 2130968901;

			// aapt resource value: 0x7f040146
			public const int item_TabularDataWithSearchViewAndToolbar = 2130968902;

			// aapt resource value: 0x7f040147
			public const int item_upromotionproduct = 2130968903;

			// aapt resource value: 0x7f040148
			public const int ItemPrintDocument = 2130968904;

			// aapt resource value: 0x7f040149
			public const int ItemSerialNumber = 2130968905;

			// aapt resource value: 0x7f04014a
			public const int layout_detail_action_expansion_discounts_markout_info = 2130968906;

			// aapt resource value: 0x7f04014b
			public const int layout_operation_list_activity = 2130968907;

			// aapt resource value: 0x7f04014c
			public const int ListControlWithSearch_Loader = 2130968908;

			// aapt resource value: 0x7f04014d
			public const int listitem_ArrangeUrls = 2130968909;

			// aapt resource value: 0x7f04014e
			public const int ListItemReason = 2130968910;

			// aapt resource value: 0x7f04014f
			public const int ListRowItem = 2130968911;

			// aapt resource value: 0x7f040150
			public const int ListRowItemDetail = 2130968912;

			// aapt resource value: 0x7f040151
			public const int ListRowItemSummary = 2130968913;

			// aapt resource value: 0x7f040152
			public const int listview_footer_sales = 2130968914;

			// aapt resource value: 0x7f040153
			public const int LoginFragmentLayout = 2130968915;

			// aapt resource value: 0x7f040154
			public const int MakeStockDocumentDetails = 2130968916;

			// aapt resource value: 0x7f040155
			public const int MakeStockDocumentHeader = 2130968917;

			// aapt resource value: 0x7f040156
			public const int MasterListViewRowNameDescription = 2130968918;

			// aapt resource value: 0x7f040157
			public const int MessageRowItem = 2130968919;

			// aapt resource value: 0x7f040158
			public const int Messages = 2130968920;

			// aapt resource value: 0x7f040159
			public const int ModuleRowItemHolderLayout = 2130968921;

			// aapt resource value: 0x7f04015a
			public const int NavigationDrawerHeader = 2130968922;

			// aapt resource value: 0x7f04015b
			public const int next_visit_fragment = 2130968923;

			// aapt resource value: 0x7f04015c
			public const int no_activity_row_item = 2130968924;

			// aapt resource value: 0x7f04015d
			public const int OfferRowItem = 2130968925;

			// aapt resource value: 0x7f04015e
			public const int offers_edit_offer_details = 2130968926;

			// aapt resource value: 0x7f04015f
			public const int offers_edit_offer_header = 2130968927;

			// aapt resource value: 0x7f040160
			public const int operation_input = 2130968928;

			// aapt resource value: 0x7f040161
			public const int operation_rowitem_product_card_simple = 2130968929;

			// aapt resource value: 0x7f040162
			public const int OperationFridgesDetailsList = 2130968930;

			// aapt resource value: 0x7f040163
			public const int OperationFridgesHeaderList = 2130968931;

			// aapt resource value: 0x7f040164
			public const int OperationHeaderView = 2130968932;

			// aapt resource value: 0x7f040165
			public const int OrderHeaderView = 2130968933;

			// aapt resource value: 0x7f040166
			public const int OrderProposalMultimediaRow = 2130968934;

			// aapt resource value: 0x7f040167
			public const int OrderProposalsLayout = 2130968935;

			// aapt resource value: 0x7f040168
			public const int PackagingRowItemView = 2130968936;

			// aapt resource value: 0x7f040169
			public const int PasswordFragmentLayout = 2130968937;

			// aapt resource value: 0x7f04016a
			public const int PictureInfo = 2130968938;

			// aapt resource value: 0x7f04016b
			public const int PictureTagRowItem = 2130968939;

			// aapt resource value: 0x7f04016c
			public const int PictureTagRowItemV = 2130968940;

			// aapt resource value: 0x7f04016d
			public const int PreviewStockDocumentHeaderView = 2130968941;

			// aapt resource value: 0x7f04016e
			public const int PreviousNextContactFooter = 2130968942;

			// aapt resource value: 0x7f04016f
			public const int prices_lvli_exchangerates_item = 2130968943;

			// aapt resource value: 0x7f040170
			public const int prices_lvxl_markout_discount_product_item = 2130968944;

			// aapt resource value: 0x7f040171
			public const int prices_vlib_exchangerates = 2130968945;

			// aapt resource value: 0x7f040172
			public const int product_filters_toolbar = 2130968946;

			// aapt resource value: 0x7f040173
			public const int product_list_row = 2130968947;

			// aapt resource value: 0x7f040174
			public const int product_row_item = 2130968948;

			// aapt resource value: 0x7f040175
			public const int ProductBatchesHeader = 2130968949;

			// aapt resource value: 0x7f040176
			public const int ProductDetailsGeneralView = 2130968950;

			// aapt resource value: 0x7f040177
			public const int ProductDetailsOtherView = 2130968951;

			// aapt resource value: 0x7f040178
			public const int ProductHistoryRowItemView = 2130968952;

			// aapt resource value: 0x7f040179
			public const int productResultIRRowItem = 2130968953;

			// aapt resource value: 0x7f04017a
			public const int PromotionDetailsRow = 2130968954;

			// aapt resource value: 0x7f04017b
			public const int PromotionInfoRowView = 2130968955;

			// aapt resource value: 0x7f04017c
			public const int PromotionsPackageRowConfigurableItem = 2130968956;

			// aapt resource value: 0x7f04017d
			public const int PromotionsPackageRowConfigurableLayout = 2130968957;

			// aapt resource value: 0x7f04017e
			public const int question_result_rowitem_layout = 2130968958;

			// aapt resource value: 0x7f04017f
			public const int QuestionBarcodeRowItem = 2130968959;

			// aapt resource value: 0x7f040180
			public const int QuestionCheckableLinearLayoutItem = 2130968960;

			// aapt resource value: 0x7f040181
			public const int QuestionComboRowItem = 2130968961;

			// aapt resource value: 0x7f040182
			public const int QuestionCompoundButtonRowItem = 2130968962;

			// aapt resource value: 0x7f040183
			public const int QuestionDateRowItem = 2130968963;

			// aapt resource value: 0x7f040184
			public const int questionnaire_pack_fragment = 2130968964;

			// aapt resource value: 0x7f040185
			public const int QuestionnaireFillList = 2130968965;

			// aapt resource value: 0x7f040186
			public const int QuestionnaireFillListItem = 2130968966;

			// aapt resource value: 0x7f040187
			public const int QuestionnaireGroupListViewRow = 2130968967;

			// aapt resource value: 0x7f040188
			public const int QuestionnaireGroupPackListItem = 2130968968;

			// aapt resource value: 0x7f040189
			public const int questionpack_rowitem_layout = 2130968969;

			// aapt resource value: 0x7f04018a
			public const int QuestionRowItem = 2130968970;

			// aapt resource value: 0x7f04018b
			public const int QuestionTextRowItem = 2130968971;

			// aapt resource value: 0x7f04018c
			public const int QuestionUpdownRowItem = 2130968972;

			// aapt resource value: 0x7f04018d
			public const int reasonPhotoNotTaken = 2130968973;

			// aapt resource value: 0x7f04018e
			public const int receipt_unpaid_detail_item = 2130968974;

			// aapt resource value: 0x7f04018f
			public const int ReportRowItemView = 2130968975;

			// aapt resource value: 0x7f040190
			public const int Row_AssetInventoryDetail = 2130968976;

			// aapt resource value: 0x7f040191
			public const int SaleDetailRow_List = 2130968977;

			// aapt resource value: 0x7f040192
			public const int SaleDetailRowItem_List = 2130968978;

			// aapt resource value: 0x7f040193
			public const int SaleHeader = 2130968979;

			// aapt resource value: 0x7f040194
			public const int SaleProposalRowItem_List = 2130968980;

			// aapt resource value: 0x7f040195
			public const int SaleProposalsActivity = 2130968981;

			// aapt resource value: 0x7f040196
			public const int sales_row = 2130968982;

			// aapt resource value: 0x7f040197
			public const int SealedProposalTypesHeader = 2130968983;

			// aapt resource value: 0x7f040198
			public const int shareOfShelfInfoRowItem = 2130968984;

			// aapt resource value: 0x7f040199
			public const int signature = 2130968985;

			// aapt resource value: 0x7f04019a
			public const int spinner_dropdown_list_item = 2130968986;

			// aapt resource value: 0x7f04019b
			public const int spinner_list_item = 2130968987;

			// aapt resource value: 0x7f04019c
			public const int StandaloneTabularDataView_Header_TextView_Spinner = 2130968988;

			// aapt resource value: 0x7f04019d
			public const int StockDocumentDetailsControlView = 2130968989;

			// aapt resource value: 0x7f04019e
			public const int StockDocumentDetailView = 2130968990;

			// aapt resource value: 0x7f04019f
			public const int StockDocumentView = 2130968991;

			// aapt resource value: 0x7f0401a0
			public const int StockProposalFragment_Header = 2130968992;

			// aapt resource value: 0x7f0401a1
			public const int StoresHeaderItem = 2130968993;

			// aapt resource value: 0x7f0401a2
			public const int SurveyProductDetails = 2130968994;

			// aapt resource value: 0x7f0401a3
			public const int SurveyProductRow = 2130968995;

			// aapt resource value: 0x7f0401a4
			public const int SurveyVisitHeader = 2130968996;

			// aapt resource value: 0x7f0401a5
			public const int sync_config_modal = 2130968997;

			// aapt resource value: 0x7f0401a6
			public const int SynchronizationView = 2130968998;

			// aapt resource value: 0x7f0401a7
			public const int SyncPasswordView = 2130968999;

			// aapt resource value: 0x7f0401a8
			public const int TabData_VisitProducts = 2130969000;

			// aapt resource value: 0x7f0401a9
			public const int TabData_VisitProductSummary_Footer = 2130969001;

			// aapt resource value: 0x7f0401aa
			public const int TabFragment_VisitSummary = 2130969002;

			// aapt resource value: 0x7f0401ab
			public const int TableOperationDetailsViewEx = 2130969003;

			// aapt resource value: 0x7f0401ac
			public const int TableOperationHeaderDetailView = 2130969004;

			// aapt resource value: 0x7f0401ad
			public const int TabularHeader_UnpaidDocuments = 2130969005;

			// aapt resource value: 0x7f0401ae
			public const int TargetInfoRowItem = 2130969006;

			// aapt resource value: 0x7f0401af
			public const int TargetsLayout = 2130969007;

			// aapt resource value: 0x7f0401b0
			public const int TestSyncTableRowItem = 2130969008;

			// aapt resource value: 0x7f0401b1
			public const int todo_ComboBoxDropDownItem = 2130969009;

			// aapt resource value: 0x7f0401b2
			public const int todo_ComboBoxItem = 2130969010;

			// aapt resource value: 0x7f0401b3
			public const int todo_PackQuestionnaire = 2130969011;

			// aapt resource value: 0x7f0401b4
			public const int todo_PackQuestionnaireQuestions = 2130969012;

			// aapt resource value: 0x7f0401b5
			public const int todo_QuestionnairePack = 2130969013;

			// aapt resource value: 0x7f0401b6
			public const int u_product_item_layout = 2130969014;

			// aapt resource value: 0x7f0401b7
			public const int u_product_minimal_item_layout = 2130969015;

			// aapt resource value: 0x7f0401b8
			public const int undeliveredproposallistheaderview = 2130969016;

			// aapt resource value: 0x7f0401b9
			public const int undeliveredproposalrowitemview = 2130969017;

			// aapt resource value: 0x7f0401ba
			public const int unpaid_document_detail_item = 2130969018;

			// aapt resource value: 0x7f0401bb
			public const int unpaid_documents_footer = 2130969019;

			// aapt resource value: 0x7f0401bc
			public const int UnvisitedCustomersRow = 2130969020;

			// aapt resource value: 0x7f0401bd
			public const int view_qrcode = 2130969021;

			// aapt resource value: 0x7f0401be
			public const int view_tabular_product_info_result_row = 2130969022;

			// aapt resource value: 0x7f0401bf
			public const int view_tabular_products_collect_qr_header = 2130969023;

			// aapt resource value: 0x7f0401c0
			public const int Widget_ReceiptListItem = 2130969024;

			// aapt resource value: 0x7f0401c1
			public const int Widget_UnpaidDocumentListItem = 2130969025;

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

		public partial class String {

			/// <summary>
			/// Each constant is an Android resource ID in the standard 0xPPTTEEEE layout:
			/// package byte, type byte, then entry index. 2131296316 is 0x7F09003C, which
			/// is package 0x7F (the app's own resources), type 0x09 (this build's string
			/// table) and entry 0x3C.
			/// </summary>
			public const int AboutView_Copyright = 2131296316;

			public const int AboutView_Disclaimer = 2131296317;

			public const int AboutView_SerialNumber = 2131298010;

			public const int AboutView_Title = 2131296318;

			public const int Activities_AgendaCaption = 2131296511;

			public const int Activities_AgendaCompletedBy = 2131296512;

			public const int Activities_CreateOtherActivity = 2131296529;

			public const int Activities_CurrentAgenda = 2131296513;

			public const int Activities_DeleteActivityConfirmation = 2131296538;

			public const int Activities_HistoryAgenda = 2131296514;

			public const int Activities_InvalidNextVisitDate = 2131296319;

			public const int Activities_MandatoryAnswer = 2131296539;

			public const int Activities_NewActivity = 2131296530;

			public const int Activities_NextVisitCaption = 2131296320;

			public const int Activities_Other = 2131297139;

			public const int Activities_OtherActivities = 2131296526;

			public const int Activities_SelectActivityType = 2131296531;

			public const int Activities_TravelTime = 2131297140;

			public const int ActivityService_InvalidCurrentTime = 2131297446;

			public const int ActivityService_MidnightCurrentTime = 2131297447;

			public const int ActivityService_MissingPicturesWarning = 2131297700;

			public const int AgendaCategory_Current = 2131296515;

			public const int AgendaCategory_History = 2131296516;

			public const int AggregateFunction_Avg = 2131297610;

			public const int AggregateFunction_Max = 2131297611;

			public const int AggregateFunction_Min = 2131297612;

			public const int AggregateFunction_None = 2131297613;

			public const int AggregateFunction_Sum = 2131297614;

			/// <summary>
			/// ApplicationName and Hello have lower entry indexes than the feature strings.
			/// Entry order follows how the resource tool merged the inputs, so no meaning
			/// should be read from it.
			/// </summary>
			public const int ApplicationName = 2131296315;

			public const int AssetRequestType_DecorationInstall = 2131297711;

			public const int AssetRequestType_FridgeInstall = 2131297712;

			public const int AssetRequestType_Relocation = 2131297713;

			public const int AssetRequestType_Service = 2131297714;

			public const int AssetRequestType_Uninstall = 2131297715;

			public const int Assets_AllowedProducts = 2131297253;

			public const int Assets_AlreadyUnderProcessing = 2131297352;

			public const int Assets_AssetDetails = 2131297240;

			public const int Assets_AssetInstallRequest = 2131297222;

			public const int Assets_AssetSurvey = 2131297262;

			public const int Assets_AssetSurveyPlural = 2131297264;

			public const int Assets_Available = 2131297343;

			public const int Assets_AvailableDecorations = 2131297983;

			public const int Assets_Brand = 2131297252;

			public const int Assets_Capacity = 2131297237;

			public const int Assets_Category = 2131297238;

			public const int Assets_ChangeWarehouse = 2131297371;

			public const int Assets_Choose = 2131297344;

			public const int Assets_Condition = 2131297221;

			public const int Assets_ConfirmDeleteInventory = 2131297254;

			public const int Assets_ConfirmDeleteRequest = 2131297235;

			public const int Assets_ConfirmDeleteSurvey = 2131297263;

			public const int Assets_ConformContract = 2131297261;

			public const int Assets_CouldNotReleasePrevious = 2131297345;

			public const int Assets_CouldNotReserveSelected = 2131297346;

			public const int Assets_CouldNotUpdateSelected = 2131297372;

			public const int Assets_CouldNotVerifyAvailability = 2131297353;

			public const int Assets_Decoration = 2131297218;

			public const int Assets_DecorationPlural = 2131297219;

			public const int Assets_DecorationSelectWarning = 2131297236;

			public const int Assets_DecorationsInstallRequest = 2131297220;

			public const int Assets_EnergyConsumption = 2131297239;

			public const int Assets_InstallRequestDetails = 2131297232;

			public const int Assets_InstallationArea = 2131297223;

			public const int Assets_InstallationDate = 2131297241;

			public const int Assets_Installed = 2131297373;

			public const int Assets_InstalledAt = 2131297374;

			public const int Assets_Inventory = 2131297255;

			public const int Assets_InventoryAt = 2131297985;

			public const int Assets_InventoryDate = 2131297986;

			public const int Assets_InventoryNo = 2131297242;

			public const int Assets_InventoryPlural = 2131297256;

			public const int Assets_LastInventoryDate = 2131297243;

			public const int Assets_MalfunctionType = 2131297224;

			public const int Assets_Manufacturer = 2131297244;

			public const int Assets_MonthlySales = 2131297266;

			public const int Assets_MonthlyTarget = 2131297245;

			public const int Assets_MoveToWarehouse = 2131297375;

			public const int Assets_ProductSelectWarning = 2131297260;

			public const int Assets_ProductionCountry = 2131297246;

			public const int Assets_PurchaseDate = 2131297247;

			public const int Assets_RefrigerantType = 2131297248;

			public const int Assets_RelocatedFrom = 2131297351;

			public const int Assets_RelocatedTo = 2131297350;

			public const int Assets_Relocation = 2131297349;

			public const int Assets_RelocationRequestNo = 2131297354;

			public const int Assets_Request = 2131297225;

			public const int Assets_RequestDate = 2131297226;

			public const int Assets_RequestPlural = 2131297227;

			public const int Assets_RequestType = 2131297228;

			public const int Assets_RetrieveAvailable = 2131297376;

			public const int Assets_RetrievingAvailable = 2131297347;

			public const int Assets_SelectedDecorations = 2131297984;

			public const int Assets_ServiceRequest = 2131297233;

			public const int Assets_ServiceRequestDetails = 2131297229;

			public const int Assets_Subcategory = 2131297249;

			public const int Assets_SurveyDate = 2131297987;

			public const int Assets_Unavailable = 2131297355;

			public const int Assets_UnderProcessing = 2131297250;

			public const int Assets_UninstallReason = 2131297230;

			public const int Assets_UninstallRequest = 2131297234;

			public const int Assets_UninstallRequestDetails = 2131297231;

			public const int Assets_Unknown = 2131297348;

			public const int Assets_Warehouse = 2131297251;

			public const int BusinessObject_InvalidPropertyLength = 2131297448;

			public const int BusinessObject_MandatoryProperty = 2131297449;

			public const int BusinessObject_Unknown = 2131297450;

			public const int CashRegister_TotalCash = 2131297066;

			public const int CashRegister_TotalReceiptsCash = 2131297067;

			public const int Cities_CityAlreadyExists = 2131296521;

			public const int Cities_NewCity = 2131296518;

			public const int Cities_OrganizationalStructure = 2131296443;

			public const int Cities_SelectCounty = 2131296519;

			/// <summary>
			/// CommonActions_Cancel (2131296926) and CommonTexts_Cancel (2131296577) are
			/// separate resources with different IDs. Changing the text of one does not
			/// change the other.
			/// </summary>
			public const int CommonActions_Cancel = 2131296926;

			public const int CommonActions_Delete = 2131296820;

			public const int CommonActions_Discard = 2131297267;

			public const int CommonActions_Edit = 2131296821;

			public const int CommonActions_ExportToPdf = 2131296891;

			public const int CommonActions_Finalize = 2131296892;

			public const int CommonActions_Modify = 2131296893;

			public const int CommonActions_Print = 2131296800;

			public const int CommonActions_Receipt = 2131296975;

			public const int CommonActions_Reprint = 2131296801;

			public const int CommonActions_Save = 2131297291;

			public const int CommonActions_Send = 2131297202;

			public const int CommonActions_ViewQRCode = 2131297312;

			public const int CommonTexts_Action = 2131297721;

			public const int CommonTexts_ActionPlural = 2131297722;

			public const int CommonTexts_Activity = 2131296532;

			public const int CommonTexts_ActivityPlural = 2131296533;

			public const int CommonTexts_Add = 2131296520;

			public const int CommonTexts_Address = 2131297925;

			public const int CommonTexts_All = 2131296321;

			/// <summary>
			/// The F and M suffixed pairs are separate resources with separate IDs. Code
			/// that picks one by grammatical form has to reference both.
			/// </summary>
			public const int CommonTexts_AllF = 2131297580;

			public const int CommonTexts_AllM = 2131297342;

			public const int CommonTexts_And = 2131296540;

			public const int CommonTexts_Answer = 2131297169;

			public const int CommonTexts_AnswerPlural = 2131297170;

			public const int CommonTexts_Available = 2131297377;

			public const int CommonTexts_Back = 2131297723;

			public const int CommonTexts_Bank = 2131296623;

			public const int CommonTexts_BankPlural = 2131297273;

			public const int CommonTexts_BaseMeasureUnit = 2131297607;

			public const int CommonTexts_Batch = 2131296958;

			public const int CommonTexts_BatchPlural = 2131296959;

			public const int CommonTexts_Bonus = 2131297916;

			public const int CommonTexts_Cancel = 2131296577;

			public const int CommonTexts_Choose = 2131298004;

			public const int CommonTexts_City = 2131296444;

			public const int CommonTexts_CityPlural = 2131296445;

			public const int CommonTexts_Close = 2131297724;

			public const int CommonTexts_Code = 2131296642;

			public const int CommonTexts_Comment = 2131296322;

			public const int CommonTexts_Condition = 2131297917;

			public const int CommonTexts_ConditionPlural = 2131297918;

			public const int CommonTexts_Confirmation = 2131297725;

			public const int CommonTexts_Control = 2131297173;

			public const int CommonTexts_ControlPlural = 2131297174;

			public const int CommonTexts_CouldNotGenerateFileOnWebServer = 2131297380;

			public const int CommonTexts_CouldNotRetrieveInformation = 2131297383;

			public const int CommonTexts_County = 2131296446;

			public const int CommonTexts_CountyPlural = 2131296447;

			public const int CommonTexts_Currency = 2131297272;

			public const int CommonTexts_CurrencyPlural = 2131297274;

			public const int CommonTexts_Customer = 2131296323;

			public const int CommonTexts_CustomerPlural = 2131296324;

			public const int CommonTexts_Damaged = 2131297901;

			public const int CommonTexts_Date = 2131296325;

			public const int CommonTexts_Day = 2131296326;

			public const int CommonTexts_DayPlural = 2131296327;

			public const int CommonTexts_Delete = 2131297754;

			public const int CommonTexts_Delivered = 2131297093;

			public const int CommonTexts_DeliveryAddress = 2131297316;

			public const int CommonTexts_DeliveryAddressPlural = 2131297317;

			public const int CommonTexts_Depot = 2131296624;

			public const int CommonTexts_Detail = 2131297257;

			public const int CommonTexts_DetailPlural = 2131297258;

			public const int CommonTexts_Details = 2131297726;

			public const int CommonTexts_Discount = 2131296644;

			public const int CommonTexts_DiscountPlural = 2131296645;

			public const int CommonTexts_DiscountValue = 2131296918;

			public const int CommonTexts_Distributor = 2131297904;

			public const int CommonTexts_Document = 2131296456;

			public const int CommonTexts_DocumentPlural = 2131296457;

			public const int CommonTexts_DocumentSeries = 2131296707;

			public const int CommonTexts_DocumentSeriesPlural = 2131296708;

			public const int CommonTexts_DocumentStatus = 2131297889;

			public const int CommonTexts_Done = 2131297791;

			public const int CommonTexts_Duration = 2131296534;

			public const int CommonTexts_Employee = 2131296671;

			public const int CommonTexts_EmployeePlural = 2131297190;

			public const int CommonTexts_Error = 2131297727;

			public const int CommonTexts_Feedback = 2131297203;

			public const int CommonTexts_Filter = 2131297767;

			public const int CommonTexts_FilterPlural = 2131297275;

			public const int CommonTexts_Filtering = 2131297728;

			public const int CommonTexts_Focus = 2131297959;

			public const int CommonTexts_Forward = 2131297729;

			public const int CommonTexts_From = 2131297730;

			public const int CommonTexts_General = 2131296771;

			public const int CommonTexts_GeneratingFileOnWebServer = 2131297381;

			public const int CommonTexts_Group = 2131296328;

			public const int CommonTexts_GroupPlural = 2131296329;

			public const int CommonTexts_Image = 2131297032;

			public const int CommonTexts_Information = 2131297731;

			public const int CommonTexts_Installed = 2131297378;

			public const int CommonTexts_Invoice = 2131297081;

			public const int CommonTexts_InvoicePlural = 2131297082;

			public const int CommonTexts_Item = 2131297732;

			public const int CommonTexts_ItemPlural = 2131297733;

			public const int CommonTexts_KeepDataChangesConfirmation = 2131296448;

			public const int CommonTexts_Loading = 2131296672;

			public const int CommonTexts_LoadingFilters = 2131297281;

			public const int CommonTexts_Locking = 2131297212;

			public const int CommonTexts_ManagementUnit = 2131298006;

			public const int CommonTexts_Map = 2131297078;

			public const int CommonTexts_MaximumAllowed = 2131297884;

			public const int CommonTexts_MeasureUnit = 2131296663;

			public const int CommonTexts_Message = 2131296572;

			public const int CommonTexts_MessagePlural = 2131296556;

			public const int CommonTexts_MinimumAllowed = 2131297885;

			public const int CommonTexts_More = 2131297903;

			public const int CommonTexts_Name = 2131296842;

			public const int CommonTexts_NextF = 2131297734;

			public const int CommonTexts_NextM = 2131297735;

			public const int CommonTexts_No = 2131296552;

			public const int CommonTexts_NoData = 2131297768;

			public const int CommonTexts_NoItemF = 2131297736;

			public const int CommonTexts_NoItemM = 2131297737;

			public const int CommonTexts_NoStock = 2131297960;

			public const int CommonTexts_NoneF = 2131296330;

			public const int CommonTexts_NoneM = 2131296331;

			public const int CommonTexts_Number = 2131297191;

			public const int CommonTexts_OK = 2131297738;

			public const int CommonTexts_Offer = 2131297150;

			public const int CommonTexts_OfferPlural = 2131297151;

			public const int CommonTexts_Order = 2131296579;

			public const int CommonTexts_OrderPlural = 2131296580;

			public const int CommonTexts_Other = 2131297034;

			public const int CommonTexts_Owner = 2131296332;

			public const int CommonTexts_OwnerPlural = 2131296333;

			public const int CommonTexts_Packaging = 2131296635;

			public const int CommonTexts_PackagingPlural = 2131296636;

			public const int CommonTexts_PaymentMode = 2131296621;

			public const int CommonTexts_PaymentType = 2131296622;

			public const int CommonTexts_Percent = 2131297184;

			public const int CommonTexts_Period = 2131296334;

			public const int CommonTexts_Picture = 2131296463;

			public const int CommonTexts_PicturePlural = 2131296464;

			public const int CommonTexts_PleaseWait = 2131296497;

			public const int CommonTexts_PreviousF = 2131297739;

			public const int CommonTexts_PreviousM = 2131297740;

			public const int CommonTexts_Price = 2131296746;

			public const int CommonTexts_PricePlural = 2131297171;

			public const int CommonTexts_PriceWithVAT = 2131296747;

			public const int CommonTexts_Print = 2131297895;

			public const int CommonTexts_Product = 2131296335;

			public const int CommonTexts_ProductPlural = 2131296336;

			public const int CommonTexts_Promotion = 2131296637;

			public const int CommonTexts_PromotionPlural = 2131296638;

			public const int CommonTexts_Properties = 2131297919;

			public const int CommonTexts_QRCode = 2131298000;

			public const int CommonTexts_Quantity = 2131297912;

			public const int CommonTexts_Questionnaire = 2131296337;

			public const int CommonTexts_QuestionnairePlural = 2131296338;

			public const int CommonTexts_Rebate = 2131297902;

			public const int CommonTexts_Receipt = 2131296778;

			public const int CommonTexts_ReceiptPlural = 2131296779;

			public const int CommonTexts_Recommended = 2131297961;

			public const int CommonTexts_Reprint = 2131297896;

			public const int CommonTexts_Request = 2131297209;

			public const int CommonTexts_RequestPlural = 2131297210;

			public const int CommonTexts_Reset = 2131298011;

			public const int CommonTexts_Response = 2131298008;

			public const int CommonTexts_ResurrectionNotification = 2131297769;

			public const int CommonTexts_RetrievingInformation = 2131297384;

			public const int CommonTexts_Return = 2131296616;

			public const int CommonTexts_ReturnPlural = 2131296617;

			public const int CommonTexts_Sale = 2131296618;

			public const int CommonTexts_SalePlural = 2131296619;

			public const int CommonTexts_Save = 2131297741;

			public const int CommonTexts_SaveDataConfirmation = 2131297742;

			public const int CommonTexts_Scanning = 2131297294;

			public const int CommonTexts_Search = 2131297743;

			public const int CommonTexts_Select = 2131297744;

			public const int CommonTexts_SelectAll = 2131297942;

			public const int CommonTexts_Selected = 2131296922;

			public const int CommonTexts_SelectedPlural = 2131296923;

			public const int CommonTexts_SelectedPluralM = 2131297186;

			public const int CommonTexts_Send = 2131297760;

			public const int CommonTexts_Series = 2131296673;

			public const int CommonTexts_SeriesPlural = 2131296945;

			public const int CommonTexts_Sorting = 2131297762;

			public const int CommonTexts_Status = 2131296857;

			public const int CommonTexts_Stock = 2131296810;

			public const int CommonTexts_StockPlural = 2131296811;

			public const int CommonTexts_StoragePermissionIsRequired = 2131297438;

			public const int CommonTexts_Supplier = 2131297192;

			public const int CommonTexts_Survey = 2131296649;

			public const int CommonTexts_SurveyPlural = 2131296650;

			public const int CommonTexts_Target = 2131296639;

			public const int CommonTexts_TargetPlural = 2131296640;

			public const int CommonTexts_To = 2131297745;

			public const int CommonTexts_Today = 2131297451;

			public const int CommonTexts_ToggleSelection = 2131296909;

			public const int CommonTexts_Total = 2131296970;

			public const int CommonTexts_TotalPlural = 2131296971;

			public const int CommonTexts_TotalQuantity = 2131297061;

			public const int CommonTexts_TotalValue = 2131296701;

			public const int CommonTexts_TotalWeight = 2131297062;

			public const int CommonTexts_Type = 2131296535;

			public const int CommonTexts_UnpaidInvoice = 2131296726;

			public const int CommonTexts_UnpaidInvoicePlural = 2131296727;

			public const int CommonTexts_UnselectAll = 2131297943;

			public const int CommonTexts_User = 2131297014;

			public const int CommonTexts_UserPlural = 2131297015;

			public const int CommonTexts_VAT = 2131296741;

			public const int CommonTexts_VATValue = 2131296917;

			public const int CommonTexts_Value = 2131296674;

			public const int CommonTexts_Visit = 2131296536;

			public const int CommonTexts_VisitPlural = 2131296537;

			public const int CommonTexts_Warning = 2131297746;

			public const int CommonTexts_Weight = 2131296919;

			public const int CommonTexts_WithoutDetails = 2131297259;

			public const int CommonTexts_Yes = 2131296553;

			public const int CommonTexts_Yesterday = 2131297452;

			public const int ConfigurationService_ApplicationOutdated = 2131297689;

			public const int ConfigurationService_IncorrectOldPassword = 2131297453;

			public const int ConfigurationService_PasswordMismatch = 2131297454;

			public const int ConfigurationService_PasswordShort = 2131297709;

			public const int ContactPerson_Details = 2131297131;

			public const int ControlStatus_Finished = 2131297694;

			public const int ControlStatus_None = 2131297695;

			public const int ControlStatus_Prepared = 2131297696;

			public const int ControlStatus_Ready = 2131297697;

			public const int ControlStatus_Started = 2131297698;

			public const int ControlStatus_Suspended = 2131297699;

			public const int Controls_ActiveControlError = 2131297185;

			public const int Controls_ChooseEmployees = 2131297175;

			public const int Controls_ControlStatus = 2131297965;

			public const int Controls_CurrentControls = 2131297176;

			public const int Controls_EnterControl = 2131297177;

			public const int Controls_EnterControlConfirmation = 2131297178;

			public const int Controls_EnterControlSuspendOtherConfirmation = 2131297179;

			public const int Controls_FinishControl = 2131297180;

			public const int Controls_FinishControlConfirmation = 2131297181;

			public const int Controls_LastControl = 2131297966;

			public const int Controls_MaxControlsExceededError = 2131297182;

			public const int Controls_MaxEmployeesExceeded = 2131297183;

			public const int Controls_PreparedDate = 2131297967;

			public const int Controls_Supervisor = 2131297968;

			public const int CreditController_DerogationUnderCredit = 2131297717;

			public const int CreditController_Order_AvailablePaymentTypes = 2131297550;

			public const int CreditController_Order_CreditExceeded = 2131297706;

			public const int CreditController_Order_CreditExceeded_AvailablePaymentTypes = 2131297551;

			public const int CreditController_Order_CreditExceeded_NoPaymentType = 2131297552;

			public const int CreditController_Order_FullLockOnUnpaidInvoicesNo = 2131297553;

			public const int CreditController_Order_FullLockOnUnpaidOverdueDays = 2131297554;

			public const int CreditController_Order_FullLockOnUnpaidOverdueNo = 2131297555;

			public const int CreditController_Order_NoPaymentType = 2131297556;

			public const int CreditController_Order_WarningOnUnpaidInvoicesNo = 2131297557;

			public const int CreditController_Order_WarningOnUnpaidOverdueDays = 2131297558;

			public const int CreditController_Order_WarningOnUnpaidOverdueNo = 2131297559;

			public const int CreditController_Return_AvailablePaymentTypes = 2131297560;

			public const int CreditController_Return_CreditExceeded = 2131297707;

			public const int CreditController_Return_CreditExceeded_AvailablePaymentTypes = 2131297561;

			public const int CreditController_Return_CreditExceeded_NoPaymentType = 2131297562;

			public const int CreditController_Return_FullLockOnUnpaidInvoicesNo = 2131297563;

			public const int CreditController_Return_FullLockOnUnpaidOverdueDays = 2131297564;

			public const int CreditController_Return_FullLockOnUnpaidOverdueNo = 2131297565;

			public const int CreditController_Return_NoPaymentType = 2131297566;

			public const int CreditController_Return_WarningOnUnpaidInvoicesNo = 2131297567;

			public const int CreditController_Return_WarningOnUnpaidOverdueDays = 2131297568;

			public const int CreditController_Return_WarningOnUnpaidOverdueNo = 2131297569;

			public const int CreditController_Sale_AvailablePaymentTypes = 2131297570;

			public const int CreditController_Sale_CreditExceeded = 2131297708;

			public const int CreditController_Sale_CreditExceeded_AvailablePaymentTypes = 2131297571;

			public const int CreditController_Sale_CreditExceeded_NoPaymentType = 2131297572;

			public const int CreditController_Sale_FullLockOnUnpaidInvoicesNo = 2131297573;

			public const int CreditController_Sale_FullLockOnUnpaidOverdueDays = 2131297574;

			public const int CreditController_Sale_FullLockOnUnpaidOverdueNo = 2131297575;

			public const int CreditController_Sale_NoPaymentType = 2131297576;

			public const int CreditController_Sale_WarningOnUnpaidInvoicesNo = 2131297577;

			public const int CreditController_Sale_WarningOnUnpaidOverdueDays = 2131297578;

			public const int CreditController_Sale_WarningOnUnpaidOverdueNo = 2131297579;

			public const int CreditInfo_Available = 2131296731;

			public const int CreditInfo_CustomerCredit = 2131296732;

			public const int CreditInfo_EmployeeCredit = 2131296733;

			public const int CreditInfo_MaxCredit = 2131296734;

			public const int CreditInfo_Orders = 2131296735;

			public const int CreditInfo_OrdersNotInvoiced = 2131297339;

			public const int CreditInfo_Receipts = 2131296736;

			public const int CreditInfo_RetrievingProforme = 2131297340;

			public const int CreditInfo_Sales = 2131296737;

			public const int CreditInfo_UnpaidInvoicesOnCashCollectCenter = 2131297379;

			public const int CreditRestriction_Limited = 2131297547;

			public const int CreditRestriction_NoCredit = 2131297548;

			public const int CreditRestriction_Unlimited = 2131297549;

			public const int CustomPdf_CNP = 2131297111;

			public const int CustomPdf_ContractObject = 2131297112;

			public const int CustomPdf_ContractParts1 = 2131297113;

			public const int CustomPdf_ContractParts2 = 2131297114;

			public const int CustomPdf_Disclaimer = 2131297115;

			public const int CustomPdf_Distributor = 2131297116;

			public const int CustomPdf_Email = 2131297129;

			public const int CustomPdf_Fullname = 2131297117;

			public const int CustomPdf_GDPR = 2131297320;

			public const int CustomPdf_GDPR_Paragraph1 = 2131297321;

			public const int CustomPdf_GDPR_Paragraph2 = 2131297322;

			public const int CustomPdf_Given = 2131297118;

			public const int CustomPdf_Header1 = 2131297119;

			public const int CustomPdf_NetPrice = 2131297193;

			public const int CustomPdf_NetSum = 2131297194;

			public const int CustomPdf_OfferDisclaimer = 2131297195;

			public const int CustomPdf_Period = 2131297120;

			public const int CustomPdf_PhoneNumber = 2131297130;

			public const int CustomPdf_PriceOffer = 2131297196;

			public const int CustomPdf_Received = 2131297121;

			public const int CustomPdf_Receiver = 2131297122;

			public const int CustomPdf_SalesRepresentative = 2131297197;

			public const int CustomPdf_Signature = 2131297323;

			public const int CustomPdf_Title = 2131297123;

			public const int CustomerDetails_DuplicateCode = 2131296339;

			public const int CustomerDetails_InvalidCode = 2131296340;

			public const int CustomerInfoView_IncompleteSurveyOperation_Mandatory = 2131296790;

			public const int CustomerInfoView_IncompleteSurveyOperation_Optional = 2131296791;

			public const int CustomerInfoView_IncompleteSurveyOperation_Prioritary = 2131296792;

			public const int Customer_AddressInfo = 2131296675;

			public const int Customer_BankAccount = 2131297083;

			public const int Customer_CustomerInfo = 2131297030;

			public const int Customer_FiscalCode = 2131296676;

			public const int Customer_RegistrationNo = 2131296677;

			public const int Customer_UniqueCode = 2131297333;

			public const int CustomersMap_PlannedCustomers = 2131297076;

			public const int CustomersView_Contacts = 2131297818;

			public const int CustomersView_CustomerDetails = 2131297819;

			public const int CustomersView_CustomerDetailsDescription = 2131297820;

			public const int CustomersView_EnterVisit = 2131297821;

			public const int CustomersView_EnterVisitDescription = 2131297822;

			public const int CustomersView_GpsCoordinates = 2131297823;

			public const int CustomersView_GpsCoordinatesDescription = 2131297824;

			public const int CustomersView_LastVisit = 2131297978;

			public const int CustomersView_NextContact = 2131297832;

			public const int CustomersView_OtherInfo = 2131297825;

			public const int CustomersView_OtherInfoDescription = 2131297826;

			public const int CustomersView_PreviousContact = 2131297833;

			public const int CustomersView_StartVisit = 2131297827;

			public const int CustomersView_StartVisitDescription = 2131297828;

			public const int Customers_ChooseAll = 2131296341;

			public const int Customers_ChooseCustomers = 2131296342;

			public const int Customers_ChooseCustomersDescription = 2131296343;

			public const int Customers_ChooseOwner = 2131296344;

			public const int Customers_ChoosePlanned = 2131296345;

			public const int Customers_ChooseUnplanned = 2131296346;

			public const int Customers_ConfirmCopyUnvisitedCustomers = 2131296347;

			public const int Customers_ConfirmExitVisit = 2131296348;

			public const int Customers_CustomerAlreadyPlanned = 2131296349;

			public const int Customers_DeleteContactConfirmation = 2131296487;

			public const int Customers_FilterFromLastVisitedDate = 2131297412;

			public const int Customers_FiltersTitle = 2131296542;

			public const int Customers_GpsDisabledWarning = 2131297265;

			public const int Customers_GpsVisitValidationError = 2131296498;

			public const int Customers_GpsVisitValidationWarning = 2131296499;

			public const int Customers_InvalidVisitTime = 2131296350;

			public const int Customers_LastVisitDate = 2131297409;

			public const int Customers_MissingCustomerAfterSync = 2131296351;

			public const int Customers_MultimediaDocumentsNotPresented = 2131296474;

			public const int Customers_NewCustomer = 2131296352;

			public const int Customers_NewCustomerDescription = 2131296353;

			public const int Customers_NewCustomerTakePicturesWarning = 2131296525;

			public const int Customers_NoGpsVisitConfirmation = 2131296500;

			public const int Customers_NotVisited = 2131297142;

			public const int Customers_NotVisitedExtra = 2131297143;

			public const int Customers_SearchByName = 2131296354;

			public const int Customers_SearchByNameOrAddress = 2131296355;

			public const int Customers_StartingVisit = 2131296641;

			public const int Customers_UnvisitedCustomers = 2131297410;

			public const int Customers_UnvisitedCustomersDescription = 2131297411;

			public const int Customers_VisitDoneFarther = 2131296501;

			public const int Customers_VisitGpsInfoInaccurate = 2131296502;

			public const int Customers_VisitGpsInfoNotRead = 2131296503;

			public const int Customers_VisitGpsInfoRead = 2131296504;

			public const int Customers_VisitOrderMandatory = 2131296356;

			public const int Customers_Visited = 2131297144;

			public const int Customers_VisitedExtra = 2131297145;

			public const int Customers_VisitedTotal = 2131296517;

			public const int Customers_VisitsAllowedForWorkingDays = 2131296357;

			public const int Customers_VisitsAllowedOnlyToday = 2131296358;

			public const int Customers_VisitsNotAllowedBackward = 2131296359;

			public const int Customers_VisitsNotAllowedForward = 2131296360;

			public const int Customers_VisitsReportDescription = 2131297141;

			public const int Days_Friday = 2131297455;

			public const int Days_Monday = 2131297456;

			public const int Days_None = 2131297457;

			public const int Days_Saturday = 2131297458;

			public const int Days_Short_Friday = 2131297459;

			public const int Days_Short_Monday = 2131297460;

			public const int Days_Short_None = 2131297461;

			public const int Days_Short_Saturday = 2131297462;

			public const int Days_Short_Sunday = 2131297463;

			public const int Days_Short_Thursday = 2131297464;

			public const int Days_Short_Tuesday = 2131297465;

			public const int Days_Short_Wednesday = 2131297466;

			public const int Days_Sunday = 2131297467;

			public const int Days_Thursday = 2131297468;

			public const int Days_Tuesday = 2131297469;

			public const int Days_Wednesday = 2131297470;

			public const int DeliveryAddress_DefaultAddress = 2131298001;

			public const int DeliveryAddresses_ConfirmDeleteAddress = 2131297319;

			public const int DeliveryAddresses_MandatorySelection = 2131297318;

			public const int DerogationStatus_Accepted = 2131297701;

			public const int DerogationStatus_Pending = 2131297702;

			public const int DerogationStatus_Rejected = 2131297703;

			public const int DiscountBonusType_Percent = 2131297471;

			public const int DiscountBonusType_Quantity = 2131297472;

			public const int DiscountBonusType_Value = 2131297473;

			public const int DiscountConditionType_Quantity = 2131297474;

			public const int DiscountConditionType_Value = 2131297475;

			public const int DiscountDetailInfo_Bonus = 2131297476;

			public const int DiscountDetailInfo_BonusLimits = 2131297477;

			public const int DiscountDetailInfo_Condition = 2131297478;

			public const int DiscountDetailInfo_ExtraCondition = 2131297479;

			public const int DiscountDetailInfo_PercentBonus = 2131297480;

			public const int DiscountDetailInfo_QuantityBonus = 2131297481;

			public const int DiscountDetailInfo_QuantityCondition = 2131297482;

			public const int DiscountDetailInfo_ValueBonus = 2131297483;

			public const int DiscountDetailInfo_ValueCondition = 2131297484;

			public const int DiscountDetailInfo_ValueExtraCondition = 2131297485;

			public const int DiscountDetailInfo_ValueExtraConditionIterative = 2131297486;

			public const int DiscountInfo_Advance = 2131297487;

			public const int DiscountInfo_AffectsPriceList = 2131297718;

			public const int DiscountInfo_Exclusive = 2131297488;

			public const int DiscountInfo_Global = 2131297489;

			public const int DiscountInfo_Iterative = 2131297490;

			public const int DiscountInfo_Line = 2131297491;

			public const int DiscountInfo_Mandatory = 2131297492;

			public const int DiscountInfo_MarkOut = 2131297493;

			public const int DiscountInfo_Modifiable = 2131297494;

			public const int DiscountInfo_NeedsDerogation = 2131297710;

			public const int DiscountInfo_OnTerm = 2131297495;

			public const int DiscountInfo_Rebate = 2131297496;

			public const int DiscountInfo_Selected = 2131297497;

			public const int Discounts_EditBonus = 2131297134;

			public const int Discounts_EnterBonusValue = 2131297135;

			public const int Discounts_EnterDiscountedPrice = 2131297435;

			public const int Discounts_InvalidBonusLimits = 2131297132;

			public const int Discounts_InvalidBonusLimitsDerogation = 2131297217;

			public const int Discounts_InvalidDiscountedPriceLimits = 2131297436;

			public const int Discounts_InvalidDiscountedPriceLimitsDerogation = 2131297437;

			public const int Discounts_MandatoryBonus = 2131297133;

			public const int DistributorCustomers_CannotModifySyncCustomer = 2131296601;

			public const int DistributorCustomers_ChooseCustomers = 2131296602;

			public const int DistributorCustomers_ChooseCustomersDescription = 2131296603;

			public const int DistributorCustomers_ConfirmRemap = 2131296652;

			public const int DistributorCustomers_ConfirmUnmap = 2131296634;

			public const int DistributorCustomers_Distributor = 2131296629;

			public const int DistributorCustomers_Mapped = 2131296630;

			public const int DistributorCustomers_NewCustomer = 2131296604;

			public const int DistributorCustomers_NewCustomerDescription = 2131296605;

			public const int DistributorCustomers_NoneSelected = 2131296658;

			public const int DistributorCustomers_RechooseCustomers = 2131296653;

			public const int DistributorCustomers_RechooseCustomersDescription = 2131296654;

			public const int DistributorCustomers_RemapNewCustomer = 2131296655;

			public const int DistributorCustomers_RemapNewCustomerDescription = 2131296656;

			public const int DistributorCustomers_ShouldSelectAtLeastOne = 2131296657;

			public const int DistributorCustomers_ShouldSelectOnlyOne = 2131296631;

			public const int DistributorCustomers_UnmapCustomer = 2131296632;

			public const int DistributorCustomers_UnmapCustomerDescription = 2131296633;

			public const int DocumentSeries_ActivateSeries = 2131296709;

			public const int DocumentSeries_ActivationConfirmation = 2131296710;

			public const int DocumentSeries_Consumed = 2131296711;

			public const int DocumentSeries_DocumentType = 2131296712;

			public const int DocumentSeries_MandatoryNumber = 2131297888;

			public const int DocumentSeries_MandatoryPrefix = 2131297886;

			public const int DocumentSeries_MandatorySuffix = 2131297887;

			public const int DocumentSeries_NoDocumentTypeAvailable = 2131296713;

			public const int DocumentSeries_NoSeriesActivated = 2131296714;

			public const int DocumentSeries_Number = 2131296799;

			public const int DocumentSeries_Prefix = 2131296715;

			public const int DocumentSeries_PrintLayout = 2131296716;

			public const int DocumentSeries_Suffix = 2131296717;

			public const int DocumentStatus_Confirmed = 2131297595;

			public const int DocumentStatus_Invalidated = 2131297596;

			public const int DocumentStatus_InvalidatedSeries = 2131297597;

			public const int DocumentStatus_None = 2131297598;

			public const int DocumentStatus_PrintFailed = 2131297600;

			public const int DocumentStatus_Printed = 2131297599;

			public const int DocumentStatus_Printing = 2131297601;

			public const int DocumentStatus_Transferring = 2131297602;

			public const int DocumentStatus_Waiting = 2131297603;

			public const int DocumentsCategory_All = 2131296361;

			public const int DocumentsCategory_History = 2131296362;

			public const int DocumentsCategory_Today = 2131296363;

			public const int EntityDetails_NewCustomer = 2131296364;

			public const int EntityDetails_NewOwner = 2131296365;

			public const int Exceptions_InvalidDbTypeName = 2131297747;

			public const int ExpressionInfo_AllCustomers = 2131297498;

			public const int ExpressionInfo_AllProducts = 2131297499;

			public const int ExpressionInfo_AllUsers = 2131297500;

			public const int Expressions_CustomersSet = 2131297016;

			public const int Expressions_ProductsSet = 2131297013;

			public const int Expressions_UsersSet = 2131297017;

			public const int FillSurveysView_ERPPacks = 2131297923;

			public const int FillSurveysView_Packs = 2131297924;

			public const int Filtering_AvailableFilters = 2131297748;

			public const int Filtering_ResetFilters = 2131297749;

			public const int Geolocation_Accuracy = 2131296488;

			public const int Geolocation_Altitude = 2131296489;

			public const int Geolocation_AltitudeAccuracy = 2131296490;

			public const int Geolocation_Block = 2131297105;

			public const int Geolocation_CurrentLocation = 2131297750;

			public const int Geolocation_CurrentLocationWasNotFound = 2131296510;

			public const int Geolocation_DiscoveringCurrentLocation = 2131296496;

			public const int Geolocation_InvalidAccuracy = 2131296505;

			public const int Geolocation_Latitude = 2131296491;

			public const int Geolocation_Localization = 2131296492;

			public const int Geolocation_Longitude = 2131296493;

			public const int Geolocation_Provider = 2131297334;

			public const int Geolocation_Speed = 2131296494;

			public const int Geolocation_Time = 2131296495;

			public const int Geolocation_UpdateLocationConfirmation = 2131296506;

			/// <summary>
			/// Hello = 2131296314 is 0x7F09003A, entry 58 of the string type: 2131296314
			/// minus the type base 2131296256 (0x7F090000) gives 58.
			/// </summary>
			public const int Hello = 2131296314;

			public const int IRPictures_ImageSent = 2131297398;

			public const int IRPictures_ResponseProcessed = 2131297399;

			public const int IRPictures_ResponseReceived = 2131297400;

			public const int IRPictures_Title = 2131297397;

			public const int IRPictures_WaitingResponse = 2131298017;

			public const int IRSummaryResults_NotTrained = 2131297425;

			public const int IRSummaryResults_Photo = 2131297427;

			public const int IRSummaryResults_RecognizedProducts = 2131297428;

			public const int IRSummaryResults_Scene = 2131297429;

			public const int KPIs_Achieved = 2131297953;

			public const int KPIs_Bonus = 2131297954;

			public const int KPIs_OutOfStockProducts = 2131297957;

			public const int KPIs_Points = 2131297955;

			public const int KPIs_TabKPIs = 2131297164;

			public const int KPIs_Target = 2131297956;

			public const int KPIs_Title = 2131297165;

			public const int KPIs_VisitSummaryTitle = 2131297166;

			public const int LoginView_InvalidPassword = 2131296369;

			public const int LoginView_Login = 2131297834;

			public const int LoginView_Password = 2131297835;

			public const int LoginView_Title = 2131296370;

			public const int LoginView_User = 2131297836;

			public const int MailService_NoMailClient = 2131297761;

			public const int MarkOutDiscountsView_GroupByDiscountProducts = 2131297898;

			public const int MarkOutDiscountsView_RevealDiscounts = 2131297899;

			public const int MarkOutDiscounts_CannotGroupByDiscountProduct = 2131296858;

			public const int MarkOutDiscounts_MainOrderItemsExceeded = 2131296859;

			public const int MarkOutDiscounts_MandatoryVAT = 2131296860;

			public const int MarkOutDiscounts_RetailOrderItemsExceeded = 2131296861;

			public const int MarkOutDiscounts_SaleItemsExceeded = 2131296862;

			public const int MarkOutDiscounts_Title = 2131296863;

			public const int MerchandisingFeatures_AssetManagement = 2131297716;

			public const int MerchandisingFeatures_IRPictures = 2131297720;

			public const int MerchandisingFeatures_Objectives = 2131297501;

			public const int MerchandisingFeatures_Pictures = 2131297502;

			public const int MerchandisingFeatures_Presentations = 2131297503;

			public const int MerchandisingFeatures_PromoCampaigns = 2131297504;

			public const int MerchandisingFeatures_Questionnaires = 2131297505;

			public const int Message_TapToViewAsset = 2131297385;

			public const int Message_TapToViewDerogation = 2131297304;

			public const int Message_TapToViewPicture = 2131297305;

			public const int Message_TapToViewRequest = 2131297386;

			public const int Messages_CannotAccessDerogation = 2131297205;

			public const int Messages_CannotAccessPicture = 2131296557;

			public const int Messages_CategoryInbox = 2131296565;

			public const int Messages_CategoryInboxUnread = 2131296582;

			public const int Messages_CategorySent = 2131296566;

			public const int Messages_ConfirmDelete = 2131296583;

			public const int Messages_ConfirmSync = 2131296567;

			public const int Messages_Content = 2131296558;

			public const int Messages_From = 2131296559;

			public const int Messages_Important = 2131296560;

			public const int Messages_NewMessage = 2131296568;

			public const int Messages_NewMessagePlural = 2131297147;

			public const int Messages_NewMessagesWarning = 2131296569;

			public const int Messages_ReceivedMessage = 2131296573;

			public const int Messages_Receiver = 2131296561;

			public const int Messages_Reply = 2131296575;

			public const int Messages_ReplyMessage = 2131296576;

			public const int Messages_ReplySubjectFormat = 2131296562;

			public const int Messages_SavingConfirmation = 2131297268;

			public const int Messages_SavingText = 2131297269;

			public const int Messages_SentMessage = 2131296574;

			public const int Messages_Subject = 2131296563;

			public const int Messages_SyncMessages = 2131296570;

			public const int Messages_To = 2131296564;

			public const int Messages_UnreadMessagesValidation = 2131296571;

			public const int Messages_VerifyUnreadMessages = 2131296665;

			public const int Messages_ViewInbox = 2131296584;

			public const int Messages_ViewOnlyUnread = 2131296585;

			public const int Modules_Merchandising = 2131297506;

			public const int Modules_PreSales = 2131297507;

			public const int Modules_Receipts = 2131297508;

			public const int Modules_Sales = 2131297509;

			public const int Modules_Supervisors = 2131297510;

			public const int Modules_VanSales = 2131297511;

			public const int Months_April = 2131297512;

			public const int Months_August = 2131297513;

			public const int Months_December = 2131297514;

			public const int Months_February = 2131297515;

			public const int Months_January = 2131297516;

			public const int Months_July = 2131297517;

			public const int Months_June = 2131297518;

			public const int Months_March = 2131297519;

			public const int Months_May = 2131297520;

			public const int Months_November = 2131297521;

			public const int Months_October = 2131297522;

			public const int Months_September = 2131297523;

			public const int MultimediaDocumentsView_CannotOpenDocument = 2131297844;

			public const int MultimediaDocumentsView_Presented = 2131298012;

			public const int MultimediaDocuments_ClearFileConfirmation = 2131296550;

			public const int MultimediaDocuments_ClearFiles = 2131296543;

			public const int MultimediaDocuments_ClearFilesConfirmation = 2131296461;

			public const int MultimediaDocuments_ClearFilesDescription = 2131296544;

			public const int MultimediaDocuments_Download = 2131297100;

			public const int MultimediaDocuments_Downloading = 2131296459;

			public const int MultimediaDocuments_FiltersTitle = 2131297387;

			public const int MultimediaDocuments_MandatoryWarning = 2131297402;

			public const int MultimediaDocuments_NotDownloaded = 2131296460;

			public const int MultimediaDocuments_NothingToClear = 2131296551;

			public const int MultimediaDocuments_NothingToDownload = 2131296548;

			public const int MultimediaDocuments_NothingToUpdate = 2131296549;

			public const int MultimediaDocuments_ResetPresentation = 2131297403;

			public const int MultimediaDocuments_RestartPresentation = 2131297404;

			public const int MultimediaDocuments_StartPresentation = 2131297405;

			public const int MultimediaDocuments_Title = 2131296455;

			public const int MultimediaDocuments_UnknownType = 2131296462;

			public const int MultimediaDocuments_UpdateFiles = 2131296545;

			public const int MultimediaDocuments_UpdateFilesDescription = 2131296546;

			public const int MultimediaDocuments_Updating = 2131296547;

			public const int NavigationAction_CashRegister = 2131297065;

			public const int NavigationAction_CloseDay = 2131296371;

			public const int NavigationAction_DeleteDatabase = 2131296372;

			public const int NavigationAction_EditSyncProfile = 2131296373;

			public const int NavigationAction_EditSyncProfileDescription = 2131296374;

			public const int NavigationAction_ExportErrorLog = 2131296578;

			public const int NavigationAction_NewMessageDescription = 2131297395;

			public const int NavigationAction_NextVisit = 2131296375;

			public const int NavigationAction_NextVisitDescription = 2131296376;

			public const int NavigationAction_QuickSupport = 2131297391;

			public const int NavigationAction_QuickSupportDescription = 2131297393;

			public const int NavigationAction_SendDatabase = 2131297077;

			public const int NavigationAction_SendEmail = 2131297086;

			public const int NavigationAction_SendErrorLog = 2131297172;

			public const int NavigationAction_SyncOnline = 2131296377;

			public const int NavigationAction_SyncPictures = 2131296468;

			public const int NavigationAction_SyncPicturesDescription = 2131296469;

			public const int NavigationAction_Synchronize = 2131297392;

			public const int NavigationAction_SynchronizeDescription = 2131297394;

			public const int NavigationAction_VisitAgenda = 2131296378;

			public const int NavigationAction_VisitAgendaDescription = 2131296379;

			public const int NavigationGroup_Documents = 2131296380;

			public const int NavigationGroup_General = 2131296381;

			public const int NavigationGroup_Information = 2131296382;

			public const int NavigationGroup_Operations = 2131296383;

			public const int NavigationItem_About = 2131296384;

			public const int NavigationItem_AboutDescription = 2131296385;

			public const int NavigationItem_Campaigns = 2131297167;

			public const int NavigationItem_CreditInfo = 2131296738;

			public const int NavigationItem_CreditInfoDescription = 2131296739;

			public const int NavigationItem_CustomerCampaignsDescription = 2131297168;

			public const int NavigationItem_CustomerCreditInfoDescription = 2131296740;

			public const int NavigationItem_CustomerRanks = 2131297087;

			public const int NavigationItem_CustomerRanksDescription = 2131297088;

			public const int NavigationItem_CustomersDescription = 2131296386;

			public const int NavigationItem_DistributorCustomers = 2131296606;

			public const int NavigationItem_DistributorCustomersDescription = 2131296607;

			public const int NavigationItem_DocumentSeries = 2131296718;

			public const int NavigationItem_DocumentSeriesDescription = 2131296719;

			public const int NavigationItem_FillQuestionnaires = 2131296387;

			public const int NavigationItem_FillQuestionnairesDescription = 2131296388;

			public const int NavigationItem_FillSurveysDescription = 2131296651;

			public const int NavigationItem_MakeReceipt = 2131296612;

			public const int NavigationItem_MakeReceiptDescription = 2131296613;

			public const int NavigationItem_MakeReturn = 2131296927;

			public const int NavigationItem_MakeReturnDescription = 2131296928;

			public const int NavigationItem_MakeSale = 2131296929;

			public const int NavigationItem_MakeSaleDescription = 2131296930;

			public const int NavigationItem_Messages = 2131296554;

			public const int NavigationItem_MessagesDescription = 2131296555;

			public const int NavigationItem_OtherActivities = 2131296527;

			public const int NavigationItem_OtherActivitiesDescription = 2131296528;

			public const int NavigationItem_Presentations = 2131296453;

			public const int NavigationItem_PresentationsDescription = 2131296454;

			public const int NavigationItem_ProductsDescription = 2131296389;

			public const int NavigationItem_QuestionnairesDescription = 2131296390;

			public const int NavigationItem_Security = 2131296391;

			public const int NavigationItem_SecurityDescription = 2131296392;

			public const int NavigationItem_Settings = 2131296393;

			public const int NavigationItem_SettingsDescription = 2131296394;

			public const int NavigationItem_StockDocuments = 2131296822;

			public const int NavigationItem_StockDocumentsDescription = 2131296823;

			public const int NavigationItem_StocksDescription = 2131296812;

			public const int NavigationItem_TakeOrder = 2131296587;

			public const int NavigationItem_TakeOrderDescription = 2131296586;

			public const int NavigationItem_TakePictures = 2131296395;

			public const int NavigationItem_TakePicturesDescription = 2131296396;

			public const int NavigationItem_TakeRetailOrder = 2131296588;

			public const int NavigationItem_TakeRetailOrderDescription = 2131296589;

			public const int NavigationItem_TargetsDescription = 2131297035;

			public const int NavigationItem_Totals = 2131297059;

			public const int NavigationItem_TotalsDescription = 2131297060;

			public const int NavigationItem_ViewCustomerOrdersDescription = 2131296939;

			public const int NavigationItem_ViewCustomerPromotionsDescription = 2131297010;

			public const int NavigationItem_ViewCustomerReceiptsDescription = 2131296780;

			public const int NavigationItem_ViewCustomerReturnsDescription = 2131296940;

			public const int NavigationItem_ViewCustomerSalesDescription = 2131296941;

			public const int NavigationItem_ViewCustomerSurveysDescription = 2131296797;

			public const int NavigationItem_ViewCustomerUnpaidInvoicesDescription = 2131296728;

			public const int NavigationItem_ViewOrdersDescription = 2131296775;

			public const int NavigationItem_ViewPackaging = 2131297106;

			public const int NavigationItem_ViewPackagingDescription = 2131297107;

			public const int NavigationItem_ViewPresentationsDescription = 2131296458;

			public const int NavigationItem_ViewPromotionsDescription = 2131297009;

			public const int NavigationItem_ViewQuestionnairesDescription = 2131296397;

			public const int NavigationItem_ViewRealSales = 2131297063;

			public const int NavigationItem_ViewRealSalesDescription = 2131297064;

			public const int NavigationItem_ViewReceiptsDescription = 2131296781;

			public const int NavigationItem_ViewReturnsDescription = 2131296942;

			public const int NavigationItem_ViewSalesDescription = 2131296943;

			public const int NavigationItem_ViewSalesPotential = 2131297102;

			public const int NavigationItem_ViewSalesPotentialDescription = 2131297103;

			public const int NavigationItem_ViewSurveysDescription = 2131296798;

			public const int NavigationItem_ViewUnpaidInvoicesDescription = 2131296729;

			public const int Network_NotReachable = 2131297101;

			public const int NextVisitView_PlanNextVisit = 2131297829;

			public const int NextVisitView_PlanNextVisitOffDescription = 2131297830;

			public const int NextVisitView_PlanNextVisitOnDescription = 2131297831;

			/// <summary>
			/// Numbers_* are individual string resources looked up by their own ID. Their
			/// names carry digits, but the ID values do not follow the numbers: Numbers_1
			/// is 2131297623 and Numbers_10 is 2131297624.
			/// </summary>
			public const int Numbers_1 = 2131297623;

			public const int Numbers_10 = 2131297624;

			public const int Numbers_100 = 2131297625;

			public const int Numbers_1000 = 2131297626;

			public const int Numbers_1000000 = 2131297627;

			public const int Numbers_1000000s = 2131297628;

			public const int Numbers_1000s = 2131297629;

			public const int Numbers_100s = 2131297630;

			public const int Numbers_10s = 2131297631;

			public const int Numbers_11 = 2131297632;

			public const int Numbers_12 = 2131297633;

			public const int Numbers_13 = 2131297634;

			public const int Numbers_14 = 2131297635;

			public const int Numbers_15 = 2131297636;

			public const int Numbers_16 = 2131297637;

			public const int Numbers_17 = 2131297638;

			public const int Numbers_18 = 2131297639;

			public const int Numbers_19 = 2131297640;

			public const int Numbers_1f = 2131297641;

			public const int Numbers_2 = 2131297642;

			public const int Numbers_20 = 2131297643;

			public const int Numbers_2f = 2131297644;

			public const int Numbers_3 = 2131297645;

			public const int Numbers_30 = 2131297646;

			public const int Numbers_4 = 2131297647;

			public const int Numbers_40 = 2131297648;

			public const int Numbers_5 = 2131297649;

			public const int Numbers_50 = 2131297650;

			public const int Numbers_6 = 2131297651;

			public const int Numbers_60 = 2131297652;

			public const int Numbers_7 = 2131297653;

			public const int Numbers_70 = 2131297654;

			public const int Numbers_8 = 2131297655;

			public const int Numbers_80 = 2131297656;

			public const int Numbers_9 = 2131297657;

			public const int Numbers_90 = 2131297658;

			public const int Numbers_And = 2131297659;

			public const int Numbers_Of = 2131297660;

			public const int OfferDetail_NoDeliveryDaysError = 2131297692;

			public const int Offer_AcceptError = 2131297693;

			public const int Offers_Accepted = 2131297155;

			public const int Offers_CreatedBy = 2131297161;

			public const int Offers_Delivery = 2131297156;

			public const int Offers_DeliveryFeedback = 2131297157;

			public const int Offers_ExpirationDate = 2131297152;

			public const int Offers_Feedback = 2131297162;

			public const int Offers_OfferDate = 2131297153;

			public const int Offers_OtherDeliveryFeedback = 2131297158;

			public const int Offers_OtherPriceFeedback = 2131297159;

			public const int Offers_PriceFeedback = 2131297160;

			public const int Offers_RequestDate = 2131297163;

			public const int Offers_RequestedOn = 2131297154;

			public const int OpenCloseDays_ChooseDayType = 2131296398;

			public const int OpenCloseDays_CloseAction = 2131296399;

			public const int OpenCloseDays_CloseActionDescription = 2131296400;

			public const int OpenCloseDays_CloseAllAction = 2131296401;

			public const int OpenCloseDays_CloseAllCaption = 2131296402;

			public const int OpenCloseDays_CloseCaption = 2131296403;

			public const int OpenCloseDays_DayType = 2131296404;

			public const int OpenCloseDays_InvalidEmployeeDay = 2131296405;

			public const int OpenCloseDays_InvalidEmployeeDayDate = 2131296406;

			public const int OpenCloseDays_InvalidEmployeeDays = 2131296407;

			public const int OpenCloseDays_KmAfter = 2131296408;

			public const int OpenCloseDays_KmBefore = 2131296409;

			public const int OpenCloseDays_OpenAction = 2131296410;

			public const int OpenCloseDays_OpenActionDescription = 2131296411;

			public const int OpenCloseDays_OpenCaption = 2131296412;

			public const int OpenCloseDays_ReopenAction = 2131296413;

			public const int OpenCloseDays_ReopenCaption = 2131296414;

			public const int OpenCloseDays_UnclosedDayMessage = 2131296415;

			public const int OpenCloseDays_UnclosedDaysMessage = 2131296416;

			public const int OperationView_Bonus = 2131297864;

			public const int OperationView_Condition = 2131297865;

			public const int OperationView_CurrentCounter = 2131298019;

			public const int OperationView_CurrentCredit = 2131297893;

			public const int OperationView_CustomerStock = 2131297877;

			public const int OperationView_DepotStock = 2131297946;

			public const int OperationView_GlobalDiscounts = 2131297866;

			public const int OperationView_InitialCredit = 2131297894;

			public const int OperationView_InitialValue = 2131298003;

			public const int OperationView_LineDiscounts = 2131297883;

			public const int OperationView_LineDiscountsNotAvailable = 2131297990;

			public const int OperationView_Main = 2131297890;

			public const int OperationView_MainQuantity = 2131297878;

			public const int OperationView_Overall = 2131297891;

			public const int OperationView_PreviousCounter = 2131298020;

			public const int OperationView_Quantity = 2131297879;

			public const int OperationView_Retail = 2131297892;

			public const int OperationView_RetailQuantity = 2131297880;

			public const int OperationView_VanStock = 2131298005;

			public const int OperationsView_DiscountBonusModifiable = 2131297931;

			public const int OperationsView_DiscountBonusModifiableDerogation = 2131297980;

			public const int OperationsView_DiscountBonusPercent = 2131297932;

			public const int OperationsView_DiscountBonusPrefix = 2131297933;

			public const int OperationsView_DiscountBonusQuantity = 2131297934;

			public const int OperationsView_DiscountBonusValue = 2131297935;

			public const int OperationsView_DiscountConditionPrefix = 2131297936;

			public const int OperationsView_DiscountConditionQuantity = 2131297937;

			public const int OperationsView_DiscountConditionValue = 2131297938;

			public const int OperationsView_DiscountExtraConditionPrefix = 2131297939;

			public const int OperationsView_DiscountLevels = 2131297941;

			public const int OperationsView_MainOrderDate = 2131297947;

			public const int OperationsView_OrderDate = 2131297948;

			public const int OperationsView_RetailOrderDate = 2131297949;

			public const int Operations_AdjustedQuantitiesOnMinQuantity = 2131297363;

			public const int Operations_AdjustedQuantitiesOnStock = 2131297058;

			public const int Operations_ApplyPromotions = 2131297018;

			public const int Operations_ApplyingPromotions = 2131297073;

			public const int Operations_Attributes = 2131297282;

			public const int Operations_AutomaticMailBody = 2131297080;

			public const int Operations_CannotModifyIncompleteReturn = 2131296934;

			public const int Operations_CannotModifyOrder_ProductsWithoutStock = 2131296875;

			public const int Operations_CannotModifyUnknownOrder = 2131296876;

			public const int Operations_CannotModifyUnknownReturn = 2131296932;

			public const int Operations_CannotModifyUnknownSale = 2131296933;

			public const int Operations_CannotRestoreReturn = 2131297526;

			public const int Operations_CheckCustomerStatus = 2131296590;

			public const int Operations_CheckingRestrictions = 2131297109;

			public const int Operations_ConfirmFinalizeOrder = 2131296692;

			public const int Operations_ConfirmFinalizeReturn = 2131296693;

			public const int Operations_ConfirmFinalizeSale = 2131296694;

			public const int Operations_CreditExceededForOrder = 2131296818;

			public const int Operations_CreditExceededForSale = 2131296819;

			public const int Operations_CurrencyPrice = 2131296723;

			public const int Operations_CurrencyPriceValidation = 2131296748;

			public const int Operations_CurrencyPriceWithPromotion = 2131296766;

			public const int Operations_CurrencyPriceWithVAT = 2131296724;

			public const int Operations_CustomAttributes = 2131296776;

			public const int Operations_CustomerBlockedForOrder = 2131296591;

			public const int Operations_CustomerBlockedForReturn = 2131296592;

			public const int Operations_CustomerBlockedForSale = 2131296593;

			public const int Operations_CustomerExtendedBlockedForOrder = 2131297358;

			public const int Operations_CustomerExtendedBlockedForReturn = 2131297359;

			public const int Operations_CustomerExtendedBlockedForSale = 2131297360;

			public const int Operations_CustomerStock = 2131296725;

			public const int Operations_Damaged = 2131296938;

			public const int Operations_DeliveredTotalValue = 2131296972;

			public const int Operations_DeliveredWeight = 2131296973;

			public const int Operations_DeliveryDate = 2131296620;

			public const int Operations_DepotStock = 2131296643;

			public const int Operations_DerogationReason = 2131297200;

			public const int Operations_DerogationRequestInPending = 2131297211;

			public const int Operations_DerogationSendConfirmation = 2131297213;

			public const int Operations_DerogationStatus = 2131297204;

			public const int Operations_Details = 2131296608;

			public const int Operations_DiscountDerogationConfirmation = 2131297216;

			public const int Operations_DiscountPercent = 2131296969;

			public const int Operations_DiscountedCurrencyPrice = 2131296749;

			public const int Operations_DiscountedCurrencyPriceValidation = 2131296750;

			public const int Operations_DiscountedPrice = 2131296751;

			public const int Operations_DiscountedPriceValidationError = 2131296807;

			public const int Operations_DiscountedPriceValidationWarning = 2131296808;

			public const int Operations_DiscountedPriceWithVAT = 2131296752;

			public const int Operations_Distributor = 2131296625;

			public const int Operations_DistributorDepot = 2131297079;

			public const int Operations_ExclusivePromotionWarning = 2131296809;

			public const int Operations_FillQuestionnaires_Mandatory = 2131297524;

			public const int Operations_FillQuestionnaires_Prioritary = 2131297525;

			public const int Operations_FillSurveys_Mandatory = 2131297604;

			public const int Operations_FillSurveys_Optional = 2131297605;

			public const int Operations_FillSurveys_Prioritary = 2131297606;

			public const int Operations_Finished = 2131296920;

			public const int Operations_GeneratingOrder = 2131297108;

			public const int Operations_GeneratingSale = 2131297369;

			public const int Operations_GlobalDiscounts = 2131296646;

			public const int Operations_Header = 2131296609;

			public const int Operations_LineDiscounts = 2131296647;

			public const int Operations_LineNo = 2131297089;

			public const int Operations_Links = 2131297283;

			public const int Operations_MainComment = 2131296744;

			public const int Operations_MainOrder = 2131296772;

			public const int Operations_MainOrderMaxDiscountExceeded = 2131296802;

			public const int Operations_MainOrderMinValueRestriction = 2131296813;

			public const int Operations_MainQuantity = 2131296720;

			public const int Operations_ManagementUnit = 2131296962;

			public const int Operations_MinPrice = 2131296742;

			public const int Operations_MinPriceWithVAT = 2131296743;

			public const int Operations_MinQuantityStockValidation = 2131297361;

			public const int Operations_MinQuantityValidation = 2131297362;

			public const int Operations_MinValueForDiscountsMainOrderRestriction = 2131296814;

			public const int Operations_MinValueForDiscountsRetailOrderRestriction = 2131296815;

			public const int Operations_MinValueForDiscountsSaleRestriction = 2131296816;

			public const int Operations_MissingExchangeRate = 2131296753;

			public const int Operations_ModifyPendingOrder = 2131296595;

			public const int Operations_ModifyPendingOrders = 2131296596;

			public const int Operations_ModifyPendingReturn = 2131296597;

			public const int Operations_ModifyPendingReturns = 2131296598;

			public const int Operations_ModifyPendingSale = 2131296599;

			public const int Operations_ModifyPendingSales = 2131296600;

			public const int Operations_NewOrder = 2131296611;

			public const int Operations_NewReceipt = 2131296610;

			public const int Operations_NewReturn = 2131296614;

			public const int Operations_NewSale = 2131296615;

			public const int Operations_NoBankAvailable = 2131297070;

			public const int Operations_NoDepotAvailable = 2131296627;

			public const int Operations_NoDistributorDepotAvailable = 2131296659;

			public const int Operations_NoOrderToPreview = 2131296914;

			public const int Operations_NoPaymentModeAvailable = 2131297071;

			public const int Operations_NoPaymentTypeAvailable = 2131297072;

			public const int Operations_NoProductFound = 2131297136;

			public const int Operations_NoReturnToPreview = 2131296916;

			public const int Operations_NoSaleToPreview = 2131296915;

			public const int Operations_Operator = 2131296626;

			public const int Operations_OrderDate = 2131297094;

			public const int Operations_OrderDerogation = 2131297201;

			public const int Operations_OrderDerogationQuestion = 2131297199;

			public const int Operations_OrderInFullLockQuestion = 2131296594;

			public const int Operations_OrderPreview = 2131296946;

			public const int Operations_OrderProposal = 2131296687;

			public const int Operations_OrderProposalConfirmation = 2131297445;

			public const int Operations_OrderProposalConfirmation1 = 2131296688;

			public const int Operations_OrderProposalConfirmation2 = 2131297413;

			public const int Operations_OrderProposalConfirmationX = 2131297414;

			public const int Operations_OrderProposalReplaceConfirmation = 2131297097;

			public const int Operations_OrderProposalType_AverageSales = 2131297415;

			public const int Operations_OrderProposalType_LastOrder = 2131297416;

			public const int Operations_OrderProposalType_LastWeekOrder = 2131297417;

			public const int Operations_OrderProposalType_ProductCounter = 2131297442;

			public const int Operations_OrderProposalUnavailable = 2131296689;

			public const int Operations_OrderWithoutDetails = 2131296660;

			public const int Operations_Ordered = 2131297306;

			public const int Operations_PaymentTerm = 2131296628;

			public const int Operations_PaymentTermDerogationConfirmation = 2131297214;

			public const int Operations_PaymentTermDerogationNotNeeded = 2131297215;

			public const int Operations_PendingStockNotesConfirmation = 2131297074;

			public const int Operations_PriceInfo = 2131296777;

			public const int Operations_ProductDetails = 2131296774;

			public const int Operations_ProductHistory = 2131296648;

			public const int Operations_ProductPriceValidationError = 2131296805;

			public const int Operations_ProductPriceValidationWarning = 2131296806;

			public const int Operations_PromotionQuantityValidation = 2131296767;

			public const int Operations_Quantity = 2131296721;

			public const int Operations_QuantityStockValidation = 2131296768;

			public const int Operations_RealSalesUnavailable = 2131297069;

			public const int Operations_RebateQuantity = 2131296754;

			public const int Operations_RetailComment = 2131296745;

			public const int Operations_RetailOrder = 2131296773;

			public const int Operations_RetailOrderMaxDiscountExceeded = 2131296803;

			public const int Operations_RetailOrderMinValueRestriction = 2131296817;

			public const int Operations_RetailQuantity = 2131296722;

			public const int Operations_ReturnMaxDiscountExceeded = 2131297075;

			public const int Operations_ReturnPreview = 2131296947;

			public const int Operations_ReturnType = 2131296935;

			public const int Operations_ReturnWithoutDetails = 2131296661;

			public const int Operations_SaleMaxDiscountExceeded = 2131296804;

			public const int Operations_SaleMinValueRestriction = 2131296936;

			public const int Operations_SalePreview = 2131296948;

			public const int Operations_SaleProposal = 2131297365;

			public const int Operations_SaleProposalConfirmation = 2131297366;

			public const int Operations_SaleProposalConfirmation2 = 2131297418;

			public const int Operations_SaleProposalConfirmation3 = 2131297419;

			public const int Operations_SaleProposalReplaceConfirmation = 2131297367;

			public const int Operations_SaleProposalType_AverageSales = 2131297420;

			public const int Operations_SaleProposalType_LastSale = 2131297421;

			public const int Operations_SaleProposalType_LastWeekSale = 2131297422;

			public const int Operations_SaleProposalType_ProductCounter = 2131297443;

			public const int Operations_SaleProposalUnavailable = 2131297368;

			public const int Operations_SaleType = 2131296937;

			public const int Operations_SaleWithoutDetails = 2131296662;

			public const int Operations_SalesPotentialUnavailable = 2131297104;

			public const int Operations_SeeNextLine = 2131297337;

			public const int Operations_UndeliveredProposal = 2131296690;

			public const int Operations_UndeliveredProposalReplaceConfirmation = 2131297095;

			public const int Operations_UndeliveredProposalUnavailable = 2131296691;

			public const int Operations_Unfinished = 2131296921;

			public const int Operations_UpdatedQuantitiesForConversion = 2131297441;

			public const int Operations_VanStock = 2131296944;

			public const int OrdersView_SelectedOrders = 2131297900;

			public const int Orders_CannotDeleteFirstOrder = 2131296894;

			public const int Orders_CannotFinalizeUnknownOrder = 2131296895;

			public const int Orders_CannotModifyUnknownOrder = 2131296896;

			public const int Orders_CheckingDerogation = 2131297206;

			public const int Orders_ConfirmDeleteOrder = 2131296897;

			public const int Orders_DeliveredInfo = 2131297341;

			public const int Orders_DerogationRequests = 2131297207;

			public const int Orders_OnlineStockError = 2131297433;

			public const int Orders_OnlineStockNoChanges = 2131297430;

			public const int Orders_OnlineStockProductChanges = 2131297431;

			public const int Orders_OnlineStockTimout = 2131297434;

			public const int Orders_OnlineStockUpdating = 2131297432;

			public const int Orders_OrderMaxQuantityExceeded = 2131297335;

			public const int Orders_OrderMaxWeightExceeded = 2131297336;

			public const int Orders_OrderMinDeliveryDate = 2131297338;

			public const int Orders_UnconfirmedOrders = 2131296983;

			public const int Orders_UnconfirmedOrdersQuestion = 2131296978;

			public const int Orders_ViewDerogation = 2131297208;

			public const int PackagingsView_Title = 2131296925;

			public const int PasswordView_ChangePassword = 2131297837;

			public const int PasswordView_ClearPassword = 2131297979;

			public const int PasswordView_ConfirmPassword = 2131297838;

			public const int PasswordView_NewPassword = 2131297839;

			public const int PasswordView_OldPassword = 2131297840;

			public const int PasswordView_Title = 2131296417;

			public const int PasswordView_UsePassword = 2131297841;

			public const int PasswordView_UsePasswordOffDesc = 2131297842;

			public const int PasswordView_UsePasswordOnDesc = 2131297843;

			public const int PaymentTypes_Advance = 2131297527;

			public const int PaymentTypes_CustomerTerm = 2131297528;

			public const int PaymentTypes_DownPayment = 2131297529;

			public const int PaymentTypes_ExplicitTerm = 2131297530;

			public const int PaymentTypes_OwnerTerm = 2131297531;

			public const int PaymentTypes_PreferredDay = 2131297532;

			public const int PaymentTypes_Term = 2131297533;

			public const int PdfService_NoPdfViewer = 2131297759;

			public const int PictureInfoCategory_Comment = 2131296522;

			public const int PictureInfoCategory_Tags = 2131296523;

			public const int Pictures_DeletePictureConfirmation = 2131296473;

			public const int Pictures_DownloadingImage = 2131296507;

			public const int Pictures_EnterPictureComment = 2131296471;

			public const int Pictures_MinimumMandatoryPictures = 2131297085;

			public const int Pictures_PictureInPending = 2131296465;

			public const int Pictures_PictureInfo = 2131296467;

			public const int Pictures_PictureInfoTitle = 2131296524;

			public const int Pictures_PictureSynchronized = 2131296472;

			public const int Pictures_PictureUnavailable = 2131296466;

			public const int Pictures_RetakePicture = 2131297356;

			public const int Pictures_TotalTaken = 2131296470;

			public const int Pictures_UploadPicture = 2131297357;

			public const int PreSalesFeatures_Derogations = 2131297705;

			public const int PreSalesFeatures_Distribution = 2131297534;

			public const int PreSalesFeatures_Offers = 2131297535;

			public const int Prices_ExchangeRates = 2131297271;

			public const int Prices_MissingTodayExchangeRates = 2131296984;

			public const int PrintConfigurationInfo_EmptyProposedSeries = 2131297587;

			public const int PrintConfigurationInfo_InvalidCopiesNumber = 2131297588;

			public const int PrintConfigurationInfo_InvalidProposedSeries = 2131297589;

			public const int PrintConfigurationInfo_InvalidProposedSeriesLength = 2131297590;

			public const int PrintConfigurationInfo_MissingPrintLayout = 2131297591;

			public const int PrintConfigurationInfo_MissingPrintTemplate = 2131297592;

			public const int Printing_BluetoothNotStarted = 2131297755;

			public const int Printing_BluetoothUnavailable = 2131296877;

			public const int Printing_CannotConnect = 2131297756;

			public const int Printing_ChooseBluetoothPrinter = 2131296974;

			public const int Printing_ConfigurationCaption = 2131296843;

			public const int Printing_ConsumedDocumentSeries = 2131296878;

			public const int Printing_Contact = 2131296844;

			public const int Printing_ContinuePrinting = 2131296879;

			public const int Printing_CopiesNumber = 2131296845;

			public const int Printing_Delegate = 2131296846;

			public const int Printing_DeviceNotFound = 2131297757;

			public const int Printing_DocumentsCaption = 2131296880;

			public const int Printing_EmptyTemplateSelection = 2131296931;

			public const int Printing_ErrorGettingPropertyValue = 2131297608;

			public const int Printing_ErrorObjectType = 2131297609;

			public const int Printing_ErrorWrite = 2131297758;

			public const int Printing_ICIssuedBy = 2131296847;

			public const int Printing_ICNumber = 2131296848;

			public const int Printing_ICSerial = 2131296849;

			public const int Printing_InvalidPrintMode = 2131296881;

			public const int Printing_MissingBluetoothAddress = 2131296882;

			public const int Printing_PersonalCode = 2131296850;

			public const int Printing_PrintAll = 2131297149;

			public const int Printing_PrintFinished = 2131296883;

			public const int Printing_PrintLayout = 2131296852;

			public const int Printing_PrintTemplate = 2131296853;

			public const int Printing_Printing = 2131296851;

			public const int Printing_RegistrationNo = 2131296854;

			public const int Printing_Shipping = 2131296855;

			public const int Printing_UnavailableDocumentSeries = 2131296884;

			public const int Printing_Vehicle = 2131296856;

			public const int ProductBarcodes_ConfirmDeleteAllSeries = 2131297295;

			public const int ProductBarcodes_ScanningFailed = 2131297296;

			public const int ProductBatches_Caption = 2131296960;

			public const int ProductBatches_DeleteConfirmation = 2131296961;

			public const int ProductHistoryView_CustomerStock = 2131297905;

			public const int ProductHistoryView_DiscountedPrice = 2131298021;

			public const int ProductHistoryView_OrderPrice = 2131297907;

			public const int ProductHistoryView_Ordered = 2131297906;

			public const int ProductHistoryView_SalePrice = 2131297908;

			public const int ProductHistoryView_Sold = 2131297909;

			public const int ProductHistoryView_Title = 2131296924;

			public const int ProductInfo_CompletedBy = 2131297991;

			public const int ProductInfo_CompletedByShort = 2131297992;

			public const int ProductInfo_FillInfoTitle = 2131297301;

			public const int ProductInfo_MandatoryNotCompleted = 2131297331;

			public const int ProductInfo_QProductInfo = 2131297993;

			public const int ProductInfo_QProductInfoPlural = 2131297994;

			public const int ProductInfo_ResultsTitle = 2131297302;

			public const int ProductInfo_SearchByCustomerAndInfo = 2131297388;

			public const int ProductInfo_SearchByInfo = 2131297389;

			public const int ProductInfo_TabInformation = 2131297303;

			public const int ProductManager_BaseMeasureUnit = 2131297622;

			public const int ProductSeries_ConfirmDeleteSeries = 2131297292;

			public const int ProductSeries_IncompleteSeries = 2131297286;

			public const int ProductSeries_SeriesAlreadyExists = 2131297287;

			public const int ProductSeries_SeriesCompleted = 2131297288;

			public const int ProductSeries_SeriesInvalid = 2131297293;

			public const int ProductSeries_SeriesMinLengthWarning = 2131297289;

			public const int Product_DetailsShortName = 2131297033;

			public const int Product_DetailsTitle = 2131297031;

			public const int Product_Series = 2131297290;

			public const int ProductsFilter_OnlyInStock = 2131297927;

			public const int ProductsFilter_OnlyOnDocument = 2131297928;

			public const int Products_FiltersTitle = 2131296664;

			public const int Products_SearchByBarcode = 2131297098;

			public const int Products_SearchByNameOrCode = 2131297099;

			public const int Products_Vandable = 2131297146;

			public const int PromotionInfo_Exclusive = 2131297662;

			public const int PromotionInfo_Iterative = 2131297663;

			public const int PromotionInfo_Linked = 2131297664;

			public const int PromotionInfo_MarkOut = 2131297665;

			public const int PromotionsView_ConfirmSaving = 2131297940;

			public const int PromotionsView_ExtraCondition = 2131297929;

			public const int PromotionsView_ExtraConditionEachProduct = 2131297926;

			public const int PromotionsView_ExtraConditionsPrefix = 2131297920;

			public const int PromotionsView_Granted = 2131297921;

			public const int PromotionsView_Ordered = 2131297930;

			public const int PromotionsView_Pending = 2131297922;

			public const int Promotions_ApplicableBonusMessage = 2131297110;

			public const int Promotions_Available = 2131296985;

			public const int Promotions_BonusValidated = 2131296986;

			public const int Promotions_CannotEditBonus = 2131297019;

			public const int Promotions_CannotEditCounter = 2131297020;

			public const int Promotions_ConditionMandatoryProduct = 2131296987;

			public const int Promotions_ConditionNotValid = 2131297057;

			public const int Promotions_ConditionValidated = 2131296988;

			public const int Promotions_CounterMinQuantityWarning = 2131297364;

			public const int Promotions_CounterStockWarning = 2131297021;

			public const int Promotions_CurrentQuantity = 2131296989;

			public const int Promotions_CurrentValue = 2131296990;

			public const int Promotions_DeleteProductsConfirmation = 2131297022;

			public const int Promotions_EditBonus = 2131296991;

			public const int Promotions_EditCondition = 2131296992;

			public const int Promotions_Granted = 2131296993;

			public const int Promotions_InvalidExtraCondition = 2131296994;

			public const int Promotions_InvalidPromotionBonusGroup = 2131297023;

			public const int Promotions_InvalidQuantityBonus = 2131296995;

			public const int Promotions_InvalidQuantityCondition = 2131296996;

			public const int Promotions_InvalidValueCondition = 2131296997;

			public const int Promotions_NotApplicableByBonus = 2131297024;

			public const int Promotions_NotApplicableByCondition = 2131297025;

			public const int Promotions_NotApplicableByExtraCondition = 2131297026;

			public const int Promotions_NotApplicableByStock = 2131297027;

			public const int Promotions_Pending = 2131296998;

			public const int Promotions_PercentBonus = 2131296999;

			public const int Promotions_ProductSetDescription = 2131297000;

			public const int Promotions_QuantityBonus = 2131297001;

			public const int Promotions_QuantityCondition = 2131297002;

			public const int Promotions_QuantityRestriction = 2131297003;

			public const int Promotions_ResetCounter = 2131297028;

			public const int Promotions_SearchByNameOrCode = 2131297011;

			public const int Promotions_StockExceeded = 2131297029;

			public const int Promotions_TotalCounter = 2131297004;

			public const int Promotions_TotalCounter0 = 2131297005;

			public const int Promotions_TotalCounter1 = 2131297006;

			public const int Promotions_ValueBonus = 2131297007;

			public const int Promotions_ValueCondition = 2131297008;

			public const int PropertyNames_City_CountyID = 2131297536;

			public const int PropertyNames_City_Name = 2131297537;

			public const int PropertyNames_Content = 2131297584;

			public const int PropertyNames_DeliveryFeedback = 2131297690;

			public const int PropertyNames_Derogation_DerogationReasonID = 2131297704;

			public const int PropertyNames_Message_Content = 2131297719;

			public const int PropertyNames_Message_Receiver = 2131297585;

			public const int PropertyNames_Message_Subject = 2131297586;

			public const int PropertyNames_OtherActivity_ActivityTypeID = 2131297538;

			public const int PropertyNames_PriceFeedback = 2131297691;

			public const int Questionnaires_CannotTakePhotoBeforeResponses = 2131296418;

			public const int Questionnaires_CaptionFill = 2131296366;

			public const int Questionnaires_ChooseQuestionnairesForIR = 2131298007;

			public const int Questionnaires_CompletedBy = 2131297962;

			public const int Questionnaires_CompletedByShort = 2131297969;

			public const int Questionnaires_ConfirmDelete = 2131296367;

			public const int Questionnaires_ControlledDateLabel = 2131297970;

			public const int Questionnaires_DeleteGroupConfirmation = 2131296419;

			public const int Questionnaires_DeleteQuestionConfirmation = 2131296420;

			public const int Questionnaires_DeleteQuestionnaire = 2131297845;

			public const int Questionnaires_DeleteQuestionnaireDescription = 2131297846;

			public const int Questionnaires_DeleteQuestionnairesDescription = 2131297847;

			public const int Questionnaires_DeleteReasonAllNotCompleted = 2131297848;

			public const int Questionnaires_DeleteReasonHasGroupPhotoTaken = 2131297849;

			public const int Questionnaires_DeleteReasonHasOneGroupPhotoTaken = 2131297850;

			public const int Questionnaires_DeleteReasonIRPhotoTaken = 2131298018;

			public const int Questionnaires_DeleteReasonIsMandatory = 2131297851;

			public const int Questionnaires_DeleteReasonIsOneMandatory = 2131297852;

			public const int Questionnaires_DeleteReasonIsOneSyncronized = 2131297853;

			public const int Questionnaires_DeleteReasonIsSyncronized = 2131297854;

			public const int Questionnaires_DeleteReasonNotCompleted = 2131297855;

			public const int Questionnaires_EditQuestionnaire = 2131297856;

			public const int Questionnaires_EditQuestionnaireDescription = 2131297857;

			public const int Questionnaires_EditQuestionnairesDescription = 2131297858;

			public const int Questionnaires_HistoryDateLabel = 2131297971;

			public const int Questionnaires_InvalidIRJsonResult = 2131297439;

			public const int Questionnaires_InvalidQuestionResponse = 2131297370;

			public const int Questionnaires_MandatoryGroupWarning = 2131296541;

			public const int Questionnaires_MandatoryWarning = 2131296368;

			public const int Questionnaires_NoDeleteGroupWithIRRespones = 2131297426;

			public const int Questionnaires_NoDeleteGroupWithPhoto = 2131296421;

			public const int Questionnaires_NoDeleteLastGroupQuestions = 2131296422;

			public const int Questionnaires_NoDeleteLastQuestionAnswer = 2131296423;

			public const int Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup = 2131296424;

			public const int Questionnaires_NoDeleteQuestionWithIRResponse = 2131297440;

			public const int Questionnaires_NoHistoryControl = 2131297972;

			public const int Questionnaires_NoHistoryControlPlural = 2131297973;

			public const int Questionnaires_NoHistoryQuestionnaire = 2131297859;

			public const int Questionnaires_NoHistoryQuestionnaires = 2131297860;

			public const int Questionnaires_Questionnaire = 2131297963;

			public const int Questionnaires_RequireAllGroupTakePhoto = 2131296425;

			public const int Questionnaires_SearchByQuestionnaire = 2131296508;

			public const int Questionnaires_SearchByQuestionnaireAndCustomer = 2131296509;

			public const int Questionnaires_ShowImageLink = 2131297981;

			public const int Questionnaires_TabCoaching = 2131297187;

			public const int Questionnaires_TabControl = 2131297188;

			public const int Questionnaires_TabMonitoring = 2131297189;

			public const int Questionnaires_TakeIRPhoto = 2131298009;

			public const int Questionnaires_TakePhoto = 2131297982;

			public const int Questionnaires_ViewHistoryControl = 2131297974;

			public const int Questionnaires_ViewHistoryControlDescription = 2131297975;

			public const int Questionnaires_ViewHistoryControlDescriptionPlural = 2131297976;

			public const int Questionnaires_ViewHistoryQuestionnaire = 2131297861;

			public const int Questionnaires_ViewHistoryQuestionnaireDescription = 2131297862;

			public const int Questionnaires_ViewHistoryQuestionnairesDescription = 2131297863;

			public const int ReasonPhotoNotTakenView_Info = 2131298014;

			public const int ReasonPhotoNotTakenView_ReasonNotTaken = 2131298015;

			public const int ReasonPhotoNotTakenView_TakenQuestion = 2131298016;

			public const int Reasons_Caption = 2131297049;

			public const int Reasons_CaptionOrder = 2131297050;

			public const int Reasons_CaptionSale = 2131297051;

			public const int Reasons_MandatorySelection = 2131297068;

			public const int Reasons_SelectOrderMissingReason = 2131297052;

			public const int Reasons_SelectOrderSaleMissingReason = 2131297053;

			public const int Reasons_SelectSaleMissingReason = 2131297054;

			public const int ReceiptTypes_Advance = 2131297581;

			public const int ReceiptTypes_Invoices = 2131297582;

			public const int ReceiptTypes_Value = 2131297583;

			public const int ReceiptValidation_AlreadyCashed = 2131296678;

			public const int ReceiptValidation_IssueDateGreaterThenDueDate = 2131297423;

			public const int ReceiptValidation_IssueDateMandatory = 2131297407;

			public const int ReceiptValidation_MaximumCashAllowed = 2131296679;

			public const int ReceiptValidation_MaximumCashValueReached = 2131296762;

			public const int ReceiptValidation_SelectInvoices = 2131296885;

			public const int ReceiptValidation_ValueGreaterThan = 2131296680;

			public const int ReceiptValidation_ValueReached = 2131296681;

			public const int Receipt_AdvanceConfirmation = 2131296706;

			public const int Receipt_Canceled = 2131297661;

			public const int Receipt_CashValue = 2131296702;

			public const int Receipt_ChooseSeriesActivate = 2131296695;

			public const int Receipt_Confirmation = 2131296763;

			public const int Receipt_DueDate = 2131296682;

			public const int Receipt_ForAllOwnersCustomers = 2131296683;

			public const int Receipt_IssueDate = 2131297408;

			public const int Receipt_MandatoryPaymentMode = 2131296696;

			public const int Receipt_MandatorySeries = 2131296697;

			public const int Receipt_NewReceipt = 2131296684;

			public const int Receipt_NoSeriesAvailable = 2131296698;

			public const int Receipt_ReceiptDetails = 2131296764;

			public const int Receipt_SelectedUnpaidInvoices = 2131296765;

			public const int Receipt_SeriesMaxLengthExcedeed = 2131296699;

			public const int Receipt_Type = 2131296685;

			public const int Receipt_UnconfirmedValue = 2131296703;

			public const int Receipt_UnpaidValue = 2131296704;

			public const int Receipt_ValueDifference = 2131296700;

			public const int ReceiptsView_Cash = 2131297873;

			public const int ReceiptsView_Date = 2131297870;

			public const int ReceiptsView_Difference = 2131297876;

			public const int ReceiptsView_DueDate = 2131297871;

			public const int ReceiptsView_Issue = 2131297881;

			public const int ReceiptsView_Overdue = 2131297872;

			public const int ReceiptsView_OverdueAverage = 2131297977;

			public const int ReceiptsView_Paid = 2131297897;

			public const int ReceiptsView_Total = 2131297874;

			public const int ReceiptsView_Unconfirmed = 2131297882;

			public const int ReceiptsView_Unpaid = 2131297875;

			public const int Receipts_CancelConfirmation = 2131296782;

			public const int Receipts_CannotPrintDocumentType = 2131296783;

			public const int Receipts_CombinedPrintTemplateValidation = 2131297096;

			public const int Receipts_ConfirmPrintReceipt = 2131296784;

			public const int Receipts_ConfirmReprintReceipt = 2131296785;

			public const int Receipts_CreditRestrictionsViolated = 2131296786;

			public const int Receipts_DueAfter = 2131297950;

			public const int Receipts_EmptySelectionWarning = 2131296787;

			public const int Receipts_ExcludeInvalidated = 2131297307;

			public const int Receipts_IssueDays = 2131297090;

			public const int Receipts_NoPermissionForCancelPrintedReceipts = 2131296788;

			public const int Receipts_NoPrintLayoutOnSeries = 2131296789;

			public const int Receipts_OverdueDays = 2131297092;

			public const int Receipts_PaidValue = 2131297091;

			public const int ReportCategory_DeliveredOrders = 2131297680;

			public const int ReportCategory_Orders = 2131297681;

			public const int ReportCategory_Receipts = 2131297682;

			public const int ReportCategory_Returns = 2131297683;

			public const int ReportCategory_Sales = 2131297684;

			public const int ReportType_OrdersDeliveredValue = 2131297666;

			public const int ReportType_OrdersDeliveredValueWithoutVAT = 2131297667;

			public const int ReportType_OrdersDeliveredWeight = 2131297668;

			public const int ReportType_OrdersValue = 2131297669;

			public const int ReportType_OrdersValueWithoutVAT = 2131297670;

			public const int ReportType_OrdersWeight = 2131297671;

			public const int ReportType_ReceiptsPaymentModeValue = 2131297672;

			public const int ReportType_ReceiptsTotalValue = 2131297673;

			public const int ReportType_ReturnsValue = 2131297674;

			public const int ReportType_ReturnsValueWithoutVAT = 2131297675;

			public const int ReportType_ReturnsWeight = 2131297676;

			public const int ReportType_SalesValue = 2131297677;

			public const int ReportType_SalesValueWithoutVAT = 2131297678;

			public const int ReportType_SalesWeight = 2131297679;

			public const int ResourcesGeolocation_IsNotAllowed = 2131297390;

			public const int SQLiteDatabase_CannotPerformBackup = 2131297753;

			public const int Sale_ReceiptMaxValueExceeded = 2131297593;

			public const int Sale_ReceiptPaymentModeWarning = 2131297594;

			public const int SalesFeatures_Assortments = 2131297543;

			public const int SalesFeatures_CreditController = 2131297539;

			public const int SalesFeatures_CurrencyPrices = 2131297540;

			public const int SalesFeatures_GPS = 2131297541;

			public const int SalesFeatures_Messages = 2131297542;

			public const int SalesFeatures_Promotions = 2131297544;

			public const int SalesFeatures_SyncOnline = 2131297545;

			public const int SalesFeatures_Targets = 2131297546;

			public const int SalesPotential_Potential = 2131297944;

			public const int SalesPotential_Realised = 2131297945;

			public const int Sales_CannotFinalizeUnknownReturn = 2131296949;

			public const int Sales_CannotFinalizeUnknownSale = 2131296950;

			public const int Sales_CannotModifyUnknownReturn = 2131296951;

			public const int Sales_CannotModifyUnknownSale = 2131296952;

			public const int Sales_ConfirmCancelReturn = 2131296976;

			public const int Sales_ConfirmCancelSale = 2131296977;

			public const int Sales_ConfirmDeleteReturn = 2131296953;

			public const int Sales_ConfirmDeleteSale = 2131296954;

			public const int Sales_CreditRestrictionsCancelReturn = 2131296955;

			public const int Sales_CreditRestrictionsDeleteReturn = 2131296956;

			public const int Sales_IncompleteReturn = 2131296957;

			public const int Sales_UnconfirmedReturns = 2131296981;

			public const int Sales_UnconfirmedReturnsWarning = 2131296979;

			public const int Sales_UnconfirmedSales = 2131296982;

			public const int Sales_UnconfirmedSalesWarning = 2131296980;

			public const int Security_MandatoryChangePassword = 2131297424;

			/// <summary>
			/// SelectionCounterF and SelectionCounterM sit outside any Area_ prefix. Like
			/// every member here, they are still looked up only through their integer ID.
			/// </summary>
			public const int SelectionCounterF = 2131297751;

			public const int SelectionCounterM = 2131297752;

			public const int Settings_Bluetooth = 2131296886;

			public const int Settings_BluetoothDescription = 2131296887;

			public const int Settings_BluetoothIsOff = 2131297299;

			public const int Settings_BluetoothIsOn = 2131297300;

			public const int Settings_BluetoothSystemSettings = 2131296964;

			public const int Settings_ChooseBluetoothTitle = 2131296965;

			public const int Settings_CustomersCategory = 2131296475;

			public const int Settings_HideProductsWithoutStock = 2131296666;

			public const int Settings_HideProductsWithoutStockDescription = 2131296667;

			public const int Settings_MobilePrinter = 2131296888;

			public const int Settings_MobilePrinterDescription = 2131296889;

			public const int Settings_NoPrinterSelected = 2131296966;

			public const int Settings_PrintCategory = 2131296890;

			public const int Settings_PrintTestPage = 2131296967;

			public const int Settings_ProductsCategory = 2131296668;

			public const int Settings_QuestionPrintTestPage = 2131296968;

			public const int Settings_SearchCustomersByAddress = 2131296476;

			public const int Settings_SearchCustomersByAddressDescription = 2131296477;

			public const int Settings_SyncProfileServerAddress = 2131296479;

			public const int Settings_SyncProfileServerAddressDescription = 2131296480;

			public const int Settings_SyncProfileUser = 2131296481;

			public const int Settings_SyncProfileUserDescription = 2131296482;

			public const int Settings_SynchronizationCategory = 2131296478;

			public const int Settings_Title = 2131296426;

			public const int Settings_UseExitVisitConfirmation = 2131296483;

			public const int Settings_UseExitVisitConfirmationDescription = 2131296484;

			public const int Settings_UseRFIDBarcodeScanner = 2131297297;

			public const int Settings_UseRFIDBarcodeScannerDescription = 2131297298;

			public const int Settings_UseRecommendedProducts = 2131296669;

			public const int Settings_UseRecommendedProductsDescription = 2131296670;

			public const int Settings_UseSyncOnline = 2131296485;

			public const int Settings_UseSyncOnlineDescription = 2131296486;

			public const int Signature_ContactSignature = 2131297124;

			public const int Signature_EmployeeSignature = 2131297125;

			public const int Signature_SignHere = 2131297952;

			public const int Signature_Signature = 2131297270;

			public const int SortDirection_Ascending = 2131297763;

			public const int SortDirection_Descending = 2131297764;

			public const int Sorting_Direction = 2131297765;

			public const int Sorting_SortBy = 2131297766;

			public const int StockDocumentDetails_Title = 2131296824;

			public const int StockDocumentTypes_StockAdjustment = 2131297618;

			public const int StockDocumentTypes_StockNote = 2131297619;

			public const int StockDocumentTypes_StockRequest = 2131297620;

			public const int StockDocumentTypes_UnloadingNote = 2131297621;

			public const int StockDocuments_ConfirmCancelStockDocument = 2131296825;

			public const int StockDocuments_ConfirmDeleteStockDocument = 2131296826;

			public const int StockDocuments_ConfirmDeleteStockRequest = 2131296827;

			public const int StockDocuments_ConfirmLoadAllStock = 2131296828;

			public const int StockDocuments_ConfirmLoadStock = 2131296829;

			public const int StockDocuments_ConfirmPrintStockDocument = 2131296830;

			public const int StockDocuments_ConfirmReprintStockDocument = 2131296831;

			public const int StockDocuments_EmptyEmployeeStock = 2131296832;

			public const int StockDocuments_ExpirationDate = 2131297012;

			public const int StockDocuments_FilterTitle = 2131296833;

			public const int StockDocuments_InvalidDamaged = 2131296898;

			public const int StockDocuments_InvalidQuantity = 2131296899;

			public const int StockDocuments_Load = 2131296834;

			public const int StockDocuments_LoadAll = 2131296835;

			public const int StockDocuments_Loaded = 2131296836;

			public const int StockDocuments_Loading = 2131296837;

			public const int StockDocuments_MandatoryComment = 2131296900;

			public const int StockDocuments_NewStockAdjustment = 2131296838;

			public const int StockDocuments_NewStockRequest = 2131296839;

			public const int StockDocuments_NewStockUnload = 2131296840;

			public const int StockDocuments_PendingSalesTotalUnloadWarning = 2131296901;

			public const int StockDocuments_PendingSalesWarning = 2131296902;

			public const int StockDocuments_PreviewRequest = 2131296903;

			public const int StockDocuments_StockAdjustmentWithoutDetails = 2131296904;

			public const int StockDocuments_StockNotes = 2131297148;

			public const int StockDocuments_StockRequestWithoutDetails = 2131296905;

			public const int StockDocuments_UnloadType = 2131296907;

			public const int StockDocuments_UnloadingNoteWithoutDetails = 2131296906;

			public const int StockDocuments_Warning = 2131296908;

			public const int StockRequestDetails_Title = 2131296841;

			public const int StockRequest_FilterAggregate = 2131296910;

			public const int StockRequest_FilterPeriod = 2131296911;

			public const int StockRequest_GenerateProposal = 2131296912;

			public const int StockRequest_ProposalTitle = 2131296913;

			public const int StockUnloadType_Partial = 2131297615;

			public const int StockUnloadType_Return = 2131297616;

			public const int StockUnloadType_Total = 2131297617;

			public const int StocksView_Batch = 2131297913;

			public const int StocksView_Estimate = 2131297910;

			public const int StocksView_ExpirationDate = 2131297914;

			public const int StocksView_OtherDetails = 2131297915;

			public const int StocksView_Request = 2131297911;

			public const int SurveyOperations_Packaging = 2131297685;

			public const int SurveyOperations_Price = 2131297686;

			public const int SurveyOperations_Stock = 2131297687;

			public const int Survey_All = 2131297688;

			public const int Surveys_FillSurveyViewTitle = 2131296963;

			public const int Surveys_GeneralSurvey = 2131296793;

			public const int Surveys_PackagingSurvey = 2131296794;

			public const int Surveys_PriceSurvey = 2131296795;

			public const int Surveys_StockSurvey = 2131296796;

			public const int Surveys_SurveyType = 2131297964;

			public const int Surveys_TabProducts = 2131296769;

			public const int Surveys_TabQuestions = 2131296770;

			public const int SyncError_ClientDeviceChanged = 2131297771;

			public const int SyncError_InitSync = 2131297772;

			public const int SyncError_InstallApplicationNotAllowed = 2131297773;

			public const int SyncError_InvalidUsernameOrPassword = 2131297774;

			public const int SyncError_ServerIsChanged = 2131297775;

			public const int SyncError_UpdateClient = 2131297776;

			public const int SyncMessage_CreateDataStructure = 2131297777;

			public const int SyncMessage_CreateTable = 2131297778;

			public const int SyncMessage_FileUploaded = 2131297779;

			public const int SyncMessage_GetApplication = 2131297780;

			public const int SyncMessage_GetFiles = 2131297781;

			public const int SyncMessage_GetItem = 2131297782;

			public const int SyncMessage_GetServerData = 2131297783;

			public const int SyncMessage_Init = 2131297784;

			public const int SyncMessage_PreparePutFile = 2131297785;

			public const int SyncMessage_PrepareSyncData = 2131297786;

			public const int SyncMessage_PutClientData = 2131297787;

			public const int SyncMessage_PutFiles = 2131297788;

			public const int SyncMessage_PutItem = 2131297789;

			public const int SyncMessage_SyncData = 2131297790;

			public const int SyncProfilesView_AddProfile = 2131297805;

			public const int SyncProfilesView_ArrangeUrlsTitle = 2131298002;

			public const int SyncProfilesView_AvailableProfiles = 2131297806;

			public const int SyncProfilesView_AvailableServers = 2131297807;

			public const int SyncProfilesView_CurrentProfile = 2131297808;

			public const int SyncProfilesView_NoProfile = 2131297809;

			public const int SyncProfilesView_Password = 2131297810;

			public const int SyncProfilesView_PasswordPlaceholder = 2131297811;

			public const int SyncProfilesView_ServerName = 2131297812;

			public const int SyncProfilesView_ServerNamePlaceholder = 2131297813;

			public const int SyncProfilesView_ServerUrl = 2131297814;

			public const int SyncProfilesView_ServerUrlPlaceholder = 2131297815;

			public const int SyncProfilesView_User = 2131297816;

			public const int SyncProfilesView_UserPlaceholder = 2131297817;

			public const int SynchronizationConfig_ComfirmUpdateSettings = 2131297276;

			public const int SynchronizationConfig_ErrorDeleteProfile = 2131297313;

			public const int SynchronizationConfig_ErrorEditProfile = 2131297314;

			public const int SynchronizationConfig_ErrorExistsDatabase = 2131297277;

			public const int SynchronizationConfig_ErrorNewProfile = 2131297315;

			public const int SynchronizationConfig_ErrorTooManyProfiles = 2131297278;

			public const int SynchronizationConfig_NotFoundSettings = 2131297279;

			public const int SynchronizationConfig_RecoveryProfile = 2131297396;

			public const int SynchronizationConfig_UpdatedSettings = 2131297280;

			public const int SynchronizationView_FailedApplicationUpdate = 2131297958;

			public const int SynchronizationView_InstallPermissionInfo = 2131297988;

			public const int SynchronizationView_InstallPermissionNotReceived = 2131297989;

			public const int SynchronizationView_NoDatabase = 2131297792;

			public const int SynchronizationView_NoDatabaseDetails = 2131297793;

			public const int SynchronizationView_NoProfile = 2131297794;

			public const int SynchronizationView_NoProfileDetails = 2131297795;

			public const int SynchronizationView_ReadyForRestore = 2131297997;

			public const int SynchronizationView_ReadyForRestoreDetails = 2131297998;

			public const int SynchronizationView_ReadyForSync = 2131297796;

			public const int SynchronizationView_ReadyForSyncDetails = 2131297797;

			public const int SynchronizationView_RestoreAction = 2131297999;

			public const int SynchronizationView_SendBackupInProgress = 2131297995;

			public const int SynchronizationView_SendErrorLogInProgress = 2131297996;

			public const int SynchronizationView_SyncAction = 2131297798;

			public const int SynchronizationView_SyncError = 2131297799;

			public const int SynchronizationView_SyncErrorDetails = 2131297800;

			public const int SynchronizationView_SyncInProgress = 2131297801;

			public const int SynchronizationView_SyncInProgressDetails = 2131297802;

			public const int SynchronizationView_SyncSuccess = 2131297803;

			public const int SynchronizationView_SyncSuccessDetails = 2131297804;

			public const int Synchronization_BackupNotFound = 2131297308;

			public const int Synchronization_Caption = 2131296427;

			public const int Synchronization_ConfirmDeleteDatabase = 2131296428;

			public const int Synchronization_ConfirmDeleteDatabaseAndPictures = 2131297382;

			public const int Synchronization_CorruptedDB = 2131297309;

			public const int Synchronization_DatabaseDeletedMessage = 2131296429;

			public const int Synchronization_DeleteCurrentProfileConfirmation = 2131296430;

			public const int Synchronization_EditProfileCaption = 2131296431;

			public const int Synchronization_ErrorLogExported = 2131296581;

			public const int Synchronization_ErrorSendDB = 2131297329;

			public const int Synchronization_ErrorUrlNotReachable = 2131297332;

			public const int Synchronization_GetInfoConfirmation = 2131296432;

			public const int Synchronization_MandatoryServerName = 2131296433;

			public const int Synchronization_MandatoryServerUrl = 2131296434;

			public const int Synchronization_MandatoryUserName = 2131296435;

			public const int Synchronization_NeedSyncDataOnceDay = 2131297324;

			public const int Synchronization_NeedSyncOrders = 2131297325;

			public const int Synchronization_NeedSyncPhotosOnceDay = 2131297326;

			public const int Synchronization_NeedSyncReceipts = 2131297327;

			public const int Synchronization_NeedSyncSales = 2131297328;

			public const int Synchronization_PrepareLocalDatabase = 2131297401;

			public const int Synchronization_RestoreFailed = 2131297310;

			public const int Synchronization_RestoreSuccess = 2131297311;

			public const int Synchronization_SendInfoConfirmation = 2131296436;

			public const int Synchronization_SyncFinishedSuccessfully = 2131296437;

			public const int Synchronization_SyncUnsuccessfull = 2131296438;

			public const int Targets_Achieved = 2131297036;

			public const int Targets_AchievedPercent = 2131297037;

			public const int Targets_AllCustomers = 2131297038;

			public const int Targets_Chart = 2131297137;

			public const int Targets_DailyAchieved = 2131297039;

			public const int Targets_DailyAchievedPercent = 2131297040;

			public const int Targets_DailyTarget = 2131297041;

			public const int Targets_Details = 2131297138;

			public const int Targets_DetailsCaption = 2131297042;

			public const int Targets_EndDate = 2131297043;

			public const int Targets_HideAchievedCustomers = 2131298013;

			public const int Targets_MissingSaleDays = 2131297044;

			public const int Targets_ProductsSold = 2131297045;

			public const int Targets_RankNo = 2131297951;

			public const int Targets_Remaining = 2131297046;

			public const int Targets_ShowAllExpressionCustomers = 2131297406;

			public const int Targets_StartDate = 2131297047;

			public const int Targets_Target = 2131297055;

			public const int Targets_TargetPlural = 2131297056;

			public const int Targets_Top = 2131297048;

			/// <summary>
			/// ThreeLetterISOLanguageName is kept as a string resource, so its value comes
			/// from whichever localized resource set the device selects.
			/// </summary>
			public const int ThreeLetterISOLanguageName = 2131297770;

			public const int Totals_ExcludeInvalidated = 2131297330;

			public const int UnknownContext_DepotWithoutPrices = 2131296864;

			public const int UnknownContext_InactiveBank = 2131296865;

			public const int UnknownContext_InactiveDepot = 2131296866;

			public const int UnknownContext_InactivePaymentMode = 2131296867;

			public const int UnknownContext_MissingBankInfo = 2131296868;

			public const int UnknownContext_MissingCustomerInfo = 2131296869;

			public const int UnknownContext_MissingDepotInfo = 2131296870;

			public const int UnknownContext_MissingDiscountsInfo = 2131296871;

			public const int UnknownContext_MissingProductInfo = 2131296872;

			public const int UnknownContext_MissingPromotionInfo = 2131296873;

			public const int UnknownContext_UnassignedDepot = 2131296874;

			public const int UnpaidDocumentType_Packaging = 2131297867;

			public const int UnpaidDocumentType_Sale = 2131297868;

			public const int UnpaidDocumentType_UnpaidInvoice = 2131297869;

			public const int UnpaidDocument_Details = 2131296705;

			public const int UnpaidDocuments_FilterTitle = 2131296686;

			public const int UnpaidInvoices_EmptySelectionWarning = 2131297198;

			public const int UnpaidInvoices_IncludePackagings = 2131297285;

			public const int UnpaidInvoices_PackagingValue = 2131296756;

			public const int UnpaidInvoices_PackagingsUnpaidValue = 2131296755;

			public const int UnpaidInvoices_ProduceUnpaidValue = 2131296757;

			public const int UnpaidInvoices_ProduceValue = 2131296758;

			public const int UnpaidInvoices_Route = 2131296730;

			public const int UnpaidInvoices_ShowOnlyOverdueInvoices = 2131297444;

			public const int UnpaidInvoices_TotalCashValue = 2131296759;

			public const int UnpaidInvoices_TotalUnconfirmedValue = 2131296760;

			public const int UnpaidInvoices_TotalUnpaidValue = 2131296761;

			public const int ValidationMessages_GreaterThanRelation = 2131296439;

			public const int ValidationMessages_InvalidArgumentValue = 2131297126;

			public const int ValidationMessages_InvalidPropertyLength = 2131297127;

			public const int ValidationMessages_InvalidUrl = 2131297284;

			public const int ValidationMessages_LessThanRelation = 2131296440;

			public const int ValidationMessages_MandatoryField = 2131296441;

			public const int ValidationMessages_NullOrEmptyString = 2131297128;

			public const int ValidationMessages_RangeRelation = 2131296442;

			public const int VisitDays_AtLeastOneDaySelection = 2131296449;

			public const int VisitDays_MoreDaysSelection = 2131296450;

			public const int VisitDays_NoDaySelection = 2131296451;

			public const int VisitDays_OneDaySelection = 2131296452;

			public const int Visit_MandatoryNote = 2131297084;

			/// <summary>
			/// The abc_* entries come from the Android Support appcompat library merged
			/// into this app. Their IDs are still renumbered inside package 0x7F on every
			/// build.
			/// </summary>
			public const int abc_action_bar_home_description = 2131296275;

			public const int abc_action_bar_up_description = 2131296276;

			public const int abc_action_menu_overflow_description = 2131296277;

			public const int abc_action_mode_done = 2131296278;

			public const int abc_activity_chooser_view_see_all = 2131296279;

			public const int abc_activitychooserview_choose_application = 2131296280;

			public const int abc_capital_off = 2131296281;

			public const int abc_capital_on = 2131296282;

			public const int abc_font_family_body_1_material = 2131296293;

			public const int abc_font_family_body_2_material = 2131296294;

			public const int abc_font_family_button_material = 2131296295;

			public const int abc_font_family_caption_material = 2131296296;

			public const int abc_font_family_display_1_material = 2131296297;

			public const int abc_font_family_display_2_material = 2131296298;

			public const int abc_font_family_display_3_material = 2131296299;

			public const int abc_font_family_display_4_material = 2131296300;

			public const int abc_font_family_headline_material = 2131296301;

			public const int abc_font_family_menu_material = 2131296302;

			public const int abc_font_family_subhead_material = 2131296303;

			public const int abc_font_family_title_material = 2131296304;

			public const int abc_search_hint = 2131296283;

			public const int abc_searchview_description_clear = 2131296284;

			public const int abc_searchview_description_query = 2131296285;

			public const int abc_searchview_description_search = 2131296286;

			public const int abc_searchview_description_submit = 2131296287;

			public const int abc_searchview_description_voice = 2131296288;

			public const int abc_shareactionprovider_share_with = 2131296289;

			public const int abc_shareactionprovider_share_with_application = 2131296290;

			public const int abc_toolbar_collapse_description = 2131296291;

			public const int appbar_scrolling_view_behavior = 2131296305;

			public const int bottom_sheet_behavior = 2131296306;

			public const int character_counter_pattern = 2131296307;

			/// <summary>
			/// common_google_play_services_* entries come from a merged Google Play
			/// services library. common_google_play_services_unknown_issue has the lowest
			/// entry in the type, 2131296256, which is entry 0.
			/// </summary>
			public const int common_google_play_services_enable_button = 2131296257;

			public const int common_google_play_services_enable_text = 2131296258;

			public const int common_google_play_services_enable_title = 2131296259;

			public const int common_google_play_services_install_button = 2131296260;

			public const int common_google_play_services_install_text = 2131296261;

			public const int common_google_play_services_install_title = 2131296262;

			public const int common_google_play_services_notification_ticker = 2131296263;

			public const int common_google_play_services_unknown_issue = 2131296256;

			public const int common_google_play_services_unsupported_text = 2131296264;

			public const int common_google_play_services_update_button = 2131296265;

			public const int common_google_play_services_update_text = 2131296266;

			public const int common_google_play_services_update_title = 2131296267;

			public const int common_google_play_services_updating_text = 2131296268;

			public const int common_google_play_services_wear_update_text = 2131296269;

			public const int common_open_on_phone = 2131296270;

			public const int common_signin_button_text = 2131296271;

			public const int common_signin_button_text_long = 2131296272;

			public const int password_toggle_content_description = 2131296308;

			public const int path_password_eye = 2131296309;

			public const int path_password_eye_mask_strike_through = 2131296310;

			public const int path_password_eye_mask_visible = 2131296311;

			public const int path_password_strike_through = 2131296312;

			public const int search_menu_title = 2131296292;

			public const int status_bar_notification_info_overflow = 2131296313;

			/// <summary>
			/// v7_preference_on and v7_preference_off come from the merged support
			/// preference library. Like every other member, they follow the same
			/// rebuild-and-inline rule.
			/// </summary>
			public const int v7_preference_off = 2131296273;

			public const int v7_preference_on = 2131296274;

			// aapt resource value: 0x7f0906e6
			public const int CashRegisterActivityTitle = 2131298022;

			// aapt resource value: 0x7f0906e7
			public const int TotalsActivityTitle = 2131298023;

			// aapt resource value: 0x7f0906e8
			public const int Exceptions_CannotSetReadonlyProperty = 2131298024;

			// aapt resource value: 0x7f0906e9
			public const int PropertyNames_ID = 2131298025;
		}

		public partial class Style
		{

			// aapt resource value: 0x7f0d0000
			public const int DetailCheckBoxItem = 2131558400;

			// aapt resource value: 0x7f0d0001
			public const int DetailSeparatorItem = 2131558401;

			// aapt resource value: 0x7f0d0002
			public const int Fenrovo_TextAppearance_HelperText = 2131558402;

			// aapt resource value: 0x7f0d0003
			public const int Fenrovo_TextAppearance_ListRowText2 = 2131558403;

			// aapt resource value: 0x7f0d0004
			public const int Fenrovo_Widget_TabularDataControl = 2131558404;

			// aapt resource value: 0x7f0d0005
			public const int NumberEditText = 2131558405;

			// aapt resource value: 0x7f0d0006
			public const int OperationFooter_Normal = 2131558406;

			// aapt resource value: 0x7f0d0007
			public const int SemiTransparentOverlayTheme = 2131558407;

			// aapt resource value: 0x7f0d0008
			public const int SemiTransparentOverlayTheme_Legacy = 2131558408;

			// aapt resource value: 0x7f0d0009
			public const int Text_InfoLabel = 2131558409;

			// aapt resource value: 0x7f0d000a
			public const int TextAppearance_Taltedex_Item_Caption = 2131558410;

			// aapt resource value: 0x7f0d000b
			public const int TextAppearance_Taltedex_Item_Subtitle1 = 2131558411;

			// aapt resource value: 0x7f0d000c
			public const int Theme_AppCompat_DialogWhenLarge = 2131558412;

			// aapt resource value: 0x7f0d000d
			public const int Theme_AppCompat_Light = 2131558413;

			// aapt resource value: 0x7f0d000e
			public const int Theme_Taltedex = 2131558414;

			// aapt resource value: 0x7f0d000f
			public const int Theme_Taltedex_Dialog = 2131558415;

			// aapt resource value: 0x7f0d0010
			public const int Theme_Taltedex_SplashScreen = 2131558416;

			// aapt resource value: 0x7f0d0011
			public const int Theme_Taltedex_Transparent = 2131558417;

			static Style()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Style()
			{
			}
		}

		public partial class Styleable
		{
			public static int[] ActionBar;

			public static int[] ActionBarLayout;

			public static int[] ActionMenuItemView;

			public static int[] ActionMode;

			public static int[] ActivityChooserView;

			public static int[] AlertDialog;

			public static int[] AppBarLayout;

			public static int[] AppBarLayoutStates;

			public static int[] AppBarLayout_Layout;

			public static int[] AppCompatImageView;

			public static int[] AppCompatSeekBar;

			public static int[] AppCompatTextHelper;

			public static int[] AppCompatTextView;

			public static int[] AppCompatTheme;

			public static int[] BackgroundStyle;

			public static int[] BottomNavigationView;

			public static int[] BottomSheetBehavior_Layout;

			public static int[] ButtonBarLayout;

			public static int[] ButtonsPanel;

			public static int[] CardView;

			public static int[] CheckBoxPreference;

			public static int[] CollapsingToolbarLayout;

			public static int[] CollapsingToolbarLayout_Layout;

			public static int[] ColorStateListItem;

			public static int[] CompoundButton;

			public static int[] ConstraintLayout_Layout;

			public static int[] ConstraintLayout_placeholder;

			public static int[] ConstraintSet;

			public static int[] CoordinatorLayout;

			public static int[] CoordinatorLayout_Layout;

			public static int[] CustomTextInputLayout;

			public static int[] DesignTheme;

			public static int[] DetailItem;

			public static int[] DetailView;

			public static int[] DialogPreference;

			public static int[] DrawerArrowToggle;

			public static int[] FloatingActionButton;

			public static int[] FloatingActionButton_Behavior_Layout;

			public static int[] FontFamily;

			public static int[] FontFamilyFont;

			public static int[] ForegroundLinearLayout;

			public static int[] GridLayout;

			public static int[] GridLayout_Layout;

			public static int[] LinearConstraintLayout;

			public static int[] LinearLayoutCompat;

			public static int[] LinearLayoutCompat_Layout;

			public static int[] ListPopupWindow;

			public static int[] ListPreference;

			public static int[] LoadingImageView;

			public static int[] MapAttrs;

			public static int[] MenuGroup;

			public static int[] MenuItem;

			public static int[] MenuView;

			public static int[] MultiSelectListPreference;

			public static int[] NavigationButtonsPanel;

			public static int[] NavigationView;

			public static int[] NumberPicker;

			public static int[] OperationFooter;

			public static int[] PopupWindow;

			public static int[] PopupWindowBackgroundState;

			public static int[] Preference;

			public static int[] PreferenceFragment;

			public static int[] PreferenceFragmentCompat;

			public static int[] PreferenceGroup;

			public static int[] PreferenceImageView;

			public static int[] PreferenceTheme;

			public static int[] RecycleListView;

			public static int[] RecyclerView;

			public static int[] ScrimInsetsFrameLayout;

			public static int[] ScrollingViewBehavior_Layout;

			public static int[] SearchView;

			public static int[] SeekBarPreference;

			public static int[] SignInButton;

			public static int[] SnackbarLayout;

			public static int[] Spinner;

			public static int[] SwipeRevealLayout;

			public static int[] SwitchCompat;

			public static int[] SwitchPreference;

			public static int[] SwitchPreferenceCompat;

			public static int[] TabItem;

			public static int[] TabLayout;

			public static int[] TabularDataControl;

			public static int[] TextAppearance;

			public static int[] TextInputLayout;

			public static int[] Theme_Fenrovo;

			public static int[] Toolbar;

			public static int[] View;

			public static int[] ViewBackgroundHelper;

			public static int[] ViewStubCompat;

			// aapt resource value: 60
			public const int AppCompatTheme_dialogTheme = 60;

			// aapt resource value: 0
			public const int ButtonsPanel_negativeButtonText = 0;

			// aapt resource value: 1
			public const int ButtonsPanel_positiveButtonText = 1;

			// aapt resource value: 0
			public const int CustomTextInputLayout_helperText = 0;

			// aapt resource value: 1
			public const int CustomTextInputLayout_helperTextAppearance = 1;

			// aapt resource value: 2
			public const int CustomTextInputLayout_helperTextColor = 2;

			// aapt resource value: 0
			public const int NavigationButtonsPanel_backText = 0;

			// aapt resource value: 1
			public const int NavigationButtonsPanel_forwardText = 1;

			// aapt resource value: 2
			public const int NavigationButtonsPanel_navigationText = 2;

			// aapt resource value: 0
			public const int NumberPicker_caption = 0;

			// aapt resource value: 0
			public const int OperationFooter_isCondensed = 0;

			// aapt resource value: 0
			public const int TabularDataControl_footerLayoutId = 0;

			// aapt resource value: 1
			public const int TabularDataControl_hasDividers = 1;

			// aapt resource value: 2
			public const int TabularDataControl_headerLayoutId = 2;

			// aapt resource value: 3
			public const int TabularDataControl_listBackground = 3;

			static Styleable()
			{
				ActionBar = new int[]
				{
					2130772091,
					2130772093,
					2130772094,
					2130772095,
					2130772096,
					2130772097,
					2130772098,
					2130772099,
					2130772100,
					2130772101,
					2130772102,
					2130772103,
					2130772104,
					2130772105,
					2130772106,
					2130772107,
					2130772108,
					2130772109,
					2130772110,
					2130772111,
					2130772112,
					2130772113,
					2130772114,
					2130772115,
					2130772116,
					2130772117,
					2130772118,
					2130772119,
					2130772189
				};
				ActionBarLayout = new int[]
				{
					16842931
				};
				ActionMenuItemView = new int[]
				{
					16843071
				};
				ActionMode = new int[]
				{
					2130772091,
					2130772097,
					2130772098,
					2130772102,
					2130772104,
					2130772120
				};
				ActivityChooserView = new int[]
				{
					2130772121,
					2130772122
				};
				AlertDialog = new int[]
				{
					16842994,
					2130772123,
					2130772124,
					2130772125,
					2130772126,
					2130772127,
					2130772128
				};
				AppBarLayout = new int[]
				{
					16842964,
					16843919,
					16844096,
					2130772118,
					2130772336
				};
				AppBarLayoutStates = new int[]
				{
					2130772337,
					2130772338
				};
				AppBarLayout_Layout = new int[]
				{
					2130772339,
					2130772340
				};
				AppCompatImageView = new int[]
				{
					16843033,
					2130772129,
					2130772130,
					2130772131
				};
				AppCompatSeekBar = new int[]
				{
					16843074,
					2130772132,
					2130772133,
					2130772134
				};
				AppCompatTextHelper = new int[]
				{
					16842804,
					16843117,
					16843118,
					16843119,
					16843120,
					16843666,
					16843667
				};
				AppCompatTextView = new int[]
				{
					16842804,
					2130772135,
					2130772136,
					2130772137,
					2130772138,
					2130772139,
					2130772140,
					2130772141
				};
				AppCompatTheme = new int[]
				{
					16842839,
					16842926,
					2130772142,
					2130772143,
					2130772144,
					2130772145,
					2130772146,
					2130772147,
					2130772148,
					2130772149,
					2130772150,
					2130772151,
					2130772152,
					2130772153,
					2130772154,
					2130772155,
					2130772156,
					2130772157,
					2130772158,
					2130772159,
					2130772160,
					2130772161,
					2130772162,
					2130772163,
					2130772164,
					2130772165,
					2130772166,
					2130772167,
					2130772168,
					2130772169,
					2130772170,
					2130772171,
					2130772172,
					2130772173,
					2130772174,
					2130772175,
					2130772176,
					2130772177,
					2130772178,
					2130772179,
					2130772180,
					2130772181,
					2130772182,
					2130772183,
					2130772184,
					2130772185,
					2130772186,
					2130772187,
					2130772188,
					2130772189,
					2130772190,
					2130772191,
					2130772192,
					2130772193,
					2130772194,
					2130772195,
					2130772196,
					2130772197,
					2130772198,
					2130772199,
					2130772200,
					2130772201,
					2130772202,
					2130772203,
					2130772204,
					2130772205,
					2130772206,
					2130772207,
					2130772208,
					2130772209,
					2130772210,
					2130772211,
					2130772212,
					2130772213,
					2130772214,
					2130772215,
					2130772216,
					2130772217,
					2130772218,
					2130772219,
					2130772220,
					2130772221,
					2130772222,
					2130772223,
					2130772224,
					2130772225,
					2130772226,
					2130772227,
					2130772228,
					2130772229,
					2130772230,
					2130772231,
					2130772232,
					2130772233,
					2130772234,
					2130772235,
					2130772236,
					2130772237,
					2130772238,
					2130772239,
					2130772240,
					2130772241,
					2130772242,
					2130772243,
					2130772244,
					2130772245,
					2130772246,
					2130772247,
					2130772248,
					2130772249,
					2130772250,
					2130772251,
					2130772252,
					2130772253,
					2130772254,
					2130772255,
					2130772256,
					2130772257,
					2130772258
				};
				BackgroundStyle = new int[]
				{
					16843534,
					2130772193
				};
				BottomNavigationView = new int[]
				{
					2130772118,
					2130772379,
					2130772380,
					2130772381,
					2130772382
				};
				BottomSheetBehavior_Layout = new int[]
				{
					2130772341,
					2130772342,
					2130772343
				};
				ButtonBarLayout = new int[]
				{
					2130772259
				};
				ButtonsPanel = new int[]
				{
					2130772012,
					2130772013
				};
				CardView = new int[]
				{
					16843071,
					16843072,
					2130772079,
					2130772080,
					2130772081,
					2130772082,
					2130772083,
					2130772084,
					2130772085,
					2130772086,
					2130772087,
					2130772088,
					2130772089
				};
				CheckBoxPreference = new int[]
				{
					16843247,
					16843248,
					16843249,
					2130772006,
					2130772007,
					2130772008
				};
				CollapsingToolbarLayout = new int[]
				{
					2130772093,
					2130772344,
					2130772345,
					2130772346,
					2130772347,
					2130772348,
					2130772349,
					2130772350,
					2130772351,
					2130772352,
					2130772353,
					2130772354,
					2130772355,
					2130772356,
					2130772357,
					2130772358
				};
				CollapsingToolbarLayout_Layout = new int[]
				{
					2130772359,
					2130772360
				};
				ColorStateListItem = new int[]
				{
					16843173,
					16843551,
					2130772260
				};
				CompoundButton = new int[]
				{
					16843015,
					2130772261,
					2130772262
				};
				ConstraintLayout_Layout = new int[]
				{
					16842948,
					16843039,
					16843040,
					16843071,
					16843072,
					2130772418,
					2130772419,
					2130772420,
					2130772421,
					2130772422,
					2130772425,
					2130772426,
					2130772427,
					2130772428,
					2130772429,
					2130772430,
					2130772431,
					2130772432,
					2130772433,
					2130772434,
					2130772435,
					2130772436,
					2130772437,
					2130772438,
					2130772439,
					2130772440,
					2130772441,
					2130772442,
					2130772443,
					2130772444,
					2130772445,
					2130772446,
					2130772447,
					2130772448,
					2130772449,
					2130772450,
					2130772451,
					2130772452,
					2130772453,
					2130772454,
					2130772455,
					2130772456,
					2130772457,
					2130772458,
					2130772459,
					2130772460,
					2130772461,
					2130772462,
					2130772463,
					2130772464,
					2130772465,
					2130772466,
					2130772467,
					2130772468,
					2130772469,
					2130772470,
					2130772471,
					2130772472,
					2130772473,
					2130772474
				};
				ConstraintLayout_placeholder = new int[]
				{
					2130772423,
					2130772424
				};
				ConstraintSet = new int[]
				{
					16842948,
					16842960,
					16842972,
					16842996,
					16842997,
					16842999,
					16843000,
					16843001,
					16843002,
					16843551,
					16843552,
					16843553,
					16843554,
					16843555,
					16843556,
					16843557,
					16843558,
					16843559,
					16843560,
					16843701,
					16843702,
					16843770,
					16843840,
					2130772425,
					2130772426,
					2130772427,
					2130772428,
					2130772429,
					2130772430,
					2130772431,
					2130772432,
					2130772433,
					2130772434,
					2130772435,
					2130772436,
					2130772437,
					2130772438,
					2130772439,
					2130772440,
					2130772441,
					2130772442,
					2130772443,
					2130772444,
					2130772445,
					2130772446,
					2130772447,
					2130772448,
					2130772449,
					2130772450,
					2130772451,
					2130772452,
					2130772453,
					2130772454,
					2130772455,
					2130772456,
					2130772457,
					2130772458,
					2130772459,
					2130772460,
					2130772461,
					2130772462,
					2130772463,
					2130772464,
					2130772465,
					2130772466,
					2130772467,
					2130772468,
					2130772469,
					2130772470,
					2130772471,
					2130772472,
					2130772473
				};
				CoordinatorLayout = new int[]
				{
					2130772361,
					2130772362
				};
				CoordinatorLayout_Layout = new int[]
				{
					16842931,
					2130772363,
					2130772364,
					2130772365,
					2130772366,
					2130772367,
					2130772368
				};
				CustomTextInputLayout = new int[]
				{
					2130772527,
					2130772528,
					2130772529
				};
				DesignTheme = new int[]
				{
					2130772369,
					2130772370,
					2130772371
				};
				DetailItem = new int[]
				{
					2130772022,
					2130772490,
					2130772491,
					2130772495,
					2130772496,
					2130772497,
					2130772498,
					2130772499,
					2130772500,
					2130772501,
					2130772502,
					2130772503,
					2130772504,
					2130772505,
					2130772506,
					2130772507,
					2130772508,
					2130772509,
					2130772510,
					2130772511,
					2130772512,
					2130772513,
					2130772514,
					2130772515,
					2130772516,
					2130772517,
					2130772518,
					2130772519,
					2130772520,
					2130772521,
					2130772522,
					2130772523,
					2130772524,
					2130772525,
					2130772526
				};
				DetailView = new int[]
				{
					2130772487,
					2130772489,
					2130772490,
					2130772491,
					2130772492,
					2130772493,
					2130772494
				};
				DialogPreference = new int[]
				{
					16843250,
					16843251,
					16843252,
					16843253,
					16843254,
					16843255,
					2130772009,
					2130772010,
					2130772011,
					2130772012,
					2130772013,
					2130772014
				};
				DrawerArrowToggle = new int[]
				{
					2130772263,
					2130772264,
					2130772265,
					2130772266,
					2130772267,
					2130772268,
					2130772269,
					2130772270
				};
				FloatingActionButton = new int[]
				{
					2130772118,
					2130772334,
					2130772335,
					2130772372,
					2130772373,
					2130772374,
					2130772375,
					2130772376
				};
				FloatingActionButton_Behavior_Layout = new int[]
				{
					2130772377
				};
				FontFamily = new int[]
				{
					2130772475,
					2130772476,
					2130772477,
					2130772478,
					2130772479,
					2130772480
				};
				FontFamilyFont = new int[]
				{
					16844082,
					16844083,
					16844095,
					2130772481,
					2130772482,
					2130772483
				};
				ForegroundLinearLayout = new int[]
				{
					16843017,
					16843264,
					2130772378
				};
				GridLayout = new int[]
				{
					2130772065,
					2130772066,
					2130772067,
					2130772068,
					2130772069,
					2130772070,
					2130772071
				};
				GridLayout_Layout = new int[]
				{
					16842996,
					16842997,
					16842998,
					16842999,
					16843000,
					16843001,
					16843002,
					2130772072,
					2130772073,
					2130772074,
					2130772075,
					2130772076,
					2130772077,
					2130772078
				};
				LinearConstraintLayout = new int[]
				{
					16842948
				};
				LinearLayoutCompat = new int[]
				{
					16842927,
					16842948,
					16843046,
					16843047,
					16843048,
					2130772101,
					2130772271,
					2130772272,
					2130772273
				};
				LinearLayoutCompat_Layout = new int[]
				{
					16842931,
					16842996,
					16842997,
					16843137
				};
				ListPopupWindow = new int[]
				{
					16843436,
					16843437
				};
				ListPreference = new int[]
				{
					16842930,
					16843256,
					2130772015,
					2130772016
				};
				LoadingImageView = new int[]
				{
					2130771991,
					2130771992,
					2130771993
				};
				MapAttrs = new int[]
				{
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981,
					2130771982,
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990
				};
				MenuGroup = new int[]
				{
					16842766,
					16842960,
					16843156,
					16843230,
					16843231,
					16843232
				};
				MenuItem = new int[]
				{
					16842754,
					16842766,
					16842960,
					16843014,
					16843156,
					16843230,
					16843231,
					16843233,
					16843234,
					16843235,
					16843236,
					16843237,
					16843375,
					2130772274,
					2130772275,
					2130772276,
					2130772277,
					2130772278,
					2130772279,
					2130772280,
					2130772281,
					2130772282,
					2130772283
				};
				MenuView = new int[]
				{
					16842926,
					16843052,
					16843053,
					16843054,
					16843055,
					16843056,
					16843057,
					2130772284,
					2130772285
				};
				MultiSelectListPreference = new int[]
				{
					16842930,
					16843256,
					2130772015,
					2130772016
				};
				NavigationButtonsPanel = new int[]
				{
					2130772534,
					2130772535,
					2130772536
				};
				NavigationView = new int[]
				{
					16842964,
					16842973,
					16843039,
					2130772118,
					2130772379,
					2130772380,
					2130772381,
					2130772382,
					2130772383,
					2130772384
				};
				NumberPicker = new int[]
				{
					2130772497,
					2130772537
				};
				OperationFooter = new int[]
				{
					2130772538
				};
				PopupWindow = new int[]
				{
					16843126,
					16843465,
					2130772286
				};
				PopupWindowBackgroundState = new int[]
				{
					2130772287
				};
				Preference = new int[]
				{
					16842754,
					16842765,
					16842766,
					16842994,
					16843233,
					16843238,
					16843240,
					16843241,
					16843242,
					16843243,
					16843244,
					16843245,
					16843246,
					16843491,
					16844124,
					16844129,
					2130772017,
					2130772018,
					2130772019,
					2130772020,
					2130772021,
					2130772022,
					2130772023,
					2130772024,
					2130772025,
					2130772026,
					2130772027,
					2130772028,
					2130772029,
					2130772030,
					2130772031,
					2130772093,
					2130772099,
					2130772290
				};
				PreferenceFragment = new int[]
				{
					16842994,
					16843049,
					16843050,
					2130772032
				};
				PreferenceFragmentCompat = new int[]
				{
					16842994,
					16843049,
					16843050,
					2130772032
				};
				PreferenceGroup = new int[]
				{
					16843239,
					2130772033
				};
				PreferenceImageView = new int[]
				{
					16843039,
					16843040,
					2130772034,
					2130772035
				};
				PreferenceTheme = new int[]
				{
					2130772036,
					2130772037,
					2130772038,
					2130772039,
					2130772040,
					2130772041,
					2130772042,
					2130772043,
					2130772044,
					2130772045,
					2130772046,
					2130772047,
					2130772048,
					2130772049,
					2130772050,
					2130772051,
					2130772052,
					2130772053,
					2130772054,
					2130772055,
					2130772056,
					2130772057,
					2130772058
				};
				RecycleListView = new int[]
				{
					2130772288,
					2130772289
				};
				RecyclerView = new int[]
				{
					16842948,
					16842993,
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002,
					2130772003,
					2130772004,
					2130772005
				};
				ScrimInsetsFrameLayout = new int[]
				{
					2130772385
				};
				ScrollingViewBehavior_Layout = new int[]
				{
					2130772386
				};
				SearchView = new int[]
				{
					16842970,
					16843039,
					16843296,
					16843364,
					2130772290,
					2130772291,
					2130772292,
					2130772293,
					2130772294,
					2130772295,
					2130772296,
					2130772297,
					2130772298,
					2130772299,
					2130772300,
					2130772301,
					2130772302
				};
				SeekBarPreference = new int[]
				{
					16842994,
					16843062,
					2130772059,
					2130772060,
					2130772061,
					2130772062
				};
				SignInButton = new int[]
				{
					2130771994,
					2130771995,
					2130771996
				};
				SnackbarLayout = new int[]
				{
					16843039,
					2130772118,
					2130772387
				};
				Spinner = new int[]
				{
					16842930,
					16843126,
					16843131,
					16843362,
					2130772119
				};
				SwipeRevealLayout = new int[]
				{
					2130772530,
					2130772531,
					2130772532,
					2130772533
				};
				SwitchCompat = new int[]
				{
					16843044,
					16843045,
					16843074,
					2130772303,
					2130772304,
					2130772305,
					2130772306,
					2130772307,
					2130772308,
					2130772309,
					2130772310,
					2130772311,
					2130772312,
					2130772313
				};
				SwitchPreference = new int[]
				{
					16843247,
					16843248,
					16843249,
					16843627,
					16843628,
					2130772006,
					2130772007,
					2130772008,
					2130772063,
					2130772064
				};
				SwitchPreferenceCompat = new int[]
				{
					16843247,
					16843248,
					16843249,
					16843627,
					16843628,
					2130772006,
					2130772007,
					2130772008,
					2130772063,
					2130772064
				};
				TabItem = new int[]
				{
					16842754,
					16842994,
					16843087
				};
				TabLayout = new int[]
				{
					2130772388,
					2130772389,
					2130772390,
					2130772391,
					2130772392,
					2130772393,
					2130772394,
					2130772395,
					2130772396,
					2130772397,
					2130772398,
					2130772399,
					2130772400,
					2130772401,
					2130772402,
					2130772403
				};
				TabularDataControl = new int[]
				{
					2130772485,
					2130772486,
					2130772487,
					2130772488
				};
				TextAppearance = new int[]
				{
					16842901,
					16842902,
					16842903,
					16842904,
					16842906,
					16842907,
					16843105,
					16843106,
					16843107,
					16843108,
					16843692,
					2130772135,
					2130772141
				};
				TextInputLayout = new int[]
				{
					16842906,
					16843088,
					2130772404,
					2130772405,
					2130772406,
					2130772407,
					2130772408,
					2130772409,
					2130772410,
					2130772411,
					2130772412,
					2130772413,
					2130772414,
					2130772415,
					2130772416,
					2130772417
				};
				Theme_Fenrovo = new int[]
				{
					2130772484
				};
				Toolbar = new int[]
				{
					16842927,
					16843072,
					2130772093,
					2130772096,
					2130772100,
					2130772112,
					2130772113,
					2130772114,
					2130772115,
					2130772116,
					2130772117,
					2130772119,
					2130772314,
					2130772315,
					2130772316,
					2130772317,
					2130772318,
					2130772319,
					2130772320,
					2130772321,
					2130772322,
					2130772323,
					2130772324,
					2130772325,
					2130772326,
					2130772327,
					2130772328,
					2130772329,
					2130772330
				};
				View = new int[]
				{
					16842752,
					16842970,
					2130772331,
					2130772332,
					2130772333
				};
				ViewBackgroundHelper = new int[]
				{
					16842964,
					2130772334,
					2130772335
				};
				ViewStubCompat = new int[]
				{
					16842960,
					16842994,
					16842995
				};
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Styleable()
			{
			}
		}

		public partial class Xml
		{
			public const int edit_sync_profile_items = 2131165184;

			public const int filepaths = 2131165185;

			public const int Settings = 2131165186;

			public const int syncprofileitems = 2131165187;
			static Xml()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
