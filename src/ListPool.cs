/*
 * Recycles List<T> objects through one static stack per element type, guarded by a lock on that
 * stack. Put empties a list before storing it, so Get returns either an empty list or one holding
 * only the copied items. The ref overloads null or replace the caller's variable.
 */
using System.Collections;
using System.Collections.Generic;

public class ListPool<T> {

    static private Stack<List<T>> pool = new Stack<List<T>>();

    static public List<T> Get() {
        lock (pool) {
            if (pool.Count > 0)
                return pool.Pop();
        }

        return new List<T>();
    }

    static public List<T> Get(List<T> copyFrom) {
        lock (pool) {
            if (pool.Count > 0) {
                List<T> l = pool.Pop();
                l.AddRange(copyFrom);
                return l;
            }
        }

        return new List<T>(copyFrom);
    }

    static public void ReplaceCopy(ref List<T> variable, List<T> copyFrom) {
        ListPool<T>.Put(ref variable);
        variable = ListPool<T>.Get(copyFrom);
    }

    static public void Replace(ref List<T> variable) {
        ListPool<T>.Put(ref variable);
        variable = ListPool<T>.Get();
    }

    static public void Put(ref List<T> list) {
        Put(list);
        list = null;
    }

    static public void Put(List<List<T>> listOfLists) {
        foreach (List<T> list in listOfLists) {
            Put(list);
        }
        // Inner lists go back to the pool, and the outer list is emptied so it no longer refers to
        // them.
        listOfLists.Clear();
    }

    static public void Put(List<T> list) {
        lock (pool) {
            if (list == null) {
                return;
            }

            list.Clear();
            pool.SyncPush(list);
        }
    }
}
