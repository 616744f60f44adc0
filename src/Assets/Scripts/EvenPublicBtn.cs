/*
 * Adds a PointerClick listener to the object's EventTrigger at Start; each click plays the click
 * sound and sends iBtnID to a GOR panel picked by iType, 0 to AInviteExe and 1 to
 * ShowArmamentInfo, with other types doing nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

[RequireComponent(typeof(EventTrigger))]

public class EvenPublicBtn : MonoBehaviour
{

    public GOR GOR;
    public int iBtnID;  
    public int iType;

    void Start()
    {
        // A Button must be on this object; its gameObject is this same object, whose EventTrigger
        // the attribute guarantees.
        Button myButton = GetComponent<Button>();
        EventTrigger trigger = myButton.gameObject.GetComponent<EventTrigger>();

        EventTrigger.Entry click = new EventTrigger.Entry();
        click.eventID = EventTriggerType.PointerClick;
        click.callback = new EventTrigger.TriggerEvent();
        click.callback.AddListener(OnClick);     
        trigger.triggers.Add(click);
    }

    void OnClick(BaseEventData pointData)
    {
        // GOR is looked up by tag on every click, replacing any inspector value.
        GOR = GameObject.FindWithTag("GameSCR").GetComponent<GOR>();
        GameObject.FindWithTag("Aud_Click").GetComponent<AudioSource>().Play();
        switch (iType)
        {
            case 0:
                GOR.GUIListItem.AInviteExe(iBtnID);
                break;
            case 1:
                GOR.GUIArmament.ShowArmamentInfo(iBtnID);
                break;

        }

    }

}
