/*
 * Generic container whose Node type holds a key, a value, a count, and lower and higher links.
 */
using UnityEngine;

public class SortedLinkedList<T, C> {
    Node head;

    public SortedLinkedList() {
    }

    public void Add() {
    }

    public class Node {
        T key;
        C value;
        int count;

        Node lower;
        Node higher;
    }
}
