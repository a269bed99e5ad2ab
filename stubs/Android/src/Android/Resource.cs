// Stand-in for the Android host: the framework's resource ids (android.R), numbered by this stand-in.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int SelectableItemBackground = 16842753;
            public const int TextSize = 16842754;
            public const int TextColor = 16842755;
            public const int TextColorPrimary = 16842756;
            public const int TextColorSecondary = 16842757;
            public const int ColorPrimary = 16842758;
            public const int ColorPrimaryDark = 16842759;
            public const int ColorAccent = 16842760;
            public const int ColorBackground = 16842761;
            public const int WindowBackground = 16842762;
            public const int ActionBarSize = 16842763;
            public const int ListPreferredItemHeight = 16842764;
            public const int ListPreferredItemHeightSmall = 16842765;
            public const int StateEnabled = 16842766;
            public const int StateSelected = 16842767;
            public const int StatePressed = 16842768;
            public const int StateFocused = 16842769;
            public const int StateChecked = 16842770;
            public const int StateActivated = 16842771;
            public const int Id = 16842772;
            public const int Text = 16842773;
            public const int Hint = 16842774;
            public const int Orientation = 16842775;
            public const int LayoutWidth = 16842776;
            public const int LayoutHeight = 16842777;
            public const int Gravity = 16842778;
            public const int Background = 16842779;
            public const int Src = 16842780;
            public const int Padding = 16842781;
            public const int Visibility = 16842782;
            public const int Enabled = 16842783;
            public const int Checked = 16842784;
            public const int Entries = 16842785;
            public const int Max = 16842786;
            public const int Progress = 16842787;
            public const int Title = 16842788;
            public const int Icon = 16842789;
            public const int InputType = 16842790;
            public const int MaxLength = 16842791;
            public const int Lines = 16842792;
            public const int SingleLine = 16842793;
            public const int TextStyle = 16842794;
            public const int FontFamily = 16842795;
            public const int Divider = 16842796;
            public const int DividerHeight = 16842797;
            public const int SelectableItemBackgroundBorderless = 16842798;
            public const int ListDivider = 16842799;
            public const int ProgressBarStyleHorizontal = 16842800;
            public const int ProgressBarStyleSmall = 16842801;
            public const int DialogPreferredPadding = 16842802;
            public const int TextAppearance = 16842803;
            public const int TextAppearanceMedium = 16842804;
            public const int TextAppearanceSmall = 16842805;
            public const int TextAppearanceLarge = 16842806;
        }

        /// <summary>
        /// These values need not match the platform's: Android's android.R.id.content is 16908290,
        /// which here is Button1, so compare ids by name and never against literal platform
        /// numbers.
        /// </summary>
        public sealed class Id
        {
            public const int Background = 16908289;
            public const int Button1 = 16908290;
            public const int Button2 = 16908291;
            public const int Button3 = 16908292;
            public const int Checkbox = 16908293;
            public const int Content = 16908294;
            public const int Custom = 16908295;
            public const int Edit = 16908296;
            public const int Empty = 16908297;
            public const int Hint = 16908298;
            public const int Home = 16908299;
            public const int Icon = 16908300;
            public const int Icon1 = 16908301;
            public const int Icon2 = 16908302;
            public const int Input = 16908303;
            public const int List = 16908304;
            public const int Message = 16908305;
            public const int Primary = 16908306;
            public const int Progress = 16908307;
            public const int Secondary = 16908308;
            public const int Selected = 16908309;
            public const int Summary = 16908310;
            public const int TabContent = 16908311;
            public const int Tabs = 16908312;
            public const int Text1 = 16908313;
            public const int Text2 = 16908314;
            public const int Title = 16908315;
            public const int ToggleButton = 16908316;
            public const int WidgetFrame = 16908317;
            public const int Copy = 16908318;
            public const int Paste = 16908319;
            public const int Cut = 16908320;
            public const int SelectAll = 16908321;
            public const int Closebutton = 16908322;
        }

        public sealed class Style
        {
            public const int TextAppearance = 16973825;
            public const int TextAppearanceMedium = 16973826;
            public const int TextAppearanceSmall = 16973827;
            public const int TextAppearanceLarge = 16973828;
            public const int Theme = 16973829;
            public const int ThemeDialog = 16973830;
            public const int ThemeTranslucent = 16973831;
            public const int ThemeNoTitleBar = 16973832;
            public const int ThemeHoloLight = 16973833;
            public const int ThemeHoloLightDialog = 16973834;
            public const int ThemeMaterial = 16973835;
            public const int ThemeMaterialLight = 16973836;
            public const int ThemeMaterialLightDialog = 16973837;
            public const int ThemeMaterialLightDialogAlert = 16973838;
            public const int ThemeDeviceDefault = 16973839;
            public const int ThemeDeviceDefaultLightDialog = 16973840;
            public const int WidgetProgressBarHorizontal = 16973841;
            public const int WidgetProgressBarSmall = 16973842;
            public const int WidgetButton = 16973843;
            public const int WidgetSpinner = 16973844;
            public const int ButtonBar = 16973845;
            public const int Animation = 16973846;
            public const int AnimationDialog = 16973847;
        }

        public sealed class String
        {
            public const int Cancel = 17039361;
            public const int Copy = 17039362;
            public const int Cut = 17039363;
            public const int EmptyPhoneNumber = 17039364;
            public const int HttpErrorBadUrl = 17039365;
            public const int No = 17039366;
            public const int Ok = 17039367;
            public const int Paste = 17039368;
            public const int SelectAll = 17039369;
            public const int Unknown = 17039370;
            public const int UnknownName = 17039371;
            public const int UntitledFolderName = 17039372;
            public const int Yes = 17039373;
            public const int DialogAlertTitle = 17039374;
        }

        public sealed class Color
        {
            public const int Black = 17170433;
            public const int White = 17170434;
            public const int Transparent = 17170435;
            public const int DarkerGray = 17170436;
            public const int HoloRedDark = 17170437;
            public const int HoloRedLight = 17170438;
            public const int HoloGreenDark = 17170439;
            public const int HoloGreenLight = 17170440;
            public const int HoloBlueDark = 17170441;
            public const int HoloBlueLight = 17170442;
            public const int HoloOrangeDark = 17170443;
            public const int HoloOrangeLight = 17170444;
            public const int PrimaryTextDark = 17170445;
            public const int PrimaryTextLight = 17170446;
            public const int SecondaryTextDark = 17170447;
            public const int SecondaryTextLight = 17170448;
            public const int BackgroundDark = 17170449;
            public const int BackgroundLight = 17170450;
        }

        public sealed class Drawable
        {
            public const int IcDialogAlert = 17301505;
            public const int IcDialogInfo = 17301506;
            public const int IcDialogDialer = 17301507;
            public const int IcDialogEmail = 17301508;
            public const int IcDialogMap = 17301509;
            public const int IcInputAdd = 17301510;
            public const int IcInputDelete = 17301511;
            public const int IcInputGet = 17301512;
            public const int IcMenuAdd = 17301513;
            public const int IcMenuCamera = 17301514;
            public const int IcMenuDelete = 17301515;
            public const int IcMenuEdit = 17301516;
            public const int IcMenuGallery = 17301517;
            public const int IcMenuInfoDetails = 17301518;
            public const int IcMenuSave = 17301519;
            public const int IcMenuSearch = 17301520;
            public const int IcMenuSend = 17301521;
            public const int IcMenuShare = 17301522;
            public const int IcMenuView = 17301523;
            public const int IcMenuCloseClearCancel = 17301524;
            public const int IcMenuMoreOverflowNormalHolo = 17301525;
            public const int IcMediaPlay = 17301526;
            public const int IcMediaPause = 17301527;
            public const int IcLockIdleLock = 17301528;
            public const int IcNotificationOverlay = 17301529;
            public const int IcPopupSync = 17301530;
            public const int IcSecure = 17301531;
            public const int StarOn = 17301532;
            public const int StarOff = 17301533;
            public const int StarBigOn = 17301534;
            public const int StarBigOff = 17301535;
            public const int CheckboxOnBackground = 17301536;
            public const int CheckboxOffBackground = 17301537;
            public const int ArrowDownFloat = 17301538;
            public const int ArrowUpFloat = 17301539;
            public const int ButtonOnoffIndicatorOn = 17301540;
            public const int ButtonOnoffIndicatorOff = 17301541;
            public const int DividerHorizontalDark = 17301542;
            public const int DividerHorizontalBright = 17301543;
            public const int EditText = 17301544;
            public const int ListSelectorBackground = 17301545;
            public const int SpinnerBackground = 17301546;
            public const int SpinnerDropdownBackground = 17301547;
            public const int Progress = 17301548;
            public const int ProgressHorizontal = 17301549;
            public const int ProgressIndeterminateHorizontal = 17301550;
            public const int StatNotifySync = 17301551;
            public const int StatSysDownload = 17301552;
            public const int StatSysDownloadDone = 17301553;
            public const int StatSysWarning = 17301554;
            public const int PresenceOnline = 17301555;
            public const int PresenceOffline = 17301556;
            public const int Title = 17301557;
            public const int BottomBar = 17301558;
            public const int ScreenBackgroundDark = 17301559;
            public const int ScreenBackgroundLight = 17301560;
            public const int ToastFrame = 17301561;
        }

        public sealed class Layout
        {
            /// <summary>
            /// Android's simple_list_item_1 is 17367043, which here is SimpleListItemActivated1, so
            /// a layout id saved on a device does not map to the same name in this stub.
            /// </summary>
            public const int SimpleListItem1 = 17367041;
            public const int SimpleListItem2 = 17367042;
            public const int SimpleListItemActivated1 = 17367043;
            public const int SimpleListItemActivated2 = 17367044;
            public const int SimpleListItemChecked = 17367045;
            public const int SimpleListItemMultipleChoice = 17367046;
            public const int SimpleListItemSingleChoice = 17367047;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SimpleExpandableListItem1 = 17367051;
            public const int SimpleExpandableListItem2 = 17367052;
            public const int SimpleGalleryItem = 17367053;
            public const int SimpleSelectableListItem = 17367054;
            public const int SelectDialogItem = 17367055;
            public const int SelectDialogMultiChoice = 17367056;
            public const int SelectDialogSingleChoice = 17367057;
            public const int TestListItem = 17367058;
            public const int TwoLineListItem = 17367059;
            public const int ActivityListItem = 17367060;
            public const int BrowserLinkContextHeader = 17367061;
        }

        public sealed class Animation
        {
            public const int FadeIn = 17432577;
            public const int FadeOut = 17432578;
            public const int SlideInLeft = 17432579;
            public const int SlideOutRight = 17432580;
            public const int AccelerateInterpolator = 17432581;
            public const int DecelerateInterpolator = 17432582;
            public const int AccelerateDecelerateInterpolator = 17432583;
            public const int LinearInterpolator = 17432584;
            public const int AnticipateInterpolator = 17432585;
            public const int OvershootInterpolator = 17432586;
            public const int BounceInterpolator = 17432587;
            public const int CycleInterpolator = 17432588;
        }

        public sealed class Dimension
        {
            public const int AppIconSize = 17104897;
            public const int NotificationLargeIconHeight = 17104898;
            public const int NotificationLargeIconWidth = 17104899;
            public const int ThumbnailHeight = 17104900;
            public const int ThumbnailWidth = 17104901;
            public const int DialogMinWidthMajor = 17104902;
            public const int DialogMinWidthMinor = 17104903;
        }

        public sealed class Integer
        {
            public const int ConfigShortAnimTime = 17694721;
            public const int ConfigMediumAnimTime = 17694722;
            public const int ConfigLongAnimTime = 17694723;
            public const int StatusBarNotificationInfoMaxnum = 17694724;
        }

        public sealed class Boolean
        {
        }

        public sealed class Mipmap
        {
            public const int SymDefAppIcon = 17629185;
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string Internet = "android.permission.INTERNET";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string RequestInstallPackages = "android.permission.REQUEST_INSTALL_PACKAGES";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string AccessWifiState = "android.permission.ACCESS_WIFI_STATE";
            public const string Vibrate = "android.permission.VIBRATE";
            public const string WakeLock = "android.permission.WAKE_LOCK";
        }
    }
}
