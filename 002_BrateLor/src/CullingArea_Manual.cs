/*
 * Lists, for one area, which manual culling group script applies with which culling options, and
 * draws the area as a coloured cube when selected.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]    
public class CullingAreaGroupSettings
{
    public CullingGroup_Manual script;
    public CullingOptions cullingOptions;
    public bool hideFromEditor;
}

public class CullingArea_Manual : MonoBehaviour
{
    [SerializeField]
    public List<CullingAreaGroupSettings> groupsList;

    public Color gizmoColor;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = gizmoColor;
        // The cube is centred on the object and sized by its local scale.
        Gizmos.DrawCube(transform.position, transform.localScale);
    }
}
