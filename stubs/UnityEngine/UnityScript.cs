// Stand-in for UnityScript's runtime helpers (Boo.Lang.Runtime, UnityScript.Lang) that the game's
// scripts call: the members they use and no more. Not the game, and not the helpers' own code.
using System;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>A boxed number of any kind as a float.</summary>
        public static float UnboxSingle(object value) => Convert.ToSingle(value);

        /// <summary>UnityScript's + on a string and any value: the two joined as text.</summary>
        public static string op_Addition(string left, object right) => left + right;
    }
}

namespace UnityScript.Lang
{
    /// <summary>UnityScript's growable array, used here only to make a built-in array of a length.</summary>
    public class Array
    {
        readonly object[] items;
        public Array(int length) { items = new object[length]; }

        public System.Array ToBuiltin(Type type)
        {
            var result = System.Array.CreateInstance(type, items.Length);
            for (int i = 0; i < items.Length; i++) result.SetValue(items[i], i);
            return result;
        }
    }

    public static class UnityBuiltins
    {
        /// <summary>The leading integer of the text, as UnityScript's parseInt reads it.</summary>
        public static int parseInt(string value)
        {
            value = value.Trim();
            int end = value.StartsWith("-") ? 1 : 0;
            while (end < value.Length && char.IsDigit(value[end])) end++;
            return int.Parse(value.Substring(0, end));
        }
    }
}
