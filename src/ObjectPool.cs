/*
 * Keeps a locked static stack of reusable T for each type. Get pops one when available. Otherwise
 * Create runs the registered filler with FILL_RATE and then pops, which yields an object only if
 * the filler put some into the pool, and it falls back to constructing a new T. Put stores items
 * as given and drops nulls; only the collection overload first runs a clear delegate on each item.
 */
using System;
using System.Collections.Generic;

public static class ObjectPool<T> {
    public const int FILL_RATE = 64;

    static Stack<T> pool = new Stack<T>();
    static Action<int> filler = null;

    public static void SetPoolFiller(Action<int> createBunchOfObjects) {
        filler = createBunchOfObjects;
    }

    /// <summary>
    /// Called outside the lock, so the filler runs unlocked; the Pop after it takes the lock.
    /// Without a filler, T needs a public parameterless constructor.
    /// </summary>
    static T Create() {
        if (filler != null) {
            filler(FILL_RATE);

            lock (pool) {
                if (pool.Count > 0) {
                    return pool.Pop();
                }
            }
        }

        return (T)Activator.CreateInstance(typeof(T));
    }

    public static T Get() {
        lock (pool) {
            if (pool.Count > 0)
                return pool.Pop();
        }

        return Create();
    }

    public static void Put(ref T item) {
        Put(item);
        item = default(T);
    }

    public static void Put(T item) {
        lock (pool) {
            if (item == null) {
                return;
            }
            pool.Push(item);
        }
    }

    public static void Put(ICollection<T> items, Action<T> clearDelegate) {
        lock (pool) {
            foreach (T item in items) {
                if (item == null) {
                    continue;
                }
                clearDelegate(item);
                pool.Push(item);
            }
            // Emptying the source collection inside the same lock leaves it holding no references
            // to pooled items.
            items.Clear();
        }
    }
}
