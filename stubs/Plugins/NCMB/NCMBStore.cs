// Stand-in for the NCMB backend SDK: records live in an in-memory store instead of on the server.
// (The callback delegates are declared in src/NCMB/NCMBClasses.cs.)
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    public class NCMBObject
    {
        // The store: class name -> records in insertion order; each record keeps its id under "objectId".
        internal static readonly Dictionary<string, List<Dictionary<string, object>>> Store =
            new Dictionary<string, List<Dictionary<string, object>>>();
        static int lastId;

        readonly string className;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public NCMBObject(string className) { this.className = className; }

        internal NCMBObject(string className, Dictionary<string, object> record) : this(className)
        {
            foreach (var f in record)
                if (f.Key == "objectId") ObjectId = (string)f.Value; else fields[f.Key] = f.Value;
        }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get { return fields.TryGetValue(key, out object value) ? value : null; }
            set { fields[key] = value; }
        }

        internal static List<Dictionary<string, object>> Records(string className)
        {
            if (!Store.TryGetValue(className, out var records)) Store[className] = records = new List<Dictionary<string, object>>();
            return records;
        }

        public void SaveAsync() { SaveAsync(null); }

        // Inserts a record (giving it a new id) when ObjectId is null, otherwise updates the fields set here.
        public void SaveAsync(NCMBCallback callback)
        {
            var records = Records(className);
            NCMBException error = null;
            if (ObjectId == null)
            {
                // Ids here come from a counter written as 16 hex digits, and no createDate or
                // updateDate is stored, while the real service assigns its own ids and dates.
                ObjectId = (++lastId).ToString("x16");
                var record = new Dictionary<string, object>(fields) { ["objectId"] = ObjectId };
                records.Add(record);
            }
            else
            {
                var record = records.FirstOrDefault(r => (string)r["objectId"] == ObjectId);
                if (record == null) error = new NCMBException("No data available: " + className + "/" + ObjectId);
                else foreach (var f in fields) record[f.Key] = f.Value;
            }
            // The callback runs before SaveAsync returns here, while the real SDK calls it later,
            // once the server answers.
            callback?.Invoke(error);
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly List<Func<Dictionary<string, object>, bool>> filters = new List<Func<Dictionary<string, object>, bool>>();
        string orderDescendingKey;

        public NCMBQuery(string className) { this.className = className; }

        public int Limit { get; set; } = 100;
        public int Skip { get; set; }

        public NCMBQuery<T> WhereEqualTo(string key, object value) { return Where(key, value, c => c == 0); }
        public NCMBQuery<T> WhereGreaterThan(string key, object value) { return Where(key, value, c => c > 0); }
        public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value) { return Where(key, value, c => c >= 0); }

        public NCMBQuery<T> OrderByDescending(string key)
        {
            orderDescendingKey = key;
            return this;
        }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            IEnumerable<Dictionary<string, object>> found = Matching();
            if (orderDescendingKey != null)
                found = found.OrderByDescending(r => Field(r, orderDescendingKey), Comparer<object>.Create((a, b) => Compare(a, b) ?? 0));
            // The callback runs before FindAsync returns and always gets a null error here, while
            // the real SDK answers later from the server.
            callback(found.Skip(Skip).Take(Limit).Select(r => (T)new NCMBObject(className, r)).ToList(), null);
        }

        public void CountAsync(NCMBCountCallback callback)
        {
            // The count is taken in memory and the callback runs at once with a null error, unlike
            // the real SDK, which asks the server.
            callback(Matching().Count(), null);
        }

        NCMBQuery<T> Where(string key, object value, Func<int, bool> test)
        {
            filters.Add(r => Compare(Field(r, key), value) is int c && test(c));
            return this;
        }

        IEnumerable<Dictionary<string, object>> Matching()
        {
            return NCMBObject.Records(className).Where(r => filters.All(f => f(r)));
        }

        static object Field(Dictionary<string, object> record, string key)
        {
            return record.TryGetValue(key, out object value) ? value : null;
        }

        // Orders two stored values: numbers by value, strings ordinally, other like types by their own
        // order; null is below everything. Null when the two cannot be compared.
        static int? Compare(object a, object b)
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
            if (a.GetType() == b.GetType() && a is IComparable ca) return ca.CompareTo(b);
            return null;
        }

        static bool IsNumber(object value)
        {
            return value is int || value is long || value is float || value is double || value is decimal
                || value is short || value is byte || value is uint || value is ulong;
        }
    }
}
