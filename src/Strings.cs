/// <summary>
/// Declares named string constants and nothing else: the class has no methods, no instance state
/// and no code that runs. C# const fields are implicitly static, so they are read as Strings.T_YES
/// without creating an instance. The compiler copies a constant's literal into every place that
/// references it, so a changed value reaches another assembly only after that assembly is rebuilt.
/// Values are spelled as key text, for instance T_BACK holds "T_BACK". The declarations run in
/// ordinal character order, where digits sort before uppercase letters and uppercase letters sort
/// before the underscore.
/// </summary>
public class Strings {
	/// <summary>
	/// The list opens here because "T_AC" is the lowest prefix used, and "ACA" sorts before "ACH"
	/// since 'A' comes before 'H'. New entries keep the layout searchable only if they are slotted
	/// in by the same character-by-character comparison rather than appended at the end.
	/// </summary>
	public const string T_ACAPULCO = "T_ACAPULCO";
	/// <summary>
	/// Achievement keys are numbered 1 to 24 but appear as 1, 10 to 19, 2, 20 to 24, then 3 to 9.
	/// The comparison is by character, not by numeric value: "1" is a prefix of "10", so it comes
	/// first, and "19" precedes "2" because '1' is lower than '2'.
	/// </summary>
	public const string T_ACHIEVEMENT_1 = "T_ACHIEVEMENT_1";
	public const string T_ACHIEVEMENT_10 = "T_ACHIEVEMENT_10";
	public const string T_ACHIEVEMENT_11 = "T_ACHIEVEMENT_11";
	public const string T_ACHIEVEMENT_12 = "T_ACHIEVEMENT_12";
	public const string T_ACHIEVEMENT_13 = "T_ACHIEVEMENT_13";
	public const string T_ACHIEVEMENT_14 = "T_ACHIEVEMENT_14";
	public const string T_ACHIEVEMENT_15 = "T_ACHIEVEMENT_15";
	public const string T_ACHIEVEMENT_16 = "T_ACHIEVEMENT_16";
	public const string T_ACHIEVEMENT_17 = "T_ACHIEVEMENT_17";
	public const string T_ACHIEVEMENT_18 = "T_ACHIEVEMENT_18";
	public const string T_ACHIEVEMENT_19 = "T_ACHIEVEMENT_19";
	/// <summary>
	/// T_ACHIEVEMENT_2 sits after 19 and before 20 for the same reason: "2" is a prefix of "20" and
	/// so sorts before it, while every "1x" entry already ranked lower on its first digit.
	/// </summary>
	public const string T_ACHIEVEMENT_2 = "T_ACHIEVEMENT_2";
	public const string T_ACHIEVEMENT_20 = "T_ACHIEVEMENT_20";
	public const string T_ACHIEVEMENT_21 = "T_ACHIEVEMENT_21";
	public const string T_ACHIEVEMENT_22 = "T_ACHIEVEMENT_22";
	public const string T_ACHIEVEMENT_23 = "T_ACHIEVEMENT_23";
	public const string T_ACHIEVEMENT_24 = "T_ACHIEVEMENT_24";
	/// <summary>
	/// Numbers 3 to 9 close the achievement block: no two-digit achievement number starts with a
	/// digit above 2, so each single digit from 3 up has no longer neighbours to interleave with.
	/// </summary>
	public const string T_ACHIEVEMENT_3 = "T_ACHIEVEMENT_3";
	public const string T_ACHIEVEMENT_4 = "T_ACHIEVEMENT_4";
	public const string T_ACHIEVEMENT_5 = "T_ACHIEVEMENT_5";
	public const string T_ACHIEVEMENT_6 = "T_ACHIEVEMENT_6";
	public const string T_ACHIEVEMENT_7 = "T_ACHIEVEMENT_7";
	public const string T_ACHIEVEMENT_8 = "T_ACHIEVEMENT_8";
	public const string T_ACHIEVEMENT_9 = "T_ACHIEVEMENT_9";
	/// <summary>
	/// T_ADS_CONTINUE and T_FORCED_ADS_CONTINUE are separate constants with different values. Code
	/// comparing against one will not match the other, even though both names end in ADS_CONTINUE.
	/// </summary>
	public const string T_ADS_CONTINUE = "T_ADS_CONTINUE";
	public const string T_AFRICA = "T_AFRICA";
	public const string T_AJACCIO = "T_AJACCIO";
	public const string T_ALBUQUERQUE = "T_ALBUQUERQUE";
	public const string T_AMARILLO = "T_AMARILLO";
	public const string T_AMSTERDAM = "T_AMSTERDAM";
	public const string T_ANCHORAGE = "T_ANCHORAGE";
	public const string T_ANKARA = "T_ANKARA";
	public const string T_APPNAME = "T_APPNAME";
	public const string T_ASIA = "T_ASIA";
	public const string T_ATHENS = "T_ATHENS";
	public const string T_ATLANTA = "T_ATLANTA";
	public const string T_AUSTRALIA = "T_AUSTRALIA";
	/// <summary>
	/// AUSTRALIA precedes AUSTRIA because the two names first differ at their sixth letter, where
	/// 'A' is lower than 'I'.
	/// </summary>
	public const string T_AUSTRIA = "T_AUSTRIA";
	public const string T_AVATAR_CUSTOMIZATION_TITLE = "T_AVATAR_CUSTOMIZATION_TITLE";
	public const string T_AWESOME = "T_AWESOME";
	public const string T_BACK = "T_BACK";
	public const string T_BELARUS = "T_BELARUS";
	public const string T_BELGIUM = "T_BELGIUM";
	public const string T_BELGRADE = "T_BELGRADE";
	public const string T_BERLIN = "T_BERLIN";
	public const string T_BERN = "T_BERN";
	public const string T_BORDEAUX = "T_BORDEAUX";
	public const string T_BOSTON = "T_BOSTON";
	public const string T_BRATISLAVA = "T_BRATISLAVA";
	public const string T_BRUSSELS = "T_BRUSSELS";
	public const string T_BUCHAREST = "T_BUCHAREST";
	public const string T_BUDAPEST = "T_BUDAPEST";
	public const string T_BULGARIA = "T_BULGARIA";
	public const string T_BUY = "T_BUY";
	public const string T_CALGARY = "T_CALGARY";
	public const string T_CANCUN = "T_CANCUN";
	public const string T_CHARLOTTE = "T_CHARLOTTE";
	public const string T_CHICAGO = "T_CHICAGO";
	public const string T_CINCINNATI = "T_CINCINNATI";
	public const string T_CIUDAD_JUAREZ = "T_CIUDAD_JUAREZ";
	/// <summary>
	/// T_CLOSE comes before T_CLOTHING because "CLOS" and "CLOT" differ only in their last compared
	/// letter, and 'S' is lower than 'T'.
	/// </summary>
	public const string T_CLOSE = "T_CLOSE";
	public const string T_CLOTHING = "T_CLOTHING";
	/// <summary>
	/// T_CONFIRMATION is a full prefix of T_CONFIRMATION_SKIP_MISSION, and a shorter string that is
	/// a prefix of a longer one always sorts first. The two are still independent values: the
	/// shared prefix links them only by name.
	/// </summary>
	public const string T_CONFIRMATION = "T_CONFIRMATION";
	public const string T_CONFIRMATION_SKIP_MISSION = "T_CONFIRMATION_SKIP_MISSION";
	public const string T_CONSUMABLES = "T_CONSUMABLES";
	/// <summary>
	/// CONTROLLER_ precedes CONTROLS_ because the names split at "CONTROLL" against "CONTROLS", and
	/// 'L' is lower than 'S'.
	/// </summary>
	public const string T_CONTROLLER_CONNECTED = "T_CONTROLLER_CONNECTED";
	public const string T_CONTROLLER_DISCONNECTED = "T_CONTROLLER_DISCONNECTED";
	/// <summary>
	/// Const strings can be used directly as case labels in a switch over a string, or as attribute
	/// arguments. This works for these input-related keys and for every other constant declared
	/// here. A static readonly field would not be allowed in either place.
	/// </summary>
	public const string T_CONTROLS_BACK = "T_CONTROLS_BACK";
	public const string T_CONTROLS_CANCEL = "T_CONTROLS_CANCEL";
	public const string T_CONTROLS_CONFIRM = "T_CONTROLS_CONFIRM";
	public const string T_CONTROLS_CONTINUE = "T_CONTROLS_CONTINUE";
	public const string T_CONTROLS_MENU = "T_CONTROLS_MENU";
	public const string T_CONTROLS_MOVE = "T_CONTROLS_MOVE ";
	public const string T_CONTROLS_PAUSE = "T_CONTROLS_PAUSE";
	public const string T_CONTROLS_QUIT = "T_CONTROLS_QUIT";
	public const string T_CONTROLS_SELECT = "T_CONTROLS_SELECT";
	public const string T_CONTROLS_START = "T_CONTROLS_START";
	public const string T_CONTROLS_ZOOM = "T_CONTROLS_ZOOM";
	/// <summary>
	/// T_COPENHAGEN follows the whole CONTROLS_ group: "CONT" and "COP" differ at their third
	/// letter, 'N' against 'P'.
	/// </summary>
	public const string T_COPENHAGEN = "T_COPENHAGEN";
	public const string T_CORSICA = "T_CORSICA";
	public const string T_CROSS_PROMO_HEADER = "T_CROSS_PROMO_HEADER";
	public const string T_CROSS_PROMO_LATER = "T_CROSS_PROMO_LATER";
	public const string T_CROSS_PROMO_TEXT = "T_CROSS_PROMO_TEXT";
	public const string T_CROSS_PROMO_YES = "T_CROSS_PROMO_YES";
	public const string T_CYPRUS = "T_CYPRUS";
	public const string T_CZECH_REPUBLIC = "T_CZECH_REPUBLIC";
	/// <summary>
	/// DAILY_FANMAIL and DAILY_REMINDER precede DALLAS because "DAI" is lower than "DAL".
	/// </summary>
	public const string T_DAILY_FANMAIL = "T_DAILY_FANMAIL";
	public const string T_DAILY_REMINDER = "T_DAILY_REMINDER";
	public const string T_DALLAS = "T_DALLAS";
	public const string T_DENMARK = "T_DENMARK";
	public const string T_DENVER = "T_DENVER";
	/// <summary>
	/// Description keys use the same 1 to 24 numbering and the same character ordering as the
	/// achievement keys. The shown code declares no link between matching numbers in the two
	/// blocks.
	/// </summary>
	public const string T_DESCRIPTION_1 = "T_DESCRIPTION_1";
	public const string T_DESCRIPTION_10 = "T_DESCRIPTION_10";
	public const string T_DESCRIPTION_11 = "T_DESCRIPTION_11";
	public const string T_DESCRIPTION_12 = "T_DESCRIPTION_12";
	public const string T_DESCRIPTION_13 = "T_DESCRIPTION_13";
	public const string T_DESCRIPTION_14 = "T_DESCRIPTION_14";
	public const string T_DESCRIPTION_15 = "T_DESCRIPTION_15";
	public const string T_DESCRIPTION_16 = "T_DESCRIPTION_16";
	public const string T_DESCRIPTION_17 = "T_DESCRIPTION_17";
	public const string T_DESCRIPTION_18 = "T_DESCRIPTION_18";
	public const string T_DESCRIPTION_19 = "T_DESCRIPTION_19";
	public const string T_DESCRIPTION_2 = "T_DESCRIPTION_2";
	public const string T_DESCRIPTION_20 = "T_DESCRIPTION_20";
	public const string T_DESCRIPTION_21 = "T_DESCRIPTION_21";
	public const string T_DESCRIPTION_22 = "T_DESCRIPTION_22";
	public const string T_DESCRIPTION_23 = "T_DESCRIPTION_23";
	public const string T_DESCRIPTION_24 = "T_DESCRIPTION_24";
	public const string T_DESCRIPTION_3 = "T_DESCRIPTION_3";
	public const string T_DESCRIPTION_4 = "T_DESCRIPTION_4";
	public const string T_DESCRIPTION_5 = "T_DESCRIPTION_5";
	public const string T_DESCRIPTION_6 = "T_DESCRIPTION_6";
	public const string T_DESCRIPTION_7 = "T_DESCRIPTION_7";
	public const string T_DESCRIPTION_8 = "T_DESCRIPTION_8";
	public const string T_DESCRIPTION_9 = "T_DESCRIPTION_9";
	/// <summary>
	/// DETROIT follows the description block because 'S' in "DES" is lower than 'T' in "DET".
	/// </summary>
	public const string T_DETROIT = "T_DETROIT";
	public const string T_DUBLIN = "T_DUBLIN";
	public const string T_EDMONTON = "T_EDMONTON";
	public const string T_ENGLAND = "T_ENGLAND";
	public const string T_EQUIP = "T_EQUIP";
	public const string T_EQUIPPED = "T_EQUIPPED";
	public const string T_EUROPE = "T_EUROPE";
	/// <summary>
	/// EXIT_GAME precedes EXTRA since "EXI" is lower than "EXT".
	/// </summary>
	public const string T_EXIT_GAME = "T_EXIT_GAME";
	public const string T_EXTRA = "T_EXTRA";
	/// <summary>
	/// The FACEBOOK_LIKE_ keys are ordered by suffix: HEADER, LATER, SHORT, TEXT, YES. Each suffix
	/// is a separate constant with its own value.
	/// </summary>
	public const string T_FACEBOOK_LIKE_HEADER = "T_FACEBOOK_LIKE_HEADER";
	public const string T_FACEBOOK_LIKE_LATER = "T_FACEBOOK_LIKE_LATER";
	public const string T_FACEBOOK_LIKE_SHORT = "T_FACEBOOK_LIKE_SHORT";
	public const string T_FACEBOOK_LIKE_TEXT = "T_FACEBOOK_LIKE_TEXT";
	public const string T_FACEBOOK_LIKE_YES = "T_FACEBOOK_LIKE_YES";
	public const string T_FINLAND = "T_FINLAND";
	/// <summary>
	/// The FORCED_ADS_ suffixes run CONTINUE, FREE, HEADER, PAY, TEXT under the same alphabetical
	/// rule. They are distinct from the similarly named REMOVE_ADS_ and ADS_ keys further down.
	/// </summary>
	public const string T_FORCED_ADS_CONTINUE = "T_FORCED_ADS_CONTINUE";
	public const string T_FORCED_ADS_FREE = "T_FORCED_ADS_FREE";
	public const string T_FORCED_ADS_HEADER = "T_FORCED_ADS_HEADER";
	public const string T_FORCED_ADS_PAY = "T_FORCED_ADS_PAY";
	public const string T_FORCED_ADS_TEXT = "T_FORCED_ADS_TEXT";
	public const string T_FRANCE = "T_FRANCE";
	/// <summary>
	/// FREDERICTON precedes FREE because "FRED" is lower than "FREE" at the fourth letter, where
	/// 'D' comes before 'E'.
	/// </summary>
	public const string T_FREDERICTON = "T_FREDERICTON";
	public const string T_FREE = "T_FREE";
	/// <summary>
	/// Every GAMECENTER_ key sorts before T_GAME_OVER. After "T_GAME" the next character is 'C' in
	/// one and '_' in the other, and an uppercase letter (0x43) ranks below the underscore (0x5F).
	/// GAMECENTER_OK and GAMECENTER_TITLE come after the ERROR_ group because 'E' is lower than 'O'
	/// and 'T'.
	/// </summary>
	public const string T_GAMECENTER_ERROR_AUTHENTICATING = "T_GAMECENTER_ERROR_AUTHENTICATING";
	public const string T_GAMECENTER_ERROR_CANCELLED = "T_GAMECENTER_ERROR_CANCELLED";
	public const string T_GAMECENTER_ERROR_CHALLENGE_INVALID = "T_GAMECENTER_ERROR_CHALLENGE_INVALID";
	public const string T_GAMECENTER_ERROR_GENERIC = "T_GAMECENTER_ERROR_GENERIC";
	public const string T_GAMECENTER_ERROR_NOT_AUTHENTICATED = "T_GAMECENTER_ERROR_NOT_AUTHENTICATED";
	public const string T_GAMECENTER_ERROR_UNEXPECTED_CONNECTION = "T_GAMECENTER_ERROR_UNEXPECTED_CONNECTION";
	public const string T_GAMECENTER_OK = "T_GAMECENTER_OK";
	public const string T_GAMECENTER_TITLE = "T_GAMECENTER_TITLE";
	/// <summary>
	/// T_GAME_OVER appears after GAMECENTER_TITLE and before GERMANY: the underscore outranks 'C',
	/// but "GAM" is still lower than "GER".
	/// </summary>
	public const string T_GAME_OVER = "T_GAME_OVER";
	public const string T_GERMANY = "T_GERMANY";
	public const string T_GIVE_UP_CONFIRMATION = "T_GIVE_UP_CONFIRMATION";
	public const string T_GLASGOW = "T_GLASGOW";
	/// <summary>
	/// GOOGLE_ANALYTICS_TEXT precedes _TEXT_SHORT because it is that key's prefix. _TEXT_SHORT then
	/// precedes _TITLE because "TE" is lower than "TI".
	/// </summary>
	public const string T_GOOGLE_ANALYTICS_NO = "T_GOOGLE_ANALYTICS_NO";
	public const string T_GOOGLE_ANALYTICS_TEXT = "T_GOOGLE_ANALYTICS_TEXT";
	public const string T_GOOGLE_ANALYTICS_TEXT_SHORT = "T_GOOGLE_ANALYTICS_TEXT_SHORT";
	public const string T_GOOGLE_ANALYTICS_TITLE = "T_GOOGLE_ANALYTICS_TITLE";
	public const string T_GOOGLE_ANALYTICS_YES = "T_GOOGLE_ANALYTICS_YES";
	public const string T_GOOGLE_GUEST = "T_GOOGLE_GUEST";
	public const string T_GOOGLE_LOGIN = "T_GOOGLE_LOGIN";
	public const string T_GOOGLE_LOGIN_TEXT = "T_GOOGLE_LOGIN_TEXT";
	public const string T_GOOGLE_LOGIN_TITLE = "T_GOOGLE_LOGIN_TITLE";
	/// <summary>
	/// GOOGLE_LOGOUT follows the three LOGIN keys because "LOGI" is lower than "LOGO". GOTHENBURG
	/// then follows every GOOGLE_ key because 'O' is lower than 'T' in the third letter after
	/// "T_G".
	/// </summary>
	public const string T_GOOGLE_LOGOUT = "T_GOOGLE_LOGOUT";
	public const string T_GOTHENBURG = "T_GOTHENBURG";
	public const string T_GREECE = "T_GREECE";
	public const string T_HALL_OF_FAME = "T_HALL_OF_FAME";
	public const string T_HAVANA = "T_HAVANA";
	public const string T_HELSINKI = "T_HELSINKI";
	/// <summary>
	/// The HERO_WIDGET_ keys run COINS, HEARTS, HIGH_SCORE, STATISTICS. HEARTS precedes HIGH_SCORE
	/// because 'E' is lower than 'I'.
	/// </summary>
	public const string T_HERO_WIDGET_COINS = "T_HERO_WIDGET_COINS";
	public const string T_HERO_WIDGET_HEARTS = "T_HERO_WIDGET_HEARTS";
	public const string T_HERO_WIDGET_HIGH_SCORE = "T_HERO_WIDGET_HIGH_SCORE";
	public const string T_HERO_WIDGET_STATISTICS = "T_HERO_WIDGET_STATISTICS";
	public const string T_HONOLULU = "T_HONOLULU";
	public const string T_HOUSTON = "T_HOUSTON";
	public const string T_HUNGARY = "T_HUNGARY";
	/// <summary>
	/// The IAP_ keys pair a DESCRIPTION and a TITLE for both COINS and HEARTS. FAILED sits between
	/// the pairs because 'F' falls between 'C' and 'H'.
	/// </summary>
	public const string T_IAP_COINS_DESCRIPTION = "T_IAP_COINS_DESCRIPTION";
	public const string T_IAP_COINS_TITLE = "T_IAP_COINS_TITLE";
	public const string T_IAP_FAILED = "T_IAP_FAILED";
	public const string T_IAP_HEARTS_DESCRIPTION = "T_IAP_HEARTS_DESCRIPTION";
	public const string T_IAP_HEARTS_TITLE = "T_IAP_HEARTS_TITLE";
	public const string T_IAP_SUCCESS = "T_IAP_SUCCESS";
	public const string T_ICELAND = "T_ICELAND";
	/// <summary>
	/// T_INAPP is a prefix of every INAPP_ key, so it sorts first. T_INAPP_GETIT and T_INAPP_GET_IT
	/// are two distinct constants with distinct values. GETIT sorts first because 'I' is lower than
	/// '_', and a match against one never matches the other.
	/// </summary>
	public const string T_INAPP = "T_INAPP";
	public const string T_INAPP_ADVERTISEMENT = "T_INAPP_ADVERTISEMENT";
	public const string T_INAPP_BUY = "T_INAPP_BUY";
	public const string T_INAPP_BUY_SHORT = "T_INAPP_BUY_SHORT";
	public const string T_INAPP_GETIT = "T_INAPP_GETIT";
	public const string T_INAPP_GET_IT = "T_INAPP_GET_IT";
	/// <summary>
	/// PURCHASES_FINISHED precedes PURCHASE_POPUP because after "PURCHASE" the characters are 'S'
	/// and '_', and 'S' ranks lower.
	/// </summary>
	public const string T_INAPP_PURCHASES_FINISHED = "T_INAPP_PURCHASES_FINISHED";
	public const string T_INAPP_PURCHASE_POPUP = "T_INAPP_PURCHASE_POPUP";
	public const string T_INAPP_RESET_PURCHASES = "T_INAPP_RESET_PURCHASES";
	public const string T_INAPP_THANKS = "T_INAPP_THANKS";
	/// <summary>
	/// T_INFO heads a group of INFO_ keys, including several INFO_DISCLAIMER_ and INFO_FONT_
	/// sub-groups, each ordered by its own suffix. T_INFO_PRIVACY_POLICY is independent of
	/// T_PRIVACY_POLICY declared later.
	/// </summary>
	public const string T_INFO = "T_INFO";
	public const string T_INFO_COPYRIGHT = "T_INFO_COPYRIGHT";
	public const string T_INFO_DISCLAIMER_FLURRY = "T_INFO_DISCLAIMER_FLURRY";
	public const string T_INFO_DISCLAIMER_GOOGLE = "T_INFO_DISCLAIMER_GOOGLE";
	public const string T_INFO_DISCLAIMER_KIIP = "T_INFO_DISCLAIMER_KIIP";
	public const string T_INFO_DISCLAIMER_SPONSORPAY = "T_INFO_DISCLAIMER_SPONSORPAY";
	public const string T_INFO_DISCLAIMER_SUPERSONIC = "T_INFO_DISCLAIMER_SUPERSONIC";
	public const string T_INFO_FONT_BOWLBY = "T_INFO_FONT_BOWLBY";
	public const string T_INFO_FONT_GARUDA = "T_INFO_FONT_GARUDA";
	public const string T_INFO_FONT_IMPERIAL_ONE = "T_INFO_FONT_IMPERIAL_ONE";
	public const string T_INFO_FONT_LUCKIEST_GUY = "T_INFO_FONT_LUCKIEST_GUY";
	public const string T_INFO_FONT_PASSION_ONE = "T_INFO_FONT_PASSION_ONE";
	public const string T_INFO_FONT_RUSLAN = "T_INFO_FONT_RUSLAN";
	public const string T_INFO_FONT_SLACKEY = "T_INFO_FONT_SLACKEY";
	public const string T_INFO_HEADER = "T_INFO_HEADER";
	public const string T_INFO_OK = "T_INFO_OK";
	public const string T_INFO_PRIVACY_POLICY = "T_INFO_PRIVACY_POLICY";
	public const string T_INFO_SIL_LICENSE = "T_INFO_SIL_LICENSE";
	public const string T_INFO_SUPPORT_EMAIL = "T_INFO_SUPPORT_EMAIL";
	public const string T_INFO_VENDOR = "T_INFO_VENDOR";
	/// <summary>
	/// T_INNAPP_REMOVE_ADS follows the INFO_ block because "INF" is lower than "INN". It is
	/// unrelated by value to the INAPP_ keys above it.
	/// </summary>
	public const string T_INNAPP_REMOVE_ADS = "T_INNAPP_REMOVE_ADS";
	public const string T_INTERSTITIAL_COUNTDOWN = "T_INTERSTITIAL_COUNTDOWN";
	/// <summary>
	/// INTRODUCTION_ keys follow INTERSTITIAL_COUNTDOWN because "INTE" is lower than "INTR". The
	/// two BACKSTAGE entries are told apart by their final digit.
	/// </summary>
	public const string T_INTRODUCTION_BACKSTAGE_1 = "T_INTRODUCTION_BACKSTAGE_1";
	public const string T_INTRODUCTION_BACKSTAGE_2 = "T_INTRODUCTION_BACKSTAGE_2";
	public const string T_INTRODUCTION_ENDLESS = "T_INTRODUCTION_ENDLESS";
	public const string T_INTRODUCTION_WORLDMAP = "T_INTRODUCTION_WORLDMAP";
	public const string T_INVERT_CONTROLS = "T_INVERT_CONTROLS";
	public const string T_IRELAND = "T_IRELAND";
	public const string T_ISTANBUL = "T_ISTANBUL";
	public const string T_ITALY = "T_ITALY";
	public const string T_JUMP_CONFIRM = "T_JUMP_CONFIRM";
	public const string T_KANSAS_CITY = "T_KANSAS_CITY";
	public const string T_KIEV = "T_KIEV";
	public const string T_KRAKOW = "T_KRAKOW";
	public const string T_LAS_VEGAS = "T_LAS_VEGAS";
	public const string T_LATVIA = "T_LATVIA";
	/// <summary>
	/// LA_PAZ follows LAS_VEGAS and LATVIA: after "T_LA" the underscore outranks both 'S' and 'T'.
	/// </summary>
	public const string T_LA_PAZ = "T_LA_PAZ";
	/// <summary>
	/// LEADERBOARD_ entries come after LA_PAZ because 'A' is lower than 'E'. Their suffixes run
	/// COLLECTED_STARS, EUROPE, NORTH_AMERICA. They are separate from T_EUROPE and T_NORTHAMERICA.
	/// </summary>
	public const string T_LEADERBOARD_COLLECTED_STARS = "T_LEADERBOARD_COLLECTED_STARS";
	public const string T_LEADERBOARD_EUROPE = "T_LEADERBOARD_EUROPE";
	public const string T_LEADERBOARD_NORTH_AMERICA = "T_LEADERBOARD_NORTH_AMERICA";
	public const string T_LEAVE_TO_MAP = "T_LEAVE_TO_MAP";
	public const string T_LEVEL_COMPLETED = "T_LEVEL_COMPLETED";
	public const string T_LEVEL_TRYAGAIN = "T_LEVEL_TRYAGAIN";
	public const string T_LISBON = "T_LISBON";
	public const string T_LITTLE_ROCK = "T_LITTLE_ROCK";
	public const string T_LOADING = "T_LOADING";
	public const string T_LOCKED = "T_LOCKED";
	public const string T_LONDON = "T_LONDON";
	public const string T_LOS_ANGELES = "T_LOS_ANGELES";
	public const string T_MACEDONIA = "T_MACEDONIA";
	public const string T_MADRID = "T_MADRID";
	/// <summary>
	/// T_MAIN_MENU is a prefix of the two keys after it, so it sorts first. T_MAP follows the group
	/// because "MAI" is lower than "MAP".
	/// </summary>
	public const string T_MAIN_MENU = "T_MAIN_MENU";
	public const string T_MAIN_MENU_BACKSTAGE = "T_MAIN_MENU_BACKSTAGE";
	public const string T_MAIN_MENU_HIGHSCORE = "T_MAIN_MENU_HIGHSCORE";
	public const string T_MAP = "T_MAP";
	public const string T_MEXICO_CITY = "T_MEXICO_CITY";
	public const string T_MIAMI = "T_MIAMI";
	public const string T_MILWAUKEE = "T_MILWAUKEE";
	/// <summary>
	/// The three MINIGAME keys precede MINNEAPOLIS because "MINI" is lower than "MINN".
	/// </summary>
	public const string T_MINIGAME = "T_MINIGAME";
	public const string T_MINIGAME_GAMEPAD = "T_MINIGAME_GAMEPAD";
	public const string T_MINIGAME_TOUCH = "T_MINIGAME_TOUCH";
	public const string T_MINNEAPOLIS = "T_MINNEAPOLIS";
	public const string T_MINSK = "T_MINSK";
	/// <summary>
	/// T_MISSIONS and T_MISSIONS_SEVERAL_RUNS precede every MISSION_TEXT_ key: after "T_MISSION"
	/// the next character is 'S' in one and '_' in the other, and 'S' ranks lower.
	/// </summary>
	public const string T_MISSIONS = "T_MISSIONS";
	public const string T_MISSIONS_SEVERAL_RUNS = "T_MISSIONS_SEVERAL_RUNS";
	/// <summary>
	/// Mission numbers interleave by character. For example, after 10 come 100 through 105 (longer
	/// keys starting "10"), then 10_TITEL, because digits rank below '_'. Only after that does 11
	/// appear.
	/// </summary>
	public const string T_MISSION_TEXT_1 = "T_MISSION_TEXT_1";
	public const string T_MISSION_TEXT_10 = "T_MISSION_TEXT_10";
	public const string T_MISSION_TEXT_100 = "T_MISSION_TEXT_100";
	public const string T_MISSION_TEXT_101 = "T_MISSION_TEXT_101";
	public const string T_MISSION_TEXT_102 = "T_MISSION_TEXT_102";
	public const string T_MISSION_TEXT_103 = "T_MISSION_TEXT_103";
	public const string T_MISSION_TEXT_104 = "T_MISSION_TEXT_104";
	public const string T_MISSION_TEXT_105 = "T_MISSION_TEXT_105";
	public const string T_MISSION_TEXT_10_TITEL = "T_MISSION_TEXT_10_TITEL";
	public const string T_MISSION_TEXT_11 = "T_MISSION_TEXT_11";
	public const string T_MISSION_TEXT_110 = "T_MISSION_TEXT_110";
	public const string T_MISSION_TEXT_111 = "T_MISSION_TEXT_111";
	public const string T_MISSION_TEXT_112 = "T_MISSION_TEXT_112";
	public const string T_MISSION_TEXT_113 = "T_MISSION_TEXT_113";
	public const string T_MISSION_TEXT_114 = "T_MISSION_TEXT_114";
	public const string T_MISSION_TEXT_115 = "T_MISSION_TEXT_115";
	public const string T_MISSION_TEXT_116 = "T_MISSION_TEXT_116";
	public const string T_MISSION_TEXT_117 = "T_MISSION_TEXT_117";
	public const string T_MISSION_TEXT_11_TITEL = "T_MISSION_TEXT_11_TITEL";
	public const string T_MISSION_TEXT_12 = "T_MISSION_TEXT_12";
	public const string T_MISSION_TEXT_12_TITEL = "T_MISSION_TEXT_12_TITEL";
	public const string T_MISSION_TEXT_13 = "T_MISSION_TEXT_13";
	public const string T_MISSION_TEXT_13_TITEL = "T_MISSION_TEXT_13_TITEL";
	public const string T_MISSION_TEXT_14 = "T_MISSION_TEXT_14";
	public const string T_MISSION_TEXT_14_TITEL = "T_MISSION_TEXT_14_TITEL";
	public const string T_MISSION_TEXT_15 = "T_MISSION_TEXT_15";
	public const string T_MISSION_TEXT_15_TITEL = "T_MISSION_TEXT_15_TITEL";
	public const string T_MISSION_TEXT_16 = "T_MISSION_TEXT_16";
	public const string T_MISSION_TEXT_16_TITEL = "T_MISSION_TEXT_16_TITEL";
	public const string T_MISSION_TEXT_17 = "T_MISSION_TEXT_17";
	public const string T_MISSION_TEXT_17_TITEL = "T_MISSION_TEXT_17_TITEL";
	public const string T_MISSION_TEXT_18 = "T_MISSION_TEXT_18";
	/// <summary>
	/// T_MISSION_TEXT_19 precedes T_MISSION_TEXT_1_TITEL because '9' ranks below '_' at the
	/// position after "1".
	/// </summary>
	public const string T_MISSION_TEXT_19 = "T_MISSION_TEXT_19";
	/// <summary>
	/// _TITEL companions are declared for mission numbers 1 to 17, 21 to 31 and 53. Each is its own
	/// constant, independent of the numbered key it sits next to.
	/// </summary>
	public const string T_MISSION_TEXT_1_TITEL = "T_MISSION_TEXT_1_TITEL";
	public const string T_MISSION_TEXT_2 = "T_MISSION_TEXT_2";
	public const string T_MISSION_TEXT_20 = "T_MISSION_TEXT_20";
	public const string T_MISSION_TEXT_21 = "T_MISSION_TEXT_21";
	public const string T_MISSION_TEXT_21_TITEL = "T_MISSION_TEXT_21_TITEL";
	public const string T_MISSION_TEXT_22 = "T_MISSION_TEXT_22";
	public const string T_MISSION_TEXT_22_TITEL = "T_MISSION_TEXT_22_TITEL";
	public const string T_MISSION_TEXT_23 = "T_MISSION_TEXT_23";
	public const string T_MISSION_TEXT_23_TITEL = "T_MISSION_TEXT_23_TITEL";
	public const string T_MISSION_TEXT_24 = "T_MISSION_TEXT_24";
	public const string T_MISSION_TEXT_24_TITEL = "T_MISSION_TEXT_24_TITEL";
	public const string T_MISSION_TEXT_25 = "T_MISSION_TEXT_25";
	public const string T_MISSION_TEXT_25_TITEL = "T_MISSION_TEXT_25_TITEL";
	public const string T_MISSION_TEXT_26 = "T_MISSION_TEXT_26";
	public const string T_MISSION_TEXT_26_TITEL = "T_MISSION_TEXT_26_TITEL";
	public const string T_MISSION_TEXT_27 = "T_MISSION_TEXT_27";
	public const string T_MISSION_TEXT_27_TITEL = "T_MISSION_TEXT_27_TITEL";
	public const string T_MISSION_TEXT_28 = "T_MISSION_TEXT_28";
	public const string T_MISSION_TEXT_28_TITEL = "T_MISSION_TEXT_28_TITEL";
	public const string T_MISSION_TEXT_29 = "T_MISSION_TEXT_29";
	public const string T_MISSION_TEXT_29_TITEL = "T_MISSION_TEXT_29_TITEL";
	/// <summary>
	/// T_MISSION_TEXT_2_TITEL falls after 29_TITEL and before 3: "2_" beats every "2" followed by a
	/// digit, yet stays below "3".
	/// </summary>
	public const string T_MISSION_TEXT_2_TITEL = "T_MISSION_TEXT_2_TITEL";
	public const string T_MISSION_TEXT_3 = "T_MISSION_TEXT_3";
	public const string T_MISSION_TEXT_30 = "T_MISSION_TEXT_30";
	public const string T_MISSION_TEXT_30_TITEL = "T_MISSION_TEXT_30_TITEL";
	public const string T_MISSION_TEXT_31 = "T_MISSION_TEXT_31";
	public const string T_MISSION_TEXT_31_TITEL = "T_MISSION_TEXT_31_TITEL";
	public const string T_MISSION_TEXT_32 = "T_MISSION_TEXT_32";
	public const string T_MISSION_TEXT_33 = "T_MISSION_TEXT_33";
	public const string T_MISSION_TEXT_34 = "T_MISSION_TEXT_34";
	public const string T_MISSION_TEXT_35 = "T_MISSION_TEXT_35";
	public const string T_MISSION_TEXT_36 = "T_MISSION_TEXT_36";
	public const string T_MISSION_TEXT_37 = "T_MISSION_TEXT_37";
	public const string T_MISSION_TEXT_38 = "T_MISSION_TEXT_38";
	public const string T_MISSION_TEXT_39 = "T_MISSION_TEXT_39";
	/// <summary>
	/// The pattern repeats for each leading digit: 3_TITEL sits after 39 and before 4, because '_'
	/// outranks '9' and '3' is lower than '4'.
	/// </summary>
	public const string T_MISSION_TEXT_3_TITEL = "T_MISSION_TEXT_3_TITEL";
	public const string T_MISSION_TEXT_4 = "T_MISSION_TEXT_4";
	public const string T_MISSION_TEXT_40 = "T_MISSION_TEXT_40";
	public const string T_MISSION_TEXT_41 = "T_MISSION_TEXT_41";
	public const string T_MISSION_TEXT_42 = "T_MISSION_TEXT_42";
	public const string T_MISSION_TEXT_43 = "T_MISSION_TEXT_43";
	public const string T_MISSION_TEXT_44 = "T_MISSION_TEXT_44";
	public const string T_MISSION_TEXT_45 = "T_MISSION_TEXT_45";
	public const string T_MISSION_TEXT_46 = "T_MISSION_TEXT_46";
	public const string T_MISSION_TEXT_47 = "T_MISSION_TEXT_47";
	public const string T_MISSION_TEXT_48 = "T_MISSION_TEXT_48";
	public const string T_MISSION_TEXT_49 = "T_MISSION_TEXT_49";
	public const string T_MISSION_TEXT_4_TITEL = "T_MISSION_TEXT_4_TITEL";
	public const string T_MISSION_TEXT_5 = "T_MISSION_TEXT_5";
	public const string T_MISSION_TEXT_50 = "T_MISSION_TEXT_50";
	public const string T_MISSION_TEXT_51 = "T_MISSION_TEXT_51";
	public const string T_MISSION_TEXT_52 = "T_MISSION_TEXT_52";
	public const string T_MISSION_TEXT_53 = "T_MISSION_TEXT_53";
	public const string T_MISSION_TEXT_53_TITEL = "T_MISSION_TEXT_53_TITEL";
	public const string T_MISSION_TEXT_54 = "T_MISSION_TEXT_54";
	public const string T_MISSION_TEXT_55 = "T_MISSION_TEXT_55";
	public const string T_MISSION_TEXT_56 = "T_MISSION_TEXT_56";
	public const string T_MISSION_TEXT_57 = "T_MISSION_TEXT_57";
	public const string T_MISSION_TEXT_58 = "T_MISSION_TEXT_58";
	public const string T_MISSION_TEXT_59 = "T_MISSION_TEXT_59";
	public const string T_MISSION_TEXT_5_TITEL = "T_MISSION_TEXT_5_TITEL";
	public const string T_MISSION_TEXT_6 = "T_MISSION_TEXT_6";
	/// <summary>
	/// The 60s block runs 6, 60 to 69, then 6_TITEL. The single digit comes first as a prefix, and
	/// the underscore form comes last.
	/// </summary>
	public const string T_MISSION_TEXT_60 = "T_MISSION_TEXT_60";
	public const string T_MISSION_TEXT_61 = "T_MISSION_TEXT_61";
	public const string T_MISSION_TEXT_62 = "T_MISSION_TEXT_62";
	public const string T_MISSION_TEXT_63 = "T_MISSION_TEXT_63";
	public const string T_MISSION_TEXT_64 = "T_MISSION_TEXT_64";
	public const string T_MISSION_TEXT_65 = "T_MISSION_TEXT_65";
	public const string T_MISSION_TEXT_66 = "T_MISSION_TEXT_66";
	public const string T_MISSION_TEXT_67 = "T_MISSION_TEXT_67";
	public const string T_MISSION_TEXT_68 = "T_MISSION_TEXT_68";
	public const string T_MISSION_TEXT_69 = "T_MISSION_TEXT_69";
	public const string T_MISSION_TEXT_6_TITEL = "T_MISSION_TEXT_6_TITEL";
	public const string T_MISSION_TEXT_7 = "T_MISSION_TEXT_7";
	public const string T_MISSION_TEXT_70 = "T_MISSION_TEXT_70";
	public const string T_MISSION_TEXT_71 = "T_MISSION_TEXT_71";
	public const string T_MISSION_TEXT_72 = "T_MISSION_TEXT_72";
	public const string T_MISSION_TEXT_73 = "T_MISSION_TEXT_73";
	public const string T_MISSION_TEXT_74 = "T_MISSION_TEXT_74";
	public const string T_MISSION_TEXT_75 = "T_MISSION_TEXT_75";
	public const string T_MISSION_TEXT_76 = "T_MISSION_TEXT_76";
	public const string T_MISSION_TEXT_77 = "T_MISSION_TEXT_77";
	public const string T_MISSION_TEXT_78 = "T_MISSION_TEXT_78";
	public const string T_MISSION_TEXT_79 = "T_MISSION_TEXT_79";
	public const string T_MISSION_TEXT_7_TITEL = "T_MISSION_TEXT_7_TITEL";
	public const string T_MISSION_TEXT_8 = "T_MISSION_TEXT_8";
	public const string T_MISSION_TEXT_80 = "T_MISSION_TEXT_80";
	public const string T_MISSION_TEXT_81 = "T_MISSION_TEXT_81";
	public const string T_MISSION_TEXT_82 = "T_MISSION_TEXT_82";
	public const string T_MISSION_TEXT_83 = "T_MISSION_TEXT_83";
	public const string T_MISSION_TEXT_84 = "T_MISSION_TEXT_84";
	public const string T_MISSION_TEXT_85 = "T_MISSION_TEXT_85";
	public const string T_MISSION_TEXT_86 = "T_MISSION_TEXT_86";
	public const string T_MISSION_TEXT_87 = "T_MISSION_TEXT_87";
	public const string T_MISSION_TEXT_88 = "T_MISSION_TEXT_88";
	public const string T_MISSION_TEXT_89 = "T_MISSION_TEXT_89";
	public const string T_MISSION_TEXT_8_TITEL = "T_MISSION_TEXT_8_TITEL";
	/// <summary>
	/// The 9 group is the last numeric group, holding 9, 90, 93 to 99 and then 9_TITEL. It closes
	/// the mission keys before T_MONACO, since "MI" is lower than "MO".
	/// </summary>
	public const string T_MISSION_TEXT_9 = "T_MISSION_TEXT_9";
	public const string T_MISSION_TEXT_90 = "T_MISSION_TEXT_90";
	public const string T_MISSION_TEXT_93 = "T_MISSION_TEXT_93";
	public const string T_MISSION_TEXT_94 = "T_MISSION_TEXT_94";
	public const string T_MISSION_TEXT_95 = "T_MISSION_TEXT_95";
	public const string T_MISSION_TEXT_96 = "T_MISSION_TEXT_96";
	public const string T_MISSION_TEXT_97 = "T_MISSION_TEXT_97";
	public const string T_MISSION_TEXT_98 = "T_MISSION_TEXT_98";
	public const string T_MISSION_TEXT_99 = "T_MISSION_TEXT_99";
	public const string T_MISSION_TEXT_9_TITEL = "T_MISSION_TEXT_9_TITEL";
	public const string T_MONACO = "T_MONACO";
	public const string T_MONTERREY = "T_MONTERREY";
	public const string T_MONTREAL = "T_MONTREAL";
	/// <summary>
	/// T_MORE_GAMES is a prefix of T_MORE_GAMES_ASCII, so it sorts first. T_MORE_OFFERS follows
	/// because 'G' is lower than 'O'. All three hold distinct values.
	/// </summary>
	public const string T_MORE_GAMES = "T_MORE_GAMES";
	public const string T_MORE_GAMES_ASCII = "T_MORE_GAMES_ASCII";
	public const string T_MORE_OFFERS = "T_MORE_OFFERS";
	public const string T_MUNICH = "T_MUNICH";
	public const string T_NAPLES = "T_NAPLES";
	public const string T_NASHVILLE = "T_NASHVILLE";
	public const string T_NAVIGATE = "T_NAVIGATE";
	public const string T_NETHERLANDS = "T_NETHERLANDS";
	public const string T_NEW = "T_NEW";
	public const string T_NEW_LEVEL_UNLOCKED = "T_NEW_LEVEL_UNLOCKED";
	public const string T_NEW_ORLEANS = "T_NEW_ORLEANS";
	/// <summary>
	/// NEW_STARS_ACCOMPLISHED and NEW_STAR_ACCOMPLISHED are separate keys that differ by one
	/// letter. The plural sorts first because 'S' is lower than '_'.
	/// </summary>
	public const string T_NEW_STARS_ACCOMPLISHED = "T_NEW_STARS_ACCOMPLISHED";
	public const string T_NEW_STAR_ACCOMPLISHED = "T_NEW_STAR_ACCOMPLISHED";
	public const string T_NEW_YORK_CITY = "T_NEW_YORK_CITY";
	public const string T_NICOSIA = "T_NICOSIA";
	/// <summary>
	/// T_NO is a prefix of NORTHAMERICA and NORWAY, so it precedes them. NORTHAMERICA precedes
	/// NORWAY because "NORT" is lower than "NORW".
	/// </summary>
	public const string T_NO = "T_NO";
	public const string T_NORTHAMERICA = "T_NORTHAMERICA";
	public const string T_NORWAY = "T_NORWAY";
	public const string T_NOT_ENOUGH_COINS = "T_NOT_ENOUGH_COINS";
	public const string T_NOT_ENOUGH_HEARTS = "T_NOT_ENOUGH_HEARTS";
	public const string T_NUUK = "T_NUUK";
	/// <summary>
	/// T_OFF and T_ON are independent values, separated by OKLAHOMA_CITY and OLD_RECORD because 'K'
	/// and 'L' fall between 'F' and 'N'.
	/// </summary>
	public const string T_OFF = "T_OFF";
	public const string T_OKLAHOMA_CITY = "T_OKLAHOMA_CITY";
	public const string T_OLD_RECORD = "T_OLD_RECORD";
	public const string T_ON = "T_ON";
	public const string T_ONTARIO = "T_ONTARIO";
	public const string T_OPTION = "T_OPTION";
	public const string T_ORLANDO = "T_ORLANDO";
	public const string T_OSLO = "T_OSLO";
	public const string T_OTTAWA = "T_OTTAWA";
	public const string T_PALERMO = "T_PALERMO";
	public const string T_PARIS = "T_PARIS";
	public const string T_PAUSE = "T_PAUSE";
	public const string T_PHOENIX = "T_PHOENIX";
	public const string T_PLEASE_WAIT_TEXT = "T_PLEASE_WAIT_TEXT";
	public const string T_POLAND = "T_POLAND";
	public const string T_PORTLAND = "T_PORTLAND";
	public const string T_PORTUGAL = "T_PORTUGAL";
	public const string T_PRAGUE = "T_PRAGUE";
	/// <summary>
	/// T_PRIVACY_POLICY holds a different value from T_INFO_PRIVACY_POLICY. Comparing a string
	/// against one does not match the other.
	/// </summary>
	public const string T_PRIVACY_POLICY = "T_PRIVACY_POLICY";
	public const string T_PUEBLA = "T_PUEBLA";
	public const string T_RAPID_CITY = "T_RAPID_CITY";
	/// <summary>
	/// RATING_LATER is a prefix of RATING_LATER_OLD and sorts before it. Both are distinct
	/// constants, as are the HEADER, TEXT and YES keys of the group.
	/// </summary>
	public const string T_RATING_HEADER = "T_RATING_HEADER";
	public const string T_RATING_LATER = "T_RATING_LATER";
	public const string T_RATING_LATER_OLD = "T_RATING_LATER_OLD";
	public const string T_RATING_TEXT = "T_RATING_TEXT";
	public const string T_RATING_YES = "T_RATING_YES";
	public const string T_RECORD = "T_RECORD";
	public const string T_REGINA = "T_REGINA";
	/// <summary>
	/// Under REMOVE_ADS_, each base key precedes its _ANDROID form because the base is a prefix: NO
	/// before NO_ANDROID, PAY before PAY_ANDROID.
	/// </summary>
	public const string T_REMOVE_ADS_FREE = "T_REMOVE_ADS_FREE";
	public const string T_REMOVE_ADS_HEADER = "T_REMOVE_ADS_HEADER";
	public const string T_REMOVE_ADS_NO = "T_REMOVE_ADS_NO";
	public const string T_REMOVE_ADS_NO_ANDROID = "T_REMOVE_ADS_NO_ANDROID";
	public const string T_REMOVE_ADS_PAY = "T_REMOVE_ADS_PAY";
	public const string T_REMOVE_ADS_PAY_ANDROID = "T_REMOVE_ADS_PAY_ANDROID";
	public const string T_REMOVE_ADS_TEXT = "T_REMOVE_ADS_TEXT";
	/// <summary>
	/// RESTORE_TRANSACTIONS precedes RESTORE_TRANSACTIONS_BIG because it is the shorter prefix. The
	/// two hold distinct values.
	/// </summary>
	public const string T_RESTORE_TRANSACTIONS = "T_RESTORE_TRANSACTIONS";
	public const string T_RESTORE_TRANSACTIONS_BIG = "T_RESTORE_TRANSACTIONS_BIG";
	public const string T_REYKJAVIK = "T_REYKJAVIK";
	public const string T_RIGA = "T_RIGA";
	public const string T_ROMANIA = "T_ROMANIA";
	public const string T_ROME = "T_ROME";
	public const string T_SALT_LAKE_CITY = "T_SALT_LAKE_CITY";
	/// <summary>
	/// SANTIAGO_DE_CUBA precedes SAN_FRANCISCO: after "T_SAN" come 'T' and '_', and 'T' ranks
	/// lower.
	/// </summary>
	public const string T_SANTIAGO_DE_CUBA = "T_SANTIAGO_DE_CUBA";
	public const string T_SAN_FRANCISCO = "T_SAN_FRANCISCO";
	public const string T_SAN_MARINO = "T_SAN_MARINO";
	/// <summary>
	/// SASKATOON follows both SAN_ keys because "SAN" is lower than "SAS".
	/// </summary>
	public const string T_SASKATOON = "T_SASKATOON";
	public const string T_SCORE_HIGHSCORE = "T_SCORE_HIGHSCORE";
	public const string T_SCOTLAND = "T_SCOTLAND";
	public const string T_SEATTLE = "T_SEATTLE";
	public const string T_SERBIA = "T_SERBIA";
	public const string T_SEVILLA = "T_SEVILLA";
	public const string T_SHOP_TEASER_1 = "T_SHOP_TEASER_1";
	public const string T_SHOP_TEASER_2 = "T_SHOP_TEASER_2";
	public const string T_SICILY = "T_SICILY";
	public const string T_SKIP_TUTORIAL = "T_SKIP_TUTORIAL";
	public const string T_SKOPJE = "T_SKOPJE";
	public const string T_SLOVANIA = "T_SLOVANIA";
	public const string T_SOFIA = "T_SOFIA";
	public const string T_SOUTHAMERICA = "T_SOUTHAMERICA";
	public const string T_SPAIN = "T_SPAIN";
	public const string T_SPECIAL_OFFER = "T_SPECIAL_OFFER";
	/// <summary>
	/// Statistics keys run 1 to 75 in character order: 1, 10 to 19, 2, 20 to 29 and so on. In the 7
	/// group the sequence is 7, 70 to 75, and then 8 and 9 as single digits.
	/// </summary>
	public const string T_STATISTICS_1 = "T_STATISTICS_1";
	public const string T_STATISTICS_10 = "T_STATISTICS_10";
	public const string T_STATISTICS_11 = "T_STATISTICS_11";
	public const string T_STATISTICS_12 = "T_STATISTICS_12";
	public const string T_STATISTICS_13 = "T_STATISTICS_13";
	public const string T_STATISTICS_14 = "T_STATISTICS_14";
	public const string T_STATISTICS_15 = "T_STATISTICS_15";
	public const string T_STATISTICS_16 = "T_STATISTICS_16";
	public const string T_STATISTICS_17 = "T_STATISTICS_17";
	public const string T_STATISTICS_18 = "T_STATISTICS_18";
	public const string T_STATISTICS_19 = "T_STATISTICS_19";
	public const string T_STATISTICS_2 = "T_STATISTICS_2";
	public const string T_STATISTICS_20 = "T_STATISTICS_20";
	public const string T_STATISTICS_21 = "T_STATISTICS_21";
	public const string T_STATISTICS_22 = "T_STATISTICS_22";
	public const string T_STATISTICS_23 = "T_STATISTICS_23";
	public const string T_STATISTICS_24 = "T_STATISTICS_24";
	public const string T_STATISTICS_25 = "T_STATISTICS_25";
	public const string T_STATISTICS_26 = "T_STATISTICS_26";
	public const string T_STATISTICS_27 = "T_STATISTICS_27";
	public const string T_STATISTICS_28 = "T_STATISTICS_28";
	public const string T_STATISTICS_29 = "T_STATISTICS_29";
	public const string T_STATISTICS_3 = "T_STATISTICS_3";
	public const string T_STATISTICS_30 = "T_STATISTICS_30";
	public const string T_STATISTICS_31 = "T_STATISTICS_31";
	public const string T_STATISTICS_32 = "T_STATISTICS_32";
	public const string T_STATISTICS_33 = "T_STATISTICS_33";
	public const string T_STATISTICS_34 = "T_STATISTICS_34";
	public const string T_STATISTICS_35 = "T_STATISTICS_35";
	public const string T_STATISTICS_36 = "T_STATISTICS_36";
	public const string T_STATISTICS_37 = "T_STATISTICS_37";
	public const string T_STATISTICS_38 = "T_STATISTICS_38";
	public const string T_STATISTICS_39 = "T_STATISTICS_39";
	public const string T_STATISTICS_4 = "T_STATISTICS_4";
	public const string T_STATISTICS_40 = "T_STATISTICS_40";
	public const string T_STATISTICS_41 = "T_STATISTICS_41";
	public const string T_STATISTICS_42 = "T_STATISTICS_42";
	public const string T_STATISTICS_43 = "T_STATISTICS_43";
	public const string T_STATISTICS_44 = "T_STATISTICS_44";
	public const string T_STATISTICS_45 = "T_STATISTICS_45";
	public const string T_STATISTICS_46 = "T_STATISTICS_46";
	public const string T_STATISTICS_47 = "T_STATISTICS_47";
	public const string T_STATISTICS_48 = "T_STATISTICS_48";
	public const string T_STATISTICS_49 = "T_STATISTICS_49";
	public const string T_STATISTICS_5 = "T_STATISTICS_5";
	public const string T_STATISTICS_50 = "T_STATISTICS_50";
	public const string T_STATISTICS_51 = "T_STATISTICS_51";
	public const string T_STATISTICS_52 = "T_STATISTICS_52";
	public const string T_STATISTICS_53 = "T_STATISTICS_53";
	public const string T_STATISTICS_54 = "T_STATISTICS_54";
	public const string T_STATISTICS_55 = "T_STATISTICS_55";
	public const string T_STATISTICS_56 = "T_STATISTICS_56";
	public const string T_STATISTICS_57 = "T_STATISTICS_57";
	public const string T_STATISTICS_58 = "T_STATISTICS_58";
	public const string T_STATISTICS_59 = "T_STATISTICS_59";
	public const string T_STATISTICS_6 = "T_STATISTICS_6";
	public const string T_STATISTICS_60 = "T_STATISTICS_60";
	public const string T_STATISTICS_61 = "T_STATISTICS_61";
	public const string T_STATISTICS_62 = "T_STATISTICS_62";
	public const string T_STATISTICS_63 = "T_STATISTICS_63";
	public const string T_STATISTICS_64 = "T_STATISTICS_64";
	public const string T_STATISTICS_65 = "T_STATISTICS_65";
	public const string T_STATISTICS_66 = "T_STATISTICS_66";
	public const string T_STATISTICS_67 = "T_STATISTICS_67";
	public const string T_STATISTICS_68 = "T_STATISTICS_68";
	public const string T_STATISTICS_69 = "T_STATISTICS_69";
	public const string T_STATISTICS_7 = "T_STATISTICS_7";
	public const string T_STATISTICS_70 = "T_STATISTICS_70";
	public const string T_STATISTICS_71 = "T_STATISTICS_71";
	public const string T_STATISTICS_72 = "T_STATISTICS_72";
	public const string T_STATISTICS_73 = "T_STATISTICS_73";
	public const string T_STATISTICS_74 = "T_STATISTICS_74";
	public const string T_STATISTICS_75 = "T_STATISTICS_75";
	public const string T_STATISTICS_8 = "T_STATISTICS_8";
	public const string T_STATISTICS_9 = "T_STATISTICS_9";
	/// <summary>
	/// STATISTICS_TITLE_ entries 1 to 8 follow STATISTICS_9 because the letter 'T' ranks above
	/// every digit.
	/// </summary>
	public const string T_STATISTICS_TITLE_1 = "T_STATISTICS_TITLE_1";
	public const string T_STATISTICS_TITLE_2 = "T_STATISTICS_TITLE_2";
	public const string T_STATISTICS_TITLE_3 = "T_STATISTICS_TITLE_3";
	public const string T_STATISTICS_TITLE_4 = "T_STATISTICS_TITLE_4";
	public const string T_STATISTICS_TITLE_5 = "T_STATISTICS_TITLE_5";
	public const string T_STATISTICS_TITLE_6 = "T_STATISTICS_TITLE_6";
	public const string T_STATISTICS_TITLE_7 = "T_STATISTICS_TITLE_7";
	public const string T_STATISTICS_TITLE_8 = "T_STATISTICS_TITLE_8";
	/// <summary>
	/// STOCKHOLM follows the statistics keys because "STA" is lower than "STO". ST_JOHNS and
	/// ST_LOUIS come after it because 'O' ranks below '_'.
	/// </summary>
	public const string T_STOCKHOLM = "T_STOCKHOLM";
	public const string T_ST_JOHNS = "T_ST_JOHNS";
	public const string T_ST_LOUIS = "T_ST_LOUIS";
	public const string T_SWEDEN = "T_SWEDEN";
	public const string T_SWITZERLAND = "T_SWITZERLAND";
	public const string T_THANKS = "T_THANKS";
	public const string T_THUNDER_BAY = "T_THUNDER_BAY";
	public const string T_TIJUANA = "T_TIJUANA";
	public const string T_TORONTO = "T_TORONTO";
	/// <summary>
	/// The TOUR_ keys are ordered by region suffix. They are distinct from the bare region keys
	/// T_AFRICA, T_ASIA and so on declared earlier.
	/// </summary>
	public const string T_TOUR_AFRICA = "T_TOUR_AFRICA";
	public const string T_TOUR_ASIA = "T_TOUR_ASIA";
	public const string T_TOUR_AUSTRALIA = "T_TOUR_AUSTRALIA";
	public const string T_TOUR_EUROPE = "T_TOUR_EUROPE";
	public const string T_TOUR_NORTH_AMERICA = "T_TOUR_NORTH_AMERICA";
	public const string T_TOUR_SOUTH_AMERICA = "T_TOUR_SOUTH_AMERICA";
	public const string T_TURKEY = "T_TURKEY";
	/// <summary>
	/// T_TUTORIAL is a prefix of every TUTORIAL_ key and sorts first. Within the group, CONTROLLER_
	/// precedes KEYBOARD_, which precedes TEXT_, by their first letters.
	/// </summary>
	public const string T_TUTORIAL = "T_TUTORIAL";
	public const string T_TUTORIAL_CONTROLLER_ARROWS = "T_TUTORIAL_CONTROLLER_ARROWS";
	public const string T_TUTORIAL_CONTROLLER_BACK = "T_TUTORIAL_CONTROLLER_BACK";
	public const string T_TUTORIAL_CONTROLLER_CONFIRMATION = "T_TUTORIAL_CONTROLLER_CONFIRMATION";
	public const string T_TUTORIAL_CONTROLLER_EXTRA = "T_TUTORIAL_CONTROLLER_EXTRA";
	public const string T_TUTORIAL_CONTROLLER_INAPP = "T_TUTORIAL_CONTROLLER_INAPP";
	public const string T_TUTORIAL_CONTROLLER_JUMP = "T_TUTORIAL_CONTROLLER_JUMP";
	public const string T_TUTORIAL_CONTROLLER_OPTION = "T_TUTORIAL_CONTROLLER_OPTION";
	public const string T_TUTORIAL_KEYBOARD_JUMP = "T_TUTORIAL_KEYBOARD_JUMP";
	/// <summary>
	/// TUTORIAL_TEXT_ keys start with the numbered 1 to 4 because digits rank below letters. COINS,
	/// END, MOUSE_1, REACH_TOURBUS_, SPECIAL_ and START follow in letter order.
	/// </summary>
	public const string T_TUTORIAL_TEXT_1 = "T_TUTORIAL_TEXT_1";
	public const string T_TUTORIAL_TEXT_2 = "T_TUTORIAL_TEXT_2";
	public const string T_TUTORIAL_TEXT_3 = "T_TUTORIAL_TEXT_3";
	public const string T_TUTORIAL_TEXT_4 = "T_TUTORIAL_TEXT_4";
	public const string T_TUTORIAL_TEXT_COINS = "T_TUTORIAL_TEXT_COINS";
	public const string T_TUTORIAL_TEXT_END = "T_TUTORIAL_TEXT_END";
	public const string T_TUTORIAL_TEXT_MOUSE_1 = "T_TUTORIAL_TEXT_MOUSE_1";
	public const string T_TUTORIAL_TEXT_REACH_TOURBUS_1 = "T_TUTORIAL_TEXT_REACH_TOURBUS_1";
	public const string T_TUTORIAL_TEXT_REACH_TOURBUS_2 = "T_TUTORIAL_TEXT_REACH_TOURBUS_2";
	public const string T_TUTORIAL_TEXT_SPECIAL_1 = "T_TUTORIAL_TEXT_SPECIAL_1";
	public const string T_TUTORIAL_TEXT_SPECIAL_2 = "T_TUTORIAL_TEXT_SPECIAL_2";
	/// <summary>
	/// Each _INVERT key follows its base SPECIAL_ key because the base is its prefix.
	/// SPECIAL_2_INVERT therefore sits between SPECIAL_2 and SPECIAL_3.
	/// </summary>
	public const string T_TUTORIAL_TEXT_SPECIAL_2_INVERT = "T_TUTORIAL_TEXT_SPECIAL_2_INVERT";
	public const string T_TUTORIAL_TEXT_SPECIAL_3 = "T_TUTORIAL_TEXT_SPECIAL_3";
	public const string T_TUTORIAL_TEXT_SPECIAL_3_INVERT = "T_TUTORIAL_TEXT_SPECIAL_3_INVERT";
	/// <summary>
	/// TEXT_START follows the SPECIAL_ keys because "SP" is lower than "ST".
	/// </summary>
	public const string T_TUTORIAL_TEXT_START = "T_TUTORIAL_TEXT_START";
	public const string T_UKRAINE = "T_UKRAINE";
	public const string T_UNEQUIP = "T_UNEQUIP";
	/// <summary>
	/// The UPGRADES_ block precedes T_UPGRADE_JUMP and T_UPGRADE_JUMP_TEXT: after "T_UPGRADE" come
	/// 'S' and '_', and 'S' ranks lower.
	/// </summary>
	public const string T_UPGRADES = "T_UPGRADES";
	/// <summary>
	/// Most UPGRADES_ items pair a name key with a _TEXT key that directly follows it, because the
	/// name is the prefix.
	/// </summary>
	public const string T_UPGRADES_BALLOON = "T_UPGRADES_BALLOON";
	public const string T_UPGRADES_BALLOON_TEXT = "T_UPGRADES_BALLOON_TEXT";
	public const string T_UPGRADES_BOAT = "T_UPGRADES_BOAT";
	public const string T_UPGRADES_BOAT_TEXT = "T_UPGRADES_BOAT_TEXT";
	public const string T_UPGRADES_BOOST = "T_UPGRADES_BOOST";
	public const string T_UPGRADES_BOOST_TEXT = "T_UPGRADES_BOOST_TEXT";
	public const string T_UPGRADES_DOUBLECOINS = "T_UPGRADES_DOUBLECOINS";
	public const string T_UPGRADES_DOUBLECOINS_TEXT = "T_UPGRADES_DOUBLECOINS_TEXT";
	public const string T_UPGRADES_HEARTS = "T_UPGRADES_HEARTS";
	public const string T_UPGRADES_HEARTS_TEXT = "T_UPGRADES_HEARTS_TEXT";
	/// <summary>
	/// HOW_TO_UNLOCK falls between HEARTS_TEXT and MAGNET because "HE" is lower than "HO" and 'H'
	/// is lower than 'M'.
	/// </summary>
	public const string T_UPGRADES_HOW_TO_UNLOCK = "T_UPGRADES_HOW_TO_UNLOCK";
	public const string T_UPGRADES_MAGNET = "T_UPGRADES_MAGNET";
	public const string T_UPGRADES_MAGNET_TEXT = "T_UPGRADES_MAGNET_TEXT";
	/// <summary>
	/// The OVERLAY_ keys form their own sub-group between MAGNET_TEXT and STONE, because 'O' falls
	/// between 'M' and 'S'.
	/// </summary>
	public const string T_UPGRADES_OVERLAY_BALLOONS = "T_UPGRADES_OVERLAY_BALLOONS";
	public const string T_UPGRADES_OVERLAY_BOAT = "T_UPGRADES_OVERLAY_BOAT";
	public const string T_UPGRADES_OVERLAY_BOOST = "T_UPGRADES_OVERLAY_BOOST";
	public const string T_UPGRADES_OVERLAY_DOUBLECOINS = "T_UPGRADES_OVERLAY_DOUBLECOINS";
	public const string T_UPGRADES_OVERLAY_MAGNET = "T_UPGRADES_OVERLAY_MAGNET";
	public const string T_UPGRADES_OVERLAY_STONE = "T_UPGRADES_OVERLAY_STONE";
	public const string T_UPGRADES_OVERLAY_SURFBOARD = "T_UPGRADES_OVERLAY_SURFBOARD";
	public const string T_UPGRADES_STONE = "T_UPGRADES_STONE";
	public const string T_UPGRADES_STONE_TEXT = "T_UPGRADES_STONE_TEXT";
	public const string T_UPGRADES_SURFBOARD = "T_UPGRADES_SURFBOARD";
	public const string T_UPGRADES_SURFBOARD_TEXT = "T_UPGRADES_SURFBOARD_TEXT";
	/// <summary>
	/// T_UPGRADE_JUMP is a prefix of T_UPGRADE_JUMP_TEXT and precedes it. Both come after the whole
	/// UPGRADES_ block.
	/// </summary>
	public const string T_UPGRADE_JUMP = "T_UPGRADE_JUMP";
	public const string T_UPGRADE_JUMP_TEXT = "T_UPGRADE_JUMP_TEXT";
	public const string T_VANCOUVER = "T_VANCOUVER";
	/// <summary>
	/// VIDEO_AD precedes VIDEO_TEXT ('A' is lower than 'T'), and VIDEO_TEXT precedes VIDEO_TEXT_2
	/// as its prefix. VIENNA follows them because "VID" is lower than "VIE".
	/// </summary>
	public const string T_VIDEO_AD = "T_VIDEO_AD";
	public const string T_VIDEO_TEXT = "T_VIDEO_TEXT";
	public const string T_VIDEO_TEXT_2 = "T_VIDEO_TEXT_2";
	public const string T_VIENNA = "T_VIENNA";
	public const string T_VILLAHERMOSA = "T_VILLAHERMOSA";
	public const string T_WARSAW = "T_WARSAW";
	public const string T_WASHINGTON_D_C = "T_WASHINGTON_D_C";
	public const string T_WINNIPEG = "T_WINNIPEG";
	/// <summary>
	/// T_YES closes the list because 'Y' is the highest initial letter after "T_" among these keys.
	/// A key starting with 'Z' would belong below it.
	/// </summary>
	public const string T_YES = "T_YES";
}
