/*
 * Defines protobuf static rows for localization: a per-locale font setting, a named client string
 * and a translation row keyed by text key with one text per culture name. StaticTranslation also
 * keeps a static set of known cultures, seeded with en-US. The set grows whenever SetValueForKey
 * or AddCultureInfos runs and resets to en-US only through ClearCultureInfos. LocalizationModel
 * reads only the cultures in this set, so rows loaded after a clear must be registered again
 * before their texts can be used.
 */
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Newtonsoft.Json;
using System.Globalization;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.localization
{
    [ProtoContract]
    public class StaticLocaleSetting : StaticModel
    {        
        [ProtoMember(1, IsRequired = false)]
        public bool UseDynamicFont { get; set; }
    }

    [ProtoContract]
    public class StaticLocalization : StaticModel
    {
        [ProtoMember(1, IsRequired = false)]
        public string Value { get; set; }
    }

    [ProtoContract]
    public class StaticTranslation : StaticModel, IDynamicModel
    {
        [ProtoMember(1, IsRequired = false)]
        public string Key { get; set; }

        /// <summary>
        /// Keyed by culture name such as "fr-FR". It is created once in the constructor, and
        /// TranslationLookup exposes this same instance.
        /// </summary>
        readonly Dictionary<string, string> _translationLookup;

        /// <summary>
        /// The texts by culture name, as protobuf carries them.
        /// </summary>
        [ProtoMember(2, IsRequired = false)]
        [JsonIgnore]
        public Dictionary<string, string> TranslationLookup
        {
            get { return _translationLookup; }
        }

        /// <summary>
        /// Used as the fallback culture and as the seed of the culture set.
        /// </summary>
        public static CultureInfo DefaultCultureInfo = new CultureInfo("en-US");
        static HashSet<CultureInfo> _cultureInfos = new HashSet<CultureInfo> { DefaultCultureInfo };

        public static void ClearCultureInfos()
        {
            _cultureInfos = new HashSet<CultureInfo> { DefaultCultureInfo };   
        }

        /// <summary>
        /// Registers again the cultures of rows read before the set was last cleared.
        /// </summary>
        public static void AddCultureInfos(List<StaticTranslation> translations)
        {
            // Each culture name becomes a CultureInfo. A name the platform does not know makes the
            // CultureInfo constructor throw.
            translations.ForEach(x => x.Keys.ForEach(key => _cultureInfos.Add(new CultureInfo(key))));
        }

        public static List<CultureInfo> CultureInfos()
        {
            // Returns a copy, so callers cannot change the set through it. HashSet order is not
            // defined.
            return _cultureInfos.ToList();
        }

        public string ValueForCultureInfo(CultureInfo cultureInfo)
        {
            // Looks up the culture's Name, so en-US reads the "en-US" entry. A missing culture
            // yields an empty string, which LoadStrings skips.
            return ValueForKey(cultureInfo.Name) as string;
        }

        public StaticTranslation()
        {            
            _translationLookup = new Dictionary<string, string>();   
        }

        public List<string> Keys
        {
            get
            {
                return _translationLookup.Keys.ToList();
            }
        }

        public object ValueForKey(string key)
        {
            string value;

            if (_translationLookup.TryGetValue(key, out value))
            {
                return value;
            }
            
            // A missing key yields an empty string rather than null.
            return string.Empty;
        }

        public void SetValueForKey(string key, object value)
        {
            // A null key or value is logged and the call does nothing else.
            if (key == null || value == null)
            {
                Logger.Error("something bad happened");
                return;
            }

            // Dictionary.Add throws ArgumentException for a key that is already present. A value
            // that is not a string is stored as null.
            _translationLookup.Add(key, value as string);
            // Every stored text registers its culture, which is how rows read by protobuf extend
            // the culture set.
            _cultureInfos.Add(new CultureInfo(key));
        }
    }
}
