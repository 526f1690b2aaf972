/*
 * Each frame sorts the shared LayeredObject list by y and writes each entry's parent z from its
 * rank, so objects lower on screen get a smaller z. Two lists swap roles each frame so no new list
 * is allocated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LayerSorter : MonoBehaviour
{
    public class Pair
    {
        public float pos;
        public int i;
        public int CompareTo(Pair another)
        {
            if(another.pos > pos + 0.1f)
            {
                return 0;
            }
            return 1;
        }
    }

    public class PairComparer : IComparer<Pair>
    {
        public int Compare(Pair x, Pair y)
        {
            if(x.pos < y.pos)
            {
                return -1;
            }
            return 1;
        }
    }

    int n;

    PairComparer comparer = new PairComparer();

    /// <summary>
    /// Preallocated with 1000 pairs, so the shared list may hold at most that many objects.
    /// </summary>
    List<Pair> positions = new List<Pair>(1000);
    List<Transform> tempList = new List<Transform>();


    void Start()
    {
        for (int i = 0; i < 1000; i++)
        {
            positions.Add(new Pair());
        }
    }

    void Update()
    {
        var list = LayeredObject.list;
        for(int i = 0;i<list.Count;i++)
        {
            positions[i].pos = list[i].position.y;
            positions[i].i = i;
        }
        n = list.Count;
        positions.Sort(0, n, comparer);
        tempList.Clear();
        for (int i = 0; i < n; i++)
        {
            tempList.Add(list[positions[i].i]);
            var t = tempList[i].parent.position;
            // With n = 3, the lowest y gets -4, then -3, then -2.
            t.z = -1.0f - n*1.0f + i * 1.0f;
            tempList[i].parent.position = t;
        }
        LayeredObject.list = tempList;
        tempList = list;
    }
}
