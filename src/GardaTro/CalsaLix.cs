/*
 * Extension helpers for strings, arrays, JSON nodes and sync results.
 */
using UnityEngine;
using System.Text;
using System;

namespace GardaTro
{
    public static class CalsaLix
    {
        public static byte[] ToASCIIByteArray(this string s)
        {
            return System.Text.Encoding.ASCII.GetBytes(s);
        }

        public static byte[] ToUTF8ByteArray(this string s)
        {
            return System.Text.Encoding.UTF8.GetBytes(s);
        }

        /// <summary>
        /// Builds a new string in which each character that is a key in Unicode.replacements is
        /// swapped for its mapped value. Characters without a mapping are copied through unchanged.
        /// </summary>
        public static string NormalizeTransform(this string s)
        {
            new Unicode(); // to cal the constructor
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (char c in s)
            {
                if (Unicode.replacements.ContainsKey(c))
                    sb.Append(Unicode.replacements[c]);
                else
                    sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns 0 for a null array instead of throwing.
        /// </summary>
        public static int UnsafeLength<T>(this T[] array)
        {
            return array == null ? 0 : array.Length;
        }

        /// <summary>
        /// True only for a string that is neither null nor empty.
        /// </summary>
        public static bool IsValid(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Treats a missing node, a null value, or the literal text "null" or "nulo" all as null.
        /// </summary>
        public static bool IsSomewayNull(this SimpleJSON.JSONNode jN) {
            return jN == null || jN.Value == null || jN.Value.CompareTo("null") == 0 || jN.Value.CompareTo("nulo") == 0 ;
        }

        public static bool IsCorrect(this AppConstants.SyncResult result)
        {
            return result == AppConstants.SyncResult.Correct;
        }
    }
}
