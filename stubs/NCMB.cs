// Stand-in for the NIFCLOUD mobile backend (NCMB) Unity SDK: an in-memory data store with one row
// list per class. Saves, queries and counts run at once and call back synchronously.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message)
        {
        }
    }

    public class NCMBObject
    {
        // class name -> its stored rows
        internal static readonly Dictionary<string, List<NCMBObject>> store = new Dictionary<string, List<NCMBObject>>();
        private static int nextId = 1;

        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public string ClassName { get; private set; }
        public string ObjectId { get; private set; }

        public NCMBObject(string className)
        {
            ClassName = className;
        }

        /// <summary>Empties every class of the store (for tests and the host).</summary>
        public static void ResetStore()
        {
            store.Clear();
            nextId = 1;
        }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public void SaveAsync()
        {
            SaveAsync(null);
        }

        /// <summary>Inserts the row (new id) or replaces the stored row with the same id.</summary>
        public void SaveAsync(Action<NCMBException> callback)
        {
            if (!store.TryGetValue(ClassName, out List<NCMBObject> rows))
            {
                rows = new List<NCMBObject>();
                store[ClassName] = rows;
            }
            if (ObjectId == null)
            {
                ObjectId = (nextId++).ToString("D8");
            }
            int index = rows.FindIndex(row => row.ObjectId == ObjectId);
            if (index >= 0)
            {
                rows[index] = StoredCopy(this);
            }
            else
            {
                rows.Add(StoredCopy(this));
            }
            if (callback != null)
            {
                callback(null);
            }
        }

        // The backend keeps data as JSON, so a stored list reads back as an ArrayList.
        internal static NCMBObject StoredCopy(NCMBObject source)
        {
            NCMBObject copy = new NCMBObject(source.ClassName);
            copy.ObjectId = source.ObjectId;
            foreach (KeyValuePair<string, object> pair in source.fields)
            {
                object value = pair.Value;
                if (value is IList list && !(value is string))
                {
                    value = new ArrayList(list);
                }
                copy.fields[pair.Key] = value;
            }
            return copy;
        }

        internal bool TryGet(string key, out object value)
        {
            return fields.TryGetValue(key, out value);
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        private readonly string className;
        private readonly List<Predicate<NCMBObject>> conditions = new List<Predicate<NCMBObject>>();
        private string orderKey;
        private bool orderDescending;

        public int Skip { get; set; }
        /// <summary>Rows per find; the backend's default is 100.</summary>
        public int Limit { get; set; } = 100;

        public NCMBQuery(string className)
        {
            this.className = className;
        }

        public void WhereEqualTo(string key, object value)
        {
            conditions.Add(row => row.TryGet(key, out object field) && Compare(field, value) == 0);
        }

        public void WhereGreaterThan(string key, object value)
        {
            conditions.Add(row => row.TryGet(key, out object field) && Compare(field, value) > 0);
        }

        public void OrderByDescending(string key)
        {
            orderKey = key;
            orderDescending = true;
        }

        public void OrderByAscending(string key)
        {
            orderKey = key;
            orderDescending = false;
        }

        public void FindAsync(Action<List<T>, NCMBException> callback)
        {
            List<NCMBObject> rows = Matching();
            if (orderKey != null)
            {
                // LINQ ordering is stable: equal values keep their insertion order.
                Comparer<object> comparer = Comparer<object>.Create(Compare);
                Func<NCMBObject, object> value = row => row.TryGet(orderKey, out object field) ? field : null;
                rows = (orderDescending ? rows.OrderByDescending(value, comparer) : rows.OrderBy(value, comparer)).ToList();
            }
            List<T> result = new List<T>();
            for (int i = Skip; i < rows.Count && result.Count < Limit; i++)
            {
                result.Add((T)NCMBObject.StoredCopy(rows[i]));
            }
            callback(result, null);
        }

        public void CountAsync(Action<int, NCMBException> callback)
        {
            callback(Matching().Count, null);
        }

        private List<NCMBObject> Matching()
        {
            List<NCMBObject> rows = new List<NCMBObject>();
            if (NCMBObject.store.TryGetValue(className, out List<NCMBObject> stored))
            {
                rows.AddRange(stored.FindAll(row => conditions.TrueForAll(condition => condition(row))));
            }
            return rows;
        }

        // Numbers compare by value whatever their type; other values by their text. Missing is lowest.
        private static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            }
            return string.CompareOrdinal(a.ToString(), b.ToString());
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is short || value is byte || value is decimal;
        }
    }
}

namespace NCMB.Extensions
{
    // The project imports this namespace; nothing in it is used.
    internal static class Placeholder
    {
    }
}
