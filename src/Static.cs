/*
 * Defines a MonoBehaviour whose Start method, when Unity calls it, does nothing.
 */
using UnityEngine;

public class Static : MonoBehaviour
{
    void Start()
    {
    }
}
