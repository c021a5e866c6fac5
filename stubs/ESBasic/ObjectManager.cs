// Stand-in for part of the ESBasic library, which no registry serves: written from this project's callers.
using System.Collections.Generic;

namespace ESBasic.ObjectManagement.Managers
{
    /// <summary>
    /// Objects kept by key, safe to use from several threads.
    /// </summary>
    public class ObjectManager<TKey, TObject>
    {
        private readonly IDictionary<TKey, TObject> objectDic = new Dictionary<TKey, TObject>();

        public void Add(TKey key, TObject obj)
        {
            lock (this.objectDic)
            {
                this.objectDic.Add(key, obj);
            }
        }

        /// <summary>
        /// The object under that key, or the default value when there is none.
        /// </summary>
        public TObject Get(TKey key)
        {
            lock (this.objectDic)
            {
                TObject obj;
                this.objectDic.TryGetValue(key, out obj);
                return obj;
            }
        }

        public bool Contains(TKey key)
        {
            lock (this.objectDic)
            {
                return this.objectDic.ContainsKey(key);
            }
        }

        public void Remove(TKey key)
        {
            lock (this.objectDic)
            {
                this.objectDic.Remove(key);
            }
        }

        /// <summary>
        /// A copy of every object, so the caller may change the manager while it walks the list.
        /// </summary>
        public IList<TObject> GetAll()
        {
            lock (this.objectDic)
            {
                return new List<TObject>(this.objectDic.Values);
            }
        }

        public void Clear()
        {
            lock (this.objectDic)
            {
                this.objectDic.Clear();
            }
        }
    }
}
