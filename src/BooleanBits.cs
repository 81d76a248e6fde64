/*
 * Stores up to 32 boolean flags in one uint, with bit i holding flag i. numBits sets how many of
 * them the counting, string and set operations look at. Set and Get do the single-bit work, and
 * the other methods loop over indices through them. FromString and ToString read and write one '1'
 * or '0' character per bit, index 0 first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BooleanBits {
    public uint booleanBits;
    public int numBits = 32; //Representative, number of bits your puzzle has. Good for UI display

    public BooleanBits() {
        booleanBits = 0;
    }
    public BooleanBits(uint booleanBits) {
        this.booleanBits = booleanBits;
    }
    public BooleanBits(string booleanBitsString) {
        FromString(booleanBitsString);
    }

    public void Set(int index, bool state) {
        if(state) {
            // The index is a shift amount, and C# masks an int shift count to its low five bits,
            // so index 32 acts like index 0.
            booleanBits |= (uint)(0x1 << index);
        } else {
            booleanBits &= ~((uint)(0x1 << index));
        }
    }
    public bool Get(int index) {
        return ((booleanBits & (0x1 << index)) != 0);
    }
    public void SetNumBits(int numBits) {
        this.numBits = numBits;
    }

    public List<int> GetTrueIndices() {
        List<int> indices = new List<int>();

        // Only the first numBits indices are scanned, so bits raised at or above numBits are never
        // reported here.
        for(int i = 0; i < numBits; i++)
            if(Get(i))
                indices.Add(i);

        return indices;
    }
    public List<int> GetFalseIndices() {
        List<int> indices = new List<int>();
        for(int i = 0; i < numBits; i++)
            if(!Get(i))
                indices.Add(i);
        return indices;
    }
    public int GetNumBits() {
        return numBits;
    }
    public int GetNumRaisedBits() {
        int count = 0;
        for(int i = 0; i < numBits; i++)
            if(Get(i))
                count++;
        return count;
    }
    public int GetNumUnraisedBits() {
        return GetNumBits() - GetNumRaisedBits();
    }
    public float GetRaisedBitsPercentage() {
        // Max with 1 keeps a numBits of zero from dividing by zero. For example, 3 raised bits out
        // of 12 gives 0.25.
        return (float)GetNumRaisedBits() / Mathf.Max(numBits, 1);
    }
    public void Clear() {
        booleanBits = 0;
    }
    public void Or(BooleanBits other) {
        // Only indices below both numBits values are changed, and any higher bits of this set keep
        // their value.
        int numOperations = PrimitiveExtenstion.min(numBits, other.numBits);
        for(int i = 0; i < numOperations; i++) {
            Set(i, (Get(i) || other.Get(i)));
        }
    }
    public void And(BooleanBits other) {
        int numOperations = PrimitiveExtenstion.min(numBits, other.numBits);
        for(int i = 0; i < numOperations; i++) {
            Set(i, (Get(i) && other.Get(i)));
        }
    }
    public void Xor(BooleanBits other) {
        int numOperations = PrimitiveExtenstion.min(numBits, other.numBits);
        for(int i = 0; i < numOperations; i++) {
            Set(i, (Get(i) != other.Get(i)));
        }
    }
    public void Subtract(BooleanBits other) {
        int numOperations = PrimitiveExtenstion.min(numBits, other.numBits);
        for(int i = 0; i < numOperations; i++) {
            // Clears each bit raised in other and keeps the rest, which is this AND NOT other.
            Set(i, (other.Get(i) ? false : Get(i)));
        }
    }

    public override string ToString() {
        string str = "";
        for(int i = 0; i < numBits; i++) {
            str += (Get(i) ? "1" : "0");
        }
        return str;
    }
    public void FromString(string str) {
        // Any character other than '1' clears its bit, so "1x0" reads as 100 with numBits 3.
        Clear();
        SetNumBits(str.Length);
        for(int i = 0; i < numBits; i++) {
            Set(i, str[i] == '1');
        }
    }
}
