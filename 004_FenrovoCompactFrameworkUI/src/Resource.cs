#pragma warning disable 1591

namespace Fenrovo.CompactFramework.UI {
	
	/// <summary>
	/// Resource ids of this library: the names that it looks up, with the app's values (the app
	/// and this library share one id space, and the host maps an id back to its name through these
	/// nested classes). Its own layouts, styles, dimensions and styleables are in Resources/.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	internal partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7F050002
			public static int slide_in_from_right = 2131034114;
			
			// aapt resource value: 0x7F050003
			public static int slide_out_to_right = 2131034115;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7F010236
			public static int backText = 2130772534;
			
			// aapt resource value: 0x7F010211
			public static int caption = 2130772497;
			
			// aapt resource value: 0x7F010205
			public static int footerLayoutId = 2130772485;
			
			// aapt resource value: 0x7F010237
			public static int forwardText = 2130772535;
			
			// aapt resource value: 0x7F010206
			public static int hasDividers = 2130772486;
			
			// aapt resource value: 0x7F010207
			public static int headerLayoutId = 2130772487;
			
			// aapt resource value: 0x7F01022F
			public static int helperText = 2130772527;
			
			// aapt resource value: 0x7F010230
			public static int helperTextAppearance = 2130772528;
			
			// aapt resource value: 0x7F010231
			public static int helperTextColor = 2130772529;
			
			// aapt resource value: 0x7F010208
			public static int listBackground = 2130772488;
			
			// aapt resource value: 0x7F010238
			public static int navigationText = 2130772536;
			
			// aapt resource value: 0x7F01002C
			public static int negativeButtonText = 2130772012;
			
			// aapt resource value: 0x7F01002D
			public static int positiveButtonText = 2130772013;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7F0B0000
			public static int abc_text_size_display_1_material = 2131427328;
			
			// aapt resource value: 0x7F0B0002
			public static int detailview_horizontal_margin = 2131427330;
			
			// aapt resource value: 0x7F0B0003
			public static int list_row_icon_divider_margin = 2131427331;
			
			// aapt resource value: 0x7F0B0004
			public static int list_row_icon_size = 2131427332;
			
			// aapt resource value: 0x7F0B0005
			public static int list_row_margin = 2131427333;
			
			// aapt resource value: 0x7F0B0006
			public static int list_row_text2_size = 2131427334;
			
			// aapt resource value: 0x7F0B0007
			public static int margin_default = 2131427335;
			
			// aapt resource value: 0x7F0B0008
			public static int padding_default = 2131427336;
			
			// aapt resource value: 0x7F0B000A
			public static int spacing_default = 2131427338;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7F020053
			public static int ActionAccept = 2130837587;
			
			// aapt resource value: 0x7F020055
			public static int ActionBack = 2130837589;
			
			// aapt resource value: 0x7F02005A
			public static int ActionClose = 2130837594;
			
			// aapt resource value: 0x7F020065
			public static int ActionForward = 2130837605;
			
			// aapt resource value: 0x7F020067
			public static int ActionMenu = 2130837607;
			
			// aapt resource value: 0x7F02006D
			public static int ActionSave = 2130837613;
			
			// aapt resource value: 0x7F020084
			public static int ButtonEdit = 2130837636;
			
			// aapt resource value: 0x7F02008C
			public static int ChevronDown = 2130837644;
			
			// aapt resource value: 0x7F02008D
			public static int ChevronRight = 2130837645;
			
			// aapt resource value: 0x7F0200ED
			public static int HorizontalDivider = 2130837741;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7F0C00E0
			public static int appBar = 2131493088;
			
			// aapt resource value: 0x7F0C0161
			public static int backButton = 2131493217;
			
			// aapt resource value: 0x7F0C0142
			public static int contentFrame = 2131493186;
			
			// aapt resource value: 0x7F0C00D7
			public static int dashboard_item_action = 2131493079;
			
			// aapt resource value: 0x7F0C00D4
			public static int dashboard_item_chart = 2131493076;
			
			// aapt resource value: 0x7F0C00D3
			public static int dashboard_item_description = 2131493075;
			
			// aapt resource value: 0x7F0C00D1
			public static int dashboard_item_icon = 2131493073;
			
			// aapt resource value: 0x7F0C0165
			public static int dashboard_item_info = 2131493221;
			
			// aapt resource value: 0x7F0C00D2
			public static int dashboard_item_text = 2131493074;
			
			// aapt resource value: 0x7F0C0104
			public static int datePicker = 2131493124;
			
			// aapt resource value: 0x7F0C011B
			public static int detail_item_button = 2131493147;
			
			// aapt resource value: 0x7F0C0117
			public static int detail_item_caption = 2131493143;
			
			// aapt resource value: 0x7F0C0118
			public static int detail_item_caption2 = 2131493144;
			
			// aapt resource value: 0x7F0C0114
			public static int detail_item_editor = 2131493140;
			
			// aapt resource value: 0x7F0C0125
			public static int detail_item_editorLayout = 2131493157;
			
			// aapt resource value: 0x7F0C0119
			public static int detail_item_error = 2131493145;
			
			// aapt resource value: 0x7F0C0115
			public static int detail_item_icon = 2131493141;
			
			// aapt resource value: 0x7F0C011D
			public static int detail_item_stub = 2131493149;
			
			// aapt resource value: 0x7F0C011C
			public static int detail_item_switch = 2131493148;
			
			// aapt resource value: 0x7F0C011F
			public static int detailView = 2131493151;
			
			// aapt resource value: 0x7F0C00DF
			public static int drawerLayout = 2131493087;
			
			// aapt resource value: 0x7F0C00FD
			public static int emptyView = 2131493117;
			
			// aapt resource value: 0x7F0C0140
			public static int filtersView = 2131493184;
			
			// aapt resource value: 0x7F0C00F7
			public static int footerLayout = 2131493111;
			
			// aapt resource value: 0x7F0C00F8
			public static int footerStub = 2131493112;
			
			// aapt resource value: 0x7F0C0163
			public static int forwardButton = 2131493219;
			
			// aapt resource value: 0x7F0C00C5
			public static int headerLayout = 2131493061;
			
			// aapt resource value: 0x7F0C00F6
			public static int headerStub = 2131493110;
			
			// aapt resource value: 0x7F0C02A8
			public static int infoPanel = 2131493544;
			
			// aapt resource value: 0x7F0C0100
			public static int list_row_action_description = 2131493120;
			
			// aapt resource value: 0x7F0C00FE
			public static int list_row_action_icon = 2131493118;
			
			// aapt resource value: 0x7F0C00FF
			public static int list_row_action_text = 2131493119;
			
			// aapt resource value: 0x7F0C00E4
			public static int list_row_checkbox = 2131493092;
			
			// aapt resource value: 0x7F0C00C0
			public static int list_row_icon = 2131493056;
			
			// aapt resource value: 0x7F0C00EA
			public static int list_row_info1 = 2131493098;
			
			// aapt resource value: 0x7F0C00EB
			public static int list_row_info2 = 2131493099;
			
			// aapt resource value: 0x7F0C00EC
			public static int list_row_info3 = 2131493100;
			
			// aapt resource value: 0x7F0C00B7
			public static int list_row_text1 = 2131493047;
			
			// aapt resource value: 0x7F0C00DC
			public static int list_row_text2 = 2131493084;
			
			// aapt resource value: 0x7F0C0145
			public static int list_row_text3 = 2131493189;
			
			// aapt resource value: 0x7F0C00BF
			public static int listView = 2131493055;
			
			// aapt resource value: 0x7F0C0101
			public static int loadingLayout = 2131493121;
			
			// aapt resource value: 0x7F0C0126
			public static int mapView = 2131493158;
			
			// aapt resource value: 0x7F0C0162
			public static int navigationText = 2131493218;
			
			// aapt resource value: 0x7F0C00E3
			public static int navigationView = 2131493091;
			
			// aapt resource value: 0x7F0C00C8
			public static int negativeButton = 2131493064;
			
			// aapt resource value: 0x7F0C0180
			public static int number_picker_btn_decrement = 2131493248;
			
			// aapt resource value: 0x7F0C0182
			public static int number_picker_btn_increment = 2131493250;
			
			// aapt resource value: 0x7F0C017F
			public static int number_picker_lbl_caption = 2131493247;
			
			// aapt resource value: 0x7F0C0181
			public static int number_picker_txt_editor = 2131493249;
			
			// aapt resource value: 0x7F0C017C
			public static int panel_captions_row = 2131493244;
			
			// aapt resource value: 0x7F0C017D
			public static int panel_editors_row = 2131493245;
			
			// aapt resource value: 0x7F0C017E
			public static int panel_info_row = 2131493246;
			
			// aapt resource value: 0x7F0C01BB
			public static int pickerEnd = 2131493307;
			
			// aapt resource value: 0x7F0C01BA
			public static int pickerStart = 2131493306;
			
			// aapt resource value: 0x7F0C00C9
			public static int positiveButton = 2131493065;
			
			// aapt resource value: 0x7F0C00FC
			public static int progressBar = 2131493116;
			
			// aapt resource value: 0x7F0C00F5
			public static int recyclerView = 2131493109;
			
			// aapt resource value: 0x7F0C010C
			public static int snackbar_text = 2131493132;
			
			// aapt resource value: 0x7F0C00E2
			public static int stub = 2131493090;
			
			// aapt resource value: 0x7F0C00DE
			public static int tabLayout = 2131493086;
			
			// aapt resource value: 0x7F0C0346
			public static int textPanel = 2131493702;
			
			// aapt resource value: 0x7F0C0105
			public static int timePicker = 2131493125;
			
			// aapt resource value: 0x7F0C00DA
			public static int toolbar = 2131493082;
			
			// aapt resource value: 0x7F0C00D9
			public static int toolbarBackground = 2131493081;
			
			// aapt resource value: 0x7F0C00E1
			public static int toolbarLayout = 2131493089;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7F040023
			public static int ButtonsPanel = 2130968611;
			
			// aapt resource value: 0x7F040031
			public static int Dashboard = 2130968625;
			
			// aapt resource value: 0x7F040034
			public static int DataGridView = 2130968628;
			
			// aapt resource value: 0x7F04003A
			public static int DataListIconMultiTextRow = 2130968634;
			
			// aapt resource value: 0x7F04003C
			public static int DataListMultiTextInfoRow = 2130968636;
			
			// aapt resource value: 0x7F04003D
			public static int DataListMultiTextRow = 2130968637;
			
			// aapt resource value: 0x7F04003E
			public static int DataListTextRow = 2130968638;
			
			// aapt resource value: 0x7F04003F
			public static int DataListView = 2130968639;
			
			// aapt resource value: 0x7F040040
			public static int DataListViewFooter = 2130968640;
			
			// aapt resource value: 0x7F040041
			public static int DataListViewHeader = 2130968641;
			
			// aapt resource value: 0x7F040042
			public static int DataListViewTitle = 2130968642;
			
			// aapt resource value: 0x7F040043
			public static int DateTimePicker = 2130968643;
			
			// aapt resource value: 0x7F040052
			public static int DetailButtonItem = 2130968658;
			
			// aapt resource value: 0x7F040053
			public static int DetailCheckBoxItem = 2130968659;
			
			// aapt resource value: 0x7F040054
			public static int DetailComboBoxItem = 2130968660;
			
			// aapt resource value: 0x7F040055
			public static int DetailComboBoxSpinnerDropDownItem = 2130968661;
			
			// aapt resource value: 0x7F040056
			public static int DetailComboBoxSpinnerItem = 2130968662;
			
			// aapt resource value: 0x7F040057
			public static int DetailDateTimeItem = 2130968663;
			
			// aapt resource value: 0x7F04005A
			public static int DetailFragment = 2130968666;
			
			// aapt resource value: 0x7F040062
			public static int DetailHtmlItem = 2130968674;
			
			// aapt resource value: 0x7F040063
			public static int DetailLabelItem = 2130968675;
			
			// aapt resource value: 0x7F040064
			public static int DetailLinkItem = 2130968676;
			
			// aapt resource value: 0x7F040065
			public static int DetailMapItem = 2130968677;
			
			// aapt resource value: 0x7F040066
			public static int DetailNumericItem = 2130968678;
			
			// aapt resource value: 0x7F040067
			public static int DetailPeriodItem = 2130968679;
			
			// aapt resource value: 0x7F040069
			public static int DetailSeparatorItem = 2130968681;
			
			// aapt resource value: 0x7F04006A
			public static int DetailTextItem = 2130968682;
			
			// aapt resource value: 0x7F04006B
			public static int DetailUpDownItem = 2130968683;
			
			// aapt resource value: 0x7F040074
			public static int FiltersDialog = 2130968692;
			
			// aapt resource value: 0x7F040076
			public static int FragmentActivity = 2130968694;
			
			// aapt resource value: 0x7F040077
			public static int GridFragment = 2130968695;
			
			// aapt resource value: 0x7F040081
			public static int ListFragment = 2130968705;
			
			// aapt resource value: 0x7F040087
			public static int ModalDialogFragment = 2130968711;
			
			// aapt resource value: 0x7F040089
			public static int NavigationButtonsPanel = 2130968713;
			
			// aapt resource value: 0x7F04008A
			public static int NavigationItemDashboardCard = 2130968714;
			
			// aapt resource value: 0x7F04009D
			public static int NumberEditorsPanel = 2130968733;
			
			// aapt resource value: 0x7F04009E
			public static int NumberPicker = 2130968734;
			
			// aapt resource value: 0x7F0400A7
			public static int PeriodPicker = 2130968743;
			
			// aapt resource value: 0x7F0400D7
			public static int SmartPartContainerFragment = 2130968791;
			
			// aapt resource value: 0x7F0400E0
			public static int TabFragment = 2130968800;
			
			// aapt resource value: 0x7F0400E3
			public static int TabularDataRowSwipeLayout = 2130968803;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7F0D0000
			public static int DetailCheckBoxItem = 2131558400;
			
			// aapt resource value: 0x7F0D0001
			public static int DetailSeparatorItem = 2131558401;
			
			// aapt resource value: 0x7F0D0002
			public static int Fenrovo_TextAppearance_HelperText = 2131558402;
			
			// aapt resource value: 0x7F0D0003
			public static int Fenrovo_TextAppearance_ListRowText2 = 2131558403;
			
			// aapt resource value: 0x7F0D0004
			public static int Fenrovo_Widget_TabularDataControl = 2131558404;
			
			// aapt resource value: 0x7F0D0005
			public static int NumberEditText = 2131558405;
			
			// aapt resource value: 0x7F0D000C
			public static int Theme_AppCompat_DialogWhenLarge = 2131558412;
			
			// aapt resource value: 0x7F0D000D
			public static int Theme_AppCompat_Light = 2131558413;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Styleable {
			
			// aapt resource value: 60
			public static int AppCompatTheme_dialogTheme = 60;
			
			// aapt resource value: 0
			public static int ButtonsPanel_negativeButtonText = 0;
			
			// aapt resource value: 1
			public static int ButtonsPanel_positiveButtonText = 1;
			
			// aapt resource value: 0
			public static int CustomTextInputLayout_helperText = 0;
			
			// aapt resource value: 1
			public static int CustomTextInputLayout_helperTextAppearance = 1;
			
			// aapt resource value: 2
			public static int CustomTextInputLayout_helperTextColor = 2;
			
			// aapt resource value: 0
			public static int NavigationButtonsPanel_backText = 0;
			
			// aapt resource value: 1
			public static int NavigationButtonsPanel_forwardText = 1;
			
			// aapt resource value: 2
			public static int NavigationButtonsPanel_navigationText = 2;
			
			// aapt resource value: 0
			public static int NumberPicker_caption = 0;
			
			// aapt resource value: 0
			public static int TabularDataControl_footerLayoutId = 0;
			
			// aapt resource value: 1
			public static int TabularDataControl_hasDividers = 1;
			
			// aapt resource value: 2
			public static int TabularDataControl_headerLayoutId = 2;
			
			// aapt resource value: 3
			public static int TabularDataControl_listBackground = 3;
			
			public static int[] ButtonsPanel = new int[] {
					2130772012,
					2130772013};
			
			public static int[] CustomTextInputLayout = new int[] {
					2130772527,
					2130772528,
					2130772529};
			
			public static int[] NavigationButtonsPanel = new int[] {
					2130772534,
					2130772535,
					2130772536};
			
			public static int[] NumberPicker = new int[] {
					2130772497,
					2130772537};
			
			public static int[] TabularDataControl = new int[] {
					2130772485,
					2130772486,
					2130772487,
					2130772488};
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
