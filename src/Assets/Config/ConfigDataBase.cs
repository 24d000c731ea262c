/*
 * Base types for keyed config tables. A ConfigBase subclass stores rows of one ConfigDataBase
 * subclass in a dictionary keyed by each row's Key(), and offers lookup by key and a cached list
 * of all rows. After loading, DeserializeDataMember lets every row post-process its own fields.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Assets.Config
{
    [Serializable]
    public abstract class ConfigBase<T> where T: ConfigDataBase
    {
        [NonSerialized]
        protected List<T> _list;
        protected  Dictionary<uint, T> m_Datas = new Dictionary<uint, T>();

        public void AddData(T Data)
        {
            if (!(Data is T))
            {
                return;
            }
            // When a key is already present, the new row is dropped, so the first row added for a
            // key wins.
            if (!m_Datas.ContainsKey(Data.Key()))
            {
                m_Datas.Add(Data.Key(), Data);
            }
        }

        public T GetData(uint key)
        {
            if (m_Datas.ContainsKey(key))
            {
                return m_Datas[key];
            }

            Debug.LogError(string.Format("can't find {0} data by key = {1}", ToString(), key));

            return null;
        }

        public List<T> GetDataList()
        {
            // Built once and then reused, so rows added after the first call are not in it; _list
            // is not serialized, so it starts null after loading.
            if (_list == null)
            {
                _list = new List<T>(m_Datas.Values);
            }
            return _list;
        }

        public void DeserializeDataMember()
        {
            foreach (var variable in m_Datas.Values)
            {
                variable.DeserializeMember();
            }
        }
    }

    [Serializable]
    public abstract class ConfigDataBase
    {
        public virtual uint Key()
        {
            return 0;
        }

        public virtual void DeserializeMember()
        {
        }
    }
}
