/*
 * Shared static game state and helpers: unit counts, the skill serial counter, and a shared random
 * source, along with path lookup, byte-limited string trimming, DES string encryption keyed by a
 * user number, level-based stat interpolation, stat scaling by rarity, screen-scale math and MD5
 * hex digests. The fields are plain statics, so every caller reads and writes the same values.
 * Encrypt and Decrypt share one DES provider and reset its key and IV on each call.
 * CalcAttributeValue does the interpolation and the four typed wrappers only cast its result.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Reflection;
using XDR;

//!@ 게임에서 전반적으로 사용되는 데이터들을 정의해 둔 파일

public class GlobalContext
{
	public static bool					isChangedFP					= false;
	public static int					redUnitCount				= 0;
	public static int					puppleUnitCount				= 0;
	public static uint					maxFactoryEnergy			= 999;
	public static uint					factoryEnergyChargingTime	= 30000;	// 30초마다 1씩 충전됨(1당 30초)
	public static ArrayList				lockedDeckIndices			= new ArrayList();
	public const int					NICKNAME_LIMIT_BYTES_LENGTH	= 30; //! 로컬 유저 닉네임 최대 크기

	//!@ 메시지 내부 데이터를 쉽게 가져오는 유틸 함수
	public static T 					GetIMessageFieldData<T>(IMessage message, string name)
	{
		Type objType = message.GetType();

		// Type.GetField(string) finds public fields only, so a private field yields default(T)
		// just like a missing one.
		FieldInfo fieldInfo = objType.GetField(name);
		if (fieldInfo == null)
			return default(T);

		// The cast throws InvalidCastException if the field's runtime type is not T, for example
		// an int field read as uint.
		return (T) fieldInfo.GetValue(message);
	}

	/// <summary>
	/// GetCurrentSkillSerialNo advances this counter and ResetSkillSerialNo returns it to 0.
	/// </summary>
	public static ushort				skillSerialNo				= 0;

	public static bool					isLogin						= false;
	public static System.Random			random						= null;
	public static bool					isREALTIMEPVPAIChange		= false;
	public static bool					isPVERepeatPlay				= false;

	public static string 				GetRootPath()
	{
		string root = string.Empty;

		// In the editor the root is the working directory. On a device it is
		// Application.persistentDataPath via GetTemporaryCachePath, each followed by "/".
		if (Application.isEditor)
		{
			root = System.Environment.CurrentDirectory + "/";
		}
		else
		{
			root = GetTemporaryCachePath() + "/";
		}

		return root;
	}

    public static string 				ToLimitBytes(string str, int byteLen)
	{

		// This removes one UTF-16 char at a time from the end until the UTF-8 size fits; for
		// example, "가나다" is 9 bytes, so a limit of 7 yields "가나" (6 bytes). An input that already
		// fits, including an empty one, returns unchanged.
		while(Encoding.UTF8.GetByteCount(str) > byteLen)
		{
			str = str.Substring(0, str.Length - 1);

			if(str.Length == 0)
				return str;
		}

		return str;
	}

	private static	DESCryptoServiceProvider _cryptCSP = new DESCryptoServiceProvider();
	public static string				Encrypt(ulong usn, string str)
	{
		// The key is the last 8 decimal digits of usn, zero-padded on the left: 123 becomes
		// "00000123" and 1234567890 becomes "34567890". The same 8 ASCII bytes serve as both the
		// DES key and the IV.
		string skey = usn.ToString().PadLeft(8, '0');
		skey = skey.Substring(skey.Length - 8, 8);

		byte[] bts = Encoding.ASCII.GetBytes(skey);
		_cryptCSP.Key = bts;
		_cryptCSP.IV = bts;

		byte[] data = Encoding.UTF8.GetBytes(str);

		MemoryStream mStream = new MemoryStream();
		CryptoStream cStreamEnc = new CryptoStream(mStream, _cryptCSP.CreateEncryptor(), CryptoStreamMode.Write);
		cStreamEnc.Write(data, 0, data.Length);
		// FlushFinalBlock writes the padded last block, and the output is Base64 so it can be
		// stored as text.
		cStreamEnc.FlushFinalBlock();
		cStreamEnc.Close();
		mStream.Close();
		return System.Convert.ToBase64String(mStream.ToArray());
	}

	public static string				Decrypt(ulong usn, string str)
	{
		try
		{
			// This derives the key exactly as Encrypt does, so only the same usn reverses a given
			// ciphertext.
			string skey = usn.ToString().PadLeft(8, '0');
			skey = skey.Substring(skey.Length - 8, 8);

			byte[] bts = Encoding.ASCII.GetBytes(skey);
			_cryptCSP.Key = bts;
			_cryptCSP.IV = bts;
			byte[] data = System.Convert.FromBase64String(str);

			MemoryStream mStream = new MemoryStream(data);
			CryptoStream cStreamDec = new CryptoStream(mStream, _cryptCSP.CreateDecryptor(), CryptoStreamMode.Read);
			StreamReader reader = new StreamReader(cStreamDec);
			str = reader.ReadToEnd();
			cStreamDec.Close();
			mStream.Close();
			return str;
		}
		catch(Exception e)
		{
			Debug.LogWarning("GlobalContext::Decrypt error " + usn + " / " + str + ", decription : " + e.ToString());
		}

		// On any failure (bad Base64, wrong key or padding) the warning is logged and the input
		// string is returned unchanged instead of throwing.
		return str;
	}

    public static T 					InstanceID<T, U>(Dictionary<T, U> dic)
	{
		// This scans upward from 0 and returns the smallest ushort not yet used as a key; for keys
		// {0,1,3} it returns 2. The boxed casts succeed only when T is ushort and throw
		// InvalidCastException otherwise.
		ushort instId = 0;

		while (true)
		{
			if (!dic.ContainsKey((T) (object) instId))
				return (T) (object) instId;

			instId++;
		}
	}

    public static Vector2 				GetScreenResolution(Camera cameraObject)
	{
		Vector2 resolution = new Vector2(0.0f, 0.0f);

		Rect rect = cameraObject.pixelRect;
		float pixelSizeAdjustment = GetPixelSizeAdjustment(Screen.height);

		resolution.x = rect.width;
		resolution.y = rect.height;

		// When Screen.height is not 640, both axes are rescaled so that y becomes orthographicSize
		// * 2; with size 320 and a 1280x720 rect, the scale is 640/720, giving about 1137.8 x 640.
		if (pixelSizeAdjustment != 1.0f && resolution.y > 1.0f)
		{
			float pixelScale = cameraObject.orthographicSize * 2.0f / resolution.y;
			resolution.x *= pixelScale;
			resolution.y *= pixelScale;
		}

		return resolution;
	}

	public static float					GetPixelSizeAdjustment(int height)
	{
		// Clamping to at least 2 keeps the division finite; a height of 720 gives 640/720 ≈ 0.889.
		height = Mathf.Max(2, height);
		return 640f / height;
	}

    public static float 				GetPixelScale(float height)
	{
		float pixelSizeAdjustment = GetPixelSizeAdjustment(Screen.height);

		// The check uses Screen.height, but the result uses the height argument: with
		// Screen.height 720 and height 1280, the result is 0.5, and when Screen.height is exactly
		// 640 it is 1.
		if (pixelSizeAdjustment != 1.0f && height > 1.0f)
		{
			return 640 / height;
		}

		return 1.0f;
	}

	public static object 				GetFiledValue(object obj, string filedName)
	{
		Type type = obj.GetType();
		if (type == null)
			return null;

		FieldInfo info = type.GetField(filedName);
		if (info == null)
			return null;

		return info.GetValue(obj);
	}

	/// <summary>
	/// 최소 레벨일 때의 값과 최대 레벨일 때의 값을 이용해서 현재 레벨에서의 얻게되는 수치를 구합니다.	요청 int
	/// </summary>
	public static int					CalcAttributeValueToInt(uint minValue, uint maxValue, ushort curLevel, ushort maxLevel, double multiplyer)
	{
		return (int) CalcAttributeValue(minValue, maxValue, curLevel, maxLevel, multiplyer);
	}

	/// <summary>
	/// 최소 레벨일 때의 값과 최대 레벨일 때의 값을 이용해서 현재 레벨에서의 얻게되는 수치를 구합니다. 요청 uint
	/// </summary>
	public static uint					CalcAttributeValueToUInt(uint minValue, uint maxValue, ushort curLevel, ushort maxLevel, double multiplyer)
	{
		return (uint) CalcAttributeValue(minValue, maxValue, curLevel, maxLevel, multiplyer);
	}

	/// <summary>
	/// 최소 레벨일 때의 값과 최대 레벨일 때의 값을 이용해서 현재 레벨에서의 얻게되는 수치를 구합니다. 요청 short
	/// </summary>
	public static short 				CalcAttributeValueToShort(uint minValue, uint maxValue, ushort curLevel, ushort maxLevel, double multiplyer)
	{
		return (short) CalcAttributeValue(minValue, maxValue, curLevel, maxLevel, multiplyer);
	}

	/// <summary>
	/// 최소 레벨일 때의 값과 최대 레벨일 때의 값을 이용해서 현재 레벨에서의 얻게되는 수치를 구합니다. 요청 ushort
	/// </summary>
	public static ushort 				CalcAttributeValueToUShort(uint minValue, uint maxValue, ushort curLevel, ushort maxLevel, double multiplyer)
	{
		return (ushort) CalcAttributeValue(minValue, maxValue, curLevel, maxLevel, multiplyer);
	}

	/// <summary>
	/// 최소 레벨일 때의 값과 최대 레벨일 때의 값을 이용해서 현재 레벨에서의 얻게되는 수치를 구합니다. 요청 double
	/// </summary>
	public static double 				CalcAttributeValue(uint minValue, uint maxValue, ushort curLevel, ushort maxLevel, double multiplyer)
	{
		if (curLevel == 0 || maxLevel <= 1)
			return minValue;

		// The error is only logged, and the calculation still goes ahead.
		if (minValue > maxValue) { Debug.LogError("minValue is greater than maxValue."); }
		
		// The stat grows linearly from minValue at level 1 to maxValue at maxLevel; min 100, max
		// 200, level 6 of 11 gives ratio 0.5 and so 150. A curLevel of 0 or a maxLevel of 1 or
		// less returns minValue directly, and the typed wrappers truncate, so 150.7 becomes 150.
		double ratio = (double)(curLevel - 1) / (double)(maxLevel - 1);
		double toValue = (maxValue - minValue) * ratio;
		toValue += (minValue + double.Epsilon);

		return toValue;
	}

	//!@ 인구수에 따른 Cost 계산
	public static int 						CalcEnergyCost(GlobalConst.UnitGrade grade, ushort population, uint coolTime)
	{
		// Only population is used, with integer division: population 3 gives 33. A population of 0
		// throws DivideByZeroException.
		return 100 / population;
	}

	//!@ 스킬 시리얼 번호를 초기화 합니다.
	public static void 						ResetSkillSerialNo()
	{
		skillSerialNo = 0;
	}

	//!@ 현재 설정되어 있는 스킬 시리얼 번호를 얻어옵니다.
	public static ushort 					GetCurrentSkillSerialNo()
	{
		// This increments before returning, so the first call after a reset yields 1; the ushort
		// cast makes 65535 wrap to 0.
		return skillSerialNo = (ushort)(skillSerialNo+1);
	}

	//!@ 마스터 데이터와 희귀도를 통해 체력을 구한다.
	public static uint GetMaxHP(uint maxHP, ushort rareHp, byte limitBreakthrough = 0, byte holyMaxLv_AddLv = 0, uint holyMaxLv_AddMaxHP = 0)
	{
		uint result = 0;

		if (limitBreakthrough > 0)
		{
			// The breakthrough bonus (limit × added levels × HP per level) is added before the
			// rarity percentage: 1000 base, limit 2, 5 levels, 10 HP and rarity 120 give
			// (1000+100)*120/100 = 1320. Without breakthrough the same stats give 1200, and
			// integer division drops any fraction.
			uint temp = (uint)(maxHP + (limitBreakthrough * holyMaxLv_AddLv * holyMaxLv_AddMaxHP));
			result = temp * rareHp / 100;
		}
		else
		{
			result = maxHP * rareHp / 100;
		}

		return result;
	}

	//!@ 마스터 데이터와 희귀도를 통해 공격력을 구한다.
	public static uint GetMaxAtk(uint maxAtk, ushort rareAtk, byte limitBreakthrough = 0, byte holyMaxLv_AddLv = 0, uint holyMaxLv_AddMaxAtk = 0)
	{
		uint result = 0;

		if (limitBreakthrough > 0)
		{
			// This follows the same formula as GetMaxHP, applied to attack.
			uint temp = (uint)(maxAtk + (limitBreakthrough * holyMaxLv_AddLv * holyMaxLv_AddMaxAtk));
			result = temp * rareAtk / 100;
		}
		else
		{
			result = maxAtk * rareAtk / 100;
		}

		return result;
	}

	//!@ 마스터 데이터와 희귀도를 통해 방어력을 구한다.
	public static uint GetMaxDef(uint maxDef, ushort rareDef, byte limitBreakthrough = 0, byte holyMaxLv_AddLv = 0, uint holyMaxLv_AddMaxDef = 0)
	{
		uint result = 0;

		if (limitBreakthrough > 0)
		{
			// This follows the same formula as GetMaxHP, applied to defense.
			uint temp = (uint)(maxDef + (limitBreakthrough * holyMaxLv_AddLv * holyMaxLv_AddMaxDef));
			result = temp * rareDef / 100;
		}
		else
		{
			result = maxDef * rareDef / 100;
		}

		return result;
	}

	public static string 				Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		return Md5Sum(ref bytes);
	}

	public static string 				Md5Sum(ref byte[] bytes)
	{
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		string hashString = string.Empty;
		for (int i=0; i<hashBytes.Length; ++i)
		{
			// Each byte becomes two lowercase hex digits, so the 16 MD5 bytes always give 32
			// characters and the final PadLeft leaves the string unchanged.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	public static string 				GetTemporaryCachePath()
	{
		return Application.persistentDataPath;
	}
}
