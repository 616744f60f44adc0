/*
 * Component whose ExeUpdata method takes a string and does nothing.
 */
using UnityEngine;

public class DataVerExe : MonoBehaviour
{
    public void ExeUpdata(string v)
    {
    }
}
