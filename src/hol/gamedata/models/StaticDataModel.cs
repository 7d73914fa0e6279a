/*
 * Holds the loaded static game data and answers typed queries against it.
 * PopulateStaticDataProvider swaps in a provider, pushes game props, events and localization into
 * their own singletons, then sets Version and bumps a shared CacheVersion. Get, GetWhereIdIn and
 * GetWhere read through the provider and can store results in a caller-owned ModelValueCache or
 * ModelValueListCache. A cache is reused only while its CacheVersion equals the current one, so
 * each repopulate invalidates all of them at once. With no provider, queries return null, empty
 * lists or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.events;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models
{
    public class StaticDataModel : IStaticDataModel
    {
        private IStaticDataProvider _dataProvider;

        private static IStaticDataModel instance = new StaticDataModel();

        public static IStaticDataModel Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        public void PopulateStaticDataProvider(IStaticDataProvider dataProvider, string version)
        {
            // The previous provider is closed before it is replaced; on the first call there is
            // none.
            if (_dataProvider != null)
            {
                _dataProvider.Close();
                _dataProvider = null;
            }

            _dataProvider = dataProvider;

            // Game props are applied first because the LocalizationEnabled check below reads a
            // StaticGameProp field that SetStaticGameProps may have just set.
            var gameProps = _dataProvider.GetWhere<StaticGamePropEntry>(x => true);
            SetStaticGameProps(gameProps);

            var events = _dataProvider.GetWhere<IStaticEvent>(x => true);
            MapEvents(events);
            
            // Culture infos are cleared on every load; with localization disabled they stay empty
            // and MapLocalization receives an empty translation list.
            StaticTranslation.ClearCultureInfos();
            var localizations = _dataProvider.GetWhere<StaticLocalization>(x => true);
            var translations = new List<StaticTranslation>();
            if (StaticGameProp.LocalizationEnabled)
            {
                translations = _dataProvider.GetWhere<StaticTranslation>(x => true);
                StaticTranslation.AddCultureInfos(translations);
            }
            MapLocalization(localizations, translations);

            // This is done last to make sure that listeners that listen for staticDataModel version changes can API with
            // any of the static data models 
            Version = version;
            //Increment static data CacheVersion on the Model
            CacheVersion++;
        }


        public IStaticDataProvider DataProvider
        {
            get { return _dataProvider; }
        }

        /// <summary>
        /// A fresh ModelValueCache has a null Value, so it never counts as a hit even though both
        /// versions start at zero. Only found values are stored, so a missing id goes to the
        /// provider again on each call.
        /// </summary>
        public T Get<T>(int id, ModelValueCache cacheValue = null) where T : class, IStaticModel
        {
            if (cacheValue != null && cacheValue.CacheVersion == CacheVersion && cacheValue.Value != null)
            {
                return (T) cacheValue.Value;
            }

            var value = _dataProvider != null ? _dataProvider.Get<T>(id) : default(T);
            if (value != null && cacheValue != null)
            {
                cacheValue.Update(Version, CacheVersion, value);
            }

            return value;
        }

        /// <summary>
        /// Looks up each of the provided ids and returns the models that were found.
        /// </summary>
        public List<T> GetWhereIdIn<T>(List<int> ids, ModelValueListCache<T> cacheValues = null) where T : class, IStaticModel
        {
            // Ids are fetched one by one through Get without a per-id cache; ids with no model are
            // dropped, and a null list yields an empty result. The result is cached even when
            // empty and is returned until the next repopulate.
            if (cacheValues != null && cacheValues.CacheVersion == CacheVersion && cacheValues.Values != null)
            {
                return cacheValues.Values;
            }

            var result = new List<T>();
            if (ids != null)
            {
                foreach (var id in ids)
                {
                    T value = Get<T>(id);
                    if (value != null)
                    {
                        result.Add(value);
                    }
                }
            }

            if (cacheValues != null)
            {
                cacheValues.Update(Version, CacheVersion, result);
            }

            return result;
        }

        public List<T> GetAllActive<T>(Expression<Func<T, bool>> predicate, ModelValueListCache<T> cacheValues = null) where T : class, IStaticLimitedModel
        {
            // The event filter runs on every call, even when GetWhere answers from the cache, so
            // the result follows the current schedule; models with a null or empty LimitedTag
            // always pass.
            return GetWhere(predicate, cacheValues).Where(x => StaticEventDataModel.Instance.IsActive(x.LimitedTag)).ToList();
        }

        public List<T> GetWhere<T>(Expression<Func<T, bool>> predicate, ModelValueListCache<T> cacheValues = null) where T : class, IStaticModel
        {
            if (cacheValues != null && cacheValues.CacheVersion == CacheVersion && cacheValues.Values != null)
            {
                return cacheValues.Values;
            }


            var values = _dataProvider != null ? _dataProvider.GetWhere(predicate) : new List<T>();
            // With a cache, the caller gets the cache's list, re-sorted when the cache has a sort
            // key, and later hits return that same list object.
            if (cacheValues != null)
            {
                cacheValues.Update(Version, CacheVersion, values);
                return cacheValues.Values;
            }

            return values;
        }
        
        public int Count<T>() where T : class, IStaticModel
        {
            return _dataProvider != null ? _dataProvider.Count<T>() : 0;
        }

        public string Version { get; private set; }

        /// <summary>
        /// Static, so it is shared by every StaticDataModel instance; it starts at zero, and caches
        /// compare against it to detect a reload.
        /// </summary>
        private static uint CacheVersion { get; set; }

        private void MapLocalization(List<StaticLocalization> localizations, List<StaticTranslation> translations)
        {
            if (localizations != null)
            {
                LocalizationModel.Instance.Initialize(localizations, translations);
            }
        }

        private void MapEvents(List<IStaticEvent> events)
        {
            if (events != null)
            {
                StaticEventDataModel.Instance.Initialize(events);
            }
        }

        private static void SetStaticGameProps(List<StaticGamePropEntry> gameProps)
        {
            if (gameProps != null)
            {
                foreach (var gameProp in gameProps)
                {
                    Type type = typeof(StaticGameProp);
                    var flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase;
                    // Each entry is matched to a public static field of StaticGameProp by name
                    // ignoring case, then by its KeyToTitleCase form; entries with no matching
                    // field are skipped.
                    var fieldInfo = type.GetField(gameProp.Name, flags) ?? type.GetField(gameProp.Name.KeyToTitleCase(), flags);
                    if (fieldInfo != null)
                    {
                        // If Convert.ChangeType cannot convert a value to the field's type, it
                        // throws and ends the whole population step.
                        fieldInfo.SetValue(null, Convert.ChangeType(gameProp.Value, fieldInfo.FieldType));
                    }
                }
            }
        }
        
    }

    public class ModelValueCache
    {
        public uint CacheVersion { get; private set; }
        public string StaticDataVersion { get; private set; }
        public IStaticModel Value { get; private set; }

        public void Update(string staticDataVersion, uint cacheVersion, IStaticModel value)
        {
            StaticDataVersion = staticDataVersion;
            CacheVersion = cacheVersion;
            Value = value;
        }
    }

    public class ModelValueListCache<T> where T : IStaticModel
    {
        private Func<T, int> _sortKeySelectorFunc;
        public uint CacheVersion { get; private set; }
        public string StaticDataVersion { get; private set; }
        public List<T> Values { get; private set; }

        public ModelValueListCache()
        {
        }

        public ModelValueListCache(Func<T, int> sortKeySelectorFunc)
        {
            _sortKeySelectorFunc = sortKeySelectorFunc;
        }

        public void Update(string staticDataVersion, uint cacheVersion, List<T> value)
        {
            StaticDataVersion = staticDataVersion;
            CacheVersion = cacheVersion;
            Values = _sortKeySelectorFunc != null ? value.OrderBy(_sortKeySelectorFunc).ToList() : value;
        }
    }
}
