/*
 * Modal confirmation dialog built from a prefab. The static show overloads instantiate it under a
 * parent, store the text, title type, callbacks and confirm sprite on the component, and set the
 * panel depth. Start, which Unity runs later, reads those stored values to wire the buttons and
 * fill the label, so they must be set before the first frame. Clicks only forward to the onConfirm
 * or onCancel delegates, and closing the dialog is left to those delegates.
 */
using UnityEngine;

public class ConfirmLayer : MonoBehaviour {
	public delegate void ConfirmDelegate(GameObject obj);
	public delegate void CancelDelegate(GameObject obj);

	public ConfirmDelegate onConfirm;
	public CancelDelegate onCancel;
	
	private string content_;
	private ConfirmTileType titleType_;

	
	private GameObject buttonConfirmName_;
	
	private GameObject buttonConfirm_;
	private GameObject buttonCancel_;
	private GameObject labelContent_;
	
	private GameObject spriteTileBg_;
	private GameObject spriteTitle_;
	
	public static GameObject showWithConfirmName(GameObject parent, string content, string confirmName
		, ConfirmDelegate confirmDelegate = null, CancelDelegate cancelDelegate = null, int depth = 89)
	{
		// Forwards to the main show with no title; confirmName is the sprite name used for the
		// confirm button's image.
		return show(parent, content, ConfirmTileType.TypeNone, confirmDelegate, cancelDelegate, confirmName, depth);
	}
	
	public static GameObject show(GameObject parent, string content, ConfirmDelegate confirmDelegate = null, CancelDelegate cancelDelegate = null, int depth = 89)
	{
		// Same as the main overload, but always uses the Sprite_Text_OK sprite on the confirm
		// button and shows no title.
		return show(parent, content, ConfirmTileType.TypeNone, confirmDelegate, cancelDelegate, "Sprite_Text_OK", depth);
	}
	
	public static GameObject show(GameObject parent, string content, ConfirmTileType titleType = ConfirmTileType.TypeNone,
		ConfirmDelegate confirmDelegate = null, CancelDelegate cancelDelegate = null, 
	    string confirmName = "icon_avatar_confirm", int depth = 89)
	{
		GameObject confirmLayer = null;
		// Without a cancel delegate the one-button prefab is used, so the dialog has no cancel
		// button at all.
		if (null == cancelDelegate)
		{
			confirmLayer = NGUITools.AddChild(parent, (GameObject)Resources.Load("UI/ConfirmLayerOneButton"));
		}
		else
		{
			confirmLayer = NGUITools.AddChild(parent, (GameObject)Resources.Load("UI/ConfirmLayer"));
		}
		ConfirmLayer script = confirmLayer.GetComponent<ConfirmLayer>();
		
		script.onConfirm = confirmDelegate;
		script.onCancel = cancelDelegate;
		script.content = content;
		script.titleType = titleType;
		script.ConfirmBtnSet(confirmName);

		//set depth
		confirmLayer.GetComponent<UIPanel>().depth = depth;
		
		return confirmLayer;
	}
	
	//---------------------------------------------------------------------
	
	public string content
	{
		set { content_ = value; }
	}

	public ConfirmTileType titleType
	{
		set { titleType_ = value; }
	}

	public void ConfirmBtnSet(string btnName)
	{
		// The lookup is lazy because show calls this right after AddChild, before Start has cached
		// the button.
		if (null == buttonConfirm_)
		{
			buttonConfirm_ = transform.Find("ButtonConfirm").gameObject;
		}
		buttonConfirm_.transform.FindChild("Sprite").transform.GetComponent<UISprite>().spriteName = btnName;
	}

	// Use this for initialization
	void Start () {
		buttonConfirm_ = transform.Find("ButtonConfirm").gameObject;
		
		Transform buttonCancelTransform = transform.Find("ButtonCancel");
		// The one-button prefab has no ButtonCancel child, so buttonCancel_ stays null and no
		// cancel handler is attached.
		if (buttonCancelTransform)
		{
			buttonCancel_ = buttonCancelTransform.gameObject;
		}
		
		UIEventListener.Get(buttonConfirm_).onClick = onButtonConfirmClicked;
		if (buttonCancel_)
		{
			UIEventListener.Get(buttonCancel_).onClick = onButtonCancelClicked;
		}
		
		labelContent_ = transform.Find("InfoLabel").gameObject;
		labelContent_.GetComponent<UILabel>().text = content_;
		
		
		UIWidget widget = transform.Find("Widget").gameObject.GetComponent<UIWidget>();
		// Sizes the root collider to the Widget's bounds; for example, a 600 by 400 widget gives a
		// 600 by 400 by 0 box.
		gameObject.GetComponent<BoxCollider>().size = new Vector3(widget.width, widget.height, 0);

		//设置tittle样式
		spriteTileBg_ = transform.Find("SpriteTitleBg").gameObject;
		// Only the title background is toggled here: any title type other than TypeNone shows it.
		if (ConfirmTileType.TypeNone == titleType_)
		{
			NGUITools.SetActive(spriteTileBg_, false);
		}else
		{
			NGUITools.SetActive(spriteTileBg_, true);
		}
        PackageAndBuildData.AddTweenScale(this.gameObject, null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void onButtonConfirmClicked(GameObject obj)
	{
		if (null != onConfirm)
		{
			// Callbacks receive the dialog's own root object rather than the clicked button, so
			// they can destroy the whole layer.
			onConfirm(gameObject);
		}
	}
	
	void onButtonCancelClicked(GameObject obj)
	{
		if (null != onCancel)
		{
			onCancel(gameObject);
		}
	}
}
