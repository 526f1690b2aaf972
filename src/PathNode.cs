/*
 * A waypoint that links to the next one, forming a chain.
 */
using UnityEngine;

public class PathNode : MonoBehaviour
{
    public PathNode next;
}
