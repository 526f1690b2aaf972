/*
 * Keeps a static list of the transforms of enabled instances, inserted in ascending y order and
 * removed on disable or destroy; LayerSorter reorders and replaces it every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayeredObject : MonoBehaviour
{
    public static List<Transform> list = new List<Transform>();

    private void OnEnable()
    {
        if (!list.Contains(transform))
        {
            int i = 0;
            // Inserts before the first entry not below this one, keeping y ascending.
            while (i < list.Count && list[i].position.y < transform.position.y)
            {
                i++;
            }
            if (i < list.Count)
            {
                list.Insert(i, transform);
            }
            else
            {
                list.Add(transform);
            }
        }
    }

    private void OnDisable()
    {
        if (list.Contains(transform))
        {
            list.Remove(transform);
        }
    }

    private void OnDestroy()
    {
        if (list.Contains(transform))
        {
            list.Remove(transform);
        }
    }
}
