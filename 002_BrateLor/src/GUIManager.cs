using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Marker for GUI managers.
/// </summary>
public interface IGUIBehavior
{
}

/// <summary>
/// Keeps UI panels by GameObject name so scripts can show and hide them by name. Panels add
/// themselves through RegisterGUI, possibly before this Awake runs, so the tables are built
/// in field initialisers.
/// </summary>
public class GUIManager : MonoBehaviour
{
    private Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    // The control each panel selects when shown; may be null.
    private Dictionary<string, GameObject> firstSelected = new Dictionary<string, GameObject>();

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Registers a panel under its name, hidden until it is shown by name; registering the same
    /// name again replaces the old one.
    /// </summary>
    public void Register(GameObject panel, GameObject firstSelected)
    {
        panels[panel.name] = panel;
        this.firstSelected[panel.name] = firstSelected;
        panel.SetActive(false);
    }

    public void Show(string name)
    {
        GameObject panel = getPanel(name);
        if (panel == null)
        {
            return;
        }
        panel.SetActive(true);

        GameObject selected;
        if (firstSelected.TryGetValue(name, out selected) && selected != null && EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(selected);
        }
    }

    public void Hide(string name)
    {
        GameObject panel = getPanel(name);
        if (panel != null)
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the panel to the end of its parent's children, so it draws on top of its siblings.
    /// </summary>
    public void SetLast(string name)
    {
        GameObject panel = getPanel(name);
        if (panel != null)
        {
            panel.transform.SetAsLastSibling();
        }
    }

    public bool CheckActive(string name)
    {
        GameObject panel = getPanel(name);
        return panel != null && panel.activeSelf;
    }

    private GameObject getPanel(string name)
    {
        GameObject panel;
        if (panels.TryGetValue(name, out panel) && panel != null)
        {
            return panel;
        }
        Debug.Log("GUIManager: no panel registered as " + name);
        return null;
    }
}
