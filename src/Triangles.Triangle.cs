/*
 * A pooled triangle of three vertices stored in a canonical order, so the same three vertices
 * given in any order compare and hash equal. The static constructor makes ObjectPool refill in
 * batches of new triangles.
 */
using System;

public partial class Triangles<T> {
    private class Triangle {
        public T v1, v2, v3;

        static Triangle() {
            ObjectPool<Triangle>.SetPoolFiller(FillTrianglePool);
        }

        public Triangle() {
        }

        static void FillTrianglePool(int count) {
            for (int i = 0; i < count; i++) {
                ObjectPool<Triangle>.Put(new Triangle());
            }
        }

        /// <summary>
        /// Three compare-swaps sort the vertices by hash code: hashes (5, 9, 2) become (2, 9, 5),
        /// then (2, 5, 9), and the last check leaves them.
        /// </summary>
        public Triangle Define(T v1, T v2, T v3) {
            int ha = v1.GetHashCode();
            int hb = v2.GetHashCode();
            int hc = v3.GetHashCode();

            if (hc < ha) {
                swap(ref ha, ref hc);
                swap(ref v1, ref v3);
            }

            if (hc < hb) {
                swap(ref hb, ref hc);
                swap(ref v2, ref v3);
            }

            if (hb < ha) {
                swap(ref ha, ref hb);
                swap(ref v1, ref v2);
            }

            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;

            return this;
        }

        static void swap<V>(ref V a, ref V b) {
            V tmp = a;
            a = b;
            b = tmp;
        }

        public void Clear() {
            v1 = default(T);
            v2 = default(T);
            v3 = default(T);
        }

        public override int GetHashCode() {
            int ha = v1.GetHashCode();
            int hb = v2.GetHashCode();
            int hc = v3.GetHashCode();

            // Slots get weights 1, 13 and 109, so the sum depends on the order Define fixed.
            return ha + hb*13 + hc*109;
        }
        public override bool Equals(object obj) {
            if (!(obj is Triangle)) {
                return false;
            }

            if (obj == null) {
                return false;
            }

            Triangle b = (Triangle)obj;
            // Slot-by-slot comparison relies on Define's ordering to treat reordered inputs as
            // equal.
            return v1.Equals(b.v1) && v2.Equals(b.v2) && v3.Equals(b.v3);
        }
    }
}
