#pragma warning disable 1591

namespace Mirelor.KidsWishlist.Droid {
	
	
	/// <summary>
	///  Auto-generated resource class.
	///  Build actions:  AndroidResource
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f100000
			public static int SlideInUp = 2131755008;
			
			// aapt resource value: 0x7f100001
			public static int SlideOutDown = 2131755009;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010002
			public static int binding = 2130771970;
			
			// aapt resource value: 0x7f01003a
			public static int fallbackImage = 2130772026;
			
			// aapt resource value: 0x7f010019
			public static int itemLayout = 2130771993;
			
			// aapt resource value: 0x7f010034
			public static int pageLayout = 2130772020;
			
			// aapt resource value: 0x7f010039
			public static int progressStyle = 2130772025;
			
			// aapt resource value: 0x7f01003b
			public static int trackColorChecked = 2130772027;
			
			// aapt resource value: 0x7f01003c
			public static int trackColorDefault = 2130772028;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f110000
			public static int random_purple = 2131820544;
			
			// aapt resource value: 0x7f110001
			public static int title_orange = 2131820545;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f120000
			public static int conveyor_offset = 2131886080;
			
			// aapt resource value: 0x7f120001
			public static int conveyor_rightmargin = 2131886081;
			
			// aapt resource value: 0x7f120002
			public static int item_size = 2131886082;
			
			// aapt resource value: 0x7f120003
			public static int nav_button_size = 2131886083;
			
			// aapt resource value: 0x7f120004
			public static int nav_Height = 2131886084;
			
			// aapt resource value: 0x7f120005
			public static int nav_main_height = 2131886085;
			
			// aapt resource value: 0x7f120006
			public static int nav_Offset = 2131886086;
			
			// aapt resource value: 0x7f120007
			public static int nav_posNav_height = 2131886087;
			
			// aapt resource value: 0x7f120008
			public static int ProductsView_BasketBottomBarHeight = 2131886088;
			
			// aapt resource value: 0x7f120009
			public static int ProductsView_BasketHeight = 2131886089;
			
			// aapt resource value: 0x7f12000a
			public static int ProductsView_BasketTopBarHeight = 2131886090;
			
			// aapt resource value: 0x7f12000b
			public static int ProductsView_ConveyorHeight = 2131886091;
			
			// aapt resource value: 0x7f12000c
			public static int stickerTabsOffset = 2131886092;
			
			// aapt resource value: 0x7f12000d
			public static int ThumbnailSize = 2131886093;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f130000
			public static int btn_add = 2131951616;
			
			// aapt resource value: 0x7f130001
			public static int btn_back = 2131951617;
			
			// aapt resource value: 0x7f130002
			public static int btn_done = 2131951618;
			
			// aapt resource value: 0x7f130003
			public static int btn_done_disabled = 2131951619;
			
			// aapt resource value: 0x7f130004
			public static int btn_settings = 2131951620;
			
			// aapt resource value: 0x7f130005
			public static int btn_wishlist = 2131951621;
			
			// aapt resource value: 0x7f130006
			public static int fly2_belt = 2131951622;
			
			// aapt resource value: 0x7f130007
			public static int fly2_cog = 2131951623;
			
			// aapt resource value: 0x7f130008
			public static int fly2_wheel = 2131951624;
			
			// aapt resource value: 0x7f130009
			public static int gil2_belt = 2131951625;
			
			// aapt resource value: 0x7f13000a
			public static int gil2_cog = 2131951626;
			
			// aapt resource value: 0x7f13000b
			public static int gil2_wheel = 2131951627;
			
			// aapt resource value: 0x7f13000c
			public static int icn_label_wishlist = 2131951628;
			
			// aapt resource value: 0x7f13000d
			public static int icn_settings_purple = 2131951629;
			
			// aapt resource value: 0x7f13000e
			public static int mo2_belt = 2131951630;
			
			// aapt resource value: 0x7f13000f
			public static int mo2_cog = 2131951631;
			
			// aapt resource value: 0x7f130010
			public static int mo2_wheel = 2131951632;
			
			// aapt resource value: 0x7f130011
			public static int noimage = 2131951633;
			
			// aapt resource value: 0x7f130012
			public static int onboarding_selfie = 2131951634;
			
			// aapt resource value: 0x7f130013
			public static int onboarding_settings = 2131951635;
			
			// aapt resource value: 0x7f130014
			public static int onboarding_wishlists = 2131951636;
			
			// aapt resource value: 0x7f130015
			public static int squidge2_belt = 2131951637;
			
			// aapt resource value: 0x7f130016
			public static int squidge2_cog = 2131951638;
			
			// aapt resource value: 0x7f130017
			public static int squidge2_wheel = 2131951639;
			
			// aapt resource value: 0x7f130018
			public static int stik2_belt = 2131951640;
			
			// aapt resource value: 0x7f130019
			public static int stik2_cog = 2131951641;
			
			// aapt resource value: 0x7f13001a
			public static int stik2_wheel = 2131951642;
			
			// aapt resource value: 0x7f13001b
			public static int watermark_l = 2131951643;
			
			// aapt resource value: 0x7f13001c
			public static int watermark_r = 2131951644;
			
			// aapt resource value: 0x7f13001d
			public static int yellowstar = 2131951645;
			
			// aapt resource value: 0x7f13001e
			public static int sticker_baubale = 2131951646;
			
			// aapt resource value: 0x7f13001f
			public static int sticker_baubale2 = 2131951647;
			
			// aapt resource value: 0x7f130020
			public static int sticker_baubale2_disabled = 2131951648;
			
			// aapt resource value: 0x7f130021
			public static int sticker_baubale_disabled = 2131951649;
			
			// aapt resource value: 0x7f130022
			public static int sticker_carrot_nose = 2131951650;
			
			// aapt resource value: 0x7f130023
			public static int sticker_carrot_nose_disabled = 2131951651;
			
			// aapt resource value: 0x7f130024
			public static int sticker_crown = 2131951652;
			
			// aapt resource value: 0x7f130025
			public static int sticker_crown_disabled = 2131951653;
			
			// aapt resource value: 0x7f130026
			public static int sticker_eyes_fly = 2131951654;
			
			// aapt resource value: 0x7f130027
			public static int sticker_eyes_fly_disabled = 2131951655;
			
			// aapt resource value: 0x7f130028
			public static int sticker_eyes_gill = 2131951656;
			
			// aapt resource value: 0x7f130029
			public static int sticker_eyes_gill_disabled = 2131951657;
			
			// aapt resource value: 0x7f13002a
			public static int sticker_eyes_mo = 2131951658;
			
			// aapt resource value: 0x7f13002b
			public static int sticker_eyes_mo_disabled = 2131951659;
			
			// aapt resource value: 0x7f13002c
			public static int sticker_eyes_squidge = 2131951660;
			
			// aapt resource value: 0x7f13002d
			public static int sticker_eyes_squidge_disabled = 2131951661;
			
			// aapt resource value: 0x7f13002e
			public static int sticker_eyes_stik = 2131951662;
			
			// aapt resource value: 0x7f13002f
			public static int sticker_eyes_stik_disabled = 2131951663;
			
			// aapt resource value: 0x7f130030
			public static int sticker_glitter_snowflake = 2131951664;
			
			// aapt resource value: 0x7f130031
			public static int sticker_glitter_snowflake_disabled = 2131951665;
			
			// aapt resource value: 0x7f130032
			public static int sticker_glitter_star = 2131951666;
			
			// aapt resource value: 0x7f130033
			public static int sticker_glitter_star_disabled = 2131951667;
			
			// aapt resource value: 0x7f130034
			public static int sticker_halo = 2131951668;
			
			// aapt resource value: 0x7f130035
			public static int sticker_halo_disabled = 2131951669;
			
			// aapt resource value: 0x7f130036
			public static int sticker_large_baubale = 2131951670;
			
			// aapt resource value: 0x7f130037
			public static int sticker_large_baubale2 = 2131951671;
			
			// aapt resource value: 0x7f130038
			public static int sticker_large_carrot_nose = 2131951672;
			
			// aapt resource value: 0x7f130039
			public static int sticker_large_crown = 2131951673;
			
			// aapt resource value: 0x7f13003a
			public static int sticker_large_eyes_fly = 2131951674;
			
			// aapt resource value: 0x7f13003b
			public static int sticker_large_eyes_gill = 2131951675;
			
			// aapt resource value: 0x7f13003c
			public static int sticker_large_eyes_mo = 2131951676;
			
			// aapt resource value: 0x7f13003d
			public static int sticker_large_eyes_squidge = 2131951677;
			
			// aapt resource value: 0x7f13003e
			public static int sticker_large_eyes_stik = 2131951678;
			
			// aapt resource value: 0x7f13003f
			public static int sticker_large_glitter_snowflake = 2131951679;
			
			// aapt resource value: 0x7f130040
			public static int sticker_large_glitter_star = 2131951680;
			
			// aapt resource value: 0x7f130041
			public static int sticker_large_halo = 2131951681;
			
			// aapt resource value: 0x7f130042
			public static int sticker_large_mo_earmuffs = 2131951682;
			
			// aapt resource value: 0x7f130043
			public static int sticker_large_moustache_dark = 2131951683;
			
			// aapt resource value: 0x7f130044
			public static int sticker_large_moustache_white = 2131951684;
			
			// aapt resource value: 0x7f130045
			public static int sticker_large_necklace = 2131951685;
			
			// aapt resource value: 0x7f130046
			public static int sticker_large_red_nose = 2131951686;
			
			// aapt resource value: 0x7f130047
			public static int sticker_large_ribbon_bow = 2131951687;
			
			// aapt resource value: 0x7f130048
			public static int sticker_large_santa_beard = 2131951688;
			
			// aapt resource value: 0x7f130049
			public static int sticker_large_santa_hat = 2131951689;
			
			// aapt resource value: 0x7f13004a
			public static int sticker_large_snowball_splat = 2131951690;
			
			// aapt resource value: 0x7f13004b
			public static int sticker_large_squidge_antlers = 2131951691;
			
			// aapt resource value: 0x7f13004c
			public static int sticker_large_star = 2131951692;
			
			// aapt resource value: 0x7f13004d
			public static int sticker_large_star_sunglasses = 2131951693;
			
			// aapt resource value: 0x7f13004e
			public static int sticker_large_stik_scarf = 2131951694;
			
			// aapt resource value: 0x7f13004f
			public static int sticker_large_tongue = 2131951695;
			
			// aapt resource value: 0x7f130050
			public static int sticker_mo_earmuffs = 2131951696;
			
			// aapt resource value: 0x7f130051
			public static int sticker_mo_earmuffs_disabled = 2131951697;
			
			// aapt resource value: 0x7f130052
			public static int sticker_moustache_dark = 2131951698;
			
			// aapt resource value: 0x7f130053
			public static int sticker_moustache_dark_disabled = 2131951699;
			
			// aapt resource value: 0x7f130054
			public static int sticker_moustache_white = 2131951700;
			
			// aapt resource value: 0x7f130055
			public static int sticker_moustache_white_disabled = 2131951701;
			
			// aapt resource value: 0x7f130056
			public static int sticker_necklace = 2131951702;
			
			// aapt resource value: 0x7f130057
			public static int sticker_necklace_disabled = 2131951703;
			
			// aapt resource value: 0x7f130058
			public static int sticker_red_nose = 2131951704;
			
			// aapt resource value: 0x7f130059
			public static int sticker_red_nose_disabled = 2131951705;
			
			// aapt resource value: 0x7f13005a
			public static int sticker_ribbon_bow = 2131951706;
			
			// aapt resource value: 0x7f13005b
			public static int sticker_ribbon_bow_disabled = 2131951707;
			
			// aapt resource value: 0x7f13005c
			public static int sticker_santa_beard = 2131951708;
			
			// aapt resource value: 0x7f13005d
			public static int sticker_santa_beard_disabled = 2131951709;
			
			// aapt resource value: 0x7f13005e
			public static int sticker_santa_hat = 2131951710;
			
			// aapt resource value: 0x7f13005f
			public static int sticker_santa_hat_disabled = 2131951711;
			
			// aapt resource value: 0x7f130060
			public static int sticker_snowball_splat = 2131951712;
			
			// aapt resource value: 0x7f130061
			public static int sticker_snowball_splat_disabled = 2131951713;
			
			// aapt resource value: 0x7f130062
			public static int sticker_squidge_antlers = 2131951714;
			
			// aapt resource value: 0x7f130063
			public static int sticker_squidge_antlers_disabled = 2131951715;
			
			// aapt resource value: 0x7f130064
			public static int sticker_star = 2131951716;
			
			// aapt resource value: 0x7f130065
			public static int sticker_star_disabled = 2131951717;
			
			// aapt resource value: 0x7f130066
			public static int sticker_star_sunglasses = 2131951718;
			
			// aapt resource value: 0x7f130067
			public static int sticker_star_sunglasses_disabled = 2131951719;
			
			// aapt resource value: 0x7f130068
			public static int sticker_stik_scarf = 2131951720;
			
			// aapt resource value: 0x7f130069
			public static int sticker_stik_scarf_disabled = 2131951721;
			
			// aapt resource value: 0x7f13006a
			public static int sticker_tongue = 2131951722;
			
			// aapt resource value: 0x7f13006b
			public static int sticker_tongue_disabled = 2131951723;
			
			// aapt resource value: 0x7f13006c
			public static int toolbar1_headwear_active = 2131951724;
			
			// aapt resource value: 0x7f13006d
			public static int toolbar1_headwear_inactive = 2131951725;
			
			// aapt resource value: 0x7f13006e
			public static int toolbar2_facewear_active = 2131951726;
			
			// aapt resource value: 0x7f13006f
			public static int toolbar2_facewear_inactive = 2131951727;
			
			// aapt resource value: 0x7f130070
			public static int toolbar3_decoration_active = 2131951728;
			
			// aapt resource value: 0x7f130071
			public static int toolbar3_decoration_inactive = 2131951729;
			
			// aapt resource value: 0x7f130072
			public static int colour_swatch = 2131951730;
			
			// aapt resource value: 0x7f130073
			public static int colour_swatch_selected = 2131951731;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f140000
			public static int background_image = 2132017152;
			
			// aapt resource value: 0x7f140001
			public static int BrowsePagerView = 2132017153;
			
			// aapt resource value: 0x7f140002
			public static int canvas = 2132017154;
			
			// aapt resource value: 0x7f140003
			public static int Categories = 2132017155;
			
			// aapt resource value: 0x7f140004
			public static int CategoryName = 2132017156;
			
			// aapt resource value: 0x7f140005
			public static int ChrisName = 2132017157;
			
			// aapt resource value: 0x7f140006
			public static int click_area = 2132017158;
			
			// aapt resource value: 0x7f140007
			public static int colorselect = 2132017159;
			
			// aapt resource value: 0x7f140008
			public static int ConfirmClose = 2132017160;
			
			// aapt resource value: 0x7f140009
			public static int Conveyor = 2132017161;
			
			// aapt resource value: 0x7f14000a
			public static int conveyorbelt = 2132017162;
			
			// aapt resource value: 0x7f14000b
			public static int CreateHelperFly = 2132017163;
			
			// aapt resource value: 0x7f14000c
			public static int CreateHelperGil = 2132017164;
			
			// aapt resource value: 0x7f14000d
			public static int CreateHelperMo = 2132017165;
			
			// aapt resource value: 0x7f14000e
			public static int CreateHelperSquidge = 2132017166;
			
			// aapt resource value: 0x7f14000f
			public static int CreateHelperStik = 2132017167;
			
			// aapt resource value: 0x7f140010
			public static int CreateTextFly = 2132017168;
			
			// aapt resource value: 0x7f140011
			public static int CreateTextGil = 2132017169;
			
			// aapt resource value: 0x7f140012
			public static int CreateTextMo = 2132017170;
			
			// aapt resource value: 0x7f140013
			public static int CreateTextSquidge = 2132017171;
			
			// aapt resource value: 0x7f140014
			public static int CreateTextStik = 2132017172;
			
			// aapt resource value: 0x7f140015
			public static int delete = 2132017173;
			
			// aapt resource value: 0x7f140016
			public static int drag = 2132017174;
			
			// aapt resource value: 0x7f140017
			public static int dragcontrol = 2132017175;
			
			// aapt resource value: 0x7f140018
			public static int drawing = 2132017176;
			
			// aapt resource value: 0x7f140019
			public static int edit = 2132017177;
			
			// aapt resource value: 0x7f14001a
			public static int editNameField = 2132017178;
			
			// aapt resource value: 0x7f14001b
			public static int editSelfieImage = 2132017179;
			
			// aapt resource value: 0x7f14001c
			public static int ErrorClose = 2132017180;
			
			// aapt resource value: 0x7f14001d
			public static int ErrorLabel = 2132017181;
			
			// aapt resource value: 0x7f14001e
			public static int ErrorMessage = 2132017182;
			
			// aapt resource value: 0x7f14001f
			public static int ErrorRetry = 2132017183;
			
			// aapt resource value: 0x7f140020
			public static int favourite = 2132017184;
			
			// aapt resource value: 0x7f140021
			public static int Flash = 2132017185;
			
			// aapt resource value: 0x7f140022
			public static int frameLayout_button_settings = 2132017186;
			
			// aapt resource value: 0x7f140023
			public static int full_canvas = 2132017187;
			
			// aapt resource value: 0x7f140024
			public static int GreyContainer = 2132017188;
			
			// aapt resource value: 0x7f140025
			public static int Helper = 2132017189;
			
			// aapt resource value: 0x7f140026
			public static int helper = 2132017190;
			
			// aapt resource value: 0x7f140027
			public static int Helper0 = 2132017191;
			
			// aapt resource value: 0x7f140028
			public static int Helper1 = 2132017192;
			
			// aapt resource value: 0x7f140029
			public static int Helper2 = 2132017193;
			
			// aapt resource value: 0x7f14002a
			public static int Helper3 = 2132017194;
			
			// aapt resource value: 0x7f14002b
			public static int Helper4 = 2132017195;
			
			// aapt resource value: 0x7f14002c
			public static int HelperImage = 2132017196;
			
			// aapt resource value: 0x7f14002d
			public static int HomeSkip = 2132017197;
			
			// aapt resource value: 0x7f14002e
			public static int HomeSkipButton = 2132017198;
			
			// aapt resource value: 0x7f14002f
			public static int HomeVideoControl = 2132017199;
			
			// aapt resource value: 0x7f140030
			public static int Image = 2132017200;
			
			// aapt resource value: 0x7f140031
			public static int ListName = 2132017201;
			
			// aapt resource value: 0x7f140032
			public static int ListPhoto = 2132017202;
			
			// aapt resource value: 0x7f140033
			public static int ListSelectCreate = 2132017203;
			
			// aapt resource value: 0x7f140034
			public static int ListSelectPager = 2132017204;
			
			// aapt resource value: 0x7f140035
			public static int ListSelectPlay = 2132017205;
			
			// aapt resource value: 0x7f140036
			public static int MenuClose = 2132017206;
			
			// aapt resource value: 0x7f140037
			public static int MenuParental = 2132017207;
			
			// aapt resource value: 0x7f140038
			public static int MenuPhotobooth = 2132017208;
			
			// aapt resource value: 0x7f140039
			public static int MenuWishlists = 2132017209;
			
			// aapt resource value: 0x7f14003a
			public static int MoodboardColours = 2132017210;
			
			// aapt resource value: 0x7f14003b
			public static int MoodboardStickers = 2132017211;
			
			// aapt resource value: 0x7f14003c
			public static int NavName = 2132017212;
			
			// aapt resource value: 0x7f14003d
			public static int NavNormalImage = 2132017213;
			
			// aapt resource value: 0x7f14003e
			public static int NavNormalText = 2132017214;
			
			// aapt resource value: 0x7f14003f
			public static int NavPhoto = 2132017215;
			
			// aapt resource value: 0x7f140040
			public static int NavProfileBitmap = 2132017216;
			
			// aapt resource value: 0x7f140041
			public static int NavProfileButton = 2132017217;
			
			// aapt resource value: 0x7f140042
			public static int NavProfileTitle = 2132017218;
			
			// aapt resource value: 0x7f140043
			public static int NoEmailClose = 2132017219;
			
			// aapt resource value: 0x7f140044
			public static int NoEmailSettings = 2132017220;
			
			// aapt resource value: 0x7f140045
			public static int OnboardingClose = 2132017221;
			
			// aapt resource value: 0x7f140046
			public static int OnboardingNext = 2132017222;
			
			// aapt resource value: 0x7f140047
			public static int OnboardingPrevious = 2132017223;
			
			// aapt resource value: 0x7f140048
			public static int OnboardingText = 2132017224;
			
			// aapt resource value: 0x7f140049
			public static int OnboardingTitle = 2132017225;
			
			// aapt resource value: 0x7f14004a
			public static int Overlay = 2132017226;
			
			// aapt resource value: 0x7f14004b
			public static int Pager = 2132017227;
			
			// aapt resource value: 0x7f14004c
			public static int pages = 2132017228;
			
			// aapt resource value: 0x7f14004d
			public static int ParentalAnswer = 2132017229;
			
			// aapt resource value: 0x7f14004e
			public static int ParentalClose = 2132017230;
			
			// aapt resource value: 0x7f14004f
			public static int ParentalKey0 = 2132017231;
			
			// aapt resource value: 0x7f140050
			public static int ParentalKey1 = 2132017232;
			
			// aapt resource value: 0x7f140051
			public static int ParentalKey2 = 2132017233;
			
			// aapt resource value: 0x7f140052
			public static int ParentalKey3 = 2132017234;
			
			// aapt resource value: 0x7f140053
			public static int ParentalKey4 = 2132017235;
			
			// aapt resource value: 0x7f140054
			public static int ParentalKey5 = 2132017236;
			
			// aapt resource value: 0x7f140055
			public static int ParentalKey6 = 2132017237;
			
			// aapt resource value: 0x7f140056
			public static int ParentalKey7 = 2132017238;
			
			// aapt resource value: 0x7f140057
			public static int ParentalKey8 = 2132017239;
			
			// aapt resource value: 0x7f140058
			public static int ParentalKey9 = 2132017240;
			
			// aapt resource value: 0x7f140059
			public static int ParentalQuestion = 2132017241;
			
			// aapt resource value: 0x7f14005a
			public static int ParticleFrame = 2132017242;
			
			// aapt resource value: 0x7f14005b
			public static int ProductAdd = 2132017243;
			
			// aapt resource value: 0x7f14005c
			public static int ProductClose = 2132017244;
			
			// aapt resource value: 0x7f14005d
			public static int ProductName = 2132017245;
			
			// aapt resource value: 0x7f14005e
			public static int ProductRemove = 2132017246;
			
			// aapt resource value: 0x7f14005f
			public static int ProductTitle = 2132017247;
			
			// aapt resource value: 0x7f140060
			public static int ScrollThumbnails = 2132017248;
			
			// aapt resource value: 0x7f140061
			public static int selectFrame = 2132017249;
			
			// aapt resource value: 0x7f140062
			public static int SelfieCamera = 2132017250;
			
			// aapt resource value: 0x7f140063
			public static int SelfiePhoto = 2132017251;
			
			// aapt resource value: 0x7f140064
			public static int SelfieScrollLeft = 2132017252;
			
			// aapt resource value: 0x7f140065
			public static int SelfieScrollRight = 2132017253;
			
			// aapt resource value: 0x7f140066
			public static int SelfieTabs = 2132017254;
			
			// aapt resource value: 0x7f140067
			public static int SelfieTakePhoto = 2132017255;
			
			// aapt resource value: 0x7f140068
			public static int SendCompleteClose = 2132017256;
			
			// aapt resource value: 0x7f140069
			public static int SendCompletePlay = 2132017257;
			
			// aapt resource value: 0x7f14006a
			public static int SendCompleteTitle = 2132017258;
			
			// aapt resource value: 0x7f14006b
			public static int SendCompleteWishlists = 2132017259;
			
			// aapt resource value: 0x7f14006c
			public static int SettingsEmail = 2132017260;
			
			// aapt resource value: 0x7f14006d
			public static int SettingsEmailInvalid = 2132017261;
			
			// aapt resource value: 0x7f14006e
			public static int SettingsFaq = 2132017262;
			
			// aapt resource value: 0x7f14006f
			public static int SettingsItems = 2132017263;
			
			// aapt resource value: 0x7f140070
			public static int SettingsManage = 2132017264;
			
			// aapt resource value: 0x7f140071
			public static int SettingsMusic = 2132017265;
			
			// aapt resource value: 0x7f140072
			public static int SettingsOffers = 2132017266;
			
			// aapt resource value: 0x7f140073
			public static int SettingsPrice = 2132017267;
			
			// aapt resource value: 0x7f140074
			public static int SettingsPriceText = 2132017268;
			
			// aapt resource value: 0x7f140075
			public static int SettingsPrivacy = 2132017269;
			
			// aapt resource value: 0x7f140076
			public static int SettingsSound = 2132017270;
			
			// aapt resource value: 0x7f140077
			public static int SettingsTutorial = 2132017271;
			
			// aapt resource value: 0x7f140078
			public static int ShoppingBasket = 2132017272;
			
			// aapt resource value: 0x7f140079
			public static int stickerhorizontal = 2132017273;
			
			// aapt resource value: 0x7f14007a
			public static int stickerling = 2132017274;
			
			// aapt resource value: 0x7f14007b
			public static int stickers = 2132017275;
			
			// aapt resource value: 0x7f14007c
			public static int ThumbnailCollection = 2132017276;
			
			// aapt resource value: 0x7f14007d
			public static int transform = 2132017277;
			
			// aapt resource value: 0x7f14007e
			public static int WebImage = 2132017278;
			
			// aapt resource value: 0x7f14007f
			public static int WishlistName = 2132017279;
			
			// aapt resource value: 0x7f140080
			public static int WishlistPhoto = 2132017280;
			
			// aapt resource value: 0x7f140081
			public static int wishlists = 2132017281;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f150000
			public static int BasketCell = 2132082688;
			
			// aapt resource value: 0x7f150001
			public static int CategoriesView = 2132082689;
			
			// aapt resource value: 0x7f150002
			public static int CategoryCell = 2132082690;
			
			// aapt resource value: 0x7f150003
			public static int ConfirmSendView = 2132082691;
			
			// aapt resource value: 0x7f150004
			public static int ErrorView = 2132082692;
			
			// aapt resource value: 0x7f150005
			public static int HomeView = 2132082693;
			
			// aapt resource value: 0x7f150006
			public static int ListCreateView = 2132082694;
			
			// aapt resource value: 0x7f150007
			public static int ListSelectPage = 2132082695;
			
			// aapt resource value: 0x7f150008
			public static int ListSelectView = 2132082696;
			
			// aapt resource value: 0x7f150009
			public static int ListSelfieFragment = 2132082697;
			
			// aapt resource value: 0x7f15000a
			public static int ManageListsView = 2132082698;
			
			// aapt resource value: 0x7f15000b
			public static int MenuView = 2132082699;
			
			// aapt resource value: 0x7f15000c
			public static int Moodboard = 2132082700;
			
			// aapt resource value: 0x7f15000d
			public static int MoodboardCell = 2132082701;
			
			// aapt resource value: 0x7f15000e
			public static int NavCenterNormal = 2132082702;
			
			// aapt resource value: 0x7f15000f
			public static int NavCenterProfile = 2132082703;
			
			// aapt resource value: 0x7f150010
			public static int NoEmailView = 2132082704;
			
			// aapt resource value: 0x7f150011
			public static int Onboarding = 2132082705;
			
			// aapt resource value: 0x7f150012
			public static int OnboardingPage = 2132082706;
			
			// aapt resource value: 0x7f150013
			public static int ParentalGateView = 2132082707;
			
			// aapt resource value: 0x7f150014
			public static int ProductCell = 2132082708;
			
			// aapt resource value: 0x7f150015
			public static int ProductFragment = 2132082709;
			
			// aapt resource value: 0x7f150016
			public static int ProductImageCell = 2132082710;
			
			// aapt resource value: 0x7f150017
			public static int ProductsView = 2132082711;
			
			// aapt resource value: 0x7f150018
			public static int SendCompleteView = 2132082712;
			
			// aapt resource value: 0x7f150019
			public static int SendView = 2132082713;
			
			// aapt resource value: 0x7f15001a
			public static int SettingsView = 2132082714;
			
			// aapt resource value: 0x7f15001b
			public static int StarParticle = 2132082715;
			
			// aapt resource value: 0x7f15001c
			public static int TabCell = 2132082716;
			
			// aapt resource value: 0x7f15001d
			public static int view_selfie_game = 2132082717;
			
			// aapt resource value: 0x7f15001e
			public static int WishlistDetailsCell = 2132082718;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Raw {
			
			// aapt resource value: 0x7f160000
			public static int introvideo = 2132148224;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f170000
			public static int app_name = 2132213760;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f180000
			public static int KWLTheme = 2132279296;
			
			// aapt resource value: 0x7f180001
			public static int KWLThemeNoActionBar = 2132279297;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: { 0x7f010039,0x7f01003a }
			public static int[] CameraControl = new int[] {
					2130772025,
					2130772026};
			
			// aapt resource value: 1
			public static int CameraControl_fallbackImage = 1;
			
			// aapt resource value: 0
			public static int CameraControl_progressStyle = 0;
			
			// aapt resource value: { 0x7f010019 }
			public static int[] CollectionControl = new int[] {
					2130771993};
			
			// aapt resource value: 0
			public static int CollectionControl_itemLayout = 0;
			
			// aapt resource value: { 0x7f01003b,0x7f01003c }
			public static int[] SwitchControl = new int[] {
					2130772027,
					2130772028};
			
			// aapt resource value: 0
			public static int SwitchControl_trackColorChecked = 0;
			
			// aapt resource value: 1
			public static int SwitchControl_trackColorDefault = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
