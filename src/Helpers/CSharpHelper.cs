/*
 * Static helpers that shuffle arrays, split integers into parts or digits, remap floats between
 * ranges and collect text found between delimiters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Random = System.Random;

namespace Assets.Scripts.Helpers
{
    public static class CSharpHelper
    {
        public static T[] ShuffleArray<T>(this T[] array)
        {
            // Shuffles in place (Fisher-Yates). The integer Random.Range excludes its upper bound,
            // so k falls in 0..n-1, and each slot swaps with itself or an earlier one.
            for (int n = array.Length; n > 1; n--)
            {
                int k = UnityEngine.Random.Range(0, n);
                T tmp = array[k];
                array[k] = array[n - 1];
                array[n - 1] = tmp;
            }

            return array;
        }

        public static void SplitFloatToTwoInts(int value, out int fixedPart, out int fractionalPart)
        {
            // Treats the value as hundredths: 1234 gives 12 and 34, while -1234 gives -12 and -34.
            fixedPart = (int)Math.Truncate(value / 100f);
            fractionalPart = value % 100;
        }

        public static int[] GetDigitsFromInteger(int value)
        {
            int digits = DetermineDigitCount(value);

            var result = new int[digits];

            // Fills from the last digit backwards, e.g. 507 gives [5, 0, 7]. Any negative value
            // counts as one digit, so -123 gives [-3].
            for (var i = digits - 1; i >= 0; i--)
            {
                result[i] = value % 10;
                value /= 10;
            }

            return result;
        }

        private static int DetermineDigitCount(int x)
        {
	        return (x < 10 ? 1 :   
	            (x < 100 ? 2 :   
		            (x < 1000 ? 3 :   
			            (x < 10000 ? 4 :   
				            (x < 100000 ? 5 :   
					            (x < 1000000 ? 6 :   
						            (x < 10000000 ? 7 :  
							            (x < 100000000 ? 8 :   
								            (x < 1000000000 ? 9 :   
									            10)))))))));
        }

        public static float Remap (this float value, float from1, float to1, float from2, float to2) {
            // Maps linearly from one range onto another, e.g. 5 from 0..10 onto 0..100 gives 50.
            // Values outside the first range extrapolate.
            return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
        }

        public static IEnumerable<string> GetMatches(this string source, string beginDelim, string endDelim)
        {
            // The delimiters are regex text, so callers must escape special characters. The
            // lookarounds keep them out of each match, and the lazy group takes the shortest
            // non-empty run, e.g. "<a><b>" with "<" and ">" gives "a" and "b".
            Regex regex = new Regex(string.Format("(?<={0})(.+?)(?={1})", beginDelim, endDelim));
            MatchCollection matchList = regex.Matches(source);

            return matchList.Cast<Match>().Select(m => m.Value).ToList();
        }
    }
}
