/*
 * Dictionary variants whose indexer getter creates and stores a value for a missing key instead of
 * throwing, a debugger view that lists their entries as pairs, and extension methods that read any
 * IDictionary with a fallback. The indexers hide the base indexer with new rather than overriding
 * it, so the auto-create behavior applies only when the variable's static type is one of these
 * classes; through a Dictionary or IDictionary reference a missing key still throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace mastermind.hol.gamedata.util
{
    [Serializable]
    [DebuggerTypeProxy(typeof(DefaultDictionaryDebugView))]
    [DebuggerDisplay("Count = {Count}")]
    [ComVisible(false)]
    public class DefaultDictionary<TKey, TValue> : Dictionary<TKey, TValue>
        where TValue : new()
    {
        /// <summary>
        /// Because a missing key is inserted, even a plain read can grow the dictionary and change
        /// Count.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                try
                {
                    value = base[key];
                }
                catch (KeyNotFoundException)
                {
                    // For a value type, default(TValue) is not null and is stored, e.g. 0 for int;
                    // for a reference type, default is null, so a new instance is built instead.
                    var newValue = default(TValue) != null ? default(TValue) : new TValue();
                    base[key] = newValue;
                    value = newValue;
                }
                return value;
            }
            set { base[key] = value; }
        }
    }

    [Serializable]
    [DebuggerTypeProxy(typeof(DefaultDictionaryDebugView))]
    [DebuggerDisplay("Count = {Count}")]
    [ComVisible(false)]
    public class DefaultInterfaceDictionary<TKey, IValue, TValue> : Dictionary<TKey, IValue>
        where TValue : IValue, new()
    {
        /// <summary>
        /// Works the same way, but entries are typed as IValue while missing ones are built as the
        /// concrete TValue.
        /// </summary>
        public new IValue this[TKey key]
        {
            get
            {
                IValue value;
                try
                {
                    value = base[key];
                }
                catch (KeyNotFoundException)
                {
                    IValue newValue = default(TValue) != null ? default(TValue) : new TValue();
                    base[key] = newValue;
                    value = newValue;
                }
                return value;
            }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// The DebuggerTypeProxy attributes above name this class; the debugger passes the dictionary
    /// instance to its constructor.
    /// </summary>
    sealed class DefaultDictionaryDebugView
    {
        #region Fields
        private IDictionary dict;
        #endregion Fields

        public DefaultDictionaryDebugView(IDictionary dictionary)
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }
            this.dict = dictionary;
        }

        #region Properties

        
        private object[] Keys
        {
            get
            {
                int nIndex = 0;
                // Copies keys into an array in enumeration order; Items pairs this array with the
                // Values array by index, relying on Keys and Values enumerating in matching order.
                object[] oKeyArray = new object[dict.Count];
                foreach (object oCurObj in dict.Keys)
                {
                    oKeyArray[nIndex++] = oCurObj;
                }
                return oKeyArray;
            }
        }

        private object[] Values
        {
            get
            {
                int nIndex = 0;
                object[] oKeyArray = new object[dict.Count];
                foreach (object oCurObj in dict.Values)
                {
                    oKeyArray[nIndex++] = oCurObj;
                }
                return oKeyArray;
            }
        }

        /// <summary>
        /// RootHidden makes the debugger show the pairs directly instead of under an Items node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public KeyValuePair<object, object>[] Items
        {
            get
            {
                KeyValuePair<object, object>[] _items = new KeyValuePair<object, object>[dict.Count];
                object[] keys = this.Keys;
                object[] values = this.Values;
                for (int i = 0; i < dict.Count; i++)
                {
                    _items[i] = new KeyValuePair<object, object>(keys[i], values[i]);
                }
                return _items;
            }
        }
        #endregion Properties
    }

    public static class DictionaryUtil
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key)
        {
            // Falls back to default(TValue), such as null, 0 or false, when the key is absent.
            return dict.Get(key, default(TValue));
        }

        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue defaultValue)
        {
            TValue val;
            // Unlike the indexers above, a missing key is never inserted, so the dictionary stays
            // unchanged.
            return dict.TryGetValue(key, out val) ? val : defaultValue;
        }
    }
}
