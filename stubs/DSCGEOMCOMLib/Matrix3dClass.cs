// Stand-in for the geometry library (DSCGEOMCOMLib): the transformation matrix class.
using System;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>
    /// An affine transformation p' = R p + t, kept as the three rows of a 3x4 matrix
    /// [r00 r01 r02 t0 | r10 r11 r12 t1 | r20 r21 r22 t2]. It starts as the identity.
    /// </summary>
    public partial class Matrix3dClass : Matrix3d
    {
        private readonly double[] m = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0 };

        public Matrix3dClass()
        {
        }

        /// <summary>The 12 values of a matrix, row by row.</summary>
        internal static double[] ValuesOf(IMatrix3d matrix)
        {
            return ((Matrix3dClass)matrix).m;
        }

        /// <summary>
        /// The matrix whose columns are the three axes and whose translation is the origin: it takes
        /// coordinates in that system to model coordinates.
        /// </summary>
        internal static Matrix3dClass FromAxes(IPoint3d origin, IVector3d xAxis, IVector3d yAxis, IVector3d zAxis)
        {
            Matrix3dClass result = new Matrix3dClass();
            double[] r = result.m;
            r[0] = xAxis.x; r[1] = yAxis.x; r[2] = zAxis.x; r[3] = origin.x;
            r[4] = xAxis.y; r[5] = yAxis.y; r[6] = zAxis.y; r[7] = origin.y;
            r[8] = xAxis.z; r[9] = yAxis.z; r[10] = zAxis.z; r[11] = origin.z;
            return result;
        }

        /// <summary>This matrix applied after the other one: this * other.</summary>
        internal Matrix3dClass PostMultipliedBy(IMatrix3d other)
        {
            double[] a = m, b = ValuesOf(other);
            Matrix3dClass result = new Matrix3dClass();
            double[] r = result.m;
            for (int row = 0; row < 3; row++) {
                for (int col = 0; col < 4; col++) {
                    double sum = a[row * 4] * b[col] + a[row * 4 + 1] * b[4 + col] + a[row * 4 + 2] * b[8 + col];
                    if (col == 3) {
                        sum += a[row * 4 + 3];
                    }
                    r[row * 4 + col] = sum;
                }
            }
            return result;
        }

        /// <summary>
        /// The inverse transformation. A singular linear part has no inverse: the result then holds
        /// NaN values.
        /// </summary>
        public IMatrix3d Inverse
        {
            get
            {
                double a = m[0], b = m[1], c = m[2], d = m[4], e = m[5], f = m[6], g = m[8], h = m[9], k = m[10];
                double c00 = e * k - f * h, c01 = c * h - b * k, c02 = b * f - c * e;
                double c10 = f * g - d * k, c11 = a * k - c * g, c12 = c * d - a * f;
                double c20 = d * h - e * g, c21 = b * g - a * h, c22 = a * e - b * d;
                double det = a * c00 + b * c10 + c * c20;
                double s = 1.0 / det;
                Matrix3dClass result = new Matrix3dClass();
                double[] r = result.m;
                r[0] = c00 * s; r[1] = c01 * s; r[2] = c02 * s;
                r[4] = c10 * s; r[5] = c11 * s; r[6] = c12 * s;
                r[8] = c20 * s; r[9] = c21 * s; r[10] = c22 * s;
                for (int row = 0; row < 3; row++) {
                    r[row * 4 + 3] = -(r[row * 4] * m[3] + r[row * 4 + 1] * m[7] + r[row * 4 + 2] * m[11]);
                }
                return result;
            }
        }

        /// <summary>Rotation by the angle about the axis through the centre, right-handed.</summary>
        public void SetToRotation(IVector3d axis, double angle, IPoint3d center)
        {
            Vector3dClass k = Vector3dClass.CopyOf(axis);
            k.Normalize();
            double cos = Math.Cos(angle), sin = Math.Sin(angle), v = 1.0 - cos;
            double x = k.x, y = k.y, z = k.z;
            m[0] = cos + x * x * v; m[1] = x * y * v - z * sin; m[2] = x * z * v + y * sin;
            m[4] = y * x * v + z * sin; m[5] = cos + y * y * v; m[6] = y * z * v - x * sin;
            m[8] = z * x * v - y * sin; m[9] = z * y * v + x * sin; m[10] = cos + z * z * v;
            // The centre stays where it is: t = c - R c.
            double[] c = { center.x, center.y, center.z };
            for (int row = 0; row < 3; row++) {
                m[row * 4 + 3] = c[row] - (m[row * 4] * c[0] + m[row * 4 + 1] * c[1] + m[row * 4 + 2] * c[2]);
            }
        }
    }
}
