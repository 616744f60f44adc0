/*
 * Four public string arrays of history text, set on the component.
 */
using UnityEngine;

public class LangHistory : MonoBehaviour
{
    //台目１
    public string[] HS191401;
    //台目２
    public string[] HS191403;
    //台目３
    public string[] HS191406;
    //台目４
    public string[] HS191408;


}
