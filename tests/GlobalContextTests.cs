/*
 * Pins down the static helpers in GlobalContext, and the MultiMap and ULocale types, by calling
 * them with fixed inputs and comparing against results worked out by hand. Most tests are plain
 * calls. The screen test changes the shared Screen.height and restores it in a finally block. The
 * locale test depends on ULocale's static state still being KR when it starts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GlobalContextTests
{
	[Fact]
	public void CutsTextToWholeCharactersWithinTheByteLimit()
	{
		// At three bytes per Hangul syllable, as in UTF-8, "가나다" needs 9 bytes. A limit of 8
		// therefore keeps two whole syllables (6 bytes) instead of splitting the third.
		Assert.Equal("가나", GlobalContext.ToLimitBytes("가나다", 8));
		Assert.Equal("abc", GlobalContext.ToLimitBytes("abc", 3));
		// One three-byte syllable cannot fit in 2 bytes, so the result is empty rather than a
		// partial character.
		Assert.Equal("", GlobalContext.ToLimitBytes("가", 2));
	}

	[Theory]
	[InlineData(1234567890123ul, 1234567890124ul)]
	[InlineData(42ul, 44ul)]
	public void EncryptsTextOnlyTheSameUserCanRead(ulong usn, ulong other)
	{
		string secret = GlobalContext.Encrypt(usn, "닉네임 nick");
		Assert.NotEqual("닉네임 nick", secret);
		Assert.Equal("닉네임 nick", GlobalContext.Decrypt(usn, secret));
		// Decrypting with a neighbouring user number must not give the text back, so the result
		// depends on the user number.
		Assert.NotEqual("닉네임 nick", GlobalContext.Decrypt(other, secret));
	}

	[Fact]
	public void Md5SumIsTheLowerCaseHexDigest()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", GlobalContext.Md5Sum("abc"));
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", GlobalContext.Md5Sum(""));
	}

	[Fact]
	public void AttributeGrowsLinearlyFromMinToMaxLevel()
	{
		// With min 100, max 200 and max level 11, the value rises 10 per level: level 4 gives 100
		// + 100 × 3 / 10 = 130, level 6 gives 150 and level 11 gives 200.
		Assert.Equal(100, GlobalContext.CalcAttributeValueToInt(100, 200, 1, 11, 1.0));
		Assert.Equal(150u, GlobalContext.CalcAttributeValueToUInt(100, 200, 6, 11, 1.0));
		Assert.Equal((short)200, GlobalContext.CalcAttributeValueToShort(100, 200, 11, 11, 1.0));
		// Level 0, below the first level, still yields the minimum.
		Assert.Equal((ushort)100, GlobalContext.CalcAttributeValueToUShort(100, 200, 0, 11, 1.0));
		Assert.Equal(130.0, GlobalContext.CalcAttributeValue(100, 200, 4, 11, 1.0), 9);
		// When the max level is 1 the level span is zero, and the expected result is the minimum.
		Assert.Equal(100, GlobalContext.CalcAttributeValueToInt(100, 200, 1, 1, 1.0));
	}

	[Fact]
	public void MaxStatsScaleByRarityAndAddLimitBreakthrough()
	{
		// A base of 1000 at 150 percent gives 1500. The three extra arguments add 150 more, except
		// when the first of them is 0, as the GetMaxAtk call shows.
		Assert.Equal(1500u, GlobalContext.GetMaxHP(1000, 150));
		Assert.Equal(1650u, GlobalContext.GetMaxHP(1000, 150, 2, 5, 10));
		Assert.Equal(1500u, GlobalContext.GetMaxAtk(1000, 150, 0, 5, 10));
		Assert.Equal(1650u, GlobalContext.GetMaxAtk(1000, 150, 2, 5, 10));
		Assert.Equal(1500u, GlobalContext.GetMaxDef(1000, 150));
		Assert.Equal(1650u, GlobalContext.GetMaxDef(1000, 150, 2, 5, 10));
	}

	[Fact]
	public void InstanceIdIsTheLowestFreeKey()
	{
		Dictionary<ushort, string> used = new Dictionary<ushort, string> { { 0, "a" }, { 1, "b" }, { 3, "c" } };
		// Keys 0, 1 and 3 are taken, so 2 is the lowest free id; a gap is filled before any id
		// past the highest key.
		Assert.Equal((ushort)2, GlobalContext.InstanceID(used));
	}

	[Fact]
	public void ScreenResolutionIsInWorldUnitsUnlessHeightIs640()
	{
		Assert.Equal(2f, GlobalContext.GetPixelSizeAdjustment(320));
		Assert.Equal(320f, GlobalContext.GetPixelSizeAdjustment(0));
		Camera camera = new Camera { pixelRect = new Rect(0, 0, 1280, 720), orthographicSize = 1.0f };
		// Screen.height is shared static state, so it is saved here and put back in finally even
		// when an assertion fails.
		int height = Screen.height;
		try
		{
			Screen.height = 720;
			Vector2 world = GlobalContext.GetScreenResolution(camera);
			// An orthographic size of 1 spans 2 world units vertically. The width then follows the
			// aspect ratio of the 1280 by 720 pixel rect.
			Assert.Equal(2f, world.y, 4);
			Assert.Equal(1280f * 2f / 720f, world.x, 4);
			Screen.height = 640;
			// At a height of 640 the x value is the pixel width itself, not a world size.
			Assert.Equal(1280f, GlobalContext.GetScreenResolution(camera).x);
		}
		finally
		{
			Screen.height = height;
		}
	}

	[Fact]
	public void FieldsAreFoundByName()
	{
		CDS_ReqChannelList req = new CDS_ReqChannelList { contextid = 9 };
		Assert.Equal(9, GlobalContext.GetIMessageFieldData<int>(req, "contextid"));
		// An unknown field name yields null instead of throwing.
		Assert.Null(GlobalContext.GetIMessageFieldData<string>(req, "nothing"));
		Assert.Equal(9, GlobalContext.GetFiledValue(req, "contextid"));
		Assert.Null(GlobalContext.GetFiledValue(req, "nothing"));
	}
}

public class MultiMapTests
{
	[Fact]
	public void KeepsEveryValueUnderItsKey()
	{
		MultiMap<string, int> map = new MultiMap<string, int>();
		map.Add("a", 1);
		map.Add("a", 2);
		map.Add("b", 3);
		Assert.Equal(new[] { 1, 2 }, map["a"]);
		// Count counts values, three here, not the two keys.
		Assert.Equal(3, map.Count);
		// A key that was never added reads as an empty sequence, not as a missing-key exception.
		Assert.Empty(map["z"]);
		map.Clear();
		Assert.Equal(0, map.Count);
		Assert.Empty(map.Keys);
	}
}

public class ULocaleTests
{
	[Fact]
	public void CurrentLanguageIsTheOneLastSet()
	{
		// ULocale is static, so this expects no earlier test in the run to have changed the
		// language.
		Assert.Equal("KR", ULocale.currentLocale);
		foreach (SystemLanguage language in new[] { SystemLanguage.Japanese, SystemLanguage.Chinese, SystemLanguage.English, SystemLanguage.Japanese })
		{
			ULocale.currentLanguage = language;
			Assert.Equal(language, ULocale.currentLanguage);
		}
		Assert.Equal("JP", ULocale.currentLocale);
		Assert.Equal("EN", ULocale.LocaleCode(SystemLanguage.English));
		Assert.Equal("CN", ULocale.LocaleCode(SystemLanguage.Chinese));
		// French gets KR, the same code as the start-up locale.
		Assert.Equal("KR", ULocale.LocaleCode(SystemLanguage.French));
	}
}
