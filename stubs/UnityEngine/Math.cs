// A stand-in for the Unity engine's vectors, Quaternion, Matrix4x4 and Mathf: not Unity, only what
// RaltaRix and its callers use. The math is handed on to System.Numerics, whose matrix row i is
// Unity's column i.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) {}
        internal N.Vector3 numerics { get { return new N.Vector3(x, y, z); } }
    }

    public struct Vector4 {
        public float x, y, z, w;

        public Vector4(float x, float y) : this(x, y, 0f, 0f) {}
        public Vector4(float x, float y, float z) : this(x, y, z, 0f) {}
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public float magnitude { get { return (float) Math.Sqrt(x * x + y * y + z * z + w * w); } }
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
        public static Quaternion Inverse(Quaternion rotation) { return new Quaternion(N.Quaternion.Inverse(rotation.numerics)); }
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) { return new Quaternion(lhs.numerics * rhs.numerics); }

        internal Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) {}
        internal N.Quaternion numerics { get { return new N.Quaternion(x, y, z, w); } }
    }

    public struct Matrix4x4 {
        private N.Matrix4x4 rows;

        private Matrix4x4(N.Matrix4x4 rows) { this.rows = rows; }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
            return new Matrix4x4(N.Matrix4x4.CreateScale(s.numerics) * N.Matrix4x4.CreateFromQuaternion(q.numerics) * N.Matrix4x4.CreateTranslation(pos.numerics));
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) { return new Matrix4x4(rhs.rows * lhs.rows); }

        public Matrix4x4 inverse { get { N.Matrix4x4.Invert(rows, out var result); return new Matrix4x4(result); } }

        public Quaternion rotation { get { N.Matrix4x4.Decompose(rows, out _, out var q, out _); return new Quaternion(q); } }

        /// <summary>
        /// The length of each of the first three columns.
        /// </summary>
        public Vector3 lossyScale { get { return new Vector3(GetColumn(0).magnitude, GetColumn(1).magnitude, GetColumn(2).magnitude); } }

        public Vector4 GetColumn(int index) { return new Vector4(rows[index, 0], rows[index, 1], rows[index, 2], rows[index, 3]); }

        public void SetColumn(int index, Vector4 column) {
            rows[index, 0] = column.x;
            rows[index, 1] = column.y;
            rows[index, 2] = column.z;
            rows[index, 3] = column.w;
        }

        public Vector3 MultiplyPoint(Vector3 point) {
            var v = N.Vector4.Transform(new N.Vector4(point.numerics, 1f), rows);
            return new Vector3(v.X / v.W, v.Y / v.W, v.Z / v.W);
        }

        public Vector3 MultiplyPoint3x4(Vector3 point) { return new Vector3(N.Vector3.Transform(point.numerics, rows)); }
    }

    public static class Mathf {
        public static int Min(int a, int b) { return Math.Min(a, b); }
    }
}
