/*
 * Shows a prompt with an invitation from a named friend, an optional list of bonus item names and
 * a ten-second countdown. show instantiates the prefab and sets the callbacks and data that Start
 * later reads to build the labels. Confirm, Cancel or the timeout hand the layer's GameObject to
 * the caller's delegate, and the layer never destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteConfirmLayer : MonoBehaviour
{
		#region delegate
		public delegate void ConfirmDelegate(GameObject obj);
		public delegate void CancelDelegate(GameObject obj);
		#endregion

		private GameObject buttonConfirm_;
		private GameObject buttonCancel_;

		private GameObject labelContent_;
		private GameObject labelBuffer_;
		private GameObject labelCountDown_;

		public ConfirmDelegate onConfirm;
		public CancelDelegate onCancel;

		private List<UIPropsItem> listBuffer_;

		private string friendName_;

		/// <summary>
		/// This holds the seconds left. Start separately writes "10" to the label, so changing only
		/// this value leaves the first number shown out of step.
		/// </summary>
		private int countDown_ = 10;

    /// <summary>
    /// Start runs after this returns, so friendName and listBuffer are already set when the labels
    /// are built. depth sets the panel's draw order.
    /// </summary>
    public static GameObject show(GameObject parent, string friendName, List<UIPropsItem> listBuffer, ConfirmDelegate confirmDelegate = null, CancelDelegate cancelDelegate = null, int depth = 89)
    {
				GameObject obj = NGUITools.AddChild(parent, Resources.Load("UI/PVP/InviteConfirmLayer") as GameObject);
				InviteConfirmLayer script = obj.GetComponent<InviteConfirmLayer>();
        Transform tr = obj.transform;

				script.onConfirm = confirmDelegate;
				script.onCancel = cancelDelegate;
				script.friendName = friendName;
				script.listBuffer = listBuffer;
				obj.GetComponent<UIPanel>().depth = depth;
        return obj;
    }

		public List<UIPropsItem> listBuffer{
			set{
				listBuffer_ = value;
			}
		}

		public string friendName{
			set{
				friendName_ = value;
			}
		}

		void Start()
		{
			buttonConfirm_ = transform.Find("ButtonConfirm").gameObject;
			buttonCancel_ = transform.Find("ButtonCancel").gameObject;

			UIEventListener.Get(buttonConfirm_).onClick = onButtonConfirmClicked;
			UIEventListener.Get(buttonCancel_).onClick = onButtonCancelClicked;

			labelContent_ = transform.Find("InfoLabel").gameObject;
			labelContent_.GetComponent<UILabel>().text = "你的好友[fff713]" + friendName_ + "[-]发来邀请，是否进入组队战场?";

			labelBuffer_ = transform.Find("BufferLabel").gameObject;
			// With items A and B the text reads: opening, A, separator, B, closing. An empty or
			// null list hides the label.
			if(listBuffer_ != null && listBuffer_.Count > 0){
				string bufferText = "[ffffff]（本次战斗您将获得[-]";
				int index = 1;
				foreach(UIPropsItem prop in listBuffer_){
					if(index > 1){
						bufferText += "[ffffff]、[-]";
					}
					bufferText += "[ff0000]"+prop.GetPropsName()+"[-]";
					index ++;
				}
				bufferText += "[ffffff]加成！）[-]";
				labelBuffer_.GetComponent<UILabel>().text = bufferText;
			}else{
				labelBuffer_.SetActive(false);
			}

			labelCountDown_ = transform.Find("LabelCountDown").gameObject;
			labelCountDown_.GetComponent<UILabel>().text = "10";

			UIWidget background = transform.Find("Widget").gameObject.GetComponent<UIWidget>();
			// The collider takes the background widget's width and height, with zero depth.
			gameObject.GetComponent<BoxCollider>().size = new Vector3(background.width, background.height, 0);

			// The first tick comes after one second and then repeats every second. The string must
			// match updateCountDown.
			InvokeRepeating("updateCountDown", 1f, 1f);
		}

		void Update()
		{}

		void updateCountDown(){
			countDown_ --;
			// The timeout fires when the count passes below zero, after "0" was on screen for a
			// second. The repeat stops there, so onCancel runs only once.
			if(countDown_ < 0){
				CancelInvoke("updateCountDown");
				if(onCancel != null){
					onCancel(gameObject);
				}
			}else{
				labelCountDown_.GetComponent<UILabel>().text = countDown_.ToString();
			}
		}

		void onButtonConfirmClicked(GameObject obj)
		{
			// With no onConfirm set, the click does nothing and the countdown keeps running.
			if(onConfirm != null){
				CancelInvoke("updateCountDown");
				onConfirm(gameObject);
			}
		}

		void onButtonCancelClicked(GameObject obj)
		{
			// Without onCancel the countdown also keeps running.
			if(onCancel != null){
				CancelInvoke("updateCountDown");
				onCancel(gameObject);
			}
		}
}
