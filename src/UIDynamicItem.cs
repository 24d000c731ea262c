/*
 * Stores the data index an item shows; UIDynamic sets -1 when pooling it.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class UIDynamicItem : MonoBehaviour
{
    public int Index { get; set; }
}
