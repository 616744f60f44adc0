/*
 * Runs a one-shot action: finds the GOR controller by tag, plays the click sound, hides its own
 * object, and for type 0 sets GUIListItem.iAInviteExe to 1 before calling AInviteExe with iAnimID.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class EvenPublicAnim : MonoBehaviour
{

    public GOR GOR;
    public int iAnimID;  
    public int iType;

    private void AnimExe()
    {
        GOR = GameObject.FindWithTag("GameSCR").GetComponent<GOR>();
        GameObject.FindWithTag("Aud_Click").GetComponent<AudioSource>().Play();
        gameObject.SetActive(false);
        switch (iType)
        {
            case 0:
                GOR.GUIListItem.iAInviteExe = 1;
                GOR.GUIListItem.AInviteExe(iAnimID);
                break;
        }
    }
}
