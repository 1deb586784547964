using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Array and list helpers. Arrays passed by ref are replaced by a new array of the new length.
/// </summary>
public class ToolCollection {
    public void Add<T>(ref T[] array, T item) {
        Insert(ref array, array == null ? 0 : array.Length, item);
    }

    public void Insert<T>(ref T[] array, int index, T item) {
        var length = array == null ? 0 : array.Length;
        var result = new T[length + 1];
        if (index > 0) {
            Array.Copy(array, 0, result, 0, index);
        }
        result[index] = item;
        if (index < length) {
            Array.Copy(array, index, result, index + 1, length - index);
        }
        array = result;
    }

    public void RemoveAt<T>(ref T[] array, int index) {
        var result = new T[array.Length - 1];
        Array.Copy(array, 0, result, 0, index);
        Array.Copy(array, index + 1, result, index, array.Length - index - 1);
        array = result;
    }

    public T[] Create1DArray<T>(int count) {
        return new T[count];
    }

    public bool Contains(byte[] array, byte value) {
        return Array.IndexOf(array, value) != -1;
    }

    /// <summary>
    /// Removes the first cell at (row, column).
    /// </summary>
    public bool Remove(List<GridPoint2> list, int row, int column) {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].row == row && list[i].column == column) {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes the first item with this SystemId; with mustExist, finding none is reported.
    /// </summary>
    public bool Remove<T>(List<T> list, long systemId, bool mustExist) where T : ISystemId {
        for (int i = 0; i < list.Count; i++) {
            if (list[i].SystemId == systemId) {
                list.RemoveAt(i);
                return true;
            }
        }
        if (mustExist) {
            LogUtils.Wtf("no item with SystemId " + systemId);
        }
        return false;
    }

    /// <summary>
    /// Fisher-Yates through UnityEngine.Random, so a seeded run shuffles the same way.
    /// </summary>
    public void Shuffle<T>(IList<T> list) {
        for (int i = list.Count - 1; i > 0; i--) {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public List<int> PopListInt() {
        return Game.Static.ListPool.Pop<int>();
    }

    public void PushListInt(ref List<int> list) {
        Game.Static.ListPool.Push(ref list);
    }

    /// <summary>
    /// Row-major: by row, then by column.
    /// </summary>
    public void Sort(List<GridPoint2> list, bool asc = true) {
        int sign = asc ? 1 : -1;
        list.Sort((a, b) => {
            int r = a.row != b.row ? a.row.CompareTo(b.row) : a.column.CompareTo(b.column);
            return r * sign;
        });
    }

    /// <summary>
    /// Keeps the first occurrence of each point (Vector2 == is approximate) and the order, so an
    /// outline stays an outline.
    /// </summary>
    public void RemoveDuplicatesWithoutSort(ref List<Vector2> list) {
        int count = 0;
        for (int i = 0; i < list.Count; i++) {
            var point = list[i];
            bool seen = false;
            for (int j = 0; j < count; j++) {
                if (list[j] == point) {
                    seen = true;
                    break;
                }
            }
            if (!seen) {
                list[count++] = point;
            }
        }
        list.RemoveRange(count, list.Count - count);
    }

    public void ExtandCapacity<T>(List<T> list, int capacity) {
        if (list.Capacity < capacity) {
            list.Capacity = capacity;
        }
    }

    public void ExchangeList<T>(ref List<T> a, ref List<T> b) {
        var tmp = a;
        a = b;
        b = tmp;
    }

    public void ExchangeHashSet<T>(ref HashSet<T> a, ref HashSet<T> b) {
        var tmp = a;
        a = b;
        b = tmp;
    }
}
