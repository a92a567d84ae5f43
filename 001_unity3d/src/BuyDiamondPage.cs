/*
 * Lets the player buy one of three diamond bags. Awake caches the three buy buttons and the close
 * button and routes every click to HandleEvent. HandleEvent either asks UIManager to close the
 * page or starts an IAPTool purchase, whose callback credits diamonds and refreshes MainMenu.
 */
using UnityEngine;
using System.Collections.Generic;



public class BuyDiamondPage : UIPageBase
{

    private GameObject bag1Button;
    private GameObject bag2Button;
    private GameObject bag3Button;
    private GameObject closeButton;

    private Transform myTransform;

    void Awake()
    {
        myTransform = transform;
        // Child paths are fixed; if one is missing, .gameObject throws in Awake.
        bag1Button = myTransform.FindChild("GoodsList/Grid/GoodsItemBag1/BuyBag1Button").gameObject;
        bag2Button = myTransform.FindChild("GoodsList/Grid/GoodsItemBag2/BuyBag2Button").gameObject;
        bag3Button = myTransform.FindChild("GoodsList/Grid/GoodsItemBag3/BuyBag3Button").gameObject;
        closeButton = myTransform.FindChild("CloseButton").gameObject;
        UIEventListener.Get(bag1Button).onClick = HandleEvent;
        UIEventListener.Get(bag2Button).onClick = HandleEvent;
        UIEventListener.Get(bag3Button).onClick = HandleEvent;
        UIEventListener.Get(closeButton).onClick = HandleEvent;
    }



    private void HandleEvent(GameObject eventObj)
    {
        if (eventObj.name.Equals("CloseButton"))
        {
            UIManager.GetInstance().HandleBuyDiamondPageEvent(BuyDiamondPageEvent.Close);
        }
        else
        {
            // Bag1 is the default, so a clicked object whose name matches no case below buys Bag1.
            FWDiamondBagType bagType = FWDiamondBagType.Bag1;
            switch (eventObj.name)
            {
                case "BuyBag1Button":
                    bagType = FWDiamondBagType.Bag1;
                    break;
                case "BuyBag2Button":
                    bagType = FWDiamondBagType.Bag2;
                    break;
                case "BuyBag3Button":
                    bagType = FWDiamondBagType.Bag3;
                    break;
            }
            // Diamonds are credited in the callback, and only when result is true; a failed
            // purchase changes nothing here.
            IAPTool.BuyDiamond(bagType, (bool result) => {
                if (result)
                {
                    int diamond = 0;
                    // The lambda captures bagType, so it credits the bag that was clicked: 60, 688
                    // or 1388 diamonds for Bag1, Bag2 or Bag3.
                    switch (bagType)
                    {
                        case FWDiamondBagType.Bag1:
                            diamond = 60;
                            break;
                        case FWDiamondBagType.Bag2:
                            diamond = 688;
                            break;
                        case FWDiamondBagType.Bag3:
                            diamond = 1388;
                            break;
                    }
                    FWUIUserData data = FWUserManager.GetInstance().GetUserData();
                    // With no user data the credit is skipped, but the menu refresh still runs.
                    if (data != null)
                    {
                        data.diamond += diamond;
                    }
                    // MainMenu is found by object name when the callback fires; if it is absent or
                    // lacks the component, the balance is simply not redrawn.
                    GameObject obj = GameObject.Find("MainMenu");
                    if (obj != null)
                    {
                        MainMenu main = obj.GetComponent<MainMenu>();
                        if (main != null)
                        {
                            main.RefreshDiamondInfo();
                        }
                    }
                }
            });

        }
    }

}
