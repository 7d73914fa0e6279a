/*
 * Declares the contract for localized string lookup: load embedded strings or initialize from
 * static localization and translation lists, resolve keys with Get, and switch culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

using System.ComponentModel;
using UnityEngine;


namespace mastermind.hol.gamedata.models.localization
{
	public interface ILocalizationModel
	{
		event PropertyChangedEventHandler LocaleChanged;

		void LoadEmbeddedStrings(List<StaticLocalization> clientStrings, List<StaticTranslation> localizations);
		void Initialize(List<StaticLocalization> localizations, List<StaticTranslation> translations);

		string Get(string key);
		/// <summary>
		/// Try-style overload: the bool reports whether the key resolved, and value receives the
		/// text.
		/// </summary>
		bool Get(string key, out string value);

		CultureInfo CultureInfo { get; set; }
		HashSet<string> LocalizationMisses { get; }
		bool RecordLocalizationMisses { get; set; }
	}
}
