/*
 * Inspector-editable page data: a title and a body text, both with placeholder defaults.
 */
using UnityEngine;

[AddComponentMenu("Page/Add Page")]
public class TextPage : MonoBehaviour
{
    public string Title = "Page title";
    public string Page = "Page text here!";
}
