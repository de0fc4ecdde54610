/*
 * Serializable string-keyed table stored as two parallel lists, since Unity's serializer does not
 * store Dictionary; index i of the keys belongs to index i of the values. The closed subclasses
 * give the serializer non-generic types.
 */
namespace VELNELIA.VALDEZO
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// 可序列化的字符串键表
    /// </summary>
    [Serializable]
    public class UDictionary<T> : IEnumerable<UDictionary<T>.Pair>
    {
        /// <summary>
        /// 键值对
        /// </summary>
        public sealed class Pair
        {
            public string key;
            public T value;
        }

        [SerializeField]
        internal List<string> m_Keys = new List<string>();
        [SerializeField]
        internal List<T> m_Values = new List<T>();

        /// <summary>
        /// Linear search returning the value of the first equal key; a missing key gives index -1,
        /// and the list then throws ArgumentOutOfRangeException.
        /// </summary>
        public T this[string key] { get { return m_Values[m_Keys.IndexOf(key)]; } }
        /// <summary>
        /// Builds a new Pair on each call, so changing the Pair does not change the table.
        /// </summary>
        public Pair this[int index] { get { return new Pair { key = m_Keys[index], value = m_Values[index] }; } }
        /// <summary>
        /// Counts keys; both lists are expected to have the same length.
        /// </summary>
        public int Count { get { return m_Keys.Count; } }
        public List<T> values { get { return m_Values; } }

        public IEnumerator<Pair> GetEnumerator()
        {
            // Yields the pairs in stored order.
            for (int i = 0; i < m_Keys.Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// 户型名——房间
    /// </summary>
    [Serializable]
    public sealed class UDictionaryRoom : UDictionary<Room> { }

    /// <summary>
    /// 楼栋名——楼栋
    /// </summary>
    [Serializable]
    public sealed class UDictionaryBuild : UDictionary<Build> { }

    /// <summary>
    /// 楼栋名——物体(户型发光框)
    /// </summary>
    [Serializable]
    public sealed class UDictionaryGameObject : UDictionary<GameObject> { }
}
