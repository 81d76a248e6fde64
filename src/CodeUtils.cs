/*
 * Static helpers: a by-reference swap, loops that call a callback over one, two or three index
 * ranges, and three-value sorts built from that swap. The paired Sort overloads reorder companion
 * values in step with their keys.
 */
using System;
using UnityEngine;

public static class CodeUtils {

    public static void Swap<V>(ref V a, ref V b) {
        V v = a;
        a = b;
        b = v;
    }

    public static void For(int count, Action<int> action) {
        for(int i = 0; i < count; i++)
            action(i);
    }
    public static void For(int width, int height, Action<int,int> action) {
        // x varies fastest, so action runs row by row: (0,0), (1,0) up to (width-1,0), then (0,1).
        // Zero or negative sizes run nothing.
        for(int y = 0; y < height; y++)
            for(int x = 0; x < width; x++)
                action(x, y);
    }
    public static void For(int width, int height, int depth, Action<int,int,int> action) {
        for(int z = 0; z < depth; z++)
            for(int y = 0; y < height; y++)
                for(int x = 0; x < width; x++)
                    action(x, y, z);
    }

    public static void Sort<T>(ref T val1, ref T val2, ref T val3, Comparison<T> comparison) {
        // Three compare-and-swaps leave val1 <= val2 <= val3 with equal keys left in place.
        // Tracing 3,1,2: the first step gives 2,1,3, the second changes nothing, and the third
        // gives 1,2,3.
        if(comparison(val3, val1) < 0)
            Swap(ref val3, ref val1);
        if(comparison(val3, val2) < 0)
            Swap(ref val3, ref val2);
        if(comparison(val2, val1) < 0)
            Swap(ref val2, ref val1);
    }

    public static void Sort<T, Q>(ref T val1, ref Q obj1, ref T val2, ref Q obj2, ref T val3, ref Q obj3, Comparison<T> comparison) {
        if(comparison(val3, val1) < 0) {
            // Each obj is swapped under the same condition as its val, so every companion stays
            // with its key.
            Swap(ref obj3, ref obj1);
            Swap(ref val3, ref val1);
        }
        if(comparison(val3, val2) < 0) {
            Swap(ref obj3, ref obj2);
            Swap(ref val3, ref val2);
        }
        if(comparison(val2, val1) < 0) {
            Swap(ref obj2, ref obj1);
            Swap(ref val2, ref val1);
        }
    }

    public static void Sort<T>(ref T val1, ref T val2, ref T val3) where T : IComparable<T> {
        // Same ordering as the Comparison overload, but it uses the type's own CompareTo.
        if(val3.CompareTo(val1) < 0)
            Swap(ref val3, ref val1);
        if(val3.CompareTo(val2) < 0)
            Swap(ref val3, ref val2);
        if(val2.CompareTo(val1) < 0)
            Swap(ref val2, ref val1);
    }

    public static void Sort<T, Q>(ref T val1, ref Q obj1, ref T val2, ref Q obj2, ref T val3, ref Q obj3) where T : IComparable<T> {
        if(val3.CompareTo(val1) < 0) {
            Swap(ref obj3, ref obj1);
            Swap(ref val3, ref val1);
        }
        if(val3.CompareTo(val2) < 0) {
            Swap(ref obj3, ref obj2);
            Swap(ref val3, ref val2);
        }
        if(val2.CompareTo(val1) < 0) {
            Swap(ref obj2, ref obj1);
            Swap(ref val2, ref val1);
        }
    }
}
