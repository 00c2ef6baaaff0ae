using System.Collections.Generic;

namespace PelbeLor.Library
{
    public static class RandomUtility
    {
        /// <summary>
        /// True with a chance of prob out of max, e.g. 30 and 100 for 30%.
        /// </summary>
        public static bool GenerateProbResult(int prob, int max)
        {
            return UnityEngine.Random.Range(0, max) < prob;
        }

        /// <summary>
        /// Weighted pick: each entry's chance is its value over the sum of all values.
        /// </summary>
        public static T GenerateProbResult<T>(List<KeyValuePair<T, int>> probList)
        {
            int total = 0;
            foreach (var pair in probList)
            {
                total += pair.Value;
            }

            int pick = UnityEngine.Random.Range(0, total);
            foreach (var pair in probList)
            {
                if (pick < pair.Value)
                {
                    return pair.Key;
                }
                pick -= pair.Value;
            }

            return default(T);
        }
    }
}
