/*
 * Drives this object's Animator IsOpen flag to open or close the menu, playing a click only on
 * opening.
 */
using UnityEngine;

public class BuySkullSubMenu : MonoBehaviour
{
    private Animator _menu;

    // Use this for initialization
    void Start()
    {
        _menu = gameObject.GetComponent<Animator>();
    }

    public void IsOpen(bool value)
    {
        _menu.SetBool("IsOpen", value);
        if(value)
        HyperConnector.SND.PlaySound("click_common", 0f, true);
    }
}
