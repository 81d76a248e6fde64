/*
 * Serializable holder for two values of one type; the empty constructor defaults both.
 */
using UnityEngine;

[System.Serializable]
public class Pair<T> {
    public T one, two;
    public Pair(T one, T two) {
        this.one = one;
        this.two = two;
    }
    public Pair() {
        this.one = default(T);
        this.two = default(T);
    }
}
