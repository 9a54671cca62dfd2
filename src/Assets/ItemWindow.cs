/*
 * Base type for the item UI windows, used to find and remove them by type.
 */
using UnityEngine;

public class ItemWindow : MonoBehaviour {

}
