// Working replacement for the maker's EduUtils library, written from its callers in src/: list and
// string helpers (EduUtils.Common) and the namespaces the scripts import that hold no called type.
using System;
using System.Collections.Generic;
using System.Text;
using EduUtils.GameUtil;
using UnityEngine;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
        public static void randomizeList<T>(ref List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = RandomizerRule.rng.Next(i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        public static void printList<T>(this List<T> list) => Debug.Log(string.Join(", ", list));
    }

    public static class StringUtils
    {
        public static string Base64Encode(string plainText) => Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        /// <summary>Throws FormatException on input that is not Base64.</summary>
        public static string Base64Decode(string encoded) => Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
    }
}

namespace EduUtils.Core { }
namespace EduUtils.Native { }
namespace EduUtils.Architecture { }
namespace EduUtils.Sound.UI { }
namespace EduUtils.Interface.Popup { }
namespace EduUtils.Interface.Canvas.ButtonsTabsMenu { }
namespace EduUtils.Interface.RomanianInterface { }
