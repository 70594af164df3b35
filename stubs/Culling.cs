// Stand-in for the culling asset: the area and group components and the option sets the game's settings refer to.
using UnityEngine;

public class CullingArea_Auto : MonoBehaviour { }

public class CullingGroup_Manual : MonoBehaviour { }

[System.Flags]
public enum CullingOptions_Auto { }

[System.Flags]
public enum CullingOptions { }
