/*
 * Holds game-wide tuning values as public static fields and fills them from one binary blob in a
 * single pass. Load wraps the bytes in a Share.Octets reader and pops one value per field in a
 * fixed sequence, so a field's value depends on where its read sits, not on its name or where it
 * is declared. Some fields have initializers that give them a value until Load overwrites it. Code
 * that reads a field before Load runs sees that initializer, or else 0, false or null.
 */
namespace cfg { 
public sealed class Consts
{
 	/// <summary>
 	/// Name of the blob this class reads; Load takes raw bytes and never uses this constant, so the
 	/// caller must find the bytes and pass them in.
 	/// </summary>
 	public const string Path = "cfg.Consts.oc";
 
 	/// <summary>
 	/// Declared double but filled by pop_float, as are the other double fields here, so its
 	/// precision is whatever pop_float returns.
 	/// </summary>
 	public static double HERO_BREAK_JIBAN_FACTOR; // 英雄破口中缘分系数
 	public static int FIRST_RECHARGE_REWARD_DROP_ID; // 首冲赠送掉落道具ID
 	/// <summary>
 	/// The 10 holds only until Load, which replaces it with its third read.
 	/// </summary>
 	public static int HERO_BBS_PAGE_SIZE = 10; // 论坛每页显示帖子数
 	public static int BASE_MEMBER_SIZE = 10; // 战队基础容量
 	public static int BIWU_LOSE_SCORE; // 比武战报败给记录词条
 	/// <summary>
 	/// Fields like this one have no initializer and stay 0 until Load runs, so any check or
 	/// division that uses them earlier works with zero.
 	/// </summary>
 	public static int HERO_EVOLVE1_HERO_LEVEL; // 英雄进化1消耗的英雄等级
 	public static int HERO_MAX_LEVEL; // 英雄上限
 	/// <summary>
 	/// The default of 20 is overwritten early in Load, straight after HERO_MAX_LEVEL is read.
 	/// </summary>
 	public static int RUSH_FINISH_MIN_VER_DISTANCE = 20; //  到达目的一场时的最小修正距离 
 	public static int RESET_STAGE_PRICE; // 重置关卡消耗元宝
 	public static int MAX_ROLE_NAME_LENGTH; // 角色昵称长度上限
 	public static double SAME_TYPE_HERO_EXP_RATE; // 相同类型英雄经验倍率
 	public static int DUANZAO_PUTONG_ID; // 普通锻造消耗道具id
 	public static int JUNTUAN_BATTLE_MEMBER_MAX = 10; // 州战队伍最大人数
 	public static int MAX_GONGGAO_LENGTH = 100; // 公告最大长度
 	public static int HERO_EVOLVE4_HERO_NUM; // 英雄进化4消耗的英雄数量
 	/// <summary>
 	/// The default of 300000 ms is 300 seconds, or five minutes between production steps, until
 	/// Load replaces it.
 	/// </summary>
 	public static int GENERATE_FOOD_TIME = 300000; // 每次生产粮草的间隔时间 (ms)
 	public static string SPRITE_FRAME_BLACK; // 冰框
 	public static string ICON_SMALL_GOLD; // 小铜钱图标
 	/// <summary>
 	/// Load pops this value at a fixed position with no fallback, so the 10 lasts only until Load
 	/// runs, and the blob must contain a value at that position.
 	/// </summary>
 	public static int HERO_EXCEED_INCREASE_LEVEL = 10; // 突破后的等级限制值增长(默认10,策划提供的AB数据可能没有)
 	public static double ZHANLI_WULI_FACTOR; // 武力战力系数
 	public static int HERO_CHAPTER_DEPEND_STAGE_ID; // 英雄列表展示依赖关卡
 	public static double ZHANLI_ZHILI_FACTOR; // 知力战力系数
 	/// <summary>
 	/// The default of 72 seconds lasts only until Load reads the stored value.
 	/// </summary>
 	public static int ZHENG_ZHAN_DURATION = 72; // 征战征用时长（单位秒）
 	public static string HERO_EVOLVE4_PREFIX; // 英雄进化前缀4
 	public static int MAX_NAILI; // 消耗耐力上限
 	public static string ICON_SMALL_HUNLI; // 小魂力图标
 	public static string REWARD_ICON_CARD; // 招募卡图标
 	public static string STAGE_BINGZHONG_ICON_QIBIN; // 骑兵图标
 	public static int GENERATE_ROB_TOKEN_SPEED = 1200000; // 每小时生成的掠夺令牌数
 	public static string FRAG_HERO_ATLAS_SPRITE; // 英雄碎片的atlas下的sprite名字
 	/// <summary>
 	/// The default of 3 matches the three ACTIVE_JIBAN tip and evolve-level groups declared in this
 	/// class; Load replaces it near the end of its sequence.
 	/// </summary>
 	public static int MAX_JIBAN = 3; // 一次性武将缘分激活数量上限
 	public static double SKILL_PROB_FACTOR_B; // 技能触发概率计算系数B
 	public static double SKILL_PROB_FACTOR_A; // 技能触发概率计算系数A
 	public static int TIAN_TI_NAILI; // 天梯消耗的耐力
 	public static int MAX_JUN_TUAN_NAME_LENGTH = 6; // 州战队名称长度上限
 	public static string ICON_WUZI; // 物资图标
 	public static int MAX_FU_TUAN_ZHANG = 2; // 副队长人数上限
 	public static string EQUIP_RANK_ORANGE; // 橙色装备品质图标
 	public static string SPRITE_GENERAL_FRAME_ORANGE; // 橙色对齐头像框
 	public static int HERO_EVOLVE2_HERO_NUM; // 英雄进化2消耗的英雄数量
 	public static string SPRITE_GENERAL_FRAME_BLACK; // 黑色对齐头像框
 	public static string ACTIVE_JIBAN1_TIP; // 激活缘分1提示
 	public static int ITEM_JINGTIE_ID; // 精铁ID
 	public static int TIAN_TI_REFRESH_OPPONENT_TIME; // 天梯刷新对手时间
 	public static string SPRITE_GENERAL_FRAME_WHITE; // 白色对齐头像框
 	public static int RAGE_RANGE = 40; // 怒气范围
 	public static string SPRITE_GENERAL_FRAME_SILVER; // 银色对齐头像框
 	public static string STAGE_BINGZHONG_ICON_DAODUN; // 刀盾图标
 	/// <summary>
 	/// String defaults such as "food", "gold" and "gem" are sprite names used only before Load,
 	/// which replaces each with a popped string.
 	/// </summary>
 	public static string ICON_FOOD = "food"; // 粮草图标
 	public static string ICON_GOLD = "gold"; // 铜钱图标
 	public static int XIULIAN_EXP5; // 每次升级消耗的修炼经验(5星)
 	public static int XIULIAN_EXP4; // 每次升级消耗的修炼经验(4星)
 	public static string SPRITE_GENERAL_FRAME_PURPLE; // 紫色对齐头像框
 	public static int BUY_YUEKA_DAY_AHEAD; // 可提前多少天购买月卡
 	public static int XIULIAN_EXP3; // 每次升级消耗的修炼经验(3星)
 	public static int XIULIAN_EXP2; // 每次升级消耗的修炼经验(2星)
 	public static int XIULIAN_EXP1; // 每次升级消耗的修炼经验(1星)
 	public static int ASK_NOT_FRIEND_HUNLI_POINT; // 没有好友时向其他玩家默认获取的魂力值
 	/// <summary>
 	/// The token defaults (10 per gain, a cap of 30 and a daily limit of 20) are all overwritten
 	/// during Load.
 	/// </summary>
 	public static int ROB_TOKEN_NUM_GAIN = 10; // 每次掠夺增加的守卫者令牌数（如果数量不足则不能掠夺）
 	public static int HERO_EVOLVE2_HERO_LEVEL; // 英雄进化2消耗的英雄等级
 	public static int FOUR_STAR_LUCKY_POINT = 5; // 四星进度条
 	public static int HERO_EXCEED_MAX_MATERIAL_NUM = 4; // 英雄突破最大材料数量
 	public static int MINIMUM_LEVEL_RANK = 15; // 章节等级排行榜最低等级
 	public static int JOIN_JUN_TUAN_LEVEL = 10; // 玩家加入州战队等级
 	public static string ICON_GEM = "gem"; // 宝石图标
 	public static string SPRITE_FRAME_WHITE; // 白框
 	public static string STAGE_BINGZHONG_ICON_QIANGBIN; // 枪兵图标
 	public static string SPRITE_BATTLE_HEAD_FRAME_COPPER; // battle用的铜框
 	public static int HERO_EVOLVE4_HERO_LEVEL; // 英雄进化4消耗的英雄等级
 	public static int JOIN_MINING_ROLE_LEVEL; // 开启采矿角色等级线
 	public static int MAX_ROB_TOKEN = 30; // 守卫者令牌上限
 	public static string ICON_HISTORY = "military"; // 功绩图标
 	public static int BI_WU_OPEN_LEVEL; // 比武开放等级
 	public static string FRAG_EQUIP_ATLAS_SPRITE; // 装备碎片的atlas下的sprite名字
 	public static string REWARD_ICON_NAILI; // 耐力图标
 	public static string EQUIP_COLOR_GREEN; // 绿色装备描边
 	public static int OPEN_JIBAN_HERO_EVOLVE_LEVEL; // 开启缘分所需进化等级
 	public static string ICON_SMALL_GEM; // 小宝石图标
 	public static int DUANZAO_JINGLIANG_ID; // 锻造精良id
 	public static string ACTIVITY_LABEL_FIRST_RECHARGE; // 活动标签-首冲
 	public static int DEFAULT_SEARCH_ID; // 普通探索用的search表中配置的id
 	public static int OPEN_XIU_LIAN_LEVEL; // 开启修炼等级
 	public static int HERO_EVOLVE5_HERO_NUM; // 英雄进化5消耗的英雄数量
 	public static int HERO_BREAK_XIULIAN_4STAR_FACTOR; // 每次修炼对四星影响
 	public static int SPEED_UP_2_LIMIT_LEVEL; // 加速2的等级限制
 	public static int SPEED_UP_3_LIMIT_LEVEL; // 加速3的等级限制
 	public static string STAGE_BINGZHONG_ICON_GONGBIN; // 弓兵图标
 	public static string SPRITE_FRAME_SILVER; // 银框
 	public static int BIWU_WIN_SCORE; // 比武战报胜利记录词条
 	public static int MAX_XIU_LIAN_LEVEL; // 最大修炼等级
 	public static int HERO_EVOLVE5_HERO_LEVEL; // 英雄进化5消耗的英雄等级
 	public static double BATTLE_ARMY_RADIUS; // 战场上移动时检测的军队的半径（前台加的）
 	public static int ASK_FRIEND_ARMY_HUNLI_POINT; // 对好友向其他玩家默认征用的魂力值
 	public static string ACTIVE_JIBAN3_TIP; // 激活缘分3提示
 	public static string EQUIP_COLOR_WHITE; // 白色装备描边
 	public static int BASE_WUZI_SIZE = 10; // 初始物资量
 	public static int DAILY_WORLD_CHAT_NUM; // 世界聊天频道每天可发送的免费消息数量
 	public static string ICON_HUNLI; // 魂力图标
 	public static int JUN_TUAN_INIT_SHILI = 1000; // 州战队初始实力
 	public static int FREE_BAOSHI_SEARCH_TIME; // 宝石免费搜索时间
 	public static int BIWU_NAILI; // 比武消耗耐力
 	public static int TEN_TIME_YUANBAO_SEARCH_PRICE; // 十连抽消耗元宝
 	public static int SELF_BACKUP_TIME; // 玩家自己算零点的时间点
 	public static string STAGE_BINGZHONG_ATLAS; // 兵种图标的atlas
 	public static string DAY; // 天简称
 	public static int FIRST_CHARGE_RATE; // 首冲倍率
 	public static string SPRITE_BATTLE_HEAD_FRAME_SILVER; // 银框
 	public static string SPRITE_GENERAL_FRAME_NORMAL; // 普通对齐头像框
 	public static int SEARCH_TONGPAI_ID; // 铜牌搜索的id
 	public static string ICON_REPU; // 人望图标
 	public static string EQUIP_COLOR_ORANGE; // 橙色装备描边
 	/// <summary>
 	/// The default of 5 matches the five HERO_EVOLVE1 to HERO_EVOLVE5 groups of prefix, hero count
 	/// and hero level declared here, but Load can store any value.
 	/// </summary>
 	public static int HERO_EVOLVE_MAX_LEVEL = 5; // 英雄进化的最大次数
 	public static string SPRITE_BATTLE_HEAD_FRAME_BLACK; // 冰框
 	public static int ITEM_JIANCAI_ID; // 建材ID
 	public static double BATTLE_FACTOR_A; // 战力公式A
 	public static double BATTLE_FACTOR_B; // 战力公式B
 	public static double BATTLE_FACTOR_C; // 战力公式C
 	public static string MINUTE; // 分简称
 	public static string MAIN_SCENE_NAME; // 主场景名称
 	/// <summary>
 	/// The three search-item ids default to 1 (normal), 2 (advance) and 3 (fancy), and each one is
 	/// replaced from the blob.
 	/// </summary>
 	public static int FANCY_SEARCH_ITEM_ID = 3; // 精美搜索用的search表中配置的id
 	public static int SHIQI_MAX = 200; // 士气值上限
 	public static string HERO_EVOLVE1_PREFIX; // 英雄进化前缀1
 	public static string HERO_EVOLVE3_PREFIX; // 英雄进化前缀3
 	public static int MAX_UPGRADE_MATERIAL_CARD_NUM; // 进阶最大卡牌素材数量
 	public static int HERO_EVOLVE3_HERO_LEVEL; // 英雄进化3消耗的英雄等级
 	public static double HERO_BREAK_EVOLVE_FACTOR; // 英雄破口中进化系数
 	public static string SPRITE_FRAME_GOLD; // 金框
 	public static string SPRITE_GENERAL_FRAME_COPPER; // 铜色对齐头像框
 	public static string SPRITE_BATTLE_HEAD_FRAME_GOLD; // battle用的金框
 	public static string NO_RANK; // 无排行
 	public static int MAX_DAILY_AWARD_TOKEN = 20; // 一天获得的守卫者令牌数上限
 	public static string SEARCH_PANEL_AD_4; // 探索界面按钮下方的广告语4
 	public static int CREATE_JUN_TUAN_YUANBAO = 500; // 创建州战队消耗的元宝
 	public static string SEARCH_PANEL_AD_2; // 探索界面按钮下方的广告语2
 	public static string SEARCH_PANEL_AD_3; // 探索界面按钮下方的广告语3
 	public static string HOUR; // 时间简称
 	public static string EQUIP_COLOR_BLUE; // 蓝色装备描边
 	public static double EFFECT_FACTOR_A; // 武将效果数值计算公式A
 	public static int ADVANCE_SEARCH_ITEM_ID = 2; // 精良搜索用的search表中配置的id
 	public static string SEARCH_PANEL_AD_1; // 探索界面按钮下方的广告语1
 	public static int EXP_CARD_MAX_ID; // 经验卡ID的上限
 	public static double ZHANLI_BINGLI_FACTOR; // 兵力战力系数
 	public static string REWARD_ICON_SCORE; // 战绩图标
 	public static int CHAT_MESSAGE_MAX_LENGTH; // 聊天内容长度上限
 	public static int KAIKEN_PUTONG_ID; // 普通开坑消耗道具id
 	public static int MAX_ARMY_NUM; // 玩家最大军队数量
 	public static string SPRITE_GENERAL_FRAME_GOLD; // 金色对齐头像框
 	public static string EQUIP_RANK_BLUE; // 蓝色装备品质图标
 	public static int SEARCH_BAOSHI_ID; // 宝石搜索的id
 	public static string EQUIP_COLOR_PURPLE; // 紫色装备描边
 	public static int MINE_EXPLOIT_MIN_HERO_LEVEL; // 采矿开采需要的最低武将等级
 	public static string SPRITE_GENERAL_FRAME_BLUE; // 蓝色对齐头像框
 	/// <summary>
 	/// The only bool in the class, read with pop_boolean; it is false until Load runs.
 	/// </summary>
 	public static bool CHARGE_ENABLED; // 是否开启计费
 	public static int MAX_YUAN_JUN_NUM; // 援军上限
 	public static int MAX_JUN_TUAN_SEHNQING = 5; // 申请列表上限
 	public static int HERO_EVOLVE1_HERO_NUM; // 英雄进化1消耗的英雄数量
 	public static string ACTIVITY_LABEL_ATLAS; // 活动标签的atlas名称
 	public static int FOOD_SUPPLY = 3; // 每小时恢复粮草数
 	public static int BIWU_REFRESH_INTERVAL_TIME; // 比武榜刷新时间间隔
 	public static string ACTIVITY_LABEL_MONTH_CARD; // 活动标签-月卡
 	public static int LEVEL_DIFF_BETWEEN_HERO_AND_ROLE; // 武将等级与玩家等级的差值(依赖于Role表)
 	/// <summary>
 	/// Starts at 1, but Load reads it between FRAG_HERO_ATLAS_SPRITE and SKILL_PROB_FACTOR_B, far
 	/// from where it is declared, which shows that declaration order says nothing about stream
 	/// order.
 	/// </summary>
 	public static int DEFAULT_HISTORY_LEVEL = 1;
 	public static string TALKING_DATA_CURRENCY;
 	public static int GENERATE_NAILI_TIME; // 每次恢复耐力的间隔时间
 	/// <summary>
 	/// Together with the levels for tiers 2 and 3 below, the defaults rise 1, 3, 5; Load may
 	/// replace them with any values, and nothing here checks that they stay in order.
 	/// </summary>
 	public static int ACTIVE_JIBAN1_EVOVLE_LEVEL = 1; // 激活缘分1所需进化等级
 	public static int HERO_BREAK_XIULIAN_5STAR_FACTOR; // 每次修炼对五星影响
 	public static int SKILL_GLOBAL_COOL; // 技能全局冷却
 	public static int KAIKEN_JINGLIANG_ID; // 精良开坑消耗道具id
 	public static string CONTINUE_BATTLE;
 	public static string SPRITE_FRAME_COPPER; // 铜框
 	public static int REFRESH_JIANGHUN_PRICE;
 	public static string SPRITE_BATTLE_HEAD_FRAME_WHITE; // battle用的白框
 	public static int MAX_FOOD = 100; // 粮草上限
 	public static string SPRITE_GENERAL_FRAME_GREEN; // 绿色对齐头像框
 	public static string REWARD_ICON_EXP; // 经验图标
 	public static string HERO_EVOLVE5_PREFIX; // 英雄进化前缀5
 	public static double SAME_TYPE_HERO_ADDON_RATE;
 	public static int MAX_ROLE_LEVEL; // 角色等级上限
 	public static string EQUIP_RANK_WHITE; // 白色装备品质图标
 	public static int HERO_EVOLVE3_HERO_NUM; // 英雄进化3消耗的英雄数量
 	public static string EQUIP_RANK_GREEN; // 绿色装备品质图标
 	public static string ACTIVE_JIBAN2_TIP; // 激活缘分2提示
 	public static int MAX_ROB_RECORD = 10;
 	public static string EQUIP_RANK_PURPLE; // 紫色装备品质图标
 	public static string HERO_EVOLVE2_PREFIX; // 英雄进化前缀2
 	public static string ACTIVITY_LABEL_SUPPLY;
 	public static int MAX_BUY_NUM;
 	public static int NORMAL_SEARCH_ITEM_ID = 1;
 	public static double SPEED_UP_3; // 加速3
 	public static double SPEED_UP_2; // 加速2
 	public static string ACTIVITY_LABEL_EXCHANGE;
 	public static int SEARCH_YINPAI_ID; // 银牌搜索的id
 	public static int ACTIVE_JIBAN2_EVOVLE_LEVEL = 3; // 激活缘分2所需进化等级
 	public static int CHAT_FREQUENCY = 30;
 	public static int MINIMUM_ZHANLI_RANK = 6000;
 	public static int CREATE_JUN_TUAN_LEVEL = 30; // 创建州战队等级
 	public static int ACTIVE_JIBAN3_EVOVLE_LEVEL = 5; // 激活缘分3所需进化等级
 	public static int THREE_STAR_LUCKY_POINT = 5; // 三星进度条
 	public static int SEARCH_BAOSHI_TEN_ID;
 	/// <summary>
 	/// The literal 240d is a double, and Load replaces it with a value read by pop_float.
 	/// </summary>
 	public static double PATH_MAX_LENGTH = 240d;
 	public static int JUNTUAN_BATTLE_RANK_MAX = 32;
 	public static int SCALE_CHANGE_STATUS_ID;
 	public static int TIAN_TI_OPEN_LEVEL; // 天梯开放等级
 	/// <summary>
 	/// Defaults to 200; Load reads it between STAGE_BINGZHONG_ATLAS and DAY.
 	/// </summary>
 	public static int DEFAULT_MONEY = 200;
 	/// <summary>
 	/// The default of 2 is replaced near the end of Load, between EQUIP_RANK_BLUE and
 	/// SEARCH_BAOSHI_ID.
 	/// </summary>
 	public static int ROB_MINE_TOKEN_CONSUME = 2;
 	/// <summary>
 	/// Must run before other code depends on these fields. Each call starts a new reader over the
 	/// given buffer and overwrites every field it pops. The sequence of pop calls is the file
 	/// layout. Adding, removing or moving a single read shifts every later value onto the wrong
 	/// field, and a type mismatch, such as a string popped where an int was written, misreads
 	/// everything after it. A null array fails at bytes.Length.
 	/// </summary>
 	public static void Load(byte[] bytes) {
	    // Every pop below reads from this one reader, so the order of the statements alone decides
	    // which bytes land in which field.
	    Share.Octets oc = new Share.Octets(bytes, bytes.Length);
		HERO_BREAK_JIBAN_FACTOR = oc.pop_float();
		FIRST_RECHARGE_REWARD_DROP_ID = oc.pop_int();
		HERO_BBS_PAGE_SIZE = oc.pop_int();
		BASE_MEMBER_SIZE = oc.pop_int();
		BIWU_LOSE_SCORE = oc.pop_int();
		HERO_EVOLVE1_HERO_LEVEL = oc.pop_int();
		HERO_MAX_LEVEL = oc.pop_int();
		RUSH_FINISH_MIN_VER_DISTANCE = oc.pop_int();
		RESET_STAGE_PRICE = oc.pop_int();
		MAX_ROLE_NAME_LENGTH = oc.pop_int();
		SAME_TYPE_HERO_EXP_RATE = oc.pop_float();
		DUANZAO_PUTONG_ID = oc.pop_int();
		JUNTUAN_BATTLE_MEMBER_MAX = oc.pop_int();
		MAX_GONGGAO_LENGTH = oc.pop_int();
		HERO_EVOLVE4_HERO_NUM = oc.pop_int();
		GENERATE_FOOD_TIME = oc.pop_int();
		SPRITE_FRAME_BLACK = oc.pop_string();
		ICON_SMALL_GOLD = oc.pop_string();
		ZHANLI_WULI_FACTOR = oc.pop_float();
		HERO_CHAPTER_DEPEND_STAGE_ID = oc.pop_int();
		ZHANLI_ZHILI_FACTOR = oc.pop_float();
		HERO_EXCEED_INCREASE_LEVEL = oc.pop_int();
		ZHENG_ZHAN_DURATION = oc.pop_int();
		HERO_EVOLVE4_PREFIX = oc.pop_string();
		MAX_NAILI = oc.pop_int();
		ICON_SMALL_HUNLI = oc.pop_string();
		REWARD_ICON_CARD = oc.pop_string();
		STAGE_BINGZHONG_ICON_QIBIN = oc.pop_string();
		GENERATE_ROB_TOKEN_SPEED = oc.pop_int();
		FRAG_HERO_ATLAS_SPRITE = oc.pop_string();
		// This read sits here because of the stream layout; keep it in this position even though
		// the field is declared near the end of the class.
		DEFAULT_HISTORY_LEVEL = oc.pop_int();
		SKILL_PROB_FACTOR_B = oc.pop_float();
		SKILL_PROB_FACTOR_A = oc.pop_float();
		TIAN_TI_NAILI = oc.pop_int();
		MAX_JUN_TUAN_NAME_LENGTH = oc.pop_int();
		ICON_WUZI = oc.pop_string();
		EQUIP_RANK_ORANGE = oc.pop_string();
		SPRITE_GENERAL_FRAME_ORANGE = oc.pop_string();
		HERO_EVOLVE2_HERO_NUM = oc.pop_int();
		SPRITE_GENERAL_FRAME_BLACK = oc.pop_string();
		ACTIVE_JIBAN1_TIP = oc.pop_string();
		ITEM_JINGTIE_ID = oc.pop_int();
		TIAN_TI_REFRESH_OPPONENT_TIME = oc.pop_int();
		// This field has no initializer, so it stays null until this read assigns it.
		TALKING_DATA_CURRENCY = oc.pop_string();
		SPRITE_GENERAL_FRAME_WHITE = oc.pop_string();
		RAGE_RANGE = oc.pop_int();
		SPRITE_GENERAL_FRAME_SILVER = oc.pop_string();
		STAGE_BINGZHONG_ICON_DAODUN = oc.pop_string();
		ICON_FOOD = oc.pop_string();
		MAX_FU_TUAN_ZHANG = oc.pop_int();
		ICON_GOLD = oc.pop_string();
		XIULIAN_EXP5 = oc.pop_int();
		XIULIAN_EXP4 = oc.pop_int();
		SPRITE_GENERAL_FRAME_PURPLE = oc.pop_string();
		BUY_YUEKA_DAY_AHEAD = oc.pop_int();
		GENERATE_NAILI_TIME = oc.pop_int();
		XIULIAN_EXP3 = oc.pop_int();
		XIULIAN_EXP2 = oc.pop_int();
		XIULIAN_EXP1 = oc.pop_int();
		ROB_TOKEN_NUM_GAIN = oc.pop_int();
		ACTIVE_JIBAN1_EVOVLE_LEVEL = oc.pop_int();
		HERO_BREAK_XIULIAN_5STAR_FACTOR = oc.pop_int();
		SKILL_GLOBAL_COOL = oc.pop_int();
		KAIKEN_JINGLIANG_ID = oc.pop_int();
		ASK_NOT_FRIEND_HUNLI_POINT = oc.pop_int();
		HERO_EVOLVE2_HERO_LEVEL = oc.pop_int();
		FOUR_STAR_LUCKY_POINT = oc.pop_int();
		CONTINUE_BATTLE = oc.pop_string();
		HERO_EXCEED_MAX_MATERIAL_NUM = oc.pop_int();
		SPRITE_FRAME_COPPER = oc.pop_string();
		REFRESH_JIANGHUN_PRICE = oc.pop_int();
		SPRITE_BATTLE_HEAD_FRAME_WHITE = oc.pop_string();
		MINIMUM_LEVEL_RANK = oc.pop_int();
		MAX_FOOD = oc.pop_int();
		SPRITE_GENERAL_FRAME_GREEN = oc.pop_string();
		REWARD_ICON_EXP = oc.pop_string();
		HERO_EVOLVE5_PREFIX = oc.pop_string();
		ICON_GEM = oc.pop_string();
		SAME_TYPE_HERO_ADDON_RATE = oc.pop_float();
		MAX_ROLE_LEVEL = oc.pop_int();
		EQUIP_RANK_WHITE = oc.pop_string();
		JOIN_JUN_TUAN_LEVEL = oc.pop_int();
		HERO_EVOLVE3_HERO_NUM = oc.pop_int();
		EQUIP_RANK_GREEN = oc.pop_string();
		ACTIVE_JIBAN2_TIP = oc.pop_string();
		MAX_ROB_RECORD = oc.pop_int();
		EQUIP_RANK_PURPLE = oc.pop_string();
		HERO_EVOLVE2_PREFIX = oc.pop_string();
		ACTIVITY_LABEL_SUPPLY = oc.pop_string();
		MAX_BUY_NUM = oc.pop_int();
		NORMAL_SEARCH_ITEM_ID = oc.pop_int();
		SPRITE_FRAME_WHITE = oc.pop_string();
		STAGE_BINGZHONG_ICON_QIANGBIN = oc.pop_string();
		SPEED_UP_3 = oc.pop_float();
		SPEED_UP_2 = oc.pop_float();
		SPRITE_BATTLE_HEAD_FRAME_COPPER = oc.pop_string();
		ACTIVITY_LABEL_EXCHANGE = oc.pop_string();
		SEARCH_YINPAI_ID = oc.pop_int();
		HERO_EVOLVE4_HERO_LEVEL = oc.pop_int();
		JOIN_MINING_ROLE_LEVEL = oc.pop_int();
		ICON_HISTORY = oc.pop_string();
		BI_WU_OPEN_LEVEL = oc.pop_int();
		FRAG_EQUIP_ATLAS_SPRITE = oc.pop_string();
		REWARD_ICON_NAILI = oc.pop_string();
		EQUIP_COLOR_GREEN = oc.pop_string();
		ACTIVE_JIBAN2_EVOVLE_LEVEL = oc.pop_int();
		CHAT_FREQUENCY = oc.pop_int();
		OPEN_JIBAN_HERO_EVOLVE_LEVEL = oc.pop_int();
		MINIMUM_ZHANLI_RANK = oc.pop_int();
		ICON_SMALL_GEM = oc.pop_string();
		DUANZAO_JINGLIANG_ID = oc.pop_int();
		ACTIVITY_LABEL_FIRST_RECHARGE = oc.pop_string();
		DEFAULT_SEARCH_ID = oc.pop_int();
		OPEN_XIU_LIAN_LEVEL = oc.pop_int();
		HERO_EVOLVE5_HERO_NUM = oc.pop_int();
		CREATE_JUN_TUAN_LEVEL = oc.pop_int();
		ACTIVE_JIBAN3_EVOVLE_LEVEL = oc.pop_int();
		THREE_STAR_LUCKY_POINT = oc.pop_int();
		HERO_BREAK_XIULIAN_4STAR_FACTOR = oc.pop_int();
		SEARCH_BAOSHI_TEN_ID = oc.pop_int();
		PATH_MAX_LENGTH = oc.pop_float();
		SPEED_UP_2_LIMIT_LEVEL = oc.pop_int();
		SPEED_UP_3_LIMIT_LEVEL = oc.pop_int();
		JUNTUAN_BATTLE_RANK_MAX = oc.pop_int();
		SCALE_CHANGE_STATUS_ID = oc.pop_int();
		TIAN_TI_OPEN_LEVEL = oc.pop_int();
		STAGE_BINGZHONG_ICON_GONGBIN = oc.pop_string();
		SPRITE_FRAME_SILVER = oc.pop_string();
		BIWU_WIN_SCORE = oc.pop_int();
		MAX_XIU_LIAN_LEVEL = oc.pop_int();
		HERO_EVOLVE5_HERO_LEVEL = oc.pop_int();
		BATTLE_ARMY_RADIUS = oc.pop_float();
		ASK_FRIEND_ARMY_HUNLI_POINT = oc.pop_int();
		ACTIVE_JIBAN3_TIP = oc.pop_string();
		EQUIP_COLOR_WHITE = oc.pop_string();
		BASE_WUZI_SIZE = oc.pop_int();
		DAILY_WORLD_CHAT_NUM = oc.pop_int();
		ICON_HUNLI = oc.pop_string();
		JUN_TUAN_INIT_SHILI = oc.pop_int();
		FREE_BAOSHI_SEARCH_TIME = oc.pop_int();
		BIWU_NAILI = oc.pop_int();
		TEN_TIME_YUANBAO_SEARCH_PRICE = oc.pop_int();
		SELF_BACKUP_TIME = oc.pop_int();
		STAGE_BINGZHONG_ATLAS = oc.pop_string();
		DEFAULT_MONEY = oc.pop_int();
		DAY = oc.pop_string();
		FIRST_CHARGE_RATE = oc.pop_int();
		MAX_ROB_TOKEN = oc.pop_int();
		SPRITE_BATTLE_HEAD_FRAME_SILVER = oc.pop_string();
		SPRITE_GENERAL_FRAME_NORMAL = oc.pop_string();
		SEARCH_TONGPAI_ID = oc.pop_int();
		ICON_REPU = oc.pop_string();
		EQUIP_COLOR_ORANGE = oc.pop_string();
		HERO_EVOLVE_MAX_LEVEL = oc.pop_int();
		SPRITE_BATTLE_HEAD_FRAME_BLACK = oc.pop_string();
		ITEM_JIANCAI_ID = oc.pop_int();
		BATTLE_FACTOR_A = oc.pop_float();
		BATTLE_FACTOR_B = oc.pop_float();
		BATTLE_FACTOR_C = oc.pop_float();
		MINUTE = oc.pop_string();
		MAIN_SCENE_NAME = oc.pop_string();
		FANCY_SEARCH_ITEM_ID = oc.pop_int();
		MAX_JIBAN = oc.pop_int();
		SHIQI_MAX = oc.pop_int();
		HERO_EVOLVE1_PREFIX = oc.pop_string();
		HERO_EVOLVE3_PREFIX = oc.pop_string();
		MAX_UPGRADE_MATERIAL_CARD_NUM = oc.pop_int();
		HERO_EVOLVE3_HERO_LEVEL = oc.pop_int();
		HERO_BREAK_EVOLVE_FACTOR = oc.pop_float();
		SPRITE_FRAME_GOLD = oc.pop_string();
		SPRITE_GENERAL_FRAME_COPPER = oc.pop_string();
		SPRITE_BATTLE_HEAD_FRAME_GOLD = oc.pop_string();
		NO_RANK = oc.pop_string();
		MAX_DAILY_AWARD_TOKEN = oc.pop_int();
		SEARCH_PANEL_AD_4 = oc.pop_string();
		CREATE_JUN_TUAN_YUANBAO = oc.pop_int();
		SEARCH_PANEL_AD_2 = oc.pop_string();
		SEARCH_PANEL_AD_3 = oc.pop_string();
		HOUR = oc.pop_string();
		EQUIP_COLOR_BLUE = oc.pop_string();
		EFFECT_FACTOR_A = oc.pop_float();
		ADVANCE_SEARCH_ITEM_ID = oc.pop_int();
		SEARCH_PANEL_AD_1 = oc.pop_string();
		EXP_CARD_MAX_ID = oc.pop_int();
		ZHANLI_BINGLI_FACTOR = oc.pop_float();
		REWARD_ICON_SCORE = oc.pop_string();
		CHAT_MESSAGE_MAX_LENGTH = oc.pop_int();
		KAIKEN_PUTONG_ID = oc.pop_int();
		MAX_ARMY_NUM = oc.pop_int();
		SPRITE_GENERAL_FRAME_GOLD = oc.pop_string();
		EQUIP_RANK_BLUE = oc.pop_string();
		ROB_MINE_TOKEN_CONSUME = oc.pop_int();
		SEARCH_BAOSHI_ID = oc.pop_int();
		EQUIP_COLOR_PURPLE = oc.pop_string();
		MINE_EXPLOIT_MIN_HERO_LEVEL = oc.pop_int();
		SPRITE_GENERAL_FRAME_BLUE = oc.pop_string();
		// The only pop_boolean in the sequence; popping it as an int would shift every read after
		// it.
		CHARGE_ENABLED = oc.pop_boolean();
		MAX_YUAN_JUN_NUM = oc.pop_int();
		MAX_JUN_TUAN_SEHNQING = oc.pop_int();
		HERO_EVOLVE1_HERO_NUM = oc.pop_int();
		ACTIVITY_LABEL_ATLAS = oc.pop_string();
		FOOD_SUPPLY = oc.pop_int();
		BIWU_REFRESH_INTERVAL_TIME = oc.pop_int();
		ACTIVITY_LABEL_MONTH_CARD = oc.pop_string();
		// The last read; any bytes after this value are not read by Load.
		LEVEL_DIFF_BETWEEN_HERO_AND_ROLE = oc.pop_int();
	}
}
}
