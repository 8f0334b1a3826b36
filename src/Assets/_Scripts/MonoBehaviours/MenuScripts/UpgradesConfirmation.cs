/*
 * Fills an upgrade confirmation panel once its prefab is in the scene.
 * InstantiateConfirmationPrefab starts a coroutine that polls each frame until PriceNumberText
 * exists and the text manager is available. It then sets the title, price and buy-button label and
 * plays the pop-up sound. A price of "-1" marks a free item, which also spawns an arrow that
 * DestroyArrow later removes.
 */
using UnityEngine;
using System.Collections;

public class UpgradesConfirmation : MonoBehaviour {
	
	private TextMesh priceNumberText;
	private TextMesh buyButtonText;
	private TextMesh upgradeTitleText;
	private GameObject buyButton_BG;
	private IMultilanguage textmanager;
	private GameObject arrow;

	public void InstantiateConfirmationPrefab(string price,string name, bool showShop){
		StartCoroutine(Initialize(price,name,showShop));
	}

	private IEnumerator Initialize(string price,string name,bool showShop){
		
		GameObject priceNumberObject = GameObject.Find("PriceNumberText");
		
		while(priceNumberObject == null){
			priceNumberObject = GameObject.Find("PriceNumberText");
			yield return null;
		}
		
		upgradeTitleText = GameObject.Find("UpgradeTitleText").GetComponent<TextMesh>();
		
		while(textmanager == null){
			textmanager = Singleton<GameManager>.Instance.GetTextmanager();
			yield return null;
		}
		
		
		buyButtonText = GameObject.Find("BuyButtonText").GetComponent<TextMesh>();
		
		buyButton_BG = GameObject.Find("BuyButton_BG");
		
		// An earlier call with showShop may have renamed the background, so it is also looked up
		// under its shop name.
		if(buyButton_BG == null){
			buyButton_BG = GameObject.Find(AllButtons.ShopButton_Upgrades2.ToString());
		}
		
		// Renaming the background changes which action a click on it selects, since click handlers
		// match on object names.
		if(showShop){
			buyButton_BG.name = AllButtons.ShopButton_Upgrades2.ToString();
			textmanager.GetTextToMatchCollider(TextIds.shop_id.ToString(),buyButtonText);
		}else{
			buyButton_BG.name = "BuyButton_BG";
			textmanager.GetTextToMatchCollider(TextIds.buy_id.ToString(),buyButtonText);
		}

		priceNumberText = priceNumberObject.GetComponent<TextMesh>();
		
		if(price == "-1"){
			
			arrow = Instantiate(Resources.Load("Arrow/ArrowHolder_Menus")) as GameObject;
			arrow.transform.position = GameObject.Find("PlaceArrowHere").transform.position;
			
			priceNumberText.text = Singleton<GameManager>.Instance.GetTextmanager().GetText(TextIds.free_id.ToString());
		}else{
			priceNumberText.text = price;
		}
		
		upgradeTitleText.text = name;

        Singleton<GameManager>.Instance.GetSoundManager().AddFxSound(SoundNames.U2_PopUp_UpgradesSkinsDetails, false);
	}
	
	public void DestroyArrow(){
		if(arrow){
			Destroy(arrow);
		}
	}
}
