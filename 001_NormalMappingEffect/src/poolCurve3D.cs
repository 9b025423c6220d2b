/*
 * Builds a 3D path from points added at given times, keeping one XNA Curve for each axis and
 * evaluating all three at once. Points are added first, then SetTangents fills every key's
 * tangents from its neighbours; the tangents depend on the whole key set, so it has to run again
 * after more points are added. Outside the keyed time range the curves oscillate back and forth.
 */
using Microsoft.Xna.Framework;

namespace NormalMappingEffect
{
    /// <summary>
    /// A path through 3D points: one XNA Curve per axis, keyed by time, with smooth tangents.
    /// </summary>
    public class poolCurve3D
    {
        public Curve curveX = new Curve();
        public Curve curveY = new Curve();
        public Curve curveZ = new Curve();

        public poolCurve3D()
        {
            // Oscillate makes a time past either end run the path backwards and forwards again
            // rather than holding the end value.
            curveX.PostLoop = CurveLoopType.Oscillate;
            curveY.PostLoop = CurveLoopType.Oscillate;
            curveZ.PostLoop = CurveLoopType.Oscillate;
            curveX.PreLoop = CurveLoopType.Oscillate;
            curveY.PreLoop = CurveLoopType.Oscillate;
            curveZ.PreLoop = CurveLoopType.Oscillate;
        }

        public void AddPoint(Vector3 point, float time)
        {
            curveX.Keys.Add(new CurveKey(time, point.X));
            curveY.Keys.Add(new CurveKey(time, point.Y));
            curveZ.Keys.Add(new CurveKey(time, point.Z));
        }

        /// <summary>
        /// Call after the last AddPoint, because every tangent depends on the neighbouring keys.
        /// </summary>
        public void SetTangents()
        {
            SetCurveKeyTangent(curveX);
            SetCurveKeyTangent(curveY);
            SetCurveKeyTangent(curveZ);
        }

        public Vector3 GetPointOnCurve(float time)
        {
            return new Vector3(curveX.Evaluate(time), curveY.Evaluate(time), curveZ.Evaluate(time));
        }

        /// <summary>
        /// Each inner key gets the smooth tangent between its neighbours; the end keys use the
        /// next or previous key.
        /// </summary>
        static void SetCurveKeyTangent(Curve curve)
        {
            int count = curve.Keys.Count;
            for (int i = 0; i < count; i++)
            {
                // The end keys use themselves as the missing neighbour, which makes one segment
                // length zero.
                int prevIndex = i == 0 ? i : i - 1;
                int nextIndex = i == count - 1 ? i : i + 1;
                // Only a single-key curve gets here; it is given flat tangents.
                if (prevIndex == nextIndex)
                {
                    curve.Keys[i].TangentIn = 0;
                    curve.Keys[i].TangentOut = 0;
                    continue;
                }
                CurveKey prev = curve.Keys[prevIndex];
                CurveKey next = curve.Keys[nextIndex];
                CurveKey key = curve.Keys[i];
                // Example: prev (t 0, value 0), key (t 1), next (t 3, value 6) gives tangent 3,
                // TangentIn 3*2*1/3 = 2 and TangentOut 3*2*2/3 = 4. The first key has prevSegment
                // 0, so its TangentIn is 0 and its TangentOut is next.Value minus its own value.
                float tangent = (next.Value - prev.Value) / 2f;
                float prevSegment = key.Position - prev.Position;
                float nextSegment = next.Position - key.Position;
                float total = next.Position - prev.Position;
                key.TangentIn = tangent * 2f * prevSegment / total;
                key.TangentOut = tangent * 2f * nextSegment / total;
            }
        }
    }
}
