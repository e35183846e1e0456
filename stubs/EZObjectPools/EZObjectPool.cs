// Stand-in for EZ Object Pools (EZObjectPools): not the asset. A pool of inactive copies of a template; taking
// one places and activates it. Only the members that this project calls.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        GameObject template;
        int size;
        bool autoResize;
        readonly List<GameObject> objects = new List<GameObject>();

        public static EZObjectPool CreateObjectPool(GameObject template, string name, int size, bool autoResize, bool instantiateImmediate, bool shared)
        {
            var pool = new GameObject(name).AddComponent<EZObjectPool>();
            pool.template = template;
            pool.size = size;
            pool.autoResize = autoResize;
            if (instantiateImmediate)
                for (int i = 0; i < size; i++) pool.AddCopy();
            return pool;
        }

        GameObject AddCopy()
        {
            var copy = Instantiate(template);
            copy.SetActive(false);
            objects.Add(copy);
            return copy;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            obj = objects.Find(o => !o.activeSelf) ?? (autoResize || objects.Count < size ? AddCopy() : null);
            if (obj == null) return false;
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }
}
