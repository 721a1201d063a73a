/*
 * Runs a pre-game picker with three slots and three item kinds. Picking an item puts it in the
 * first empty slot, hides its source sprite and subtracts its price from MainRoot.TotalGold.
 * Clicking a filled slot refunds the price, shows the source sprite again and empties the slot.
 * GameItemType and nItemCount outlive the page: DestroyItemSelectPage drops only the UI
 * references, and SetItemSelectPage finds them again by name and redraws the slots from
 * GameItemType. ResetItemPrice refunds the whole selection and SetItemPrice charges it again. The
 * prices go through properties that need MainRootScript, so Start must run before any of them.
 */
using UnityEngine;

public class UIItemSelect : MonoBehaviour
{
	/// <summary>
	/// None marks an empty slot. The other member names become sprite names through ToString, so
	/// renaming one changes which sprite is shown.
	/// </summary>
	public enum ItemType
	{
		None,
		item_hint,
		item_fever,
		item_time,
	};
	
	UISprite[] ItemSlotSprite = new UISprite[3];
	/// <summary>
	/// Selection per slot. It is public and survives DestroyItemSelectPage, so a rebuilt page shows
	/// the earlier picks.
	/// </summary>
	public ItemType[] GameItemType = new ItemType[3];
	
	UISprite ItemFeverSprite;
	UISprite ItemHintSprite;
	UISprite ItemTimeSprite;
	
	
	UILabel FeverPriceLabel;
	UILabel HintPriceLabel;
	UILabel TimePriceLabel;
	UILabel ItemInfoLabel;
	
	MainRoot MainRootScript; 
	
	/// <summary>
	/// Count of filled slots, 0 to 3, kept in step with GameItemType by the click handlers and
	/// recounted by SetItemPrice.
	/// </summary>
	int nItemCount;
	
	UISprite ItemSlotCancelSprite1;
	UISprite ItemSlotCancelSprite2;
	UISprite ItemSlotCancelSprite3;
	
	/// <summary>
	/// These hold prices XORed with MainRoot.KeyCode; read and write them only through the
	/// properties below.
	/// </summary>
	int nHintItemPrice;
	int nFeverItemPrice;
	int nTimeItemPrice;
	
	/// <summary>
	/// Applying the same key twice restores the value: with key k, setting 100 stores 100^k and
	/// reading gives (100^k)^k = 100. If KeyCode changes after a set, the read value changes too.
	/// </summary>
	public int HintItemPrice
	{
		get
		{
			int returnvalue = nHintItemPrice ^ MainRootScript.KeyCode;
			return returnvalue;
		}
		set
		{
			nHintItemPrice = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int FeverItemPrice
	{
		get
		{
			int returnvalue = nFeverItemPrice ^ MainRootScript.KeyCode;
			return returnvalue;
		}
		set
		{
			nFeverItemPrice = value ^ MainRootScript.KeyCode;
		}
	}
	
	public int TimeItemPrice
	{
		get
		{
			int returnvalue = nTimeItemPrice ^ MainRootScript.KeyCode;
			return returnvalue;
		}
		set
		{
			nTimeItemPrice = value ^ MainRootScript.KeyCode;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		GameObject MainRootObject = GameObject.Find("MainRoot");
		MainRootScript = MainRootObject.GetComponent<MainRoot>();
		
		// Prices are set only after MainRootScript is found, because the setters read its KeyCode.
		for(int i = 0; i < 3; i++)
			GameItemType[i] = ItemType.None;
		HintItemPrice = 100;
		FeverItemPrice = 150;
		TimeItemPrice = 200;
		
		nItemCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnItemFeverClick()
	{
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.ItemInSound();
		
		// An item already in a slot is ignored, although the sound has already played.
		for(int i = 0; i < 3; i++)
		{
			if(GameItemType[i] == ItemType.item_fever)
			{
				return;
			}
		}
		
		// Fills the lowest empty slot. For example, with slots [hint, None, time], fever goes into
		// index 1.
		if(nItemCount < 3)
		{
			for(int i = 0; i < 3; i++)
			{
				if(GameItemType[i] == ItemType.None)
				{
					GameItemType[i] = ItemType.item_fever;
					ItemSlotSprite[i].spriteName = ItemType.item_fever.ToString();
					ItemSlotSprite[i].enabled = true;
					ItemSlotSprite[i].MakePixelPerfect();
					// Gold is subtracted with no balance check here, so TotalGold can go below
					// zero if MainRoot allows it.
					MainRootScript.TotalGold -= FeverItemPrice;
					nItemCount++;
					ItemFeverSprite.enabled = false;
					if(MainRootScript.LocalizeType == 0)
						ItemInfoLabel.text = "[피버] 첫번째 피버모드로 시작하며 6초간 실수를 방지해 줍니다.";
					else
						ItemInfoLabel.text = "[Fever] You start by 1 step fever mode at the same time as game start.";
					// The break keeps one click from filling more than one slot.
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Same flow as the fever pick, using the hint price and sprite.
	/// </summary>
	public void OnItemHintClick()
	{
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.ItemInSound();
		
		for(int i = 0; i < 3; i++)
		{
			if(GameItemType[i] == ItemType.item_hint)
			{
				return;
			}
		}
		
		if(nItemCount < 3)
		{
			for(int i = 0; i < 3; i++)
			{
				if(GameItemType[i] == ItemType.None)
				{
					GameItemType[i] = ItemType.item_hint;
					ItemSlotSprite[i].spriteName = ItemType.item_hint.ToString();
					ItemSlotSprite[i].enabled = true;
					ItemSlotSprite[i].MakePixelPerfect();
					MainRootScript.TotalGold -= HintItemPrice;
					nItemCount++;
					ItemHintSprite.enabled = false;
					if(MainRootScript.LocalizeType == 0)
						ItemInfoLabel.text = "[돋보기] 힌트 시간에 메뉴 전체를 보여주는 힌트를 줍니다.";
					else
						ItemInfoLabel.text = "[Magnifier] It lets you know the hint at a very fast speed.";
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Same flow as the fever pick, using the time price and sprite.
	/// </summary>
	public void OnItemTimeClick()
	{
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.ItemInSound();
		
		for(int i = 0; i < 3; i++)
		{
			if(GameItemType[i] == ItemType.item_time)
			{
				return;
			}
		}
		
		if(nItemCount < 3)
		{
			for(int i = 0; i < 3; i++)
			{
				if(GameItemType[i] == ItemType.None)
				{
					GameItemType[i] = ItemType.item_time;
					ItemSlotSprite[i].spriteName = ItemType.item_time.ToString();
					ItemSlotSprite[i].enabled = true;
					ItemSlotSprite[i].MakePixelPerfect();
					MainRootScript.TotalGold -= TimeItemPrice;
					nItemCount++;
					ItemTimeSprite.enabled = false;
					if(MainRootScript.LocalizeType == 0)
						ItemInfoLabel.text = "[시간보너스] 시간보너스 메뉴를 터트리면 게임시간이 5초 증가합니다(총 3번)";
					else
						ItemInfoLabel.text = "[Time bonus] If you pop the menu having the time bonus, the game time increases 5 seconds. It appears total 3 times.";
					break;
				}
			}
		}
		
	}
	
	public void OnItemSlot1Click()
	{
		// Clicks on an empty slot are ignored, so no sound plays and no gold is refunded.
		if(GameItemType[0] == ItemType.None) return;
		ItemSlotClick(0);
	}
	
	public void OnItemSlot2Click()
	{
		if(GameItemType[1] == ItemType.None) return;
		ItemSlotClick(1);
	}
	
	public void OnItemSlot3Click()
	{
		if(GameItemType[2] == ItemType.None) return;
		ItemSlotClick(2);
	}
	
	private void ItemSlotClick(int nPos)
	{
		GameObject GUISoundObject = GameObject.Find("GUISound");
		GUISound GUISoundScript = GUISoundObject.GetComponent<GUISound>();
		GUISoundScript.ItemOutSound();
		ItemSlotSprite[nPos].enabled = false;
		
		// Refunds the price the slot's item was charged and shows its source sprite again so it
		// can be picked again.
		switch(GameItemType[nPos])
		{
		case ItemType.item_hint:
			MainRootScript.TotalGold += HintItemPrice;
			ItemHintSprite.enabled = true;
			break;
		case ItemType.item_fever:
			MainRootScript.TotalGold += FeverItemPrice;
			ItemFeverSprite.enabled = true;
			break;
		case ItemType.item_time:
			MainRootScript.TotalGold += TimeItemPrice;
			ItemTimeSprite.enabled = true;
			break;
		}
		
		nItemCount--;
		// The clamp keeps the count from going below zero if it is already out of step with the
		// slots.
		if(nItemCount < 0) nItemCount = 0;
		// Frees the slot so the next pick can fill it.
		GameItemType[nPos] = ItemType.None;

		if(MainRootScript.LocalizeType == 0) 
			ItemInfoLabel.text = "게임중 사용할 아이템을 선택해 주세요.\r\n아이템은 3개까지 선택 가능합니다.";
		else
			ItemInfoLabel.text = "Choose the item you will use during the game.\r\nYou can only choose 3 items.";
	}
	
	private UISprite GetSpriteObjectComponent(string ObjectName)
	{
		GameObject SpriteTempObject = GameObject.Find(ObjectName);
		return SpriteTempObject.GetComponent<UISprite>();
	}
	
	private UILabel GetLabelObjectComponent(string ObjectName)
	{
		GameObject LabelTempObject = GameObject.Find(ObjectName);
		return LabelTempObject.GetComponent<UILabel>();
	}
	
	/// <summary>
	/// Only UI references are dropped; GameItemType and nItemCount stay so the selection survives
	/// the page being rebuilt.
	/// </summary>
	public void DestroyItemSelectPage()
	{
		ItemFeverSprite = null;
		ItemHintSprite = null;
		ItemTimeSprite = null;
		
		FeverPriceLabel = null;
		HintPriceLabel = null;
		TimePriceLabel = null;
		ItemInfoLabel = null;
		
		for(int i = 0; i < 3; i++)
		{
			ItemSlotSprite[i] = null;
		}
		
		ItemSlotCancelSprite1 = null;
		ItemSlotCancelSprite2 = null;
		ItemSlotCancelSprite3 = null;
	}
	
	/// <summary>
	/// Refunds every filled slot and sets the count to 0 but leaves GameItemType as it is, so
	/// SetItemPrice can charge the same picks again. For example, slots [hint, fever, None] give
	/// back 100 + 150 = 250 gold at the Start prices.
	/// </summary>
	public void ResetItemPrice()
	{
		nItemCount = 0;
		for(int i = 0; i < 3; i++)
		{
			switch(GameItemType[i])
			{
			case ItemType.item_hint:
				MainRootScript.TotalGold += HintItemPrice;
				break;
			case ItemType.item_fever:
				MainRootScript.TotalGold += FeverItemPrice;
				break;
			case ItemType.item_time:
				MainRootScript.TotalGold += TimeItemPrice;
				break;
			}
		}
	}
	
	/// <summary>
	/// Recounts the filled slots and charges each one, undoing ResetItemPrice for an unchanged
	/// selection.
	/// </summary>
	public void SetItemPrice()
	{
		nItemCount = 0;
		for(int i = 0; i < 3; i++)
		{
			switch(GameItemType[i])
			{
			case ItemType.item_hint:
				nItemCount++;
				MainRootScript.TotalGold -= HintItemPrice;
				break;
			case ItemType.item_fever:
				nItemCount++;
				MainRootScript.TotalGold -= FeverItemPrice;
				break;
			case ItemType.item_time:
				nItemCount++;
				MainRootScript.TotalGold -= TimeItemPrice;
				break;
			}
		}
	}
	
	/// <summary>
	/// Every named object must exist when this runs, because each lookup throws if its object is
	/// missing.
	/// </summary>
	public void SetItemSelectPage()
	{
		ItemFeverSprite = GetSpriteObjectComponent("ItemFeverSprite");
		ItemHintSprite = GetSpriteObjectComponent("ItemHintSprite");
		ItemTimeSprite = GetSpriteObjectComponent("ItemTimeSprite");
		
		for(int i = 0; i < 3; i++)
		{
			ItemSlotSprite[i] = GetSpriteObjectComponent("ItemSlotSprite" + (i+1).ToString());
			// All slots are hidden first, and the switch below shows only the filled ones, so a
			// stale sprite cannot remain on an empty slot.
			ItemSlotSprite[i].enabled = false;
		}
		
		ItemSlotCancelSprite1 = GetSpriteObjectComponent("ItemSlotCancelSprite1");
		ItemSlotCancelSprite2 = GetSpriteObjectComponent("ItemSlotCancelSprite2");
		ItemSlotCancelSprite3 = GetSpriteObjectComponent("ItemSlotCancelSprite3");
		
		for(int i = 0; i < 3; i++)
		{
			switch(GameItemType[i])
			{
			case ItemType.item_hint:
				ItemHintSprite.enabled = false;
				ItemSlotSprite[i].enabled = true;
				ItemSlotSprite[i].spriteName = ItemType.item_hint.ToString();
				ItemSlotSprite[i].MakePixelPerfect();
				break;
			case ItemType.item_fever:
				ItemFeverSprite.enabled = false;
				ItemSlotSprite[i].enabled = true;
				ItemSlotSprite[i].spriteName = ItemType.item_fever.ToString();
				ItemSlotSprite[i].MakePixelPerfect();
				break;
			case ItemType.item_time:
				ItemTimeSprite.enabled = false;
				ItemSlotSprite[i].enabled = true;
				ItemSlotSprite[i].spriteName = ItemType.item_time.ToString();
				ItemSlotSprite[i].MakePixelPerfect();
				break;
			}
		}
		
		FeverPriceLabel = GetLabelObjectComponent("FeverPriceLabel");
		HintPriceLabel = GetLabelObjectComponent("HintPriceLabel");
		TimePriceLabel = GetLabelObjectComponent("TimePriceLabel");
		ItemInfoLabel = GetLabelObjectComponent("ItemInfoLabel");
		
		// The labels show the decoded prices, read through the properties.
		FeverPriceLabel.text = FeverItemPrice.ToString();
		HintPriceLabel.text = HintItemPrice.ToString();
		TimePriceLabel.text = TimeItemPrice.ToString();
		if(MainRootScript.LocalizeType == 0) 
			ItemInfoLabel.text = "게임중 사용할 아이템을 선택해 주세요.\r\n아이템은 3개까지 선택 가능합니다.";
		else
			ItemInfoLabel.text = "Choose the item you will use during the game.\r\nYou can only choose 3 items.";
	}
}
