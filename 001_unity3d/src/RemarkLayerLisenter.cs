/*
 * Attaches a click handler to its object that shows a remark popup through RemarkLayer.showRemark,
 * using the stored type, position, size and texts. The popup object is passed to showCallBack if
 * one is set, kept in remark, and destroyed when this component is disabled.
 */
using UnityEngine;
using System;

public class RemarkLayerLisenter : MonoBehaviour
{
    public Vector2 Size;

    public RemarkType Type;

    public RemarkPositionType Position;

    public string Title;
    public string Content;
    public string value;
    //回调一个只提示的窗口
    public Action<GameObject> showCallBack;

    public GameObject remark;


    public RemarkLayerLisenter()
    {

    }
    //初始化这个只提示的窗口
    public void Init(RemarkType remarkType = RemarkType.TitleContent, RemarkPositionType positionType = RemarkPositionType.Up, string title = "", string content = "", string thisvalue = "")
    {
        Type = remarkType;
        Position = positionType;
        Title = title;
        Content = content;
        value = thisvalue;
    }
    /// <summary>
    /// Registers the click handler once, when the component starts.
    /// </summary>
    void Start()
    {
        //给这个物体加一个单击事件，用来调用只提示窗口
        UIEventListener.Get(gameObject).onClick += showRemark;
    }
    //展示只提示类窗口
    void showRemark(GameObject obj)
    {
        //调用这个类去新建一个提示
      GameObject tempRemark= RemarkLayer.showRemark(Type, Position, gameObject, Size, Title, Content,value);
      if (showCallBack!=null)
      {
          showCallBack(tempRemark);
      }
      // Only the most recent popup is kept, so OnDisable destroys that one.
      remark = tempRemark;
    }
    void Update()
    {

    }
    void OnEnable()
    {

    }
    void OnDisable()
    {
        Destroy(remark);
    }
}
