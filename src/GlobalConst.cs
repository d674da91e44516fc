/*
 * Game-wide constants and enums shared by gameplay, UI, sound and asset loading; the class holds
 * no state beyond compile-time values and one static array. Some enums are bit flags whose members
 * are single powers of two and are combined with OR. Others are plain indices ending in a Count
 * member that equals the number of real members. A few values are derived from others, such as
 * shootoutModeGameDuration from pvpModeGameDuration, so editing a base value moves its dependents
 * too.
 */
using UnityEngine;
using System;

//!@ 게임 전반에서 사용되는 상수들을 정의한 파일 입니다.
public class GlobalConst
{
    /// <summary>
    /// Indexed by CardIndex, so the element order must match that enum; for example,
    /// CardIndex.Card_241x189 (2) selects 241 by 189. The array is static but not readonly, so
    /// writing an element changes it for every reader.
    /// </summary>
    public static Vector2[] unitCardSize    = new Vector2[] { new Vector2(125f, 125f), new Vector2(241f, 169f), new Vector2(241f, 189f), new Vector2(201f, 256f) };

	public const int    mapHeightCount      = 5;
	/// <summary>
	/// Index 2 is the middle row of the five rows counted by mapHeightCount (0 through 4).
	/// </summary>
	public const int    centerHeightIndex   = 2;
	public const int    bossHeightIndex     = 2;
	/// <summary>
	/// -1 lies outside the 0 to 4 row range used by the other height indices.
	/// </summary>
	public const int    systemHeightIndex   = -1;
	public const float  modelOffsetRange   = 30f; // 30픽셀
    /// <summary>
    /// The float and millisecond forms describe the same 33 ms step, so change both together.
    /// </summary>
    public const float  fixedTimeStep       = 0.033F;
	public const uint	fixedTimeStepMS     = 33;
	public const float  incPressDelay       = 0.5f;
	public const float  incTickTime         = 0.08f;

	public const int    maxUnitCost         = 50;

	public const float  effectZ				= 300f;
	public const float  gaugeBarZ			= 500f;
	public const float  shadowZ				= 6000f;

	public const float	shootoutCameraZoom	= 260f;
	public const float	invisibleUnitAlpha	= 0.5f;

public enum Team
    {
        /// <summary>
        /// All and Count both equal 2, so they compare equal and cannot appear as separate case
        /// labels in one switch; a loop bounded by Count visits only RedTeam and PuppleTeam.
        /// </summary>
        RedTeam     = 0,
        PuppleTeam  = 1,
        All         = 2,
        Count       = 2,
    };

    public enum GameState
    {
        Intro       = 0,
        Playing     = 1,
        Pause       = 2,
        GameOver    = 3
    };

    public enum UnitGrade
    {
        Normal      = 0,
        Hero        = 1,
        Boss        = 2,
        Gate        = 3,
		Holy		= 4,		//!@ 신성 유닛
        /// <summary>
        /// Count is 5, one past the last real grade, Holy (4).
        /// </summary>
        Count       = 5,
    };

    public enum UnitScale
    {        
        Smallest = 0,
        Smaller = 1,
        Small = 2,
        Normal = 3,
        Big = 4,
        Bigger = 5,
        Biggest = 6,
    };

    /// <summary>
    /// These are bit flags combined with OR. All is 3 (Invisible | Gate) and excludes RecvDmgUnit
    /// and both exclusion bits. NonGate is only the Invisible bit.
    /// </summary>
    public enum UnitSearchFlag
    {
		Invisible					= (1 << 0),		//!@ 투명 유닛도 포함해서
		Gate						= (1 << 1),		//!@ 기지도 포함해서
		RecvDmgUnit					= (1 << 2),		//!@ 데미지를 받을 수 있는 상태의 유닛만
		DontIncludeMe				= (1 << 3),		//!@ 나 자신은 제외
		DontIncludeEnemy			= (1 << 4),		//!@ 나 자신의 적은 제외, 나의 아군만
		All							= (Invisible + Gate),
		NonGate						= Invisible,
    };

    public enum UnitState
    {
        Default     = 0,
        Move        = 1,
        PreAttack   = 2,
        Attack      = 3,
        Stun        = 4,
		Die			= 5,
    };

    public enum UnitAttribute
    {
        ResistStun      = (1 << 0),
        ResistAirborne  = (1 << 1),
        ResistKnockback = (1 << 2),
        ResistSilence   = (1 << 3),
        ResistRestrict  = (1 << 4),
		ResistSleep		= (1 << 5),

		/// <summary>
		/// ResistAll is 63, the six resist bits 0 to 5. Invisible and Detector sit at bits 10 and
		/// 11, outside ResistAll, so granting ResistAll never grants invisibility or detection.
		/// </summary>
		ResistAll		= (ResistStun + ResistAirborne + ResistKnockback + ResistSilence + ResistRestrict + ResistSleep),

		Invisible		= (1 << 10),
		Detector		= (1 << 11),
    };

	public enum UnitAnimationType
	{
		Move		    = 0,
		PreAttack	    = 1,
		BaseAttack01    = 2,
		BaseAttack02    = 3,
		Skill01		    = 4,
		Skill02		    = 5,
		Skill03		    = 6,
        Stun            = 7,
		Die				= 8,
        /// <summary>
        /// Count is 9, the number of animation slots from Move through Die.
        /// </summary>
        Count           = 9,
    };

    /// <summary>
    /// Each value is an index into unitCardSize, and its name spells out the size at that index.
    /// </summary>
    public enum CardIndex
    {
		Card_125x125	= 0,
		Card_241x169	= 1,
		Card_241x189	= 2,
		Card_201x256	= 3,
		Count			= 4,
    }

	public enum ProjectileResType
	{
		Stone	= 0,
		Count	= 1,
	}

	public const float	soundBGMVolume		= 0.5f;
	public const float	soundBtnClickVolume	= 0.75f;

	/// <summary>
	/// These are bits, so Loop | FadeMode (3) requests both behaviours at once.
	/// </summary>
	public enum SoundFlag
	{
		Loop		= (1 << 0),
		FadeMode	= (1 << 1),
	}

	public const int			unitCardVersion	= 1;

	public const int			helperWooparooServerDeckIndex = 100;
	public const uint			maxVerifyTickCount = 65000;	// 패킷을 검증할 최대 Tick 값
	public const int			leaderBuffUnitCount = 4;

	public enum SkillType
	{
		DefaultSingleAttack     = 0,
		DefaultSplashAttack		= 1,
		DefaultProjectileAttack = 2,
		SummonSkill				= 3,
		Count					= 4,
	};

	public enum SkillRequirement
	{
		None				= 0,
		EnemyCount			= 1,
	};

	public enum EffectPosition
	{
		Head				= 0,
		Body				= 1,
		Root				= 2,		//!@ 발바닥 높이에 이펙트 생성
		Spline				= 3,
	};

	public enum EffectType
	{
		CriticalDamage		= 0,
		Damage01			= 1,
		Damage02			= 2,
		UnitDeath			= 3,
		Stun				= 4,
		UnitAppear			= 5,
		DefenseUp			= 6,
		DefenseDown			= 7,
		AttackDamageUp		= 8,
		AttackDamageDown	= 9,
		Heal				= 10,
		Silence				= 11,
		Sleep				= 12,
		Poison				= 13,
		Flame				= 14,
		Shield				= 15,
		Shock				= 16,
		SpeedUp				= 17,
		SpeedDown			= 18,
		CoolTimeUp			= 19,
		CoolTimeDown		= 20,
		Purify				= 21,
		Present				= 22,
		Unknown				= 23,
		ResistHeal			= 24,
		Curse				= 25,
		Count				= 26,
	};

	public enum KillEffectType
	{
		Normal				= 0,
		Fly					= 1,
	};

	public enum AnimEventFunc
	{
		OnDamage					= 0,
		OnPlayAnimationEffect		= 1,
		OnShakeCamera				= 2,
		OnUnitAppear				= 3,
		OnPlayEffectSet				= 4,
		Count						= 5,
	}

	/// <summary>
	/// Numbering starts at 1, so default(PresentBoxGrade), which is 0, matches no member.
	/// </summary>
	public enum PresentBoxGrade
	{
		Normal		= 1,
		Rare		= 2,
		Event		= 3,	//! 이벤트 아이템
	}

    /// <summary>
    /// The values run from 0 to 27 with no gaps; new steps must take a fresh number so stored
    /// sequences keep their meaning.
    /// </summary>
    public enum CinemaSeqType
    {
        PlayDeck = 0,                       // 덱 플레이        
        BlackBand = 1,                      // 검은 광역
        LoadIllustration = 2,               // 일러스트 로드
        LoadAudioClip = 3,                  // 오디오 클립 로드
        SetUnit = 4,                        // 유닛 생성
        SetUnitState = 5,                   // 유닛 상태 변경
        Illustration = 6,                   // 일러스트        
        Invoke = 7,                         // 함수 호출
        Focus = 8,                          // 포커스
        ReturnFocus = 9,                    // 포커스 리턴
        Speech = 10,                        // 전투 메시지
        ClearSpeech = 11,                   // 전투 메시지 삭제
        ShakeCamera = 12,                   // 흔들림        
        PlayAnimation = 13,                 // 애니매이션
        PlayUnitAnimation = 14,             // 유닛 애니매이션
        PlayAudioClip = 15,                 // 오디오 클립 Play
        UnitAlpha = 16,                     // 유닛 알파
        SetUnitByDataID = 17,               // DataID로 유닛 생성
        KnockbackUnits = 18,                // Knockback
        RemoveUnitFromSplineTile = 19,      // 타일에서 유닛을 제거한다.
        MinionUnitAppear = 20,              // 미니언을 등장 시킨다.
        UnitAppear = 21,                    // 등장 시키기        
        KillUnit = 22,                      // 적 유닛 Kill       
        PlayAnimationEffect = 23,           // AnimationEffect Play
        PlaySolitaryEffectSet = 24,         // EffectSet Play
        SetActiveGate = 25,                 // Gate Active
        SetActiveModel = 26,                // Model Active
        LoadEffect = 27,                    // Effect Load
    }

	//!@ Spline의 트리거 관련 Enum
	public enum	SplineTriggerType
	{
		Cinema		            = 0,
	}

	public enum SplineTriggerStyle
	{
		Once					= 0,
		Always					= 1,
	}

	public enum MapEventType
	{
		CinemaSplineEvent				= 0,
		CinemaUnitDieEvent				= 1,
		CinemaUnitDieEventByDataID		= 2,
		CinemaGameStartEvent			= 3,
		CinemaGameOverEvent				= 4,
	}

	/// <summary>
	/// All is 3, the OR of Ground (1) and Sky (2), so a test such as (value &amp; Sky) != 0 holds
	/// for both Sky and All.
	/// </summary>
	public enum UnitPlaceType
	{
		Ground	            = 1,
		Sky		            = 2,
		All		            = 3,		//!@ Ground | Sky
	}

	/// <summary>
	/// Limited is 3, the same bits as Hot | New, so a bitwise test for Hot or New also matches
	/// Limited.
	/// </summary>
	public enum WooparooSkinFlag
	{
		Hot		            = 1,
		New		            = 2,
		Limited	            = 3,		//!@ 한정 판매 스킨
	}

	/// <summary>
	/// There are eleven single-bit attributes (bits 0 to 10) that can be combined; for example,
	/// Fire | Water is 3.
	/// </summary>
	public enum WooparooAttribute
	{
		Fire		        = 1 << 0,
		Water		        = 1 << 1,
		Ground	 	        = 1 << 2,
		Thunder		        = 1 << 3,
		Wind		        = 1 << 4,
		Forest		        = 1 << 5,
		Ice		            = 1 << 6,
		Gold		        = 1 << 7,
		Light		        = 1 << 8,
		Magic		        = 1 << 9,
		Dark		        = 1 << 10,
	}

    public const string toastAnalyticsAppId                 = "YOUR_TOAST_ANALYTICS_APP_ID";

	/// <summary>
	/// Every path ends in a slash, so a file name can be appended directly. The card and skill
	/// paths repeat the Wooparoo/ prefix in full, so renaming that folder means editing each one.
	/// </summary>
	public const string bundleRootPath	                    = "Bundle/";
	public const string wooparooAssetPath	                = "Wooparoo/";
	public const string skillAssetPath		                = "Wooparoo/Skill/";
	public const string projectileAssetPath	                = "Wooparoo/Projectile/";
	public const string cardAssetPath		                = "Wooparoo/Card/";
	public const string cardDecoAssetPath	                = "Wooparoo/CardBlend/";
	public const string wooparooLargeCardPath               = "Wooparoo/Card_L/";

	/// <summary>
	/// This is an int rather than a byte like holySkillDeckIndex, because a byte cannot hold -1.
	/// </summary>
	public const int	unknownDeckIndex					= -1;
	public const byte   holySkillDeckIndex                  = 200;                                      //! 홀리 스킬은 200번 덱 인덱스
	public const byte   friendsLimit                        = 2;                                        //! 하루 보낼 수 있는 푸씨의 총량
	public const float  ActionRechargePoint                 = 5.0f;
    public const string adxAppSignKey		                = "YOUR_ADX_APP_SIGN_KEY";                  //! 애드픽스에 게임을 등록하고 나서 처음 발급받은 app signKey
	public const float  nextActDelay		                = 0f;

	/// <summary>
	/// 1024 * 1024 * 500 is 524,288,000 bytes; the product is evaluated in int, stays below the int
	/// limit, and is then widened to long.
	/// </summary>
	public const long   minDiskSpace                        = 1024 * 1024 * 500;                        //! 필요한 여유 디스크 공간 500MB

	//---------------------------------------------
	public enum LOW_JOIN_FROM_TYPE
	{
		LOW_JOIN_FROM_SKT = 1
	}

	//---------------------------------------------
	public const float	defaultGameDuration			= 3600f;
	public const float	pvpModeGameDuration			= 300f;
	/// <summary>
	/// This evaluates to 600 seconds, twice the PvP duration, and follows pvpModeGameDuration
	/// automatically.
	/// </summary>
	public const float	shootoutModeGameDuration	= (pvpModeGameDuration*2);
	public const float	realTimePVPModeGameDuration	= 300f;
	public const float	raidModeGameDuration		= 300f;
	public const float	knockbackSpeed				= 750;
	public const float	defaultAirborneLength		= 50f;
	public const float	defaultAirborneDuration		= 0.45f;
	public const float	minDebuffSpeedFactor		= 0.25f;
	public const float	gaugeModeUnitDelay			= 0.25f;
	public const float	realTimePVPModeUnitDelay	= 5f;
	public const int	dynamicCostIncreaseRatio	= 100;
	public const int	baseCostIncreaseRatio		= 10;
	public const int	bloodsuckingRatio			= 15;
	public const int	addActionPointRatio			= 100;
}
