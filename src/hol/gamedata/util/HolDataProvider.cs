/*
 * Indexes static game data models by type and id. LoadModel scans the HolDataModel's properties
 * for the HolInterfaceMapping attribute and turns each list-valued one into an id-keyed table,
 * registered under the attribute's interface type or, when none is given, under the list's element
 * type. Get, GetWhere and Count look tables up by typeof(T), so T must match the registration type
 * exactly; AddInstanceByType inserts or replaces single entries, and Close empties every table.
 */
using mastermind.hol.gamedata.models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using mastermind.core.util;
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.util
{
    public class HolDataProvider : IStaticDataProvider
    {
        #region Variables

        /// <summary>
        /// The outer key is the registration type and the inner key the model Id.
        /// </summary>
        protected Dictionary<Type, Dictionary<int, IStaticModel>> _objectLookup;

        private HolDataModel _holDataModel;

        #endregion

        public HolDataProvider()
        {
            _objectLookup = new Dictionary<Type, Dictionary<int, IStaticModel>>();
        }

        public HolDataProvider(HolDataModel holDataModel)
            : this()
        {
            // Calls this() first so the lookup exists before LoadModel fills it.
            LoadModel(holDataModel);
        }

        public IStaticDataProvider LoadModel(HolDataModel holDataModel)
        {
            _holDataModel = holDataModel;
            // Loading into a provider that already holds tables for the same types throws, because
            // AddLookup uses Dictionary.Add; Close empties them first.
            MapInterfaces(holDataModel);

            return this;
        }

        public HolDataModel DataModel
        {
            get { return _holDataModel; }
        }

        public virtual void Close()
        {
            // Clears all tables but keeps _holDataModel, so DataModel still returns the last
            // loaded model.
            _objectLookup.Clear();
        }

        public void AddInstanceByType(Type t, IStaticModel model)
        {
            var instances = InstancesByType(t);
            // Assignment replaces any model with the same Id instead of throwing, unlike initial
            // loading.
            instances[model.Id] = model;
        }

        private Dictionary<int, IStaticModel> InstancesByType(Type t)
        {
            Dictionary<int, IStaticModel> lookup;
            // Registers an empty table on first use of a type, so single entries can be added for
            // types that loading never saw.
            if (!_objectLookup.TryGetValue(t, out lookup))
            {
                lookup = new Dictionary<int, IStaticModel>();
                _objectLookup[t] = lookup;
            }
            return lookup;
        }

        public virtual int Count<T>() where T : class, IStaticModel
        {
            Dictionary<int, IStaticModel> lookup;
            return _objectLookup.TryGetValue(typeof(T), out lookup) ? lookup.Count : 0;
        }

        public virtual T Get<T>(int id) where T : class, IStaticModel
        {
            Dictionary<int, IStaticModel> lookup;
            if (_objectLookup.TryGetValue(typeof(T), out lookup))
            {
                IStaticModel val;
                // The result is null when the type is unregistered, the id is missing, or the
                // stored model is not a T.
                lookup.TryGetValue(id, out val);
                return val as T;
            }
            return null;
        }

        public virtual List<T> GetWhere<T>(Expression<Func<T, bool>> predicate) where T : class, IStaticModel
        {
            Dictionary<int, IStaticModel> lookup;
            if (_objectLookup.TryGetValue(typeof(T), out lookup))
            {
                return lookup.Values.OfType<T>().Where(predicate.Compile()).ToList();
            }
            return new List<T>();
        }

        private void AddLookup(Type t, List<IStaticModel> data)
        {
            var lookup = new Dictionary<int, IStaticModel>();
            if (data != null && data.Count > 0)
            {
                // Add throws on a duplicate Id within one list, and _objectLookup.Add throws if
                // the type already has a table, e.g. when two mapped properties resolve to the
                // same type. A null or empty list still registers an empty table.
                data.ForEach((model) => lookup.Add(model.Id, model));
            }
            _objectLookup.Add(t, lookup);
        }

        private void MapInterfaces(HolDataModel dataModel)
        {
            var modelType = dataModel.GetType();

            foreach (var property in modelType.GetProperties())
            {
                var attribute = Attribute.GetCustomAttribute(property, typeof(HolInterfaceMapping)) as HolInterfaceMapping;
                if (attribute != null)
                {
                    var val = property.GetValue(dataModel, null);
                    // Properties whose value is null or not an IList are skipped.
                    var lVal = val as System.Collections.IList;
                    if (lVal != null)
                    {
                        if (attribute.InterfaceType != null)
                        {
                            AddLookup(attribute.InterfaceType, lVal.Cast<IStaticModel>().ToList());

                        }
                        else
                        {
                            // The key is the first generic argument of the list's runtime type,
                            // e.g. List<StaticTutorial> registers under StaticTutorial.
                            AddLookup(val.GetType().GetGenericArguments()[0], lVal.Cast<IStaticModel>().ToList());
                        }
                    }
                }
            }
        }
    }
}
