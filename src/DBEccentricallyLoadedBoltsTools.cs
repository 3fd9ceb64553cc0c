/*
 * Finds the table matching a bolt group and reads a coefficient from it, snapping each input to
 * the discrete values the tables are keyed on. getRelatedTableName snaps column spacing and load
 * angle, then asks AstorJointsCalculation.Instance for the table name. getEccentricLoadCoeff takes
 * such a name, snaps row spacing, brackets the eccentricity and interpolates between two
 * coefficients read for the bracket ends. No state is kept between calls.
 */
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;

namespace NAJointDesign
{
    class DBEccentricallyLoadedBoltsTools
    {
        public DBEccentricallyLoadedBoltsTools()
        {

        }

        public String getRelatedTableName(int nColumns, double dfColSpacing, double dfLoadAngle)
        {
            double dColSpacing;
            // Only a two-column group wider than 76.2 uses the 139.7 step; one column, or spacing
            // equal to 76.2, uses 76.2.
            if (nColumns == 2 && dfColSpacing > 76.19999999999999 && !Utils.Equals(dfColSpacing, 76.19999999999999))
            {
                dColSpacing = Utils.roundValueUp(dfColSpacing, 139.7);
            }
            else
            {
                dColSpacing = Utils.roundValueUp(dfColSpacing, 76.19999999999999);
            }

            // The sign is dropped and the angle binned: under 15 gives 0, under 45 gives 30, the
            // rest 60, so -20 becomes 30.
            double dLoadAngle = Math.Abs(dfLoadAngle);
            if (dLoadAngle < 15.0 && !Utils.Equals(dLoadAngle, 15))
            {
                dLoadAngle = 0;
            }
            else if (dLoadAngle < 45.0 && !Utils.Equals(dLoadAngle, 45.0))
            {
                dLoadAngle = 30;
            }
            else
            {
                dLoadAngle = 60;
            }

            return AstorJointsCalculation.Instance.readRelatedTable_EccLoadedBolts(nColumns, dColSpacing, dLoadAngle);


        }

        public double getEccentricLoadCoeff(String sTableName, int _nRows, double _dRowSpacing, double _dEccentricity)
        {
            double coeff = 0.0;
            double coeff1 = 0.0;
            double coeff2 = 0.0;

            double dRowSpacing;
            // Only two row spacings exist: up to and including 76.2 maps to 76.2, anything larger
            // to 152.4.
            if (_dRowSpacing < 76.19999999999999 || Utils.Equals(_dRowSpacing, 76.19999999999999))
            {
                dRowSpacing = 76.19999999999999;
            }
            else
            {
                dRowSpacing = 152.39999999999998;
            }

            double dEccUp;
            double dEccDown;
            // Eccentricity is clamped to 50.8..914.4, with a coarser step in each wider band.
            if (_dEccentricity < 50.8)
            {
                dEccDown = 50.8;
                dEccUp = 50.8;
            }
            else if (_dEccentricity < 254.0)
            {
                dEccDown = Utils.roundValueDown(_dEccentricity, 25.4);
                dEccUp = Utils.roundValueUp(_dEccentricity, 25.4);
            }
            else if (_dEccentricity < 508.0)
            {
                dEccDown = Utils.roundValueDown(_dEccentricity, 50.8);
                dEccUp = Utils.roundValueUp(_dEccentricity, 50.8);
            }
            else if (_dEccentricity < 914.4)
            {
                dEccDown = Utils.roundValueDown(_dEccentricity, 101.6);
                dEccUp = Utils.roundValueUp(_dEccentricity, 101.6);
            }
            else
            {
                dEccDown = 914.4;
                dEccUp = 914.4;
            }

            coeff = AstorJointsCalculation.Instance.readEccentricLoadCoeff(sTableName, _nRows, dRowSpacing, dEccUp);

            coeff2 = AstorJointsCalculation.Instance.readEccentricLoadCoeff(sTableName, _nRows, dRowSpacing, dEccDown);

            // Clamped bounds are equal, so the value is used directly instead of dividing by zero.
            // With bounds 76.2 and 101.6 and eccentricity 90, the result is low + (high - low) *
            // 13.8 / 25.4.
            if (!Utils.Equals(dEccDown, dEccUp))
            {
                coeff1 = coeff2 + (((coeff - coeff2) * (_dEccentricity - dEccDown)) / (dEccUp - dEccDown));
            }
            else
            {
                coeff1 = coeff;
            }
            return coeff1;

        }
    }
}
