using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// One live manager a type. It registers and runs Init once, in its Awake or at the first Get
    /// that finds it in the scene, whichever comes first.
    /// </summary>
    public abstract class Manager : MonoBehaviour
    {
        static Dictionary<Type, Manager> managers = new Dictionary<Type, Manager>();

        bool initialized;

        public abstract void Init();

        void Awake()
        {
            Register(this);
        }

        static void Register(Manager manager)
        {
            managers[manager.GetType()] = manager;
            if (!manager.initialized)
            {
                manager.initialized = true;
                manager.Init();
            }
        }

        public static T Get<T>() where T : Manager
        {
            Manager manager;
            if (!managers.TryGetValue(typeof(T), out manager) || manager == null)
            {
                manager = FindObjectOfType<T>();
                if (manager == null) return null;
                Register(manager);
            }
            return (T)manager;
        }
    }
}
