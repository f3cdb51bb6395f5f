using System.Collections.Generic;
using UnityEngine;

namespace YCLib.Patterns
{
    /// <summary>
    /// Copies of one prefab under one parent. PopList holds the copies handed out, in Pop order.
    /// </summary>
    public class ObjectPool<T> where T : Component
    {
        T prefab;
        string name;
        Transform parent;
        int addCount;
        bool isActiveOnCreate;
        bool worldPositionStays;
        List<T> pool = new List<T>();

        public List<T> PopList = new List<T>();

        /// <summary>
        /// Makes count copies at once, active only with isActiveOnCreate, and addCount more each
        /// time the pool runs dry.
        /// </summary>
        public ObjectPool(T prefab, string name, Transform parent, int count, int addCount, bool isActiveOnCreate = false, bool worldPositionStays = false)
        {
            this.prefab = prefab;
            this.name = name;
            this.parent = parent;
            this.addCount = addCount;
            this.isActiveOnCreate = isActiveOnCreate;
            this.worldPositionStays = worldPositionStays;
            Create(count);
        }

        void Create(int count)
        {
            for (int i = 0; i < count; i++)
            {
                T item = Object.Instantiate(prefab, parent, worldPositionStays);
                item.name = name;
                item.gameObject.SetActive(isActiveOnCreate);
                IManagedObject managed = item as IManagedObject;
                if (managed != null)
                {
                    managed.PreInit();
                }
                pool.Add(item);
            }
        }

        public T Pop(bool isActive = true)
        {
            if (pool.Count == 0)
            {
                Create(addCount);
            }
            T item = pool[0];
            pool.RemoveAt(0);
            item.gameObject.SetActive(isActive);
            PopList.Add(item);
            IManagedObject managed = item as IManagedObject;
            if (managed != null)
            {
                managed.Init();
            }
            return item;
        }

        /// <summary>
        /// Takes a handed-out copy back, off PopList, with the active state isActive; isSetParent
        /// puts it back under the pool's parent.
        /// </summary>
        public void Push(T item, bool isActive = false, bool isSetParent = false)
        {
            if (!PopList.Remove(item))
            {
                return;
            }
            IManagedObject managed = item as IManagedObject;
            if (managed != null)
            {
                managed.Release();
            }
            if (isSetParent)
            {
                item.transform.SetParent(parent, worldPositionStays);
            }
            item.gameObject.SetActive(isActive);
            pool.Add(item);
        }

        public void PushAll(bool isActive = false)
        {
            while (PopList.Count > 0)
            {
                Push(PopList[0], isActive);
            }
        }
    }
}
