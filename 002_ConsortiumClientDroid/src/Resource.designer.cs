#pragma warning disable 1591

namespace Consortium.Client.Droid {
	
	
	/// <summary>
	///  Auto-generated resource class.
	///  Build actions:  AndroidResource
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010002
			public static int binding = 2130771970;
			
			// aapt resource value: 0x7f010009
			public static int border_color = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public static int border_width = 2130771978;
			
			// aapt resource value: 0x7f010007
			public static int corner_radius = 2130771975;
			
			// aapt resource value: 0x7f010006
			public static int flowGravity = 2130771974;
			
			// aapt resource value: 0x7f010004
			public static int flowHorizontalSpacing = 2130771972;
			
			// aapt resource value: 0x7f010005
			public static int flowVerticalSpacing = 2130771973;
			
			// aapt resource value: 0x7f010008
			public static int forceHardwareAccelerationOff = 2130771976;
			
			// aapt resource value: 0x7f010001
			public static int subtitle = 2130771969;
			
			// aapt resource value: 0x7f010000
			public static int title = 2130771968;
			
			// aapt resource value: 0x7f01000b
			public static int typeface = 2130771979;
			
			// aapt resource value: 0x7f010003
			public static int viewModel = 2130771971;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f060000
			public static int isTablet = 2131099648;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f070006
			public static int notification_red = 2131165190;
			
			// aapt resource value: 0x7f070001
			public static int xam_blue = 2131165185;
			
			// aapt resource value: 0x7f070002
			public static int xam_dark_blue = 2131165186;
			
			// aapt resource value: 0x7f070004
			public static int xam_gray = 2131165188;
			
			// aapt resource value: 0x7f070003
			public static int xam_green = 2131165187;
			
			// aapt resource value: 0x7f070005
			public static int xam_light_gray = 2131165189;
			
			// aapt resource value: 0x7f070000
			public static int xam_purple = 2131165184;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f080001
			public static int barbutton_notification_icon_size = 2131230721;
			
			// aapt resource value: 0x7f080000
			public static int drawer_notificationicon_size = 2131230720;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public static int consortium_icon_back = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int consortium_icon_drawer = 2130837505;
			
			// aapt resource value: 0x7f020002
			public static int consortium_icon_refresh = 2130837506;
			
			// aapt resource value: 0x7f020003
			public static int drawer_shadow_dark = 2130837507;
			
			// aapt resource value: 0x7f020004
			public static int drawer_shadow_light = 2130837508;
			
			// aapt resource value: 0x7f020005
			public static int fade_in = 2130837509;
			
			// aapt resource value: 0x7f020006
			public static int fade_in_nodelay = 2130837510;
			
			// aapt resource value: 0x7f020007
			public static int fade_out = 2130837511;
			
			// aapt resource value: 0x7f020008
			public static int fade_out_nodelay = 2130837512;
			
			// aapt resource value: 0x7f020009
			public static int no_slide = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public static int roundedRect = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public static int slide_down = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public static int slide_in = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public static int slide_in_up = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public static int slide_out = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public static int slide_out_up = 2130837519;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f050003
			public static int bar_left = 2131034115;
			
			// aapt resource value: 0x7f050005
			public static int bar_middle = 2131034117;
			
			// aapt resource value: 0x7f050004
			public static int bar_right = 2131034116;
			
			// aapt resource value: 0x7f050008
			public static int bar_shadow = 2131034120;
			
			// aapt resource value: 0x7f050007
			public static int bar_subtitle = 2131034119;
			
			// aapt resource value: 0x7f050006
			public static int bar_title = 2131034118;
			
			// aapt resource value: 0x7f05000c
			public static int consortium_drawer_content = 2131034124;
			
			// aapt resource value: 0x7f05000b
			public static int consortium_drawer_layout = 2131034123;
			
			// aapt resource value: 0x7f05000d
			public static int consortium_drawer_menu = 2131034125;
			
			// aapt resource value: 0x7f050002
			public static int customActionBar = 2131034114;
			
			// aapt resource value: 0x7f05000a
			public static int dialog_edittext_input = 2131034122;
			
			// aapt resource value: 0x7f050009
			public static int dialog_edittext_label = 2131034121;
			
			// aapt resource value: 0x7f050001
			public static int navbar_subtitle = 2131034113;
			
			// aapt resource value: 0x7f050000
			public static int navbar_title = 2131034112;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public static int consortium_actionbar = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int consortium_dialog_input = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int consortium_drawer = 2130903042;
			
			// aapt resource value: 0x7f030003
			public static int consortium_popover_view = 2130903043;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f040001
			public static int app_font_light = 2130968577;
			
			// aapt resource value: 0x7f040002
			public static int app_font_regular = 2130968578;
			
			// aapt resource value: 0x7f040000
			public static int library_name = 2130968576;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f090001
			public static int PopupAnimation = 2131296257;
			
			// aapt resource value: 0x7f090002
			public static int Theme_PopupWindow = 2131296258;
			
			// aapt resource value: 0x7f090003
			public static int Theme_PopupWindowTransparent = 2131296259;
			
			// aapt resource value: 0x7f090000
			public static int Theme_Splash = 2131296256;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			// aapt resource value: { 0x7f010000,0x7f010001,0x7f010002,0x7f010003 }
			public static int[] ConsortiumBinding = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971};
			
			// aapt resource value: 2
			public static int ConsortiumBinding_binding = 2;
			
			// aapt resource value: 1
			public static int ConsortiumBinding_subtitle = 1;
			
			// aapt resource value: 0
			public static int ConsortiumBinding_title = 0;
			
			// aapt resource value: 3
			public static int ConsortiumBinding_viewModel = 3;
			
			// aapt resource value: { 0x7f010004,0x7f010005,0x7f010006 }
			public static int[] FlowLayout = new int[] {
					2130771972,
					2130771973,
					2130771974};
			
			// aapt resource value: 2
			public static int FlowLayout_flowGravity = 2;
			
			// aapt resource value: 0
			public static int FlowLayout_flowHorizontalSpacing = 0;
			
			// aapt resource value: 1
			public static int FlowLayout_flowVerticalSpacing = 1;
			
			// aapt resource value: { 0x7f010007,0x7f010008,0x7f010009,0x7f01000a }
			public static int[] RoundedFrameLayout = new int[] {
					2130771975,
					2130771976,
					2130771977,
					2130771978};
			
			// aapt resource value: 2
			public static int RoundedFrameLayout_border_color = 2;
			
			// aapt resource value: 3
			public static int RoundedFrameLayout_border_width = 3;
			
			// aapt resource value: 0
			public static int RoundedFrameLayout_corner_radius = 0;
			
			// aapt resource value: 1
			public static int RoundedFrameLayout_forceHardwareAccelerationOff = 1;
			
			// aapt resource value: { 0x7f01000b }
			public static int[] TypeFaceControl = new int[] {
					2130771979};
			
			// aapt resource value: 0
			public static int TypeFaceControl_typeface = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
