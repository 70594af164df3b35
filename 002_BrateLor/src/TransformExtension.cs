using UnityEngine;

public static class TransformExtension
{
    /// <summary>
    /// Depth-first search of all descendants (not the parent itself) for the first one with the
    /// given name; null when there is none.
    /// </summary>
    public static Transform RecursiveFind(this Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }

            Transform found = child.RecursiveFind(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
