/*
 * Defines a chain of achievements and the widget that plays through it. BaseAchievement keeps a
 * static play order of achievement numbers and a cursor into it. Create builds the achievement at
 * the cursor through CreateByNumber, fills in its localized name and description, and moves the
 * cursor past positions that GameSave reports as done. GUIAchievement takes one achievement at a
 * time, shows its number, text and reward, and each frame ticks it and scales a progress bar. On
 * completion the widget pays the reward, records and saves it, opens save-side achievement flags
 * and plays its completion animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base type of every achievement and its factory; subclasses override the virtual hooks to track
/// progress, while the static members hand out achievements one list position at a time.
/// </summary>
public class BaseAchievement {
	/// <summary>
	/// Protected so subclasses can set it; in this class only ForceComplete sets it, and
	/// GUIAchievement polls it through IsCompleted every frame.
	/// </summary>
	protected bool m_completed = false;

	public string m_name;
	public string m_description;
	/// <summary>
	/// Position of this achievement in ACHIEVEMENTS_ORDER, not its number;
	/// GameSave.CompleteAchievement receives it, and the widget displays it plus one.
	/// </summary>
	public int m_id;
	/// <summary>
	/// The ACH value the achievement was built from; UpdateText rebuilds the localization keys from
	/// it.
	/// </summary>
	public int m_number;
	/// <summary>
	/// Every achievement starts at 170 coins; CreateByNumber overrides this in the cases that pay 1
	/// crystal instead.
	/// </summary>
	public int m_rewardType = COINS;
	public int m_reward = 170;

	/// <summary>
	/// Achievement numbers: CreateByNumber switches on them, and they form the suffix of the
	/// localization keys, so 7 gives "ach_7".
	/// </summary>
	public const int ACH1 = 1;
	public const int ACH2 = 2;
	public const int ACH3 = 3;
	public const int ACH4 = 4;
	public const int ACH5 = 5;
	public const int ACH6 = 6;
	public const int ACH7 = 7;
	public const int ACH8 = 8;
	public const int ACH9 = 9;
	public const int ACH10 = 10;
	public const int ACH11 = 11;
	public const int ACH12 = 12;
	public const int ACH13 = 13;
	public const int ACH14 = 14;
	public const int ACH15 = 15;
	public const int ACH16 = 16;
	public const int ACH17 = 17;
	public const int ACH18 = 18;
	public const int ACH19 = 19;
	public const int ACH20 = 20;
	public const int ACH21 = 21;
	public const int ACH22 = 22;
	public const int ACH23 = 23;
	public const int ACH24 = 24;
	public const int ACH25 = 25;
	public const int ACH26 = 26;
	public const int ACH27 = 27;
	public const int ACH28 = 28;
	public const int ACH29 = 29;
	public const int ACH30 = 30;
	public const int ACH31 = 31;
	public const int ACH32 = 32;
	public const int ACH33 = 33;
	public const int ACH34 = 34;
	public const int ACH35 = 35;
	public const int ACH36 = 36;
	public const int ACH37 = 37;
	public const int ACH38 = 38;
	public const int ACH39 = 39;
	public const int ACH40 = 40;
	public const int ACH41 = 41;
	public const int ACH42 = 42;
	public const int ACH43 = 43;
	public const int ACH44 = 44;
	public const int ACH45 = 45;
	public const int ACH46 = 46;
	public const int ACH47 = 47;
	public const int ACH48 = 48;
	public const int ACH49 = 49;
	public const int ACH50 = 50;
	public const int ACH51 = 51;
	public const int ACH52 = 52;
	public const int ACH53 = 53;
	public const int ACH54 = 54;
	public const int ACH55 = 55;
	public const int ACH56 = 56;
	public const int ACH57 = 57;
	public const int ACH58 = 58;
	public const int ACH59 = 59;
	public const int ACH60 = 60;
	public const int ACH61 = 61;
	public const int ACH62 = 62;
	public const int ACH63 = 63;
	public const int ACH64 = 64;
	public const int ACH65 = 65;
	public const int ACH66 = 66;
	public const int ACH67 = 67;
	public const int ACH68 = 68;
	public const int ACH69 = 69;
	public const int ACH70 = 70;
	public const int ACH71 = 71;
	public const int ACH72 = 72;
	public const int ACH73 = 73;
	public const int ACH74 = 74;
	public const int ACH75 = 75;
	public const int ACH76 = 76;
	public const int ACH77 = 77;
	public const int ACH78 = 78;
	public const int ACH79 = 79;
	public const int ACH80 = 80;
	public const int ACH81 = 81;
	public const int ACH82 = 82;
	public const int ACH83 = 83;
	public const int ACH84 = 84;
	public const int ACH85 = 85;
	public const int ACH86 = 86;
	public const int ACH87 = 87;
	public const int ACH88 = 88;
	public const int ACH89 = 89;
	public const int ACH90 = 90;
	public const int ACH91 = 91;
	public const int ACH92 = 92;
	public const int ACH93 = 93;
	public const int ACH94 = 94;
	public const int ACH95 = 95;
	public const int ACH96 = 96;
	public const int ACH97 = 97;
	public const int ACH98 = 98;
	public const int ACH99 = 99;
	public const int ACH100 = 100;
	public const int ACH101 = 101;
	public const int ACH102 = 102;
	public const int ACH103 = 103;
	public const int ACH104 = 104;
	public const int ACH105 = 105;
	public const int ACH106 = 106;
	public const int ACH107 = 107;
	public const int ACH108 = 108;
	public const int ACH109 = 109;
	public const int ACH110 = 110;
	public const int ACH111 = 111;
	public const int ACH112 = 112;
	public const int ACH113 = 113;
	public const int ACH114 = 114;
	public const int ACH115 = 115;
	public const int ACH116 = 116;
	public const int ACH117 = 117;
	public const int ACH118 = 118;
	public const int ACH119 = 119;
	public const int ACH120 = 120;
	public const int ACH121 = 121;
	public const int ACH122 = 122;
	public const int ACH123 = 123;
	public const int ACH124 = 124;
	public const int ACH125 = 125;
	public const int ACH126 = 126;
	public const int ACH127 = 127;
	public const int ACH128 = 128;
	public const int ACH129 = 129;
	public const int ACH130 = 130;
	public const int ACH131 = 131;

	public const int TOTAL_ACHIEVEMENTS = 132;

	/// <summary>
	/// Reward types; GUIAchievement shows COINS with a dollar sign in green and any other type with
	/// a euro sign in cyan, and pays through PlayerMoney.IncDollars or IncEuros.
	/// </summary>
	public const int COINS = 1;
	public const int CRYSTALS = 2;

	/// <summary>
	/// Progress is reported as m_curProgress / m_maxProgress; the defaults of 0 over 1 show an
	/// empty bar until a subclass changes them.
	/// </summary>
	protected float m_curProgress = 0;
	protected float m_maxProgress = 1;

	/// <summary>
	/// Static play order shared by all instances: entry i is the achievement number at position i,
	/// so the order of this list, not the numeric value, decides what comes next.
	/// </summary>
	public static List<int> ACHIEVEMENTS_ORDER = new List<int>();
	/// <summary>
	/// Makes sure the list is filled only once; without this guard, every Create would append all
	/// entries again.
	/// </summary>
	static bool ORDER_INITED = false;
	/// <summary>
	/// Cursor into ACHIEVEMENTS_ORDER for the next position Create hands out; because it is static,
	/// several widgets calling Create each receive a different position.
	/// </summary>
	static int NEXT_ID = 0;
	/// <summary>
	/// Never changed, so the ForceComplete branch in Create does not run while it
	/// stays 0.
	/// </summary>
	static int COMPLETED_ACHIEVEMENTS = 0;

	/// <summary>
	/// Hook run by CreateByNumber after id, name and description are set, and again by
	/// GUIAchievement.Reset; it is empty here.
	/// </summary>
	public virtual void Init() {
	}

	/// <summary>
	/// Hook reached through GUIAchievement.StartGame; it is empty here.
	/// </summary>
	public virtual void GameStart() {
	}

	/// <summary>
	/// Per-frame hook run by GUIAchievement.Update before it reads progress and completion, so
	/// state a subclass changes here is seen in the same frame.
	/// </summary>
	public virtual void Update() {
	}

	/// <summary>
	/// Fills the play order on first use, then puts the cursor at the first position not already
	/// completed in the save.
	/// </summary>
	private static void InitOrder() {
		if (!ORDER_INITED) {
			ORDER_INITED = true;
			// 120 entries follow, one Add each, so positions run from 0 to 119.
			ACHIEVEMENTS_ORDER.Add(ACH1);
			ACHIEVEMENTS_ORDER.Add(ACH128);
			ACHIEVEMENTS_ORDER.Add(ACH2);
			ACHIEVEMENTS_ORDER.Add(ACH3);
			ACHIEVEMENTS_ORDER.Add(ACH131);
			ACHIEVEMENTS_ORDER.Add(ACH5);
			ACHIEVEMENTS_ORDER.Add(ACH97);
			ACHIEVEMENTS_ORDER.Add(ACH121);
			ACHIEVEMENTS_ORDER.Add(ACH6);
			ACHIEVEMENTS_ORDER.Add(ACH98);
			ACHIEVEMENTS_ORDER.Add(ACH9);
			ACHIEVEMENTS_ORDER.Add(ACH122);
			ACHIEVEMENTS_ORDER.Add(ACH10);
			ACHIEVEMENTS_ORDER.Add(ACH11);
			ACHIEVEMENTS_ORDER.Add(ACH25);
			ACHIEVEMENTS_ORDER.Add(ACH26);
			ACHIEVEMENTS_ORDER.Add(ACH29);
			ACHIEVEMENTS_ORDER.Add(ACH73);
			ACHIEVEMENTS_ORDER.Add(ACH13);
			ACHIEVEMENTS_ORDER.Add(ACH14);
			ACHIEVEMENTS_ORDER.Add(ACH33);
			ACHIEVEMENTS_ORDER.Add(ACH123);
			ACHIEVEMENTS_ORDER.Add(ACH61);
			ACHIEVEMENTS_ORDER.Add(ACH62);
			ACHIEVEMENTS_ORDER.Add(ACH21);
			ACHIEVEMENTS_ORDER.Add(ACH22);
			ACHIEVEMENTS_ORDER.Add(ACH23);
			ACHIEVEMENTS_ORDER.Add(ACH107);
			ACHIEVEMENTS_ORDER.Add(ACH106);
			ACHIEVEMENTS_ORDER.Add(ACH124);
			ACHIEVEMENTS_ORDER.Add(ACH37);
			ACHIEVEMENTS_ORDER.Add(ACH113);
			ACHIEVEMENTS_ORDER.Add(ACH115);
			ACHIEVEMENTS_ORDER.Add(ACH93);
			ACHIEVEMENTS_ORDER.Add(ACH95);
			ACHIEVEMENTS_ORDER.Add(ACH55);
			ACHIEVEMENTS_ORDER.Add(ACH54);
			ACHIEVEMENTS_ORDER.Add(ACH118);
			ACHIEVEMENTS_ORDER.Add(ACH117);
			ACHIEVEMENTS_ORDER.Add(ACH119);
			ACHIEVEMENTS_ORDER.Add(ACH2);
			ACHIEVEMENTS_ORDER.Add(ACH90);
			ACHIEVEMENTS_ORDER.Add(ACH91);
			ACHIEVEMENTS_ORDER.Add(ACH109);
			ACHIEVEMENTS_ORDER.Add(ACH112);
			ACHIEVEMENTS_ORDER.Add(ACH110);
			ACHIEVEMENTS_ORDER.Add(ACH111);
			ACHIEVEMENTS_ORDER.Add(ACH125);
			ACHIEVEMENTS_ORDER.Add(ACH81);
			ACHIEVEMENTS_ORDER.Add(ACH101);
			ACHIEVEMENTS_ORDER.Add(ACH103);
			ACHIEVEMENTS_ORDER.Add(ACH69);
			ACHIEVEMENTS_ORDER.Add(ACH70);
			ACHIEVEMENTS_ORDER.Add(ACH71);
			ACHIEVEMENTS_ORDER.Add(ACH57);
			ACHIEVEMENTS_ORDER.Add(ACH58);
			ACHIEVEMENTS_ORDER.Add(ACH17);
			ACHIEVEMENTS_ORDER.Add(ACH18);
			ACHIEVEMENTS_ORDER.Add(ACH41);
			ACHIEVEMENTS_ORDER.Add(ACH42);
			ACHIEVEMENTS_ORDER.Add(ACH77);
			ACHIEVEMENTS_ORDER.Add(ACH50);
			ACHIEVEMENTS_ORDER.Add(ACH49);
			ACHIEVEMENTS_ORDER.Add(ACH51);
			ACHIEVEMENTS_ORDER.Add(ACH43);
			ACHIEVEMENTS_ORDER.Add(ACH85);
			ACHIEVEMENTS_ORDER.Add(ACH126);
			ACHIEVEMENTS_ORDER.Add(ACH86);
			ACHIEVEMENTS_ORDER.Add(ACH87);
			ACHIEVEMENTS_ORDER.Add(ACH45);
			ACHIEVEMENTS_ORDER.Add(ACH47);
			ACHIEVEMENTS_ORDER.Add(ACH46);
			ACHIEVEMENTS_ORDER.Add(ACH67);
			ACHIEVEMENTS_ORDER.Add(ACH105);
			ACHIEVEMENTS_ORDER.Add(ACH30);
			ACHIEVEMENTS_ORDER.Add(ACH7);
			ACHIEVEMENTS_ORDER.Add(ACH15);
			ACHIEVEMENTS_ORDER.Add(ACH31);
			ACHIEVEMENTS_ORDER.Add(ACH34);
			ACHIEVEMENTS_ORDER.Add(ACH38);
			ACHIEVEMENTS_ORDER.Add(ACH53);
			ACHIEVEMENTS_ORDER.Add(ACH66);
			ACHIEVEMENTS_ORDER.Add(ACH78);
			ACHIEVEMENTS_ORDER.Add(ACH79);
			ACHIEVEMENTS_ORDER.Add(ACH82);
			ACHIEVEMENTS_ORDER.Add(ACH94);
			ACHIEVEMENTS_ORDER.Add(ACH99);
			ACHIEVEMENTS_ORDER.Add(ACH104);
			ACHIEVEMENTS_ORDER.Add(ACH114);
			ACHIEVEMENTS_ORDER.Add(ACH52);
			ACHIEVEMENTS_ORDER.Add(ACH44);
			ACHIEVEMENTS_ORDER.Add(ACH24);
			ACHIEVEMENTS_ORDER.Add(ACH16);
			ACHIEVEMENTS_ORDER.Add(ACH20);
			ACHIEVEMENTS_ORDER.Add(ACH120);
			ACHIEVEMENTS_ORDER.Add(ACH32);
			ACHIEVEMENTS_ORDER.Add(ACH100);
			ACHIEVEMENTS_ORDER.Add(ACH76);
			ACHIEVEMENTS_ORDER.Add(ACH75);
			ACHIEVEMENTS_ORDER.Add(ACH88);
			ACHIEVEMENTS_ORDER.Add(ACH48);
			ACHIEVEMENTS_ORDER.Add(ACH72);
			ACHIEVEMENTS_ORDER.Add(ACH92);
			ACHIEVEMENTS_ORDER.Add(ACH64);
			ACHIEVEMENTS_ORDER.Add(ACH12);
			ACHIEVEMENTS_ORDER.Add(ACH56);
			ACHIEVEMENTS_ORDER.Add(ACH108);
			ACHIEVEMENTS_ORDER.Add(ACH68);
			ACHIEVEMENTS_ORDER.Add(ACH96);
			ACHIEVEMENTS_ORDER.Add(ACH16);
			ACHIEVEMENTS_ORDER.Add(ACH40);
			ACHIEVEMENTS_ORDER.Add(ACH116);
			ACHIEVEMENTS_ORDER.Add(ACH84);
			ACHIEVEMENTS_ORDER.Add(ACH8);
			ACHIEVEMENTS_ORDER.Add(ACH28);
			ACHIEVEMENTS_ORDER.Add(ACH60);
			ACHIEVEMENTS_ORDER.Add(ACH80);
			ACHIEVEMENTS_ORDER.Add(ACH130);
			ACHIEVEMENTS_ORDER.Add(ACH35);
			ACHIEVEMENTS_ORDER.Add(ACH102);
			// Starts from position 0; GameSave returns the first position not yet complete.
			NEXT_ID = GameSave.GetNextAchievementId(NEXT_ID);
		}
	}

	/// <summary>
	/// True while the cursor still points inside the list. It does not call InitOrder, so before
	/// the first Create the list is empty, Count is 0 and the result is false.
	/// </summary>
	public static bool CanCreate() {
		return NEXT_ID < ACHIEVEMENTS_ORDER.Count;
	}

	/// <summary>
	/// Returns the achievement at the cursor and advances the cursor, or returns null once every
	/// position has been handed out; each successful call uses up one position.
	/// </summary>
	public static BaseAchievement Create(int initialId = -1) {
		InitOrder();
		int number = NEXT_ID;
		int order = NEXT_ID;
		// Past the end of the list no achievement is left, and GUIAchievement.InitAchievement
		// hides its widget when it gets null.
		if (order >= ACHIEVEMENTS_ORDER.Count) {
			return null;
		}
		// Maps the position to an achievement number: with the cursor at 1 the number is ACH128,
		// so 128 is built and stored in m_number.
		number = ACHIEVEMENTS_ORDER[order];
		BaseAchievement achievement = CreateByNumber(number, order);
		achievement.m_number = number;
		if (order < COMPLETED_ACHIEVEMENTS) {
			achievement.ForceComplete();
		}
		// Asks GameSave for the next open position, starting after this one, so positions already
		// completed in the save are skipped.
		NEXT_ID = GameSave.GetNextAchievementId(NEXT_ID + 1);
		return achievement;
	}

	/// <summary>
	/// Builds the concrete achievement for number, uses order as its id, and loads its localized
	/// text before running Init.
	/// </summary>
	public static BaseAchievement CreateByNumber(int number, int order) {
		// This plain instance is kept only when the matching case assigns nothing new.
		BaseAchievement achievement = new BaseAchievement();

		switch (number) {
		case ACH1:
			achievement = new Achievement1();
			break;
		case ACH2:
			achievement = new Achievement2();
			break;
		case ACH3:
			achievement = new Achievement3();
			// Crystal cases replace the default of 170 coins with a reward of 1 crystal.
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH4:
			achievement = new Achievement4();
			break;
		case ACH5:
			achievement = new Achievement5();
			break;
		case ACH6:
			achievement = new Achievement6();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH7:
			achievement = new Achievement7();
			break;
		case ACH8:
			achievement = new Achievement8();
			break;
		case ACH9:
			achievement = new Achievement9();
			break;
		case ACH10:
			achievement = new Achievement10();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH11:
			achievement = new Achievement11();
			break;
		case ACH12:
			break;
		case ACH13:
			achievement = new Achievement13();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH14:
			achievement = new Achievement14();
			break;
		case ACH15:
			achievement = new Achievement15();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH16:
			achievement = new Achievement16();
			break;
		case ACH17:
			achievement = new Achievement17();
			break;
		case ACH18:
			achievement = new Achievement18();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH19:
			achievement = new Achievement19();
			break;
		case ACH20:
			achievement = new Achievement20();
			break;
		case ACH21:
			achievement = new Achievement21();
			break;
		case ACH22:
			achievement = new Achievement22();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH23:
			achievement = new Achievement23();
			break;
		case ACH24:
			achievement = new Achievement24();
			break;
		case ACH25:
			achievement = new Achievement25();
			break;
		case ACH26:
			achievement = new Achievement26();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH27:
			achievement = new Achievement27();
			break;
		case ACH28:
			achievement = new Achievement28();
			break;
		case ACH29:
			achievement = new Achievement29();
			break;
		case ACH30:
			achievement = new Achievement30();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH31:
			achievement = new Achievement31();
			break;
		case ACH32:
			achievement = new Achievement32();
			break;
		case ACH33:
			achievement = new Achievement33();
			break;
		case ACH34:
			achievement = new Achievement34();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH35:
			achievement = new Achievement35();
			break;
		case ACH36:
			achievement = new Achievement36();
			break;
		case ACH37:
			achievement = new Achievement37();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH38:
			achievement = new Achievement38();
			break;
		case ACH39:
			achievement = new Achievement39();
			break;
		case ACH40:
			achievement = new Achievement40();
			break;
		case ACH41:
			achievement = new Achievement41();
			break;
		case ACH42:
			achievement = new Achievement42();
			break;
		case ACH43:
			achievement = new Achievement43();
			break;
		case ACH44:
			achievement = new Achievement44();
			break;
		case ACH45:
			achievement = new Achievement45();
			break;
		case ACH46:
			achievement = new Achievement46();
			break;
		case ACH47:
			achievement = new Achievement47();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH48:
			achievement = new Achievement48();
			break;
		case ACH49:
			achievement = new Achievement49();
			break;
		case ACH50:
			achievement = new Achievement50();
			break;
		case ACH51:
			achievement = new Achievement51();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH52:
			achievement = new Achievement52();
			break;
		case ACH53:
			achievement = new Achievement53();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH54:
			achievement = new Achievement54();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH55:
			achievement = new Achievement55();
			break;
		case ACH56:
			achievement = new Achievement56();
			break;
		case ACH57:
			achievement = new Achievement57();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH58:
			achievement = new Achievement58();
			break;
		case ACH59:
			achievement = new Achievement59();
			break;
		case ACH60:
			achievement = new Achievement60();
			break;
		case ACH61:
			achievement = new Achievement61();
			break;
		case ACH62:
			achievement = new Achievement62();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH63:
			achievement = new Achievement63();
			break;
		case ACH64:
			achievement = new Achievement64();
			break;
		case ACH65:
			achievement = new Achievement65();
			break;
		case ACH66:
			achievement = new Achievement66();
			break;
		case ACH67:
			achievement = new Achievement67();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH68:
			achievement = new Achievement68();
			break;
		case ACH69:
			achievement = new Achievement69();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH70:
			achievement = new Achievement70();
			break;
		case ACH71:
			achievement = new Achievement71();
			break;
		case ACH72:
			achievement = new Achievement72();
			break;
		case ACH73:
			achievement = new Achievement73();
			break;
		case ACH74:
			achievement = new Achievement74();
			break;
		case ACH75:
			achievement = new Achievement75();
			break;
		case ACH76:
			achievement = new Achievement76();
			break;
		case ACH77:
			achievement = new Achievement77();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH78:
			achievement = new Achievement78();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH79:
			achievement = new Achievement79();
			break;
		case ACH80:
			achievement = new Achievement80();
			break;
		case ACH81:
			achievement = new Achievement81();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH82:
			achievement = new Achievement82();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH83:
			achievement = new Achievement83();
			break;
		case ACH84:
			achievement = new Achievement84();
			break;
		case ACH85:
			achievement = new Achievement85();
			break;
		case ACH86:
			achievement = new Achievement86();
			break;
		case ACH87:
			achievement = new Achievement87();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH88:
			achievement = new Achievement88();
			break;
		case ACH89:
			achievement = new Achievement89();
			break;
		case ACH90:
			achievement = new Achievement90();
			break;
		case ACH91:
			achievement = new Achievement91();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH92:
			achievement = new Achievement92();
			break;
		case ACH93:
			achievement = new Achievement93();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH94:
			achievement = new Achievement94();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH95:
			achievement = new Achievement95();
			break;
		case ACH96:
			achievement = new Achievement96();
			break;
		case ACH97:
			achievement = new Achievement97();
			break;
		case ACH98:
			achievement = new Achievement98();
			break;
		case ACH99:
			achievement = new Achievement99();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH100:
			achievement = new Achievement100();
			break;
		case ACH101:
			achievement = new Achievement101();
			break;
		case ACH102:
			achievement = new Achievement102();
			break;
		case ACH103:
			achievement = new Achievement103();
			break;
		case ACH104:
			achievement = new Achievement104();
			break;
		case ACH105:
			achievement = new Achievement105();
			break;
		case ACH106:
			achievement = new Achievement106();
			break;
		case ACH107:
			achievement = new Achievement107();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH108:
			achievement = new Achievement108();
			break;
		case ACH109:
			achievement = new Achievement109();
			break;
		case ACH110:
			achievement = new Achievement110();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH111:
			achievement = new Achievement111();
			break;
		case ACH112:
			achievement = new Achievement112();
			break;
		case ACH113:
			achievement = new Achievement113();
			break;
		case ACH114:
			achievement = new Achievement114();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH115:
			achievement = new Achievement115();
			break;
		case ACH116:
			achievement = new Achievement116();
			break;
		case ACH117:
			achievement = new Achievement117();
			break;
		case ACH118:
			achievement = new Achievement118();
			break;
		case ACH119:
			achievement = new Achievement119();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH120:
			achievement = new Achievement120();
			break;
		case ACH121:
			achievement = new Achievement121();
			break;
		case ACH122:
			achievement = new Achievement122();
			break;
		case ACH123:
			achievement = new Achievement123();
			break;
		case ACH124:
			achievement = new Achievement124();
			break;
		case ACH125:
			achievement = new Achievement125();
			break;
		case ACH126:
			achievement = new Achievement126();
			achievement.m_reward = 1;
			achievement.m_rewardType = CRYSTALS;
			break;
		case ACH127:
			achievement = new Achievement127();
			break;
		case ACH128:
			achievement = new Achievement128();
			break;
		case ACH129:
			achievement = new Achievement129();
			break;
		case ACH130:
			achievement = new Achievement130();
			break;
		case ACH131:
			achievement = new Achievement131();
			break;

		// Any number without a case is built as Achievement2, but it still gets the text for its
		// own number.
		default:
			achievement = new Achievement2();
			break;
		}

		// The id is the list position, not the achievement number.
		achievement.m_id = order;
		// Keys are built from the number: number 128 reads "ach_128" and "ach_128_description" in
		// the current language.
		achievement.m_name = Localization.GetText("ach_" + number, Localization.currentLanguage);
		achievement.m_description = Localization.GetText("ach_" + number + "_description", Localization.currentLanguage);
		// Runs last so that an override already sees the id, name and description.
		achievement.Init();

		return achievement;
	}

	/// <summary>
	/// Clamps current over maximum progress into 0..1: 3 of 4 gives 0.75, 5 of 4 gives 1.25, which
	/// is cut to 1, and a negative current gives 0. With a maximum of 0, a positive current gives
	/// infinity, which is cut to 1, while 0 over 0 gives NaN, which fails both comparisons and is
	/// returned unchanged.
	/// </summary>
	public float GetGrogress() {
		float r = m_curProgress / m_maxProgress;
		if (r < 0) {
			r = 0;
		}
		if (r > 1) {
			r = 1;
		}
		return r;
	}

	/// <summary>
	/// Polled by GUIAchievement.Update right after each tick.
	/// </summary>
	public bool IsCompleted() {
		return m_completed;
	}

	/// <summary>
	/// Marks the achievement done without touching the progress values, so GetGrogress can still
	/// report less than 1.
	/// </summary>
	public void ForceComplete() {
		m_completed = true;
	}

	/// <summary>
	/// Weapon-attack hook that GUIAchievement.OnWeaponAttack forwards with the weapon type; it is
	/// empty here.
	/// </summary>
	public virtual void OnWeaponAttack(int type) {
	}
}

/// <summary>
/// Widget that shows one achievement at a time: it takes achievements from BaseAchievement.Create,
/// forwards game events to the current one, and on completion pays out and hands control to its
/// animator.
/// </summary>
public class GUIAchievement : MonoBehaviour {

	/// <summary>
	/// Child Text components found by name in Start; InitAchievement and UpdateText write to them,
	/// so Start must have run before either is called.
	/// </summary>
	private Text m_idText;
	private Text m_name;
	private Text m_description;
	private Text m_reward;

	/// <summary>
	/// The achievement currently shown; it is null before the first successful InitAchievement and
	/// after Create runs out, and every forwarding method checks for null.
	/// </summary>
	private BaseAchievement m_currAchievement;

	private Animator m_animator;

	/// <summary>
	/// Progress bar object; its local x scale is set to the progress ratio.
	/// </summary>
	private GameObject m_progress;

	public int m_id = 1;

	/// <summary>
	/// Cleared once a completion is paid, so later frames skip the tick and the achievement, which
	/// stays completed, is not paid again; NextAchievement sets it back.
	/// </summary>
	private bool m_updateAchievement = true;
	
	/// <summary>
	/// InitIfNot sets this even when InitAchievement returned early on an inactive object, so in
	/// that case later InitIfNot calls do nothing.
	/// </summary>
	bool m_inited = false;

	/// <summary>
	/// The prefab must have children named ach_num, caption, description, reward and ach_progress;
	/// if one is missing, Find returns null and the GetComponent call on it throws.
	/// </summary>
	void Start () {
		m_idText = transform.Find ("ach_num").GetComponent<Text>();
		m_name = transform.Find ("caption").GetComponent<Text>();
		m_description = transform.Find ("description").GetComponent<Text>();
		m_reward = transform.Find ("reward").GetComponent<Text>();
		m_progress = transform.Find ("ach_progress").gameObject;
		m_animator = GetComponent<Animator>();
		// Subscribes to language changes but never unsubscribes.
		Localization.Instance.OnChangeLang += UpdateText;
	}

	/// <summary>
	/// Runs Init again on the current achievement without asking for a new one.
	/// </summary>
	public void Reset() {
		if (m_currAchievement != null) {
			m_currAchievement.Init();
		}
	}

	/// <summary>
	/// Passes a game start to the current achievement, if there is one.
	/// </summary>
	public void StartGame() {
		if (m_currAchievement != null) {
			m_currAchievement.GameStart();
		}
	}

	/// <summary>
	/// Forwards a weapon attack and its type to the current achievement, if there is one.
	/// </summary>
	public void OnWeaponAttack(int type) {
		if (m_currAchievement != null) {
			m_currAchievement.OnWeaponAttack(type);
		}
	}

	/// <summary>
	/// One-time entry point: only the first call tries to create an achievement.
	/// </summary>
	public void InitIfNot() {
		if (!m_inited) {
			InitAchievement();
			m_inited = true;
		}
	}
	
	/// <summary>
	/// Takes the next achievement from the shared cursor and fills in the texts, or hides the
	/// widget when none is left.
	/// </summary>
	public void InitAchievement() {
		// An inactive widget takes no position from the cursor and keeps its current achievement.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		
		m_currAchievement = BaseAchievement.Create(-1);
		if (m_currAchievement != null) {
			// Positions are shown counting from 1, so position 0 reads "1".
			m_idText.text = "" + (m_currAchievement.m_id + 1);
			m_name.text = m_currAchievement.m_name;
			m_description.text = m_currAchievement.m_description;
			// 170 coins shows as "$170" in green; 1 crystal shows as "€1" in cyan.
			if (m_currAchievement.m_rewardType == BaseAchievement.COINS) {
				m_reward.text = "$" + m_currAchievement.m_reward;
				m_reward.color = new Color(0.0f, 1.0f, 0.0f);
			} else {
				m_reward.text = "€" + m_currAchievement.m_reward;
				m_reward.color = new Color(0.0f, 1.0f, 1.0f);
			}
		} else {
			// Nothing is left to show; while the widget is inactive, later InitAchievement calls
			// return at the activeInHierarchy check.
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns nothing; it sets the animator's visible flag from CanCreate, and when no position
	/// remains it also clears force_visible.
	/// </summary>
	public void IsNextAchievementExist() {
		if (BaseAchievement.CanCreate()) {
			m_animator.SetBool("visible", true);

		} else {
			m_animator.SetBool("visible", false);
			m_animator.SetBool("force_visible", false);
		}
	}
	
	/// <summary>
	/// Called by an animation event after the completion
	/// animation; it resumes updates and loads the next achievement.
	/// </summary>
	void NextAchievement() {
		m_updateAchievement = true;
		InitAchievement();

	}
	
	// Update is called once per frame
	void Update () {
		// Achievements are neither ticked nor paid while the game reports sandbox mode.
		if (!Game.GetInSandbox()) {
			if (m_currAchievement != null && m_updateAchievement) {
				// Ticks first, so the progress and completion read below reflect this frame.
				m_currAchievement.Update();
				float grogress = m_currAchievement.GetGrogress();
				// Only x follows the ratio: 0.75 draws the bar at three-quarter width, with y set
				// to 1 and z to 0 by the two-argument Vector3.
				m_progress.transform.localScale = new Vector3(grogress, 1.0f);
				// This block runs once per achievement, because m_updateAchievement is cleared at
				// its end.
				if (m_currAchievement.IsCompleted()) {
					if (m_currAchievement.m_rewardType == BaseAchievement.COINS) {
						PlayerMoney.IncDollars(m_currAchievement.m_reward);
					} else {
						PlayerMoney.IncEuros(m_currAchievement.m_reward);
					}
					
					// The completion is recorded by list position and written to the save right
					// away.
					GameSave.CompleteAchievement(m_currAchievement.m_id);
					GameSave.Save(false);
					
					// Each flag is opened only if it is not open yet; the last two pass GameSave's
					// completed count along with 60 and 120.
					if (!GameSave.IsSteamAchievementOpened(GameSave.A_FIRST_ACHIEVEMENT)) {
						GameSave.OpenSteamAchievement(GameSave.A_FIRST_ACHIEVEMENT, 0, 0);
					}
					if (!GameSave.IsSteamAchievementOpened(GameSave.A_HALF)) {
						GameSave.OpenSteamAchievement(GameSave.A_HALF, GameSave.GetCompletedAchievementNum(), 60);
					}
					if (!GameSave.IsSteamAchievementOpened(GameSave.A_ALL_ACHIEVEMENTS)) {
						GameSave.OpenSteamAchievement(GameSave.A_ALL_ACHIEVEMENTS, GameSave.GetCompletedAchievementNum(), 120);
					}
					m_animator.SetTrigger("completed");
					// From here the animator takes over; updates stay off until NextAchievement
					// runs.
					m_updateAchievement = false;
					UISounds.AchiveComplete();
					
				}
			}
		}
	}

	/// <summary>
	/// Language-change handler subscribed in Start: it rebuilds the name and description from
	/// m_number, using the same keys as CreateByNumber, and leaves the id and reward texts
	/// unchanged.
	/// </summary>
	private void UpdateText() {
		if (m_currAchievement != null) {
			m_name.text = Localization.GetText ("ach_" + m_currAchievement.m_number, Localization.currentLanguage);
			m_description.text = Localization.GetText ("ach_" + m_currAchievement.m_number + "_description", Localization.currentLanguage);
		}
	}
}
