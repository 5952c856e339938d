/*
 * A name-keyed pool of GameObjects behind a MonoSingleton. CreateObject reuses the first inactive
 * object in the named list, or instantiates the prefab, renames it to the pool name and stores it;
 * isNew tells the caller which case happened. CollectObject deactivates an object, reparents it
 * under the pool and files it by its current name, so renaming an object changes which pool it
 * returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按名字分组的对象池
/// </summary>
public class GameObjectPool : MonoSingleton<GameObjectPool>
{
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();

    public GameObject CreateObject(GameObject prefab, string poolName, Vector3 position, Quaternion rotation, ref bool isNew)
    {
        List<GameObject> pool = GetPool(poolName);
        // Skips destroyed entries, which compare equal to null in Unity, but leaves them in the
        // list.
        GameObject go = pool.Find(item => item != null && !item.activeSelf);
        if (go == null)
        {
            go = Instantiate(prefab, position, rotation);
            go.name = poolName;
            pool.Add(go);
            isNew = true;
        }
        else
        {
            go.transform.position = position;
            go.transform.rotation = rotation;
            // A collected object keeps the pool as its parent; only position, rotation and active
            // state are reset here.
            go.SetActive(true);
            isNew = false;
        }
        return go;
    }

    public void CollectObject(GameObject go, float delay = 0f)
    {
        if (delay > 0f)
        {
            // A positive delay reruns this method with no delay from a coroutine on the pool, so
            // stopping the pool's coroutines skips the collection.
            StartCoroutine(DelayCollect(go, delay));
            return;
        }

        go.SetActive(false);
        go.transform.SetParent(transform);
        List<GameObject> pool = GetPool(go.name);
        // Objects made by CreateObject are already listed, so this check keeps them from being
        // added twice.
        if (!pool.Contains(go))
        {
            pool.Add(go);
        }
    }

    private IEnumerator DelayCollect(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        CollectObject(go);
    }

    private List<GameObject> GetPool(string poolName)
    {
        if (!pools.ContainsKey(poolName))
        {
            pools[poolName] = new List<GameObject>();
        }
        return pools[poolName];
    }
}
