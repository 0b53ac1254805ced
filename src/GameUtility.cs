using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

#region Helpers
    internal static partial class GameUtility
    {
        /// <summary>
        /// Sets the layer on t and every descendant, inactive ones included only as far as
        /// GetComponentsInChildren returns them; a null t does nothing.
        /// </summary>
        public static void SetLayerRecursive(Transform t, int l)
        {
            if (t == null)
            {
                return;
            }
            var transforms = t.GetComponentsInChildren<Transform>();
            for (var i = 0; i < transforms.Length; i++)
            {
                transforms[i].gameObject.layer = l;
            }
        }
        public static GameObject FindChild(GameObject go, string name)
        {
            return FindChild(go, name, false);
        }

        public static T[] GetComponentsRecursive<T>(GameObject go) where T : UnityEngine.Component
        {
            var list = new List<T>();
            GetComponentsRecursive(go, ref list);
            return list.ToArray();
        }

        /// <summary>
        /// Walks from t up through its parents and returns the first T found, or null at the root.
        /// </summary>
        public static T GetComponentInParents<T>(Transform t) where T : UnityEngine.Component {
            if (t == null)
            {
                return null;
            }
            var component = t.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
            return GetComponentInParents<T>(t.parent);
        }



        public static string GetHostUrl()
        {
            var text = Application.absoluteURL;
            Utility.Console.Log("Full application URL:" + text);
            
            // An empty URL, a local file or a non-web-player build falls back to the fixed
            // development host page.
            if (text.Contains("/file") || text == string.Empty || !Application.isWebPlayer )
            {
                text = "http://game-host.example/BotsArenaDev/BotsArena.html";
            }
            var uii = GetUrlDirectory(text);
            Utility.Console.LogWarning("Built asset root URL:" + uii);
            return uii;
        }

        /// <summary>
        /// Below 10,000 the number is printed in full with separators; above it is floored, so
        /// 15,999 gives "15k" and 2,500,000 gives "2m".
        /// </summary>
        public static string FormatCompactNumber(float n)
        {
            if (n < 10000f)
            {
                return string.Format("{0:N0}", n);
            }
            if (n < 1000000f)
            {
                var num = Mathf.Floor(n / 1000f);
                return string.Format("{0}k", num);
            }
            var num2 = Mathf.Floor(n / 1000000f);
            return string.Format("{0}m", num2);
        }
        public static string GetUrlDirectory(string text)
        {
            var uri = new Uri(text);
            var text2 = uri.Scheme + "://" + uri.Authority + uri.AbsolutePath;
            var num = text2.LastIndexOf("/") + 1;
            text2 = text2.Remove(num, text2.Length - num);
            return text2;
        }
        /// <summary>
        /// Returns the vector from p to the nearest point on segment v–w; a zero-length segment
        /// gives v - p.
        /// </summary>
        public static Vector3 DistanceToSegment(Vector3 v, Vector3 w, Vector3 p)
        {
            var lhs = w - v;
            var num = Vector3.SqrMagnitude(lhs);
            if (num == 0f)
            {
                return v - p;
            }
            // The projection is clamped to the segment ends. Example: v (0,0,0), w (2,0,0), p
            // (1,1,0) gives 0.5 and the result (0,-1,0).
            var num2 = Vector3.Dot(p - v, lhs) / num;
            if (num2 < 0f)
            {
                return v - p;
            }
            if (num2 > 1f)
            {
                return w - p;
            }
            var p2 = v + num2 * lhs;
            return p2 - p;
        }
        public static GameObject GetRootObject(Transform t)
        {
            while(t.parent != null)
                t = t.parent;
            return t.gameObject;
        }
        /// <summary>
        /// The search starts at the parent, so a Rigidbody on t itself is never returned.
        /// </summary>
        public static GameObject GetParentRigidbodyObject(Transform t)
        {
            t = t.parent;
            while(t != null)
            {
                if(t.GetComponent<Rigidbody>() != null)
                    return t.gameObject;
                t = t.parent;
            }
            return null;
        }
        public static Rigidbody GetRigidbodyInParents(Transform t)
        {
            while(t != null)
            {
                var component = t.GetComponent<Rigidbody>();
                if(component != null)
                    return component;
                t = t.parent;
            }
            return null;
        }
        public static Transform GetCubeTransformInParents(Transform t)
        {
            CubeInstance cubeInstance = null;
            while(t != null)
            {
                cubeInstance = t.GetComponent<CubeInstance>();
                if(cubeInstance != null)
                    return cubeInstance.transform;
                t = t.parent;
            }
            return null;
        }
        public static CubeInstance GetCubeInstanceInParents(Transform t)
        {
            CubeInstance cubeInstance = null;
            while(t != null)
            {
                cubeInstance = t.GetComponent<CubeInstance>();
                if(cubeInstance != null)
                    return cubeInstance;
                t = t.parent;
            }
            return null;
        }
        /// <summary>
        /// Removes in O(1) by moving the last item into the slot, so order is not kept; an empty
        /// list throws.
        /// </summary>
        public static void RemoveAtUnordered<T>(this List<T> list, int index)
        {
            var index2 = list.Count - 1;
            list[index] = list[index2];
            list.RemoveAt(index2);
        }
        
        public static void Shuffle<T>(this FasterList<T> list)
        {
            // Random.Range with ints excludes the upper bound, so i + 1 lets an item stay in place.
            for (var i = list.Count - 1; i >= 1; i--)
            {
                var index = UnityEngine.Random.Range(0, i + 1);
                var value = list[index];
                list[index] = list[i];
                list[i] = value;
            }
        }

        public static string RoundTripUtf8(string text)
        {
            var uTF = System.Text.Encoding.UTF8;

            var bytes = uTF.GetBytes(text);

            var @string = uTF.GetString(bytes);
            return @string;
        }

        public static Texture2D CreateBlankTexture()
        {
            // Always 216 by 116 RGB24 with no mipmaps; the pixel contents are not set.
            return new Texture2D(216, 116, TextureFormat.RGB24, false);
        }

    }
#endregion Helpers
