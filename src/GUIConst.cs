/*
 * Holds the fixed captions, messages, scene names, style names, asset paths and layout rectangles
 * for the immediate-mode GUI. All positions are in a virtual 800x450 space; GUI_MATRIX scales that
 * space to the real screen and GUI_MATRIX_INV maps screen input back into it. Most rectangles are
 * built on first read and kept in private static fields, with a zero width (or x) meaning "not
 * built yet", so their values stay fixed for the rest of the run. TIMER and MF_MUSIC_INFO_RECT are
 * rebuilt on every read because they depend on IsAds and on the current scene. Resolution latches
 * the screen size on first use and derives lower sizes from it, and DPI combines that latched
 * width with the live screen width to size the ad banner, which in turn places the retry info box.
 */
using UnityEngine;

/// <summary>
/// Names are preceded with:
/// 
/// p_		(arguments),
/// s_		(static variables),
/// m_		(member variables),
/// NOTHING - (readonly properties)
/// 
/// </summary>
public static class GUIConst {

	#region References to GUI things

	/// <summary>
	/// Button captions; a "\n" inside a caption makes the drawn label wrap onto a second line.
	/// </summary>
	public static class ButtonNames {
		public const string BUY_FULL_GAME = "BUY" + "\n" + "make me happy ;)";
		public const string BUY_WITH_PRIZE_SPACER = "Buy         $";
		public const string SHOP = "Shop";
		public const string CONTINUE = "Continue";
		public const string WATCH_REPLAY = "Watch Replay";
		public const string BACK_TO_MAIN_MENU = "Back to Main Menu";
		public const string BACK_TO_MENU = "Back to Menu";
		public const string SET_GHOST = "Set Ghost";
		public const string RESTART_LEVEL = "Restart Level";
		public const string REPLAY_PAUSE = "Pause";
		public const string REPLAY_CONTINUE = "Play";
		public const string REPLAY_STOP = "Exit Replay";
		public const string RATE = "Rate :)";
		public const string REMIND_ME_LATER = "Remind me later";
		public const string NO_THANKS = "No, thanks!";
		public const string OK = "Ok";
		public const string CONNECT = "Connect";
		/// <summary>
		/// The three store share captions differ only in their second line, which names the
		/// platform version being shared; FACEBOOK_SHARE_PAGE shares the game page instead.
		/// </summary>
		public const string FACEBOOK_SHARE_AMAZON = "Share" + "\n" + "Amazon version";
		public const string FACEBOOK_SHARE_ANDROID = "Share" + "\n" + "Android version";
		public const string FACEBOOK_SHARE_IOS = "Share" + "\n" + "iOS version";
		public const string FACEBOOK_SHARE_PAGE = "Share page" + "\n" + "Freebord-Game";
	}

	/// <summary>
	/// User-facing message texts; like the captions, embedded line breaks decide how many lines a
	/// label shows.
	/// </summary>
	public static class Messages {
		public const string SELECT = "Select";
		public const string SELECTED = "Selected";
		public const string DOWNLOADING = "Downloading";

		public const string ON_INVALID_EMAIL = "Please enter" + "\n" + "a valid e-mail address!";

		public const string FAIL_GRABED_LANDING = "Release the grab before landing!";
		public const string CHECK_INTERNET_MULTILINE = "Error" + "\n" + "\n" + "Please check" + "\n" + "your internet connection!";
		public const string CHECK_INTERNET = "Please check your internet connection!";
		public const string RESTART_GAME_TO_APPLY_CHANGES = "Please restart game" + "\n" +	"to apply all changes!";

		// loading messages
		public const string UNLOADING_LEVEL = "\n\nLOADING..." + "\n" + "clearing memory" + "\n";
		public const string LOADING_ON_RESTART = "\n" + "LOADING...";
		/// <summary>
		/// Each of these loading texts starts with two line breaks and ends with one, so the text
		/// sits lower inside its box with the step name on its own line; LOADING_ON_RESTART has a
		/// single leading break and no step line.
		/// </summary>
		public const string LOADING_SCREEN_FX = "\n\nLOADING..." + "\n" + "screen FX" + "\n";
		public const string LOADING_QUALITY = "\n\nLOADING..." + "\n" + "preparing game" + "\n";
		public const string LOADING_OBJECTS = "\n\nLOADING..." + "\n" + "loading objects" + "\n";
		public const string LOADING_SHADERS = "\n\nLOADING..." + "\n" + "loading shaders" + "\n";
		public const string LOADING_LEVEL = "\n\nLOADING..." + "\n" + "loading level" + "\n";
		// loading messages END

		public const string SHOP_OFFER_MESSAGE = "New stuff available! Wanna buy?";

		// facebook
		public const string FACEBOOK_SHARE_DIALOG_NAME_AMAZON = "Mad Freebording on Amazon for FREE!";
		/// <summary>
		/// NAME and LINK constants come in pairs, one pair per share target, matching the four
		/// share captions in ButtonNames; the description and image constants below are shared by
		/// all of them.
		/// </summary>
		public const string FACEBOOK_SHARE_DIALOG_LINK_AMAZON = "http://www.amazon.com/gp/mas/dl/android?p=com.FreebordGame.MadFreebordingFree";
		public const string FACEBOOK_SHARE_DIALOG_NAME_ANDROID = "Mad Freebording on Android for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_ANDROID = "https://play.google.com/store/apps/details?id=com.FreebordGame.MadFreebordingFree";
		public const string FACEBOOK_SHARE_DIALOG_NAME_IOS = "Mad Freebording on iOS for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_IOS = "https://itunes.apple.com/app/mad-freebording-snowboarding/id649387920?mt=8";
		public const string FACEBOOK_SHARE_DIALOG_NAME_PAGE = "Mad Freebording Android,iOS,Web for FREE!";
		public const string FACEBOOK_SHARE_DIALOG_LINK_PAGE = "http://www.game-site.example/";
		public const string FACEBOOK_SHARE_DESCRIPTION = "Snowboard the streets! Over 30 missions on 18 realistic levels, large variety of clothes and items. Ride, level up, improve your skills and customize your clothes!"; 
		public const string FACEBOOK_SHARE_IMAGE_LINK = "http://www.game-site.example/images/img-genesis/content/MF_Main_300w.png";

		public const string FACEBOOK_INVITE_TITLE = "Come play Mad Freebording!";
		public const string FACEBOOK_INVITE_TEXT = "Mad Freebording is a skating game and we can fight for highscores!";
		public const string FACEBOOK_LOGIN_FAILED = "Sorry," + "\n" + "facebook login failed," + "\n" + "please try again!";
		// facebook END
	}

	/// <summary>
	/// The path ends with a slash, so callers append the file name without adding a separator.
	/// </summary>
	public static class ResourcePaths {
		public const string LEVEL_PREVIEW = "Textures/Level Preview/";
	}

	/// <summary>
	/// Scene names, matched by exact string in the switches below; a name that differs even in case
	/// falls into each method's default branch.
	/// </summary>
	public static class Levels {

		/// <summary>
		/// Together with MENU, these two scenes are the ones MF_MUSIC_INFO_RECT treats as menu
		/// scenes.
		/// </summary>
		public const string _LOADING_SCENE = "_LoadingScene";
		public const string _START = "_Start";
		public const string MENU = "Menu";
		public const string FLACHT = "Flacht";
		public const string LAUSANNE = "Lausanne";
		public const string MINI_GAME_BOWLING = "Bowling";
		public const string MINI_GAME_DARTS = "Darts";
		public const string MINI_GAME_HIGH_JUMP = "High Jump";
		public const string MINI_GAME_LONG_JUMP = "Long Jump";
		public const string SAN_FRANCISCO = "San Francisco";
		public const string CITY_OF_DARKNESS = "City of Darkness";
		public const string BIG_PARK = "Big Park";
		public const string FREEBORD_CITY = "Freebord City";
		public const string STAIRWAY_STREET = "Stairway Street";
		public const string MEGA_PARK = "Mega Park";
		public const string PETIT_PARK = "Petit Park";
		public const string CRAZY_HILLS = "Crazy Hills";
		public const string THE_LOOP = "The Loop";
		public const string THE_PEAK = "The Peak";
		public const string CRAZY_ROAD = "Crazy Road";
		public const string THE_MOUNTAIN = "The Mountain";
		public const string STORY_1 = "story_1";
		
		/// <summary>
		/// Only FLACHT maps to TRICK and only LAUSANNE, SAN_FRANCISCO and FREEBORD_CITY map to
		/// RACE; every other name, including the mini games and the menu scenes, returns UNDEFINED.
		/// </summary>
		public static GUILevelCreator.GUIType GetDefaultType(string levelName) {
			switch (levelName) {
				case FLACHT:
					return GUILevelCreator.GUIType.TRICK;
				case LAUSANNE:
				case SAN_FRANCISCO:
				case FREEBORD_CITY:
					return GUILevelCreator.GUIType.RACE;
				default:
					return GUILevelCreator.GUIType.UNDEFINED;
			}
		}

		#region DESCRIPTIONS

		/// <summary>
		/// Five scenes have their own text; every other name, including an unknown or null one,
		/// gets the generic fallback line.
		/// </summary>
		public static string GetDescription(string levelName) {
			switch (levelName) {
				case FLACHT:
					return "Industrial area in german city Flacht. No residents, no rules, no police!";
				case LAUSANNE:
					return "Steep street through a swiss forest near the city Lausanne.";
				case SAN_FRANCISCO:
					return "Most epic and famous freebording street in San Francisco, the city where freebording was invented.";
				case MINI_GAME_BOWLING:
					return "Probably the biggest bowling alley in the world!";
				case MINI_GAME_DARTS:
					return "Surely the biggest dart board in the universe!";
				default:
					return "Fancy level from 'Freebord The Game' =)";
			}
		}

		#endregion

		/// <summary>
		/// Requirements rise in tiers: 0 for the four listed starting levels, then 8, 10, 12 and
		/// 15; unlisted names such as the mini games and STORY_1 fall to the default and also
		/// return 0, the same as the starting levels.
		/// </summary>
		public static int GetLevelRequirement(string levelName) {
			switch (levelName) {

				case FLACHT:
				case LAUSANNE:
				case SAN_FRANCISCO:
				case FREEBORD_CITY:
					return 0;
				case STAIRWAY_STREET:
				case MEGA_PARK:
					return 8;
				case PETIT_PARK:
				case CRAZY_HILLS:
				case THE_LOOP:
					return 10;
				case THE_PEAK:
				case CRAZY_ROAD:
					return 12;
				case THE_MOUNTAIN:
					return 15;
				default:
					return 0;
			}
		}
	}

	/// <summary>
	/// Cache behind FBGUISkin; it stays null until the skin loads.
	/// </summary>
	private static GUISkin s_fbGUISkin;

	/// <summary>
	/// Platforms that have an icon in Textures; GetPlatformIcon maps each value to one.
	/// </summary>
	public enum Platform {
		PC,
		ANDROID,
		IOS,
		WINDOWS_PHONE,
		WINDOWS_TABLET
	}

	/// <summary>
	/// These getters do no caching: every read calls Resources.Load again, and a missing asset
	/// gives null.
	/// </summary>
	public static class Textures {
		public static Texture2D MF_HEADING_SHOP { get { return (Texture2D) Resources.Load("Textures/Adds/FBGermany"); } }
		public static Texture2D MF_HEADING { get { return (Texture2D) Resources.Load("Textures/MadFreebordingText"); } }
		public static Texture2D MF_ICON_CHECK { get { return (Texture2D)Resources.Load("Textures/IconCheck"); } }
		public static Texture2D MF_ICON_LOCK { get { return (Texture2D)Resources.Load("Textures/IconLock"); } }
		public static Texture2D MF_ICON_STAR { get { return (Texture2D)Resources.Load("Textures/IconStar"); } }
		public static Texture2D ICON_PC { get { return (Texture2D) Resources.Load("Textures/Adds/PCSmall"); } }
		public static Texture2D ICON_ANDROID { get { return (Texture2D) Resources.Load("Textures/Adds/AndroidSmall"); } }
		public static Texture2D ICON_IPHONE { get { return (Texture2D) Resources.Load("Textures/Adds/AppleSmall"); } }
		public static Texture2D ICON_WINDOWS_PHONE { get { return (Texture2D) Resources.Load("Textures/Adds/WinPhoneSmall"); } }
		public static Texture2D ICON_WINDOWS_TABLET { get { return (Texture2D) Resources.Load("Textures/Adds/WinTabletSmall"); } }
	}

	public static class Sounds {
		public static AudioClip BTN_CLICK { get { return (AudioClip) Resources.Load("Sound/GUI/8000__sounduser1__cf_FX_bloibb"); } }
		public static AudioClip BTN_OVER { get { return (AudioClip) Resources.Load("Sound/GUI/26777__sounduser2__btn402"); } }
		/// <summary>
		/// SCORE has no clip of its own and returns the same clip as BTN_OVER.
		/// </summary>
		public static AudioClip SCORE { get { return BTN_OVER; } }
		public static AudioClip SCORE_HARD { get { return (AudioClip) Resources.Load("Sound/Misc/35748__sounduser3__CROWD_NOISE_IN_SMALL_VENUE_001"); } }
	}

	/// <summary>
	/// Each cached rectangle here is built on first read and its width checked against 0
	/// afterwards; because every width is a nonzero constant, each is computed once, and later
	/// changes to the values it was built from do not move it.
	/// </summary>
	public static class Rects {
		private static Rect s_levelPreview;
		public static Rect LEVEL_PREVIEW {
			get {
				// Sits 10 units under the window title: MF_WINDOW_TITLE_RECT.yMax is 10 + 40 = 50,
				// giving Rect(305, 60, 300, 300).
				if (s_levelPreview.width == 0) {
					s_levelPreview = new Rect(305, MF_WINDOW_TITLE_RECT.yMax + 10, 300, 300);
				}
				return s_levelPreview;
			}
		}

		private static Rect s_fullScreenOversized;
		public static Rect FULL_SCREEN_OVERSIZED {
			get {
				if (s_fullScreenOversized.width == 0) {
					// Extends 2 units past each screen edge: Rect(-2, -2, 804, 454).
					s_fullScreenOversized = new Rect(-2, -2, SCREEN_WIDTH+2+2, SCREEN_HEIGHT+2+2);
				}
				return s_fullScreenOversized;
			}
		}

		private static Rect s_fullScreen;
		public static Rect FULL_SCREEN {
			get {
				if (s_fullScreen.width == 0) {
					s_fullScreen = new Rect(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT);
				}
				return s_fullScreen;
			}
		}

		
		private static Rect s_loadingMsg;
		public static Rect LOADING_MSG {
			get {
				if (s_loadingMsg.width == 0) {
					// Centred in 800x450: x = 400 - 104 = 296, y = 225 - 40 = 185, giving
					// Rect(296, 185, 208, 80).
					s_loadingMsg = new Rect(
						SCREEN_WIDTH / 2 - LOADING_MSG_WIDTH / 2,
						SCREEN_HEIGHT / 2 - LOADING_MSG_HEIGHT / 2 ,
						LOADING_MSG_WIDTH, LOADING_MSG_HEIGHT);
				}
				return s_loadingMsg;
			}
		}

		
		private static Rect s_gameTip;
		public static Rect GAME_TIP {
			get {
				if (s_gameTip.width == 0) {
					// Gives Rect(10, 340, 780, 80), a strip above the bottom edge with a 30-unit
					// gap beneath it.
					s_gameTip = new Rect(PADDING, SCREEN_HEIGHT - 110, SCREEN_WIDTH - 20, 80);
				}
				return s_gameTip;
			}
		}

		/// <summary>
		/// Not cached, because IsAds can change at runtime. With ads the timer sits at x = 125;
		/// without ads it is centred, x = 400 - 67.5 = 332.5.
		/// </summary>
		public static Rect TIMER {
			get {
				return GUIConst.IsAds ? 
					new Rect(125, PADDING, 135, 40)
					: new Rect(SCREEN_WIDTH / 2f - 135 / 2f, PADDING, 135, 40);
			}
		}
		
		private static Rect s_score;
		public static Rect SCORE {
			get {
				if (s_score.width == 0) {
					// SCORE (y = 370) and TRICK_NAME (y = 410) stack as two 40-high full-width
					// rows that end at the bottom edge.
					s_score = new Rect(0, SCREEN_HEIGHT - 80, SCREEN_WIDTH, 40);
				}
				return s_score;
			}
		}
		
		private static Rect s_trickName;
		public static Rect TRICK_NAME {
			get {
				if (s_trickName.width == 0) {
					s_trickName = new Rect(0, SCREEN_HEIGHT - 40, SCREEN_WIDTH, 40);
				}
				return s_trickName;
			}
		}

		private static Rect s_levelBoxRect;
		public static Rect LEVEL_BOX_RECT {
			get {
				if (s_levelBoxRect.width == 0) {
					// The x value puts the right edge at UtilityGUI.ButtonLeft - 10, because x +
					// 430 = 20 + ButtonLeft - 460 + 430. The value is read once, so a later change
					// to ButtonLeft does not move the box.
					s_levelBoxRect = new Rect(PADDING * 2 + (UtilityGUI.ButtonLeft - 30 - 430), PADDING, 430, 430);
				}
				return s_levelBoxRect;
			}
		}

		private static Rect s_backButton;
		public static Rect BACK_BUTTON {
			get {
				if (s_backButton.width == 0) {
					// Bottom-right corner: x = 800 - 165 - 20 = 615, y = 450 - 40 - 10 = 400.
					s_backButton = new Rect(SCREEN_WIDTH - BTN_WIDTH - 2 * PADDING, SCREEN_HEIGHT - BTN_HEIGHT - PADDING, BTN_WIDTH, BTN_HEIGHT);
				}
				return s_backButton;
			}
		}

		private static Rect s_popupFacebookShareRect;
		public static Rect POPUP_FACEBOOK_SHARE_RECT {
			get {
				if (s_popupFacebookShareRect.width == 0) {
					// x = 400 - 232.5 = 167.5, and y uses integer halves, 225 - 120 - 13 = 92, so
					// the box sits 13 units above true centre.
					s_popupFacebookShareRect = new Rect(
						SCREEN_WIDTH / 2f - 465 / 2f,
						SCREEN_HEIGHT / 2 - GUIConst.POPUP_FACEBOOK_SHARE_HEIGHT / 2 - 13,
						465, POPUP_FACEBOOK_SHARE_HEIGHT);
				}
				return s_popupFacebookShareRect;
			}
		}
		
		private static Rect s_retryWWWInfoBoxRect;
		public static Rect RETRY_WWW_INFO_BOX {
			get {
				if (s_retryWWWInfoBoxRect.width == 0) {
					// Depends on ADS_BANNER_PIXEL_HEIGHT, which comes from DPI at the time of the
					// first read; with a DPI of 160 the banner height is 50, so y = 40, giving
					// Rect(756, 40, 46, 38), which runs 2 units past the right edge.
					s_retryWWWInfoBoxRect = new Rect(
						SCREEN_WIDTH - 44,
						GUIConst.ADS_BANNER_PIXEL_HEIGHT * 0.8f, 46, 38);
				}
				return s_retryWWWInfoBoxRect;
			}
		}
		
		private static Rect s_retryWWWInfoExpandBtnOpened;
		public static Rect RETRY_WWW_INFO_EXPAND_BTN_OPENED {
			get {
				if (s_retryWWWInfoExpandBtnOpened.width == 0) {
					// Placed left of the info box and aligned to its bottom: x = 756 - 27 = 729
					// (overlapping the box by one unit), y = 78 - 28 = 50 in the DPI 160 case.
					s_retryWWWInfoExpandBtnOpened = new Rect(RETRY_WWW_INFO_BOX.xMin - 27,
					                                         RETRY_WWW_INFO_BOX.yMax - 28, 28, 28);
				}
				return s_retryWWWInfoExpandBtnOpened;
			}
		}
		
		private static Rect s_retryWWWInfoExpandBtnClosed;
		public static Rect RETRY_WWW_INFO_EXPAND_BTN_CLOSED {
			get {
				if (s_retryWWWInfoExpandBtnClosed.width == 0) {
					// Same x as the opened button, but aligned to the box's top edge instead of
					// its bottom.
					s_retryWWWInfoExpandBtnClosed = new Rect(RETRY_WWW_INFO_BOX.xMin - 27,
					                                         RETRY_WWW_INFO_BOX.yMin, 28, 28);
				}
				return s_retryWWWInfoExpandBtnClosed;
			}
		}
		
		private static Rect s_retryWWWInfoBoxExpandedRect;
		public static Rect RETRY_WWW_INFO_BOX_EXPANDED {
			get {
				if (s_retryWWWInfoBoxExpandedRect.width == 0) {
					// Drops below the info box, right-aligned to the screen: Rect(635, yMax of the
					// box, 165, 52).
					s_retryWWWInfoBoxExpandedRect = new Rect(SCREEN_WIDTH - 165,
					                                         RETRY_WWW_INFO_BOX.yMax, 165, 52);
				}
				return s_retryWWWInfoBoxExpandedRect;
			}
		}
		
		private static Rect s_serverMessageBeforeLoginRect;
		public static Rect SERVER_MESSAGE_BEFORE_LOGIN {
			get {
				if (s_serverMessageBeforeLoginRect.width == 0) {
					// Fills the space to the right of the window title: the title's xMax is 482.5,
					// so x = 492.5 and width = 800 - 482.5 - 20 = 297.5, leaving PADDING at the
					// right edge.
					s_serverMessageBeforeLoginRect = new Rect(MF_WINDOW_TITLE_RECT.xMax + PADDING, PADDING,
					                                          SCREEN_WIDTH - MF_WINDOW_TITLE_RECT.xMax - PADDING*2, // not pretty but ok :)
					                                          100);
				}
				return s_serverMessageBeforeLoginRect;
			}
		}
	}

	/// <summary>
	/// Latches the screen size seen on first use as the "high" resolution and derives low and
	/// medium sizes from it; -1 in the fields means not latched yet.
	/// </summary>
	public static class Resolution {
		private static int s_defResW = -1;
		private static int s_defResH = -1;

		/// <summary>
		/// Both dimensions are sampled together whenever either is unset, so DEF_X and DEF_Y always
		/// come from the same screen reading.
		/// </summary>
		private static void saveDefRes() {
			if (s_defResW == -1 || s_defResH == -1) {
				s_defResW = Screen.width;
				s_defResH = Screen.height;
			}
		}

		/// <summary>
		/// Clears the latch; the next read of DEF_X or DEF_Y samples Screen again. Until this is
		/// called, screen size changes do not affect any value here.
		/// </summary>
		public static void ForceRecalculate() {
			s_defResW = -1;
			s_defResH = -1;
		}

		public static int DEF_X {
			get {
				saveDefRes();
				
				return s_defResW;
			}
		}

		public static int DEF_Y {
			get {
				saveDefRes();
				
				return s_defResH;
			}
		}

		/// <summary>
		/// Picks the larger of two ratios so the low size is at least 480 wide and 320 high.
		/// Example: 1920x1080 gives max(0.25, 0.2963) = 0.2963.
		/// </summary>
		private static float LOW_RES_FACTOR {
			get {
				return Mathf.Max(480.0f / DEF_X, 320.0f / DEF_Y);
			}
		}

		/// <summary>
		/// Halfway between the low factor and full size; for 1920x1080 that is (0.2963 + 1) / 2 =
		/// 0.6481.
		/// </summary>
		private static float MED_RES_FACTOR {
			get {
				return Mathf.Lerp(LOW_RES_FACTOR, 1.0f, 0.5f);
			}
		}

		public static int LOW_W {
			get {
				// Adding 0.5 before the int cast rounds to the nearest whole pixel for positive
				// values: 1920 * 0.2963 + 0.5 = 569.39 becomes 569, and the height gives 320.
				return (int)(DEF_X * LOW_RES_FACTOR + 0.5f);
			}
		}

		public static int LOW_H {
			get {
				return (int)(DEF_Y * LOW_RES_FACTOR + 0.5f);
			}
		}

		public static int MED_W {
			get {
				// For 1920x1080 the medium size comes out as 1244x700.
				return (int)(DEF_X * MED_RES_FACTOR + 0.5f);
			}
		}
		
		public static int MED_H {
			get {
				return (int)(DEF_Y * MED_RES_FACTOR + 0.5f);
			}
		}

		/// <summary>
		/// Formatted as width, "x", height, for example "569x320".
		/// </summary>
		public static string LOW_STRING {
			get {
				return LOW_W + "x" + LOW_H;
			}
		}

		public static string MED_STRING {
			get {
				return MED_W + "x" + MED_H;
			}
		}

		public static string HIGH_STRING {
			get {
				return DEF_X + "x" + DEF_Y;
			}
		}
	}

	/// <summary>
	/// Style names looked up in the skin by string; each must match a style defined in FBGUISkin,
	/// or a built-in style name.
	/// </summary>
	public static class Styles {
		public const string GHOST_TEXT = "GhostText";
		/// <summary>
		/// "label" is the skin's built-in label style.
		/// </summary>
		public const string DEFAULT_LABEL = "label";
		public const string DEBUG = "Debug";

		public const string CREDITS_SMALL = "CreditsSmall"; // for gui
		public const string TRICK_NAME = "TrickName";
		public const string TRICK_SCORE_32_GREEN = "TrickScore32Green";
		public const string TRICK_SCORE_32_YELLOW = "TrickScore32Yellow";
		public const string TRICK_SCORE_LEVEL_END_BOX = "TrickScoreLevelEndBox";

		public const string LINK = "Link";

		public const string TIMER_RED = "TimerRed";
		public const string TIMER_YELLOW = "TimerYellow";
		public const string TIMER_FINISHED = "TimerFinished";
		public const string TIMER_TIME_OUT = "TimerTimeOut";
		public const string TIMER_TIME = "Timer";

		/// <summary>
		/// The constant's name and the style it points to differ; the string value is what the skin
		/// lookup uses.
		/// </summary>
		public const string FRIEND_BOX = "TextMiddleLeft23Green";

		public const string SCORE_LEFT = "ScoreLeft";
		public const string SCORE_RIGHT = "ScoreRight";
		public const string SCORE_REPLAY_BTN = "ScoreReplayBtn";

		public const string INPUT_BOX_LABEL = "InputBoxLabel";

		public const string CONTROLS_KEY_DOWN_LABEL = "ControlsKeyDownLabel";
		public const string CONTROLS_KEY_LABEL = "ControlsKeyLabel";
		public const string CONTROLS_RL_BTN = "ControlsRLbtn";
		public const string CONTROLS_NAME_LABEL = "ControlsNameLabel";
		public const string CONTROLS_IMG_OVERLAY = "ControlsImgOverlay";

		public const string ITEM_DESCRIPTION = "ItemDescription";
		public const string ITEM_TOOLTIP = "ItemTooltip";

		public const string INVISIBLE = "Invisible";

		public const string BUTTON_CTRL_MODE = "ButtonCtrlMode";
		public const string JOYSTICK_CTRL_MODE = "TouchCtrlMode";
		public const string TILT_CTRL_MODE = "TiltCtrlMode";
		public const string KEYBOARD_CTRL_MODE = "KeyboardCtrlMode";

		public const string LOADING_LEVEL = "LoadingLevel";
		public const string GAME_TIP = "GameTip";
		public const string BLACK_SCREEN = "BlackScreen";
		public const string LEFT_SKILL_POINTS_BTN = "LeftSkillPointsBtn";
		public const string BOOST_SKILL_POINTS = "BoostSkillPoints";
		public const string LEVEL_AND_XP_INFO = "LevelAndXPInfo";
		public const string MONEY_INFO = "MoneyInfo";
		public const string MUSIC_INFO = "MusicInfo";
		public const string MUSIC_INFO_ERROR = "MusicInfoError";
		public const string BOX_WITH_RED_BIG_TEXT = "BoxWithRedBigText";
		public const string BOX_WITH_HEADING = "BoxWithHeading";
		public const string BOX_HEADING_SEPARATOR_LINE = "BoxHeadingSeparatorLine";
		public const string WINDOW_TITLE = "WindowTitle";
		public const string POPUP_HEAD = "PopupHead";
		public const string POPUP_HEAD_FAIL= "PopupHeadFail";
		public const string POPUP_TEXT = "PopupText";
		public const string POPUP_TEXT_FAIL= "PopupTextFail";
		public const string POPUP_TEXT_BIG = "PopupTextBig";
		public const string POPUP_TEXT_BIG_FAIL = "PopupTextBigFail";
		public const string MISSION_TEXT = "MissionText";
		public const string MISSION_TEXT_BIG = "MissionTextBig";
		public const string MISSION_TEXT_FAIL = "MissionTextFail";
		public const string MISSION_TEXT_FAIL_BIG = "MissionTextFailBig";
		public const string LEVEL_TYPE = "LevelType";
		public const string LEVEL_FREE_PLAY = "LevelFreePlay";
		public const string LEVEL_MISSION = "LevelMission";
		
		public const string ITEM_ICON_SHORT_DESCRIPTION = "ItemIconShortDescription";

		public const string FACEBOOK_BUTTON = "FacebookButton";
		public const string FACEBOOK_BUTTON_DESCRIPTION = "FacebookButtonDescrText";
		public const string FACEBOOK_LOGO = "FacebookLogo";
		public const string FACEBOOK_INFO_BOX = "FacebookInfoBox";
		public const string FACEBOOK_REWARD = "FacebookReward";

		public const string SHOP_OWNED_TEXT = "ShopOwnedText";

		public const string CLOSE_BTN = "CloseButton";
		/// <summary>
		/// These match the built-in vertical scrollbar button style names of a GUISkin.
		/// </summary>
		public const string SCROLL_DOWN_BUTTON = "verticalscrollbardownbutton";
		public const string SCROLL_UP_BUTTON = "verticalscrollbarupbutton";
	}

	public static class Tooltips {
		public const string HOVER_ITEM = "0";
	}

	/// <summary>
	/// Loaded from Resources on first access and cached. If the load returns null, the field stays
	/// null and the load is tried again on the next read.
	/// </summary>
	public static GUISkin FBGUISkin {
		get {
			if (s_fbGUISkin == null) {
				s_fbGUISkin = (GUISkin)Resources.Load("FBGUISkin");
			}

			return s_fbGUISkin;
		}
	}
	#endregion

	#region GUI Rendering

	#region Platform

	/// <summary>
	/// PC, and any value not listed in the switch, falls through to the PC icon.
	/// </summary>
	public static Texture2D GetPlatformIcon(Platform pPlatform) {
		switch (pPlatform) {
			case Platform.ANDROID:
				return GUIConst.Textures.ICON_ANDROID;
			case Platform.IOS:
				return GUIConst.Textures.ICON_IPHONE;
			case Platform.WINDOWS_PHONE:
				return GUIConst.Textures.ICON_WINDOWS_PHONE;
			case Platform.WINDOWS_TABLET:
				return GUIConst.Textures.ICON_WINDOWS_TABLET;
		}

		return GUIConst.Textures.ICON_PC;
	}

	/// <summary>
	/// Returns ANDROID regardless of the device it runs on.
	/// </summary>
	public static Platform GetPlatform() {
		return Platform.ANDROID;
	}

	#endregion

	/// <summary>
	/// Transforms native 800x450 resolution to actual device resolution.
	/// Render with this matrix. Call GUIUtility.ScaleAroundPivot( screenScale, new Vector2( screenScale.y / 2, 0.0f ) );		
	/// </summary>
	public static Matrix4x4 GUI_MATRIX {
		// Scale factors map the 800x450 layout to the real screen. Example: 1920x1080 gives (2.4,
		// 2.4), and 1280x800 gives (1.6, 1.78), so the aspect ratio is not preserved. A near-zero
		// screen size falls back to identity rather than a degenerate scale.
		get {
			Vector2 screenScale = new Vector2(Screen.width / 800.0f, Screen.height / 450.0f);
			
			if (screenScale.magnitude > 0.01f) {
				return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(screenScale.x, screenScale.y, 1.0f));
			} else {
				return Matrix4x4.identity;
			}
		}
	}

	/// <summary>
	/// Transform touch etc back to 800x450
	/// </summary>
	public static Matrix4x4 GUI_MATRIX_INV {
		// Uses the reciprocals of the GUI_MATRIX factors, so multiplying a screen point by this
		// matrix gives its position in 800x450 space; for a 1920x1080 screen a touch at x = 960
		// maps to x = 400.
		get {
			Vector2 screenScale = new Vector2(Screen.width / 800.0f, Screen.height / 450.0f);
			
			if (screenScale.magnitude > 0.01f) {
				return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1.0f / screenScale.x, 1.0f / screenScale.y, 1.0f));
			} else {
				return Matrix4x4.identity;
			}
		}
	}

	/// <summary>
	/// Opaque dark grey; a new Color is created on each read.
	/// </summary>
	public static Color DISABLED_COLOR {
		get {
			return new Color(0.2f,0.2f,0.2f,1f);
		}
	}

	/// <summary>
	/// Defaults to false. TIMER reads it on every access, while cached rectangles built from it
	/// would not update.
	/// </summary>
	public static bool IsAds { get; set; }
	
	#region Screen size
	
	/// <summary>
	/// Calculated dpi based on 800x450 aspect ratio. The bigger the screen is, the higher dpi.
	/// </summary>
	/// <value>The Calculated DPI</value>
	public static float DPI {
		// factor compares the live screen width with the latched DEF_X, so it drops below 1 after
		// switching to a lower resolution. Screen.dpi is 0 when the platform cannot report it, so
		// the product is 0 and 160 is used instead. Example: dpi 320 at full width gives 320.
		get {
			float factor = (float)Screen.width / Resolution.DEF_X;
			
			float calculatedDpi = Screen.dpi * factor; // hack for not set dpi - we're using default (non-retina) version
			if (calculatedDpi == 0) {
				calculatedDpi = 160; // hack cont.
			}
			
			return calculatedDpi;
		}
	}
	
	/// <summary>
	/// Scales a 320x50 banner by DPI / 160, so at DPI 320 the banner is 640 wide and the height
	/// below is 100.
	/// </summary>
	public static float ADS_BANNER_PIXEL_WIDTH {
		get {
			return 320f * (DPI / 160f);
		}
	}
	
	public static float ADS_BANNER_PIXEL_HEIGHT {
		get {
			return 50f * (DPI / 160f);
		}
	}

	#endregion

	#region Prepared values

	public const string FACEBOOK_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
	/// <summary>
	/// The virtual layout size that every rectangle in this class is expressed in and GUI_MATRIX
	/// scales from.
	/// </summary>
	public const int SCREEN_WIDTH = 800;
	public const int SCREEN_HEIGHT = 450;
	
	public const int LEVEL_MENU_BOX_WIDTH = 110;
	public const int OVERLAY_IMG_BORDER = 4;

	public const int PADDING = 10;
	public const int PADDING_SMALL = 5;
	public const int PLATFORM_ICON_OFFSET = 8;
	public const int PLATFORM_ICON_HEIGHT = 20;

	public const int CONTROLS_LR_BTN_SIZE = 64;
	public const int CONTROLS_IMG_SIZE = 256;

	public const int BOX_HEADING_SIZE = 30;
	public const int BOX_HEADING_SIZE_SMALL = 20;
	public const int BOX_HEADING_SEPARATOR_OFFSET = 2;
	public const int BOX_HEADING_SEPARATOR_SIZE = 2;

	public const int ITEM_BOOST_LABEL_WIDTH = 140;
	public const int ITEM_BOOST_LABEL_HEIGHT = 50;

	public const int ITEM_ICON_BOX_SIZE = 70;
	public const int ITEM_ICON_SIZE = 64;
	public const int ITEM_ICON_BOX_PADDING = 3;

	public const int BTN_WIDTH = 165;
	public const int BTN_WIDTH_POPUP = 135;
	public const int MISSION_DESCR_WIDTH = 320;

	public const int ANIM_ICON_OFFSET = 10;

	public const int BTN_HEIGHT = 40;
	public const int CHECK_SIZE = 30;
	public const int CLOSE_BTN_SIZE = 29;
	public const int SLIDER_SIZE = 40;

	// popup test
	public const int POPUP_HUGE_WIDTH = 600;
	public const int POPUP_HUGE_HEIGHT = 350;
	/// <summary>
	/// Cache behind MF_POPUP_HUGE_RECT; the remaining caches are declared further down.
	/// </summary>
	private static Rect s_mfPopupHugeRect;

	/// <summary>
	/// Sized to the heading texture's pixel dimensions, which loads the texture from Resources when
	/// the rectangle is first built.
	/// </summary>
	public static Rect MF_HEADING_TEX_RECT {
		get {
			if (s_mfHeadingTexRect.width == 0) {
				s_mfHeadingTexRect = new Rect(
					PADDING, PADDING, GUIConst.Textures.MF_HEADING.width, GUIConst.Textures.MF_HEADING.height);
			}
			
			return s_mfHeadingTexRect;
		}
	}
	/// <summary>
	/// These fields back the lazily built properties around them; FACEBOOK_INFO_TOP_LEFT uses x ==
	/// 0 as its unset mark, and the others use width == 0.
	/// </summary>
	private static Vector2 s_facebookInfoTopLeft;
	private static Rect s_mfHeadingTexRect;
	private static Rect s_mfWindowTitleRect;
	private static Rect s_mfPopupFullscreenRect;

	/// <summary>
	/// Left edge at PADDING, with y = 450 - 20 - 40 = 390, one button height plus double padding
	/// above the bottom.
	/// </summary>
	public static Vector2 FACEBOOK_INFO_TOP_LEFT {
		get {
			if (s_facebookInfoTopLeft.x == 0f) {
				s_facebookInfoTopLeft = new Vector2(PADDING, SCREEN_HEIGHT - 2 * PADDING - BTN_HEIGHT);
			}
			
			return s_facebookInfoTopLeft;
		}
	}

	/// <summary>
	/// Centred at the top: x = 400 - 82.5 = 317.5, giving Rect(317.5, 10, 165, 40); LEVEL_PREVIEW
	/// and SERVER_MESSAGE_BEFORE_LOGIN are positioned from it.
	/// </summary>
	public static Rect MF_WINDOW_TITLE_RECT {
		get {
			if (s_mfWindowTitleRect.width == 0) {
				s_mfWindowTitleRect = new Rect(
					SCREEN_WIDTH / 2f - BTN_WIDTH / 2f, PADDING, BTN_WIDTH, BTN_HEIGHT);
			}
			
			return s_mfWindowTitleRect;
		}
	}

	/// <summary>
	/// A 20-unit margin on every side: Rect(20, 20, 760, 410).
	/// </summary>
	public static Rect MF_POPUP_FULLSCREEN_RECT {
		get {
			if (s_mfPopupFullscreenRect.width == 0) {
				s_mfPopupFullscreenRect = new Rect(20, 20, SCREEN_WIDTH - 2 * 20, SCREEN_HEIGHT - 2 * 20);
			}
			
			return s_mfPopupFullscreenRect;
		}
	}

	/// <summary>
	/// Centred: Rect(100, 50, 600, 350).
	/// </summary>
	public static Rect MF_POPUP_HUGE_RECT {
		get {
			if (s_mfPopupHugeRect.width == 0) {
				s_mfPopupHugeRect = new Rect(
					SCREEN_WIDTH / 2 - GUIConst.POPUP_HUGE_WIDTH / 2,
					SCREEN_HEIGHT / 2 - GUIConst.POPUP_HUGE_HEIGHT / 2,
					GUIConst.POPUP_HUGE_WIDTH, POPUP_HUGE_HEIGHT);
			}
			
			return s_mfPopupHugeRect;
		}
	}
	
	/// <summary>
	/// Caches for the four popup rectangles that follow.
	/// </summary>
	private static Rect s_mfPopupWideRect;
	private static Rect s_mfPopupWideSmallRect;
	
	private static Rect s_mfPopupBigRect;
	private static Rect s_mfPopupSmallRect;
	/// <summary>
	/// POPUP_BIG_WIDTH is also the width of MF_POPUP_SMALL_RECT; only the heights differ.
	/// </summary>
	public const int POPUP_BIG_WIDTH = 300;
	public const int POPUP_BIG_HEIGHT = 200;
	public const int POPUP_FACEBOOK_SHARE_HEIGHT = 240;
	public const int POPUP_SMALL_HEIGHT = 80;
	
	public const int SKILL_LABEL_WIDTH = 85;

	public const int LOADING_MSG_WIDTH = 208;
	public const int LOADING_MSG_HEIGHT = 80;
	
	/// <summary>
	/// Centred: x = 167.5 and y = 225 - 100 = 125, giving Rect(167.5, 125, 465, 200).
	/// </summary>
	public static Rect MF_POPUP_WIDE_RECT {
		get {
			if (s_mfPopupWideRect.width == 0) {
				s_mfPopupWideRect = new Rect(SCREEN_WIDTH / 2f - 465 / 2f,
				                             SCREEN_HEIGHT / 2 - 200 / 2,
				                             465, 200);
			}
			
			return s_mfPopupWideRect;
		}
	}
	
	/// <summary>
	/// Same width and x as the wide popup, 90 high: y = 225 - 45 = 180.
	/// </summary>
	public static Rect MF_POPUP_WIDE_SMALL_RECT {
		get {
			if (s_mfPopupWideSmallRect.width == 0) {
				s_mfPopupWideSmallRect = new Rect(SCREEN_WIDTH / 2f - 465 / 2f,
				                             SCREEN_HEIGHT / 2 - 90 / 2,
				                             465, 90);
			}
			
			return s_mfPopupWideSmallRect;
		}
	}
	
	/// <summary>
	/// Centred: Rect(250, 125, 300, 200).
	/// </summary>
	public static Rect MF_POPUP_BIG_RECT {
		get {
			if (s_mfPopupBigRect.width == 0) {
				s_mfPopupBigRect = new Rect(SCREEN_WIDTH / 2 - POPUP_BIG_WIDTH / 2,
				                            SCREEN_HEIGHT / 2 - POPUP_BIG_HEIGHT / 2,
				                            POPUP_BIG_WIDTH, POPUP_BIG_HEIGHT);
			}
			
			return s_mfPopupBigRect;
		}
	}

	/// <summary>
	/// Centred with the small height: y = 225 - 40 = 185, giving Rect(250, 185, 300, 80).
	/// </summary>
	public static Rect MF_POPUP_SMALL_RECT {
		get {
			if (s_mfPopupSmallRect.width == 0) {
				s_mfPopupSmallRect = new Rect(SCREEN_WIDTH / 2 - POPUP_BIG_WIDTH / 2,
				                              SCREEN_HEIGHT / 2 - POPUP_SMALL_HEIGHT / 2,
				                              POPUP_BIG_WIDTH, POPUP_SMALL_HEIGHT);
			}
			
			return s_mfPopupSmallRect;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Not cached, because the result depends on the current scene. Both branches end up at x = 600
	/// (800 - 190 - 10 = 600); only y differs: near the bottom (y = 370) in the menu, start and
	/// loading scenes, and at the top (y = 10) everywhere else.
	/// </summary>
	public static Rect MF_MUSIC_INFO_RECT {
		get {
			if (Application.loadedLevelName == Levels.MENU
			    || Application.loadedLevelName == Levels._START
			    || Application.loadedLevelName == Levels._LOADING_SCENE) {
				return new Rect(600, SCREEN_HEIGHT - 70 - PADDING, 190, 70);
			} else {
				return new Rect(SCREEN_WIDTH - 190 - PADDING, PADDING,
				                190, 70); // right upper screen
			}
		}
	}

	#endregion
}
