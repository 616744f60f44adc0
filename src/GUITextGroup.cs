/*
 * Holds an inspector-assigned array of panel GameObjects and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUITextGroup : MonoBehaviour
{
    public GameObject[] goTextPanelAD;
}
