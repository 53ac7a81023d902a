/*
 * Selects and highlights the assigned UI element each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableSelectable : MonoBehaviour
{
    [SerializeField] private Selectable item;
    private void OnEnable() {
        item.Select();
        item.OnSelect(null);
    }
}
