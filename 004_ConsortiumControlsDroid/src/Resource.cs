namespace Consortium.Controls.Droid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues ();
		}
		public Resource () {
		}
		public class Attribute {
			public static int allowsSelection;
			public static int animation;
			public static int animationResource;
			public static int binding;
			public static int border_color;
			public static int border_width;
			public static int captureHorizontalScroll;
			public static int childMatchParentHeight;
			public static int childMatchParentWidth;
			public static int containerWeight;
			public static int corner_radius;
			public static int cropAlignment;
			public static int dayFormat;
			public static int deselectedIndicatorLayout;
			public static int dimensionMatch;
			public static int direction;
			public static int fadeIn;
			public static int failed;
			public static int flowGravity;
			public static int flowHorizontalSpacing;
			public static int flowVerticalSpacing;
			public static int footerLayout;
			public static int forceHardwareAccelerationOff;
			public static int hasFooter;
			public static int hasHeader;
			public static int hasSearchView;
			public static int headerHeight;
			public static int headerLayout;
			public static int itemLayout;
			public static int lockDimension;
			public static int messageColor;
			public static int messageSize;
			public static int offscreenPageLimit;
			public static int pageLayout;
			public static int pageMargin;
			public static int scaleType;
			public static int searchViewLayout;
			public static int sectionLayout;
			public static int segmentHorizontalPadding;
			public static int segmentMaxWidth;
			public static int segmentMinWidth;
			public static int segmentSelectedColor;
			public static int segmentSelectedTextColor;
			public static int segmentUnSelectedColor;
			public static int segmentUnSelectedTextColor;
			public static int segmentVerticalPadding;
			public static int selectedColor;
			public static int selectedIndicatorLayout;
			public static int showSpinner;
			public static int spacing;
			public static int subtitle;
			public static int title;
			public static int typeface;
			public static int uri;
			public static int videoQuality;
			public static int videoUrl;
			public static int viewModel;
			static Attribute () {
				allowsSelection = 2130771998;
				animation = 2130772018;
				animationResource = 2130771985;
				binding = 2130771970;
				border_color = 2130771977;
				border_width = 2130771978;
				captureHorizontalScroll = 2130772006;
				childMatchParentHeight = 2130772007;
				childMatchParentWidth = 2130772008;
				containerWeight = 2130772009;
				corner_radius = 2130771975;
				cropAlignment = 2130771989;
				dayFormat = 2130772005;
				deselectedIndicatorLayout = 2130772022;
				dimensionMatch = 2130771987;
				direction = 2130772004;
				fadeIn = 2130771981;
				failed = 2130771986;
				flowGravity = 2130771974;
				flowHorizontalSpacing = 2130771972;
				flowVerticalSpacing = 2130771973;
				footerLayout = 2130771996;
				forceHardwareAccelerationOff = 2130771976;
				hasFooter = 2130772000;
				hasHeader = 2130771999;
				hasSearchView = 2130772001;
				headerHeight = 2130772019;
				headerLayout = 2130771995;
				itemLayout = 2130771993;
				lockDimension = 2130771988;
				messageColor = 2130771984;
				messageSize = 2130771983;
				offscreenPageLimit = 2130772024;
				pageLayout = 2130772020;
				pageMargin = 2130772023;
				scaleType = 2130771990;
				searchViewLayout = 2130771997;
				sectionLayout = 2130771994;
				segmentHorizontalPadding = 2130772010;
				segmentMaxWidth = 2130772017;
				segmentMinWidth = 2130772016;
				segmentSelectedColor = 2130772012;
				segmentSelectedTextColor = 2130772014;
				segmentUnSelectedColor = 2130772013;
				segmentUnSelectedTextColor = 2130772015;
				segmentVerticalPadding = 2130772011;
				selectedColor = 2130772003;
				selectedIndicatorLayout = 2130772021;
				showSpinner = 2130771982;
				spacing = 2130772002;
				subtitle = 2130771969;
				title = 2130771968;
				typeface = 2130771979;
				uri = 2130771980;
				videoQuality = 2130771992;
				videoUrl = 2130771991;
				viewModel = 2130771971;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			private Attribute () {
			}
		}
		
		public class Boolean {
			
			public static int isTablet;
			
			static Boolean () {
				isTablet = 2131034112;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Boolean () {
			}
		}
		
		public class Color {
			
			public static int notification_red;
			
			public static int xam_blue;
			
			public static int xam_dark_blue;
			
			public static int xam_gray;
			
			public static int xam_green;
			
			public static int xam_light_gray;
			
			public static int xam_purple;
			
			static Color () {
				notification_red = 2131099654;
				xam_blue = 2131099649;
				xam_dark_blue = 2131099650;
				xam_gray = 2131099652;
				xam_green = 2131099651;
				xam_light_gray = 2131099653;
				xam_purple = 2131099648;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Color () {
			}
		}
		
		public class Dimension {
			
			public static int barbutton_notification_icon_size;
			
			public static int drawer_notificationicon_size;
			
			static Dimension () {
				barbutton_notification_icon_size = 2131165185;
				drawer_notificationicon_size = 2131165184;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Dimension () {
			}
		}
		
		public class Drawable {
			
			public static int consortium_icon_back;
			
			public static int consortium_icon_drawer;
			
			public static int consortium_icon_play;
			
			public static int consortium_icon_refresh;
			
			public static int consortium_progress_anim;
			
			public static int consortium_timeline_arrow;
			
			public static int consortium_timeline_cell;
			
			public static int drawer_shadow_dark;
			
			public static int drawer_shadow_light;
			
			public static int fade_in;
			
			public static int fade_in_nodelay;
			
			public static int fade_out;
			
			public static int fade_out_nodelay;
			
			public static int no_slide;
			
			public static int PagerCircle;
			
			public static int PagerCircleTransparent;
			
			public static int roundedRect;
			
			public static int slide_down;
			
			public static int slide_in;
			
			public static int slide_in_up;
			
			public static int slide_out;
			
			public static int slide_out_up;
			
			public static int spinner_00;
			
			public static int spinner_01;
			
			public static int spinner_02;
			
			public static int spinner_03;
			
			public static int spinner_04;
			
			public static int spinner_05;
			
			public static int spinner_06;
			
			public static int spinner_07;
			
			public static int spinner_08;
			
			public static int spinner_09;
			
			public static int spinner_10;
			
			public static int spinner_11;
			
			static Drawable () {
				consortium_icon_back = 2130837504;
				consortium_icon_drawer = 2130837505;
				consortium_icon_play = 2130837506;
				consortium_icon_refresh = 2130837507;
				consortium_progress_anim = 2130837508;
				consortium_timeline_arrow = 2130837509;
				consortium_timeline_cell = 2130837510;
				drawer_shadow_dark = 2130837511;
				drawer_shadow_light = 2130837512;
				fade_in = 2130837513;
				fade_in_nodelay = 2130837514;
				fade_out = 2130837515;
				fade_out_nodelay = 2130837516;
				no_slide = 2130837517;
				PagerCircle = 2130837518;
				PagerCircleTransparent = 2130837519;
				roundedRect = 2130837520;
				slide_down = 2130837521;
				slide_in = 2130837522;
				slide_in_up = 2130837523;
				slide_out = 2130837524;
				slide_out_up = 2130837525;
				spinner_00 = 2130837526;
				spinner_01 = 2130837527;
				spinner_02 = 2130837528;
				spinner_03 = 2130837529;
				spinner_04 = 2130837530;
				spinner_05 = 2130837531;
				spinner_06 = 2130837532;
				spinner_07 = 2130837533;
				spinner_08 = 2130837534;
				spinner_09 = 2130837535;
				spinner_10 = 2130837536;
				spinner_11 = 2130837537;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Drawable () {
			}
		}
		
		public class Id {
			
			public static int bar_left;
			
			public static int bar_middle;
			
			public static int bar_right;
			
			public static int bar_shadow;
			
			public static int bar_subtitle;
			
			public static int bar_title;
			
			public static int both;
			
			public static int cancel_button;
			
			public static int consortium_drawer_content;
			
			public static int consortium_drawer_layout;
			
			public static int consortium_drawer_menu;
			
			public static int controls;
			
			public static int customActionBar;
			
			public static int datePicker;
			
			public static int dialog_edittext_input;
			
			public static int dialog_edittext_label;
			
			public static int done_button;
			
			public static int height;
			
			public static int likesLabel;
			
			public static int listNumberPicker;
			
			public static int list_header_title;
			
			public static int match_height;
			
			public static int match_none;
			
			public static int match_width;
			
			public static int navbar_subtitle;
			
			public static int navbar_title;
			
			public static int none;
			
			public static int picker;
			
			public static int pickercontainer;
			
			public static int pickers;
			
			public static int pickertitle;
			
			public static int subtitleLabel;
			
			public static int text;
			
			public static int timepicker;
			
			public static int titleLabel;
			
			public static int typeImage;
			
			public static int width;
			
			static Id () {
				bar_left = 2130968586;
				bar_middle = 2130968588;
				bar_right = 2130968587;
				bar_shadow = 2130968591;
				bar_subtitle = 2130968590;
				bar_title = 2130968589;
				both = 2130968581;
				cancel_button = 2130968598;
				consortium_drawer_content = 2130968603;
				consortium_drawer_layout = 2130968602;
				consortium_drawer_menu = 2130968604;
				controls = 2130968609;
				customActionBar = 2130968585;
				datePicker = 2130968610;
				dialog_edittext_input = 2130968601;
				dialog_edittext_label = 2130968600;
				done_button = 2130968599;
				height = 2130968582;
				likesLabel = 2130968595;
				listNumberPicker = 2130968612;
				list_header_title = 2130968596;
				match_height = 2130968578;
				match_none = 2130968579;
				match_width = 2130968580;
				navbar_subtitle = 2130968577;
				navbar_title = 2130968576;
				none = 2130968583;
				picker = 2130968597;
				pickercontainer = 2130968606;
				pickers = 2130968608;
				pickertitle = 2130968607;
				subtitleLabel = 2130968594;
				text = 2130968605;
				timepicker = 2130968611;
				titleLabel = 2130968593;
				typeImage = 2130968592;
				width = 2130968584;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Id () {
			}
		}
		
		public class Layout {
			
			public static int consortium_actionbar;
			
			public static int consortium_cell_timeline;
			
			public static int consortium_cell_timeline_section;
			
			public static int consortium_collection_section;
			
			public static int consortium_control_datepicker;
			
			public static int consortium_control_listpicker;
			
			public static int consortium_dialog_input;
			
			public static int consortium_drawer;
			
			public static int consortium_list_header;
			
			public static int consortium_loader;
			
			public static int consortium_popover_view;
			
			public static int DatePickerView;
			
			public static int DeselectedPagerIndicator;
			
			public static int PickerView;
			
			public static int SelectedPagerIndicator;
			
			static Layout () {
				consortium_actionbar = 2130903040;
				consortium_cell_timeline = 2130903041;
				consortium_cell_timeline_section = 2130903042;
				consortium_collection_section = 2130903043;
				consortium_control_datepicker = 2130903044;
				consortium_control_listpicker = 2130903045;
				consortium_dialog_input = 2130903046;
				consortium_drawer = 2130903047;
				consortium_list_header = 2130903048;
				consortium_loader = 2130903049;
				consortium_popover_view = 2130903050;
				DatePickerView = 2130903051;
				DeselectedPagerIndicator = 2130903052;
				PickerView = 2130903053;
				SelectedPagerIndicator = 2130903054;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Layout () {
			}
		}
		
		public class String {
			
			public static int app_font_light;
			
			public static int app_font_regular;
			
			public static int library_name;
			
			static String () {
				app_font_light = 2131230721;
				app_font_regular = 2131230722;
				library_name = 2131230720;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private String () {
			}
		}
		
		public class Style {
			
			public static int PopupAnimation;
			
			public static int SegmentedControlButton;
			
			public static int Theme_PopupWindow;
			
			public static int Theme_PopupWindowTransparent;
			
			public static int Theme_Splash;
			
			static Style () {
				PopupAnimation = 2131296257;
				SegmentedControlButton = 2131296260;
				Theme_PopupWindow = 2131296258;
				Theme_PopupWindowTransparent = 2131296259;
				Theme_Splash = 2131296256;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Style () {
			}
		}
		
		public class Styleable {
			
			public static int[] CalendarGrid;
			
			public static int CalendarGrid_headerHeight;
			
			public static int[] CollectionControl;
			
			public static int CollectionControl_allowsSelection;
			
			public static int CollectionControl_footerLayout;
			
			public static int CollectionControl_hasFooter;
			
			public static int CollectionControl_hasHeader;
			
			public static int CollectionControl_hasSearchView;
			
			public static int CollectionControl_headerLayout;
			
			public static int CollectionControl_itemLayout;
			
			public static int CollectionControl_searchViewLayout;
			
			public static int CollectionControl_sectionLayout;
			
			public static int CollectionControl_selectedColor;
			
			public static int CollectionControl_spacing;
			
			public static int[] ConsortiumBinding;
			
			public static int ConsortiumBinding_binding;
			
			public static int ConsortiumBinding_subtitle;
			
			public static int ConsortiumBinding_title;
			
			public static int ConsortiumBinding_viewModel;
			
			public static int[] FlowLayout;
			
			public static int FlowLayout_flowGravity;
			
			public static int FlowLayout_flowHorizontalSpacing;
			
			public static int FlowLayout_flowVerticalSpacing;
			
			public static int[] ImageControl;
			
			public static int ImageControl_cropAlignment;
			
			public static int ImageControl_scaleType;
			
			public static int[] PagerControl;
			
			public static int PagerControl_deselectedIndicatorLayout;
			
			public static int PagerControl_offscreenPageLimit;
			
			public static int PagerControl_pageLayout;
			
			public static int PagerControl_pageMargin;
			
			public static int PagerControl_selectedIndicatorLayout;
			
			public static int[] PreviewControl;
			
			public static int PreviewControl_captureHorizontalScroll;
			
			public static int PreviewControl_childMatchParentHeight;
			
			public static int PreviewControl_childMatchParentWidth;
			
			public static int PreviewControl_containerWeight;
			
			public static int[] ProgressControl;
			
			public static int ProgressControl_animation;
			
			public static int[] RoundedFrameLayout;
			
			public static int RoundedFrameLayout_border_color;
			
			public static int RoundedFrameLayout_border_width;
			
			public static int RoundedFrameLayout_corner_radius;
			
			public static int RoundedFrameLayout_forceHardwareAccelerationOff;
			
			public static int[] SegmentedControl;
			
			public static int SegmentedControl_segmentHorizontalPadding;
			
			public static int SegmentedControl_segmentMaxWidth;
			
			public static int SegmentedControl_segmentMinWidth;
			
			public static int SegmentedControl_segmentSelectedColor;
			
			public static int SegmentedControl_segmentSelectedTextColor;
			
			public static int SegmentedControl_segmentUnSelectedColor;
			
			public static int SegmentedControl_segmentUnSelectedTextColor;
			
			public static int SegmentedControl_segmentVerticalPadding;
			
			public static int[] TimelineControl;
			
			public static int TimelineControl_dayFormat;
			
			public static int TimelineControl_direction;
			
			public static int[] TypeFaceControl;
			
			public static int TypeFaceControl_typeface;
			
			public static int[] VideoControl;
			
			public static int VideoControl_videoQuality;
			
			public static int VideoControl_videoUrl;
			
			public static int[] WebImageControl;
			
			public static int WebImageControl_animationResource;
			
			public static int WebImageControl_dimensionMatch;
			
			public static int WebImageControl_fadeIn;
			
			public static int WebImageControl_failed;
			
			public static int WebImageControl_lockDimension;
			
			public static int WebImageControl_messageColor;
			
			public static int WebImageControl_messageSize;
			
			public static int WebImageControl_showSpinner;
			
			public static int WebImageControl_uri;
			
			static Styleable () {
				CalendarGrid = new int[] {
					2130772019};
				CalendarGrid_headerHeight = 0;
				CollectionControl = new int[] {
					2130771993,
					2130771994,
					2130771995,
					2130771996,
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002,
					2130772003};
				CollectionControl_allowsSelection = 5;
				CollectionControl_footerLayout = 3;
				CollectionControl_hasFooter = 7;
				CollectionControl_hasHeader = 6;
				CollectionControl_hasSearchView = 8;
				CollectionControl_headerLayout = 2;
				CollectionControl_itemLayout = 0;
				CollectionControl_searchViewLayout = 4;
				CollectionControl_sectionLayout = 1;
				CollectionControl_selectedColor = 10;
				CollectionControl_spacing = 9;
				ConsortiumBinding = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971};
				ConsortiumBinding_binding = 2;
				ConsortiumBinding_subtitle = 1;
				ConsortiumBinding_title = 0;
				ConsortiumBinding_viewModel = 3;
				FlowLayout = new int[] {
					2130771972,
					2130771973,
					2130771974};
				FlowLayout_flowGravity = 2;
				FlowLayout_flowHorizontalSpacing = 0;
				FlowLayout_flowVerticalSpacing = 1;
				ImageControl = new int[] {
					2130771989,
					2130771990};
				ImageControl_cropAlignment = 0;
				ImageControl_scaleType = 1;
				PagerControl = new int[] {
					2130772020,
					2130772021,
					2130772022,
					2130772023,
					2130772024};
				PagerControl_deselectedIndicatorLayout = 2;
				PagerControl_offscreenPageLimit = 4;
				PagerControl_pageLayout = 0;
				PagerControl_pageMargin = 3;
				PagerControl_selectedIndicatorLayout = 1;
				PreviewControl = new int[] {
					2130772006,
					2130772007,
					2130772008,
					2130772009};
				PreviewControl_captureHorizontalScroll = 0;
				PreviewControl_childMatchParentHeight = 1;
				PreviewControl_childMatchParentWidth = 2;
				PreviewControl_containerWeight = 3;
				ProgressControl = new int[] {
					2130772018};
				ProgressControl_animation = 0;
				RoundedFrameLayout = new int[] {
					2130771975,
					2130771976,
					2130771977,
					2130771978};
				RoundedFrameLayout_border_color = 2;
				RoundedFrameLayout_border_width = 3;
				RoundedFrameLayout_corner_radius = 0;
				RoundedFrameLayout_forceHardwareAccelerationOff = 1;
				SegmentedControl = new int[] {
					2130772010,
					2130772011,
					2130772012,
					2130772013,
					2130772014,
					2130772015,
					2130772016,
					2130772017};
				SegmentedControl_segmentHorizontalPadding = 0;
				SegmentedControl_segmentMaxWidth = 7;
				SegmentedControl_segmentMinWidth = 6;
				SegmentedControl_segmentSelectedColor = 2;
				SegmentedControl_segmentSelectedTextColor = 4;
				SegmentedControl_segmentUnSelectedColor = 3;
				SegmentedControl_segmentUnSelectedTextColor = 5;
				SegmentedControl_segmentVerticalPadding = 1;
				TimelineControl = new int[] {
					2130772004,
					2130772005};
				TimelineControl_dayFormat = 1;
				TimelineControl_direction = 0;
				TypeFaceControl = new int[] {
					2130771979};
				TypeFaceControl_typeface = 0;
				VideoControl = new int[] {
					2130771991,
					2130771992};
				VideoControl_videoQuality = 1;
				VideoControl_videoUrl = 0;
				WebImageControl = new int[] {
					2130771980,
					2130771981,
					2130771982,
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988};
				WebImageControl_animationResource = 5;
				WebImageControl_dimensionMatch = 7;
				WebImageControl_fadeIn = 1;
				WebImageControl_failed = 6;
				WebImageControl_lockDimension = 8;
				WebImageControl_messageColor = 4;
				WebImageControl_messageSize = 3;
				WebImageControl_showSpinner = 2;
				WebImageControl_uri = 0;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Styleable () {
			}
		}
	}
}
