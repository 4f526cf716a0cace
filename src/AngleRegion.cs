/*
 * Splits the full circle into equal sectors of angles in radians, kept in the -pi..pi range that
 * Math.Atan2 returns, and tests whether an angle falls in a sector. A sector that crosses the seam
 * at pi is stored as two ranges, one ending at pi and one starting just above -pi. IsInRange
 * accepts the angle if any of its ranges holds it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Engine
{
    public class AngleRegion
    {
        Range<float>[] angleRanges;

        public AngleRegion(Range<float>[] angleRanges)
        {
            this.angleRanges = angleRanges;
        }

        public bool IsInRange(float angle)
        {
            for (int i = 0; i < angleRanges.Length; i++)
            {
                // Both ends are inclusive, so an angle on the border between two neighbouring
                // sectors is in both.
                if (angle >= angleRanges[i].start && angle <= angleRanges[i].end)
                {
                    return true;
                }
            }
            return false;
        }

        public static AngleRegion[] CreateRegions(float startAngle, int numRegions, bool clockwise)
        {
            // One extra slot: after the loop the last entry refers to the same object as the
            // first.
            AngleRegion[] regions = new AngleRegion[numRegions + 1];

            float angleDiff = MathHelper.TwoPi / (float)(numRegions);

            int i;
            Range<float> r = new Range<float>();
            for (i = 0; i < numRegions; i++)
            {
                if (clockwise)
                {
                    r.end = startAngle - angleDiff * i;
                    while (r.end <= -MathHelper.Pi)
                    {
                        r.end += MathHelper.TwoPi;
                    }
                    // Example, clockwise from 0 with 4 regions: angleDiff is pi/2, so region 0 is
                    // [-pi/2, 0]. Region 2's end of -pi is moved to pi, making it [pi/2, pi].
                    // Region 1, [-pi, -pi/2], starts at -pi and is split by the branch below.
                    r.start = r.end - angleDiff;    //Just create this way...
                }
                else
                {
                    r.start = startAngle + angleDiff * i;
                    while (r.start > MathHelper.Pi)
                    {
                        r.start -= MathHelper.TwoPi;
                    }
                    r.end = r.start + angleDiff;    //Just create this way...
                }

                if (r.end > MathHelper.Pi)
                {
                    Range<float> r2;
                    r2.start = -MathHelper.Pi + .00001f;
                    r2.end = r.end - MathHelper.TwoPi;
                    r.end = MathHelper.Pi;

                    regions[i] = new AngleRegion(new Range<float>[] { r, r2 });
                }
                else if (r.start <= -MathHelper.Pi)
                {
                    Range<float> r2;
                    r2.end = MathHelper.Pi;
                    r2.start = r.start + MathHelper.TwoPi;
                    r.start = -MathHelper.Pi + .00001f;

                    regions[i] = new AngleRegion(new Range<float>[] { r, r2 });
                }
                else
                {
                    regions[i] = new AngleRegion(new Range<float>[] { r });
                }

                if (i == 0)
                {
                    regions[numRegions] = regions[0];
                }
            }
            return regions;
        }
    }
}
