/*
 * Turns string keys into display text for the current culture. A key is first mapped through the
 * client-string table to a text key. That text key is then looked up in the per-culture
 * translation table, falling back to the default-culture text and finally to the key itself. The
 * culture comes from the persisted settings file, otherwise from the device language, and must be
 * one that StaticTranslation has registered. The chosen culture is written back to the settings
 * file. LoadEmbeddedStrings and Initialize both rebuild the tables from scratch, and only
 * Initialize marks the model initialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using UnityEngine;

namespace mastermind.hol.gamedata.models.localization
{
    public class LocalizationSetting
    {
	    public string CultureInfoName { get; set; }
    }

    public class LocalizationSettings : PersistentSettings<LocalizationSetting>
    {
	    private static LocalizationSettings _instance;

		public override string PersistentSettingsFilename()
		{
			return "localization_settings.json";
		}

	    public static LocalizationSettings Instance
	    {
		    // Created on first access and reused afterwards.
		    get { return _instance ?? (_instance = new LocalizationSettings()); }
	    }
    }

    public class LocalizationModel : ILocalizationModel
    {
	    private CultureInfo _currentCultureInfo;
		/// <summary>
		/// Maps a client string name to the text key used for translation.
		/// </summary>
		private Dictionary<string, string> _clientStringLookup;
		/// <summary>
		/// Maps a text key to its texts by culture, holding only non-empty texts.
		/// </summary>
		private Dictionary<string, Dictionary<CultureInfo, string>> _localizationLookup;
		/// <summary>
		/// Recreated by every LoadStrings, so misses recorded earlier are discarded.
		/// </summary>
		private HashSet<string> _localizationMisses;
        private bool _initialized;
	    private static ILocalizationModel _instance;

		public event PropertyChangedEventHandler LocaleChanged;

		public LocalizationModel()
		{
			_currentCultureInfo = StaticTranslation.DefaultCultureInfo;
		}

		public static ILocalizationModel Instance
		{
			get { return _instance ?? (_instance = new LocalizationModel()); }
		}

		public HashSet<string> LocalizationMisses
		{
			get { return _localizationMisses; }
		}

        public bool RecordLocalizationMisses { get; set; }

        public void LoadEmbeddedStrings(List<StaticLocalization> clientStrings, List<StaticTranslation> localizations)
		{
            // Preload default
            LoadStrings(clientStrings, localizations);
            UpdateCultureInfo();
		}

		/// <summary>
		/// Returns true when value is final. Returns false when the tables are not loaded yet or
		/// the current culture has no text. In both false cases value still holds usable text.
		/// </summary>
		public bool Get(string key, out string value)
		{

			value = key;

			if (_clientStringLookup == null || _localizationLookup == null)
			{
				return false;
			}

            // An empty key returns true with value equal to the key.
            if (string.IsNullOrEmpty(key))
			{
				return true;
			}

			// first lookup key in client strings, convert key to value if found
			string textKey;
			if (_clientStringLookup.TryGetValue(key, out textKey))
			{
				// Later lookups use the mapped text key. If nothing further applies, the mapped
				// text itself is returned.
				key = value = textKey;
			}

			if (_currentCultureInfo == null || !StaticGameProp.LocalizationEnabled)
			{
				return true;
			}

			// In the default culture the translation table is not consulted. The result is the
			// client-mapped value or the key itself.
			if (CultureInfo != null && CultureInfo.Equals(StaticTranslation.DefaultCultureInfo))
			{
				// no localization needed
				return true;
			}

			Dictionary<CultureInfo, string> localization;
			if (_localizationLookup.TryGetValue(key, out localization) 
                && CultureInfo != null 
                && localization.TryGetValue(CultureInfo, out value))
			{
				return true;
			}

			if (!_initialized)
			{
				Logger.Warn("LocalizationModel not initialized; add '{0}' to hard coded strings?", key);
			}

            if (RecordLocalizationMisses)
            {
                // Reaching this line implies LoadStrings has run, so the set exists.
                _localizationMisses.Add(key);
            }

			// fallback to default (english) if translation missing
			if (_localizationLookup.TryGetValue(key, out localization) && localization.TryGetValue(StaticTranslation.DefaultCultureInfo, out value))
			{
				// we're missing a localization, but we have the default value
			    return false;
            }

			// A failed Dictionary.TryGetValue sets value to null, so value is reset to the key.
			// Even a found default-culture fallback returns false.
			value = key;

            return false;
        }

		/// <summary>
		/// Ignores the success flag. A key with no text comes back unchanged.
		/// </summary>
		public string Get(string key)
		{
			string value;
			Get(key, out value);
		    return value;
		}

		public void Initialize(List<StaticLocalization> clientStrings, List<StaticTranslation> localizations)
		{
			LoadStrings(clientStrings, localizations);
			_initialized = true;

            UpdateCultureInfo();
		}

		public CultureInfo CultureInfo
		{
			get
			{
				return _currentCultureInfo;
			}

			set
			{
				// Assigning the current culture does nothing. A new culture is persisted,
				// LocaleChanged is raised and the switch is logged. Unlike UpdateCultureInfo, this
				// setter does not check the value against the registered cultures.
				if (!_currentCultureInfo.Equals(value)) 
				{
					_currentCultureInfo = value;

                    LocalizationSettings.Instance.Settings.CultureInfoName = _currentCultureInfo.Name;
                    LocalizationSettings.Instance.Flush();

                    if (LocaleChanged != null) LocaleChanged(this, new PropertyChangedEventArgs("CultureInfo"));

					Logger.LogServer("LocalizationModel: locale switched to: {0}", _currentCultureInfo.Name);
				}
			}
		}

        /// <summary>
        /// Order of choice: saved name, then device language, then the default if the result is not
        /// registered. It sets the field directly, so LocaleChanged is not raised.
        /// </summary>
        private void UpdateCultureInfo()
        {
            CultureInfo cultureInfo = null;
            if (LocalizationSettings.Instance.LoadPersistentSettingsJson())
            {
				try {
					// The CultureInfo constructor throws for a null or unknown name. Catching it
					// sends the choice on to the device language.
					cultureInfo = new CultureInfo(LocalizationSettings.Instance.Settings.CultureInfoName);
				}
				catch (Exception) {
					cultureInfo = null;
				}
            }

            if (cultureInfo == null)
            {
                cultureInfo = CultureInfoForSystemLanguage(Application.systemLanguage);
            }

            // For example, a Swedish device yields sv-SE. If no loaded translation registered
            // sv-SE, en-US is used and saved.
            if (!StaticTranslation.CultureInfos().Contains(cultureInfo))
            {
                Logger.Log("LocalizationModel: {0} not supported, defaulting to: {1}", cultureInfo.Name, StaticTranslation.DefaultCultureInfo.Name);
                cultureInfo = StaticTranslation.DefaultCultureInfo;
            }

            LocalizationSettings.Instance.Settings.CultureInfoName = cultureInfo.Name;
            LocalizationSettings.Instance.Flush();

            _currentCultureInfo = cultureInfo;
        }

		/// <summary>
		/// If two translation rows share a Key, the later row replaces the earlier one. The same
		/// holds for client strings that share a Name.
		/// </summary>
		private void LoadStrings(List<StaticLocalization> clientStrings, List<StaticTranslation> localizations)
		{
            _clientStringLookup = new Dictionary<string, string>();
            _localizationLookup = new Dictionary<string, Dictionary<CultureInfo, string>>();
			_localizationMisses = new HashSet<string>();

			foreach (var locale in localizations)
			{
				var valueLookup = new Dictionary<CultureInfo, string>();

				// Only cultures already in StaticTranslation's set are read. A culture absent from
				// that set is skipped even if the row carries text for it.
				foreach (var cultureInfo in StaticTranslation.CultureInfos())
				{
					var value = locale.ValueForCultureInfo(cultureInfo);
					if (!string.IsNullOrEmpty(value))
						valueLookup[cultureInfo] = locale.ValueForCultureInfo(cultureInfo);
				}

				_localizationLookup[locale.Key] = valueLookup;
			}

			foreach (var clientString in clientStrings)
			{
				_clientStringLookup[clientString.Name] = clientString.Value;
			}
		}

	    /// <summary>
	    /// Portuguese maps to pt-BR and Spanish to es-ES. Any language not listed here maps to
	    /// en-US.
	    /// </summary>
	    private CultureInfo CultureInfoForSystemLanguage(SystemLanguage language)
	    {
		    string culture;

		    switch (language)
		    {
			    case SystemLanguage.ChineseSimplified:
				    culture = "zh-CN";
				    break;
			    case SystemLanguage.French:
				    culture = "fr-FR";
				    break;
			    case SystemLanguage.German:
				    culture = "de-DE";
				    break;
			    case SystemLanguage.Italian:
				    culture = "it-IT";
				    break;
			    case SystemLanguage.Japanese:
				    culture = "ja-JP";
				    break;
			    case SystemLanguage.Korean:
				    culture = "ko-KR";
				    break;
			    case SystemLanguage.Portuguese:
				    culture = "pt-BR";
				    break;
			    case SystemLanguage.Russian:
				    culture = "ru-RU";
				    break;
			    case SystemLanguage.Spanish:
				    culture = "es-ES";
				    break;
			    case SystemLanguage.Swedish:
				    culture = "sv-SE";
				    break;
			    default:
				    culture = "en-US";
				    break;
		    }

		    return new CultureInfo(culture);
	    }
    }
}
