/*
 * One item of the store: the coins it gives, what it costs at the store's discount (10 is full
 * price, 8 is 80%), its description and a buy button. Buying places an order through
 * BuyIngotManager, which then pays through PaymentSDK.
 */
using UnityEngine;

public class StoreItemCtrle : MonoBehaviour
{
	public UISprite icon;
	public UILabel countLab;
	public UILabel priceLab;
	public UILabel descriptionLab;
	public UIButton buyBtn;

	private StoreConfig config_;
	private float price_;

	void Awake()
	{
		EventDelegate.Add(buyBtn.onClick, OnBuy);
	}

	public void Init(StoreConfig config, float discount)
	{
		config_ = config;
		price_ = (float)config.IconSpend * discount / 10;
		icon.spriteName = config.IconType;
		countLab.text = config.IconCount.ToString();
		priceLab.text = "￥" + price_;
		descriptionLab.text = config.Description;
	}

	private void OnBuy()
	{
		BuyIngotManager.Instance().GetAndSaveOrder(config_, price_);
	}
}
