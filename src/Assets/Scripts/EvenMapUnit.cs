/*
 * Turns pointer input on the map into navigation: OnMouseDown records the press point in world
 * space, and OnMouseDrag either pinch-zooms with two touches or pans with one pointer. Both paths
 * write into the shared MAP state (iScale, fMapX, fMapY) and call MAP.MapRefresh. Panning also
 * shifts the map unit objects and, outside map mode 0, the range radar by the same world offset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class EvenMapUnit : MonoBehaviour
{
    public MAP MAP;
    public GameObject go_Map;
    public Vector3 vMouseDownPos;
    public Vector3 vMousePos;
    /// <summary>
    /// Finger separation in screen pixels at the last applied zoom step; set when the second touch
    /// begins.
    /// </summary>
    public float lastDis;
    public float scaleDump = 0.1f;//縮放因子
    public Text Tst;
    private Touch t1;                        //单指滑动向量
    private Touch t2;                        //双指滑动向量
    private int iMapColoer;
    private Vector3 vMouseDelta;
    private Vector3 vdp;

    //滑鼠位置(世界座標)
    private void ConvertMousePos(out Vector3 vPos)
    {
        vPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void OnMouseDown()
    {
        ConvertMousePos(out vMouseDownPos);
        if (this.MAP.GOR.goPtc_explode_01.activeSelf == true)
        {
            this.MAP.GOR.goPtc_explode_01.SetActive(false);
        }
    }
    public void OnMouseDrag()
    {
        #region 縮放

        if (Input.touchCount > 1) //縮放
        {
            t1 = Input.GetTouch(0);        //第一个手指
            t2 = Input.GetTouch(1);        //第二个手指
            if (t2.phase == TouchPhase.Began)     //开始滑动，t1和t2的初始位置
            {
                lastDis = Vector2.Distance(t1.position, t2.position);
            }
            else if (t1.phase == TouchPhase.Moved && t2.phase == TouchPhase.Moved)    //监控双指
            {
                float dis = Vector2.Distance(t1.position, t2.position);//两个手指之间的距离差
                // Each qualifying move changes scale by a fixed step, not in proportion to the
                // pinch; e.g. iScaleVar 1 and scaleDump 0.1 give 0.1 per event, then it is clamped
                // to iScaleMin..iScaleMax.
                if (Mathf.Abs(dis - lastDis) > 0.1f)    //手指的距离小于0.1就认为这是单指的滑动
                {
                    if (dis - lastDis > 0)  //两个手指之间的距离大于开始的距离就是放大
                    {
                        this.MAP.iScale = this.MAP.iScale + this.MAP.iScaleVar * scaleDump;
                    }
                    else    /// 缩小
                    {
                        this.MAP.iScale = this.MAP.iScale - this.MAP.iScaleVar * scaleDump;
                    }
                    this.MAP.iScale = Mathf.Clamp(this.MAP.iScale, this.MAP.iScaleMin, this.MAP.iScaleMax);
                    transform.parent.transform.localScale = new Vector3(this.MAP.iScale, this.MAP.iScale, 1);
                    this.MAP.textScale.text = "x" + this.MAP.iScale;
                    lastDis = dis;
                    this.MAP.MapRefresh();
                }

            }
            else if (t2.phase == TouchPhase.Ended)
            {
            }
        }
        #endregion
        else //原先的拖动代码
        {
            #region  原先的拖动代码

            ConvertMousePos(out vMousePos);
            // Press point minus current point, so dragging right gives a negative x delta and
            // fMapX decreases.
            vMouseDelta = vMouseDownPos - vMousePos;
            // Moves under 0.05 world units are ignored and the press point is kept, so small
            // jitter adds up until it crosses the threshold.
            if (Vector2.Distance(vMouseDownPos, vMousePos) > 0.05f)
            {

                // World delta becomes map units at 100 per world unit divided by zoom; e.g.
                // delta.x 0.5 at iScale 2 adds 25 to fMapX.
                this.MAP.fMapX = this.MAP.fMapX + vMouseDelta.x * 100 / this.MAP.iScale;
                this.MAP.fMapY = this.MAP.fMapY + vMouseDelta.y * 100 / this.MAP.iScale;

                for (int i = 0; i < 4; i++)
                {
                    if (this.MAP.iMapUnit[i] != 999)
                    {
                        this.MAP.go_mapUnit[i].transform.position = this.MAP.go_mapUnit[i].transform.position - vMouseDelta;
                    }

                }

                if (this.MAP.GOR.iMapMode != 0)
                {
                    this.MAP.GOR.sp_rangeRader.transform
                        .position = this.MAP.GOR.sp_rangeRader.transform.position - vMouseDelta;
                }

                //限制map位置

                if (this.MAP.fMapY < 500)
                {
                    // Only fMapY is bounded; outside 500..11788 it is pinned just inside and unit
                    // y is reset to ±(1024*iScale-501)/100, e.g. 5.23 at iScale 1, with z set to
                    // 0.
                    this.MAP.fMapY = 501;

                    for (int i = 0; i < 4; i++)
                    {
                        if (this.MAP.iMapUnit[i] != 999)
                        {
                            this.MAP.go_mapUnit[i].transform.position = new Vector3(this.MAP.go_mapUnit[i].transform.position.x, (1024 * this.MAP.iScale - (501)) / 100);

                        }
                    }

                }
                else if (this.MAP.fMapY > 11788)
                {
                    this.MAP.fMapY = 11787;

                    for (int i = 0; i < 4; i++)
                    {
                        if (this.MAP.iMapUnit[i] != 999)
                        {
                            this.MAP.go_mapUnit[i].transform.position = new Vector3(this.MAP.go_mapUnit[i].transform.position.x, -(1024 * this.MAP.iScale - (501)) / 100);

                        }
                    }
                }


                this.MAP.MapRefresh();
                // Advancing the press point makes each later delta incremental rather than
                // measured from the original press.
                vMouseDownPos = vMousePos;
            }
            #endregion

        }
    }
}
