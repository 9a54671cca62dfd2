/*
 * Describes a group of monsters as prefabs paired by index with positions, plus a priority weight,
 * and draws each prefab's mesh at its position in the editor.
 */
using UnityEngine;

public class MonsterPack : MonoBehaviour {

    public Transform[] monstersPosition;
    public GameObject[] monstersPrefab;
    public float priority;

    // Only called in the Unity editor in the scene screen.
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Pairs match by index, so nothing is drawn unless both arrays have the same length.
        if (monstersPosition == null || monstersPrefab == null || monstersPosition.Length != monstersPrefab.Length)
        {
            return;
        }
        for (int i = 0; i < monstersPosition.Length; i++)
        {
            Gizmos.DrawMesh(monstersPrefab[i].GetComponentInChildren<MeshFilter>().sharedMesh, monstersPosition[i].position, monstersPosition[i].rotation);
        }
    }
}
