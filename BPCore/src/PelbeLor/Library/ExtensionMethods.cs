/*
 * Small extension helpers for Unity transforms and UI images, plus list, bool and DateTime
 * conveniences. Each position and scale setter builds a new Vector3 from the current values,
 * replacing one axis and keeping the other two. This is needed because localPosition and
 * localScale return copies, so assigning a single component directly would not change the
 * transform.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace PelbeLor.Library
{
    public static class ExtensionMethods
    {
        public static void ChangePosition(this RectTransform rect, Vector3 pos)
        {
            rect.anchoredPosition3D = pos;
        }

        public static void DisableSprite(this Image image)
        {
            // The color is made fully transparent as well as the sprite cleared, so nothing is
            // drawn in place of a missing sprite.
            image.color = Color.clear;
            image.sprite = null;
        }

        /// <summary>
        /// A null sprite hides the image through DisableSprite. Otherwise the color is reset to
        /// white so a hidden image becomes visible again, and useNativeSize resizes the image to
        /// the sprite's own pixel size.
        /// </summary>
        public static void EnableSprite(this Image image, Sprite sprite, bool useNativeSize = false, bool useSpritePivot = false)
        {
            if (null == sprite)
            {
                image.DisableSprite();
            }
            else
            {
                image.color = Color.white;
                image.sprite = sprite;

                if (useNativeSize)
                    image.SetNativeSize();
            }
        }

        public static void LocalPositionSetX(this Transform tr, float x)
        {
            tr.localPosition = new Vector3(x, tr.localPosition.y, tr.localPosition.z);
        }

        public static void LocalPositionSetY(this Transform tr, float y)
        {
            tr.localPosition = new Vector3(tr.localPosition.x, y, tr.localPosition.z);
        }

        public static void LocalPositionSetZ(this Transform tr, float z)
        {
            tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, z);
        }

        public static void LocalScaleSetX(this Transform tr, float x)
        {
            tr.localScale = new Vector3(x, tr.localScale.y, tr.localScale.z);
        }

        public static void LocalScaleSetY(this Transform tr, float y)
        {
            tr.localScale = new Vector3(tr.localScale.x, y, tr.localScale.z);
        }

        public static int GetLastIndex(this List<int> list)
        {
            return list.GetLastIndex<int>();
        }

        /// <summary>
        /// An empty list also yields 0, so this value alone cannot tell an empty list from a list
        /// with one element.
        /// </summary>
        public static int GetLastIndex<T>(this List<T> list)
        {
            if (list.Count > 0)
            {
                return list.Count - 1;
            }

            return 0;
        }

        /// <summary>
        /// Returns the negation. The bool is passed by value, so the caller's variable is not
        /// changed unless the result is assigned back.
        /// </summary>
        public static bool ReverseValue(this bool b)
        {
            if (b == true)
            {
                b = false;
            }
            else
            {
                b = true;
            }

            return b;
        }

        public static DateTime TimeDifferenceApplied(this DateTime utcNowTime)
        {
            // The difference is UTC minus local time; for a zone at UTC+9 it is -9 hours.
            // Subtracting it adds 9 hours, which turns a UTC time into local time.
            var timeDiff = DateTime.UtcNow - DateTime.Now;
            return utcNowTime - timeDiff;
        }
    }
}
