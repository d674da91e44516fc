using UnityEngine;
using System;				// For String type
using System.Collections.Generic;

public class ULocale {
	public static int _current = 0;
	public static List<SystemLanguage>	_languages;	// Registered languages order by FOC...
	/// <summary>
	/// Index 0 always holds Unknown as the default entry.
	/// </summary>
	static ULocale() {
		// Default Language...
		_languages = new List<SystemLanguage>();
		_languages.Add(SystemLanguage.Unknown);
	}

	public static SystemLanguage currentLanguage { 
		get {return _languages[_current];}
		set {
			// Keeps entries after the default in enum order; setting a language adds it again even
			// if it is already present.
			for (int i = 1; i < _languages.Count; i ++) {	// Language [0] is the default.
				if (value < _languages[i]) {
					_current = i;
					_languages.Insert(i, value);
					return;
				}
			}
			// Language not found in supported languages...
			_current = _languages.Count;
			_languages.Add(value);
		}
	}

	public static string currentLocale { get {return LocaleCode(currentLanguage);}}

	public static string LocaleCode(SystemLanguage language) {
		switch(language) {
		case SystemLanguage.English:
			return "EN";
		case SystemLanguage.Japanese:
			return "JP";
		case SystemLanguage.Chinese:
			return "CN";
		default:
			// Any language other than English, Japanese or Chinese, including the default Unknown,
			// maps to "KR".
			return "KR";
		}
	}
}
