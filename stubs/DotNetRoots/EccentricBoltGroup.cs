// Stand-in helper of the host's joint-calculation database (AstorJointsCalculation): the coefficient C
// of an eccentrically loaded bolt group by the instantaneous center of rotation method (AISC Manual,
// Part 7), which the Manual's tables of such groups are computed with.
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    internal static class EccentricBoltGroup
    {
        /// <summary>Deformation of the bolt farthest from the center, in inches.</summary>
        const double MaxDeformation = 0.34;

        /// <summary>
        /// C for a rectangular group (columns x rows, spacings in mm) under a load at an angle from the
        /// vertical (degrees) whose line passes at the eccentricity (mm) beside the centroid, measured
        /// horizontally. C is the load the group carries in units of one bolt's ultimate strength.
        /// </summary>
        public static double Coefficient(int columns, double columnSpacing, int rows, double rowSpacing, double loadAngle, double eccentricity)
        {
            var bolts = new List<double[]>();
            for (int c = 0; c < columns; c++) {
                for (int r = 0; r < rows; r++) {
                    bolts.Add(new[] { (c - (columns - 1) / 2.0) * columnSpacing, (r - (rows - 1) / 2.0) * rowSpacing });
                }
            }
            int n = bolts.Count;
            if (n == 0) {
                return 0.0;
            }
            double angle = loadAngle * Math.PI / 180.0;
            // The load acts along u (downwards, turned by the angle) through the point (e, 0).
            double[] u = { Math.Sin(angle), -Math.Cos(angle) };
            double[] a = { eccentricity, 0.0 };
            // Perpendicular distance of the load line from the centroid.
            double arm = Math.Abs(a[0] * u[1] - a[1] * u[0]);
            double size = Math.Max(1.0, Math.Max(columnSpacing * Math.Max(columns - 1, 1), rowSpacing * Math.Max(rows - 1, 1)));
            if (n == 1 || arm <= 1e-9 * size) {
                return n;
            }

            // Start from the elastic estimate: the center on the far side of the centroid, on the
            // perpendicular to the load through the centroid, at r0 = sum(d^2) / (n e).
            double polar = 0.0;
            foreach (double[] b in bolts) {
                polar += b[0] * b[0] + b[1] * b[1];
            }
            double r0 = polar / (n * arm);
            // Unit normal from the centroid towards the load line.
            double side = a[0] * u[1] - a[1] * u[0] > 0 ? 1.0 : -1.0;
            double[] toLoad = { u[1] * side, -u[0] * side };
            double[] q = { -r0 * toLoad[0], -r0 * toLoad[1] };

            for (int iteration = 0; iteration < 200; iteration++) {
                double[] g = Residual(bolts, u, a, q, out double load);
                double norm = Math.Abs(g[0]) + Math.Abs(g[1]);
                if (norm < 1e-10 * n) {
                    return load;
                }
                // Newton step with a numerical Jacobian, halved until the residual falls.
                double h = 1e-6 * size;
                double[] gx = Residual(bolts, u, a, new[] { q[0] + h, q[1] }, out _);
                double[] gy = Residual(bolts, u, a, new[] { q[0], q[1] + h }, out _);
                double j00 = (gx[0] - g[0]) / h, j01 = (gy[0] - g[0]) / h;
                double j10 = (gx[1] - g[1]) / h, j11 = (gy[1] - g[1]) / h;
                double det = j00 * j11 - j01 * j10;
                if (Math.Abs(det) < 1e-300) {
                    break;
                }
                double dx = -(g[0] * j11 - g[1] * j01) / det;
                double dy = -(j00 * g[1] - j10 * g[0]) / det;
                double step = 1.0;
                bool improved = false;
                for (int k = 0; k < 40; k++) {
                    double[] trial = { q[0] + step * dx, q[1] + step * dy };
                    double[] gt = Residual(bolts, u, a, trial, out _);
                    if (Math.Abs(gt[0]) + Math.Abs(gt[1]) < norm) {
                        q = trial;
                        improved = true;
                        break;
                    }
                    step /= 2;
                }
                if (!improved) {
                    break;
                }
            }
            Residual(bolts, u, a, q, out double result);
            return result;
        }

        /// <summary>
        /// The equilibrium residual for the center q: the bolt forces' resultant across the load
        /// direction, and the moment about q of the load (taken as the resultant along the load) plus
        /// the bolt forces'. The load is returned in bolt strengths.
        /// </summary>
        static double[] Residual(List<double[]> bolts, double[] u, double[] a, double[] q, out double load)
        {
            double dmax = 0.0;
            foreach (double[] b in bolts) {
                dmax = Math.Max(dmax, Math.Sqrt((b[0] - q[0]) * (b[0] - q[0]) + (b[1] - q[1]) * (b[1] - q[1])));
            }
            // The plate turns about q in the sense the load turns it.
            double turn = (a[0] - q[0]) * u[1] - (a[1] - q[1]) * u[0] > 0 ? 1.0 : -1.0;
            double fx = 0.0, fy = 0.0, moment = 0.0;
            foreach (double[] b in bolts) {
                double rx = b[0] - q[0], ry = b[1] - q[1];
                double d = Math.Sqrt(rx * rx + ry * ry);
                if (d <= 0.0 || dmax <= 0.0) {
                    continue;
                }
                double r = Math.Pow(1.0 - Math.Exp(-10.0 * MaxDeformation * d / dmax), 0.55);
                // A bolt resists the plate's turn: its force is normal to the radius, against the turn.
                fx += -turn * r * (-ry / d);
                fy += -turn * r * (rx / d);
                moment += -turn * r * d;
            }
            // Equilibrium: load P u plus the bolt forces is nothing.
            load = -(fx * u[0] + fy * u[1]);
            double across = fx * u[1] - fy * u[0];
            double loadMoment = load * ((a[0] - q[0]) * u[1] - (a[1] - q[1]) * u[0]);
            return new[] { across, loadMoment + moment };
        }
    }
}
