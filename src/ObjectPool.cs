using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs. Pushed objects are deactivated and parked under the
/// ObjectPoolView, which survives scene loads; Pop takes one back out, detached and active.
/// </summary>
public class ObjectPool
{
    private readonly Dictionary<GameObject, Stack<GameObject>> _parkedByPrefab = new Dictionary<GameObject, Stack<GameObject>>();
    private readonly Dictionary<GameObject, GameObject> _prefabByObject = new Dictionary<GameObject, GameObject>();
    private Transform _root;

    /// <summary>
    /// Placed as the prefab itself is, as Instantiate(prefab) would.
    /// </summary>
    public GameObject Pop(GameObject prefab)
    {
        return Pop(prefab, prefab.transform.position, prefab.transform.rotation);
    }

    public GameObject Pop(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = null;
        Stack<GameObject> parked;
        if (_parkedByPrefab.TryGetValue(prefab, out parked))
        {
            // Objects destroyed while parked (== null) are dropped.
            while (parked.Count > 0 && go == null)
            {
                go = parked.Pop();
            }
        }

        if (go == null)
        {
            go = (GameObject)Object.Instantiate(prefab, position, rotation);
        }
        else
        {
            Transform tr = go.transform;
            tr.SetParent(null);
            tr.position = position;
            tr.rotation = rotation;
            go.SetActive(true);
        }
        _prefabByObject[go] = prefab;
        return go;
    }

    /// <summary>
    /// The object leaves its parent at once. One the pool did not create can't be reused and is
    /// destroyed.
    /// </summary>
    public void Push(GameObject go)
    {
        GameObject prefab;
        if (!_prefabByObject.TryGetValue(go, out prefab))
        {
            go.transform.SetParent(null);
            Object.Destroy(go);
            return;
        }
        _prefabByObject.Remove(go);

        go.SetActive(false);
        go.transform.SetParent(GetRoot());

        Stack<GameObject> parked;
        if (!_parkedByPrefab.TryGetValue(prefab, out parked))
        {
            parked = new Stack<GameObject>();
            _parkedByPrefab.Add(prefab, parked);
        }
        parked.Push(go);
    }

    public void Push(ref Transform tr)
    {
        Push(tr.gameObject);
        tr = null;
    }

    private Transform GetRoot()
    {
        if (_root == null)
        {
            _root = new GameObject().AddComponent<ObjectPoolView>().transform;
        }
        return _root;
    }
}
