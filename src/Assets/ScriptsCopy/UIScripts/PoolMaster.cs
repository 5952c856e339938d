/*
 * Pools particle-effect instances per PoolType on a lazily created host that survives scene loads.
 * SpawnItem pops an idle instance, or loads the prefab named after the type from Prefab/Particle
 * and instantiates it under the host. It then records the instance with a despawn time two seconds
 * ahead. LateUpdate moves followers onto their targets and returns expired instances to their
 * type's idle stack, and SetFollowTarget attaches a target to an existing record.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 粒子特效对象池：生成的特效播放一段时间后自动回收
/// </summary>
public class PoolMaster : MonoBehaviour
{
    private const string PARTICLE_FOLDER = "Prefab/Particle";
    private const float LIFE_TIME = 2f;

    private class SpawnedItem
    {
        public PoolType type;
        public Transform item;
        public Transform target;
        public float despawnTime;
    }

    private static PoolMaster _instance;
    /// <summary>
    /// A stack is created on a type's first spawn, so the Push in LateUpdate always finds one for a
    /// recorded type.
    /// </summary>
    private Dictionary<PoolType, Stack<Transform>> _idleItems = new Dictionary<PoolType, Stack<Transform>>();
    private List<SpawnedItem> _spawnedItems = new List<SpawnedItem>();

    public static PoolMaster GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("PoolMaster");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<PoolMaster>();
        }
        return _instance;
    }

    public Transform SpawnItem(PoolType type, Vector3 position, Quaternion rotation)
    {
        Stack<Transform> idle;
        if (!_idleItems.TryGetValue(type, out idle))
        {
            idle = new Stack<Transform>();
            _idleItems[type] = idle;
        }

        Transform item;
        if (idle.Count > 0)
        {
            item = idle.Pop();
            item.position = position;
            item.rotation = rotation;
            item.gameObject.SetActive(true);
        }
        else
        {
            GameObject prefab = (GameObject)ResourceManager.LoadObject(PARTICLE_FOLDER, type.ToString());
            // A new instance is parented to the host; a reused one keeps whatever parent it had.
            item = Instantiate(prefab, position, rotation, transform).transform;
        }

        SpawnedItem spawned = new SpawnedItem();
        spawned.type = type;
        spawned.item = item;
        spawned.despawnTime = Time.time + LIFE_TIME;
        _spawnedItems.Add(spawned);
        return item;
    }

    public void SetFollowTarget(Transform item, Transform target)
    {
        // A linear search over live records; an item that is not recorded, for example already
        // despawned, is silently ignored.
        for (int i = 0; i < _spawnedItems.Count; i++)
        {
            if (_spawnedItems[i].item == item)
            {
                _spawnedItems[i].target = target;
                return;
            }
        }
    }

    void LateUpdate()
    {
        // Iterates backward so RemoveAt does not shift the records still to be visited.
        for (int i = _spawnedItems.Count - 1; i >= 0; i--)
        {
            SpawnedItem spawned = _spawnedItems[i];
            if (spawned.target != null)
            {
                // 跟随目标，目标消失后再播放一段时间
                spawned.item.position = spawned.target.position;
                // Refreshed every frame while the target lives, so an item expires two seconds
                // after its target becomes null; a target destroyed at t=5.0 gives removal at
                // about t=7.0.
                spawned.despawnTime = Time.time + LIFE_TIME;
            }
            else if (Time.time >= spawned.despawnTime)
            {
                spawned.item.gameObject.SetActive(false);
                _idleItems[spawned.type].Push(spawned.item);
                _spawnedItems.RemoveAt(i);
            }
        }
    }
}
