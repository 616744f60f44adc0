/*
 * Keeps reusable GameObject pools so map icons and list items are reactivated instead of
 * recreated. iGetPoolNum searches a pool for a free object and clones a prefab only when none is
 * free. indexPoolNum walks a pool with a running cursor instead of searching. When an object is
 * cloned, iSetPoolType decides which parallel component lists also grow. Those lists stay
 * index-aligned with their pool only if they start empty together and iSetPoolType matches the
 * pool on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class POL : MonoBehaviour
{
    /// <summary>
    /// This is the cursor used by indexPoolNum. Nothing in this class resets it.
    /// </summary>
    public int index;
    /// <summary>
    /// This flag selects the component caches that get extended: 1 for army icons, 2 for city
    /// icons, 3 for situation items. Any other value caches nothing.
    /// </summary>
    public int iSetPoolType;
    public List<GameObject> poolArmyIcon;
    public List<GameObject> poolCityIcon;
    public List<GameObject> poolCountryInfoItem;
    public List<GameObject> poolCountryInfoItemAI;
    public List<GameObject> poolSituationItem;
    public List<GameObject> poolArmamentItem;
    public List<SpriteRenderer> poolArmyDotSpriteR;
    public List<SpriteRenderer> poolArmyArmamentSpriteR;
    public List<SpriteRenderer> poolArmyFlagSpriteR;
    public List<TextMesh> poolArmyNameText;
    public List<SpriteRenderer> poolCityDotSpriteR;
    public List<SpriteRenderer> poolCityFlagSpriteR;
    public List<TextMesh> poolCityNameText;
    public List<RectTransform> poolSituationItemyRectT;
    public List<UnityEngine.UI.Image> poolSituationItemyImage;
    public List<UnityEngine.UI.Text> poolSituationItemyName;

    /// <summary>
    /// Returns the pool index of an object now active. The first object that is inactive in the
    /// hierarchy is activated and returned, which includes objects whose parent is inactive.
    /// Otherwise a clone is appended. For example, with 3 busy objects the clone's index is 3.
    /// </summary>
    public int iGetPoolNum(List<GameObject> poolGo, GameObject goPre)
    {
        int iLoop = 0;

        for(int i=0;i< poolGo.Count; i++)
        {
            if(!poolGo[i].activeInHierarchy)
            {
                iLoop=1;
                poolGo[i].SetActive(true);
                return i;
            }
        }
        if(iLoop==0)
        {
            GameObject goClone = GameObject.Instantiate(goPre);
            poolGo.Add(goClone);
            int pooltotal=poolGo.Count-1;
            if(iSetPoolType==1)
            {
                // These entries cache children 1, 2, 3 and 5 of the clone. They are added at the
                // same position as the clone, so poolArmyNameText[i] belongs to poolGo[i].
                poolArmyDotSpriteR.Add(poolGo[pooltotal].transform.GetChild(1).GetComponent<SpriteRenderer>());
                poolArmyFlagSpriteR.Add(poolGo[pooltotal].transform.GetChild(2).GetComponent<SpriteRenderer>());
                poolArmyNameText.Add(poolGo[pooltotal].transform.GetChild(3).GetComponent<TextMesh>());
                poolArmyArmamentSpriteR.Add(poolGo[pooltotal].transform.GetChild(5).GetComponent<SpriteRenderer>());
            }
            if(iSetPoolType==2)
            {
                // The city prefab's flag, name and dot components sit at children 1, 3 and 4.
                poolCityFlagSpriteR.Add(poolGo[pooltotal].transform.GetChild(1).GetComponent<SpriteRenderer>());
                poolCityNameText.Add(poolGo[pooltotal].transform.GetChild(3).GetComponent<TextMesh>());
                poolCityDotSpriteR.Add(poolGo[pooltotal].transform.GetChild(4).GetComponent<SpriteRenderer>());
            }
            return pooltotal;
        }
        return 0;

        
    }

    /// <summary>
    /// The cursor reuses poolGo[index] while it is within the pool, otherwise it appends a clone.
    /// It always advances by one. With index 2 and 2 objects, a clone is added at position 2 and
    /// index becomes 3.
    /// </summary>
    public void indexPoolNum(List<GameObject> poolGo, GameObject goPre)
    {

        if(index < poolGo.Count)
        {
            poolGo[index].SetActive(true);
        }
        else
        {
            GameObject goClone = GameObject.Instantiate(goPre);
            poolGo.Add(goClone);

            if(iSetPoolType==3)
            {
                // These entries read poolGo[index], which is the new clone only because index
                // equalled the pool size before the Add.
                poolSituationItemyRectT.Add(poolGo[index].GetComponent<RectTransform>());
                poolSituationItemyImage.Add(poolGo[index].GetComponent<UnityEngine.UI.Image>());
                poolSituationItemyName.Add(poolGo[index].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>());
            }
            
        }
        index+=1;
    }
}
