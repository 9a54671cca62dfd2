/*
 * Removes its object immediately when it wakes.
 */
using UnityEngine;

public class Kill : MonoBehaviour {

    void Awake()
    {
        DestroyImmediate(gameObject);
    }
}
