using UnityEngine;

/// <summary>
/// Reuses instances of originals. Returned objects are deactivated and kept under one "Pool" root
/// object until an instance of the same original is asked for again.
/// </summary>
public static class Pool {
    private static GameObject root;

    private static Transform Root() {
        if (root == null) {
            root = new GameObject("Pool");
        }
        return root.transform;
    }

    public static GameObject get(GameObject original) {
        return get(original, null);
    }

    public static T get<T>(Component parent, T original) where T : Component {
        return get(original.gameObject, parent.transform).GetComponent<T>();
    }

    /// <summary>
    /// The instance is placed under parent before it is activated, so its OnEnable already sees
    /// its new place.
    /// </summary>
    private static GameObject get(GameObject original, Transform parent) {
        GameObject obj = null;
        Transform pool = Root();
        for (int i = 0; i < pool.childCount; i++) {
            PoolableObject poolable = pool.GetChild(i).GetComponent<PoolableObject>();
            if (poolable != null && poolable.original == original) {
                obj = poolable.gameObject;
                break;
            }
        }
        if (obj == null) {
            obj = Object.Instantiate(original, parent);
            PoolableObject poolable = obj.GetComponent<PoolableObject>();
            if (poolable == null) {
                poolable = obj.AddComponent<PoolableObject>();
            }
            poolable.original = original;
        } else {
            obj.transform.SetParent(parent, false);
        }
        obj.SetActive(true);
        return obj;
    }

    public static void put(GameObject obj) {
        obj.SetActive(false);
        obj.transform.SetParent(Root(), false);
    }

    public static void put(Component component) {
        put(component.gameObject);
    }

    /// <summary>
    /// Moves every pooled child out of parent; children the pool did not make stay where they are.
    /// </summary>
    public static void putChildren(Component parent) {
        Transform transform = parent.transform;
        for (int i = transform.childCount - 1; i >= 0; i--) {
            Transform child = transform.GetChild(i);
            if (child.GetComponent<PoolableObject>() != null) {
                put(child.gameObject);
            }
        }
    }
}
