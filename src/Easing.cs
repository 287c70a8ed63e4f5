/*
 * Maps animation progress k to eased progress with pure static functions, grouped by curve family,
 * each with In, Out and InOut forms. For k in 0..1 every curve starts at 0 and ends at 1. In forms
 * start slowly, Out forms end slowly, and InOut forms split k at 0.5, run both halves on a doubled
 * k and scale the result by 0.5. Back and Elastic overshoot the 0..1 range by design.
 */
using UnityEngine;


public class Easing
{

        public class Quadratic
        {
            public static float In(float k)
            {
                return k * k;
            }

            public static float Out(float k)
            {
                return k * (2.0f - k);
            }

            public static float InOut(float k)
            {
                if ((k *= 2.0f) < 1.0f) return 0.5f * k * k;
                // After k is doubled, --k shifts the second half to start at 0. For k 0.75: k
                // becomes 1.5, then 0.5, and -0.5*(0.5*(-1.5)-1) = 0.875.
                return -0.5f * (--k * (k - 2.0f) - 1.0f);
            }
        }

        public class Cubic
        {
            public static float In(float k)
            {
                return k * k * k;
            }

            public static float Out(float k)
            {
                // C# evaluates left to right, so --k runs before the other reads and every factor
                // is k-1. For k 0.5: 1 + (-0.5)^3 = 0.875.
                return 1.0f + (--k) * k * k;
            }

            public static float InOut(float k)
            {
                if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * k;
                return 0.5f * ((k -= 2.0f) * k * k + 2.0f);
            }
        }

        public class Quartic
        {
            public static float In(float k)
            {
                return k * k * k * k;
            }

            public static float Out(float k)
            {
                return 1.0f - (--k) * k * k * k;
            }

            public static float InOut(float k)
            {
                if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * k * k;
                return -0.5f * ((k -= 2.0f) * k * k * k - 2.0f);
            }
        }

        public class Quintic
        {
            public static float In(float k)
            {
                return k * k * k * k * k;
            }

            public static float Out(float k)
            {
                return 1.0f + (--k) * k * k * k * k;
            }

            public static float InOut(float k)
            {
                if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * k * k * k;
                return 0.5f * ((k -= 2.0f) * k * k * k * k + 2.0f);
            }
        }

        public class Sinusoidal
        {
            public static float In(float k)
            {
                return 1.0f - Mathf.Cos(k * Mathf.PI / 2.0f);
            }

            public static float Out(float k)
            {
                return Mathf.Sin(k * Mathf.PI / 2.0f);
            }

            public static float InOut(float k)
            {
                // A half cosine wave, so InOut(0.5) = 0.5*(1-cos(π/2)) = 0.5.
                return 0.5f * (1.0f - Mathf.Cos(Mathf.PI * k));
            }
        }

        public class Exponential
        {
            public static float In(float k)
            {
                // Pow(1024, k-1) equals 2^(10(k-1)), which is 1/1024 at k 0, so the guard forces
                // an exact 0.
                return k == 0.0f ? 0.0f : Mathf.Pow(1024.0f, k - 1.0f);
            }

            public static float Out(float k)
            {
                // Without the guard, k 1 would give 1-1/1024 instead of 1.
                return k == 1.0f ? 1.0f : 1.0f - Mathf.Pow(2.0f, -10.0f * k);
            }

            public static float InOut(float k)
            {
                if (k == 0.0f) return 0.0f;
                if (k == 1.0f) return 1.0f;
                if ((k *= 2.0f) < 1.0f) return 0.5f * Mathf.Pow(1024.0f, k - 1.0f);
                return 0.5f * (-Mathf.Pow(2.0f, -10.0f * (k - 1.0f)) + 2.0f);
            }
        }

        public class Circular
        {
            public static float In(float k)
            {
                // Inputs outside -1..1 make the square-root argument negative and return NaN.
                return 1.0f - Mathf.Sqrt(1.0f - k * k);
            }

            public static float Out(float k)
            {
                return Mathf.Sqrt(1.0f - (--k) * k);
            }

            public static float InOut(float k)
            {
                if ((k *= 2.0f) < 1) return -0.5f * (Mathf.Sqrt(1.0f - k * k) - 1);
                return 0.5f * (Mathf.Sqrt(1.0f - (k -= 2.0f) * k) + 1.0f);
            }
        }

        public class Elastic
        {
            public static float In(float k)
            {
                if (k == 0) return 0.0f;
                if (k == 1) return 1.0f;
                // A decaying sine with period 0.4, shifted by 0.1. The ends are pinned because the
                // formula alone does not hit 0 and 1 exactly.
                return -Mathf.Pow(2.0f, 10.0f * (k -= 1.0f)) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f);
            }

            public static float Out(float k)
            {
                if (k == 0) return 0.0f;
                if (k == 1) return 1.0f;
                return Mathf.Pow(2.0f, -10.0f * k) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f) + 1.0f;
            }

            public static float InOut(float k)
            {
                if ((k *= 2) < 1) return -0.5f * Mathf.Pow(2.0f, 10.0f * (k -= 1.0f)) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f);
                return Mathf.Pow(2.0f, -10.0f * (k -= 1.0f)) * Mathf.Sin((k - 0.1f) * (2.0f * Mathf.PI) / 0.4f) * 0.5f + 1.0f;
            }
        }

        public class Back
        {
            /// <summary>
            /// Overshoot amount for In and Out. s2 is the larger overshoot used by InOut.
            /// </summary>
            static float s = 1.70158f;
            static float s2 = 2.5949094f;

            public static float In(float k)
            {
                return k * k * ((s + 1.0f) * k - s);
            }

            public static float Out(float k)
            {
                return (k -= 1.0f) * k * ((s + 1.0f) * k + s) + 1.0f;
            }

            public static float InOut(float k)
            {
                if ((k *= 2.0f) < 1.0f) return 0.5f * k * k * ((s2 + 1.0f) * k - s2);
                return 0.5f * ((k -= 2.0f) * k * ((s2 + 1.0f) * k + s2) + 2.0f);
            }
        }

        public class Bounce
        {
            public static float In(float k)
            {
                // Mirrors Out in both axes.
                return 1.0f - Out(1.0f - k);
            }

            public static float Out(float k)
            {
                // Four parabolas with the same 7.5625 curvature. The thresholds are 4/11, 8/11 and
                // 10/11, and each later bounce is lower. For k 0.2: 7.5625*0.04 = 0.3025.
                if (k < 0.3636363636f)
                {
                    return 7.5625f * k * k;
                }
                else if (k < 0.7272727273f)
                {
                    return 7.5625f * (k -= 0.5454545454f) * k + 0.75f;
                }
                else if (k < 0.9090909091f)
                {
                    return 7.5625f * (k -= 0.8181818181f) * k + 0.9375f;
                }
                else
                {
                    return 7.5625f * (k -= 0.9545454544f) * k + 0.984375f;
                }
            }

            public static float InOut(float k)
            {
                if (k < 0.5f) return In(k * 2) * 0.5f;
                return Out(k * 2 - 1) * 0.5f + 0.5f;
            }
        }

    public static float Linear(float k) { return k; }
}
