/*
 * Static helpers that read and write whole text files through System.IO.File, and extension
 * methods that copy one transform's placement onto another.
 */
namespace VELNELIA.VALDEZO
{
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// 工具
    /// </summary>
    public static class UTools
    {
        public static string ReadText(string path)
        {
            return File.ReadAllText(path);
        }

        public static void WriteText(string path, string text)
        {
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// 复制位置、旋转与大小
        /// </summary>
        public static void CopyFrom(this Transform transform, Transform other)
        {
            transform.position = other.position;
            transform.rotation = other.rotation;
            // Puts other's world scale into this transform's local scale, so the sizes match in
            // the world when this transform's parent has unit scale.
            transform.localScale = other.lossyScale;
        }

        /// <summary>
        /// 复制锚点、位置、旋转与大小
        /// </summary>
        public static void CopyFrom(this RectTransform transform, RectTransform other)
        {
            // Copies parent-relative values, unlike the Transform overload, which copies world
            // position and rotation.
            transform.anchorMin = other.anchorMin;
            transform.anchorMax = other.anchorMax;
            transform.pivot = other.pivot;
            transform.sizeDelta = other.sizeDelta;
            transform.anchoredPosition3D = other.anchoredPosition3D;
            transform.localRotation = other.localRotation;
            transform.localScale = other.localScale;
        }
    }
}
