using System.Collections.Generic;

public static class ListExtension {
    public static T last<T>(this List<T> list) {
        return list[list.Count - 1];
    }

    /// <summary>
    /// Removes and returns the last item.
    /// </summary>
    public static T Pop<T>(this List<T> list) {
        T item = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        return item;
    }

    /// <summary>
    /// Removes and returns the first item.
    /// </summary>
    public static T Shift<T>(this List<T> list) {
        T item = list[0];
        list.RemoveAt(0);
        return item;
    }

    public static T GetRandom<T>(this List<T> list) {
        return list[(int)(Randomg.Range01() * list.Count)];
    }

    public static void AddUnique<T>(this List<T> list, T item) {
        if (!list.Contains(item)) {
            list.Add(item);
        }
    }

    /// <summary>
    /// The mean; an empty list gives NaN (0 / 0).
    /// </summary>
    public static float avg(this List<float> list) {
        float sum = 0;
        foreach (float f in list) {
            sum += f;
        }
        return sum / list.Count;
    }

    /// <summary>
    /// Push under a lock on the stack, for stacks shared between threads.
    /// </summary>
    public static void SyncPush<T>(this Stack<T> stack, T item) {
        lock (stack) {
            stack.Push(item);
        }
    }
}
