/*
 * Parses the server's configuration JSON once, in the constructor, into in-app, price and
 * user-economy values, which it exposes as plain read-write properties.
 */
using UnityEngine;
using SimpleJSON;

public class SystemConfig
{
	private string currentDate;
	private int appVersion = 1;

	private int pack1;
	private int pack2;
	private int pack3;
	private int packSerie;

	private int skateCategory1;
	private int skateCategory2;
	private int skateCategory3;
	
	private int continueValue;

	private int limitPrimaryMoney;
	private int timeRechargeMoney;
	private int pricePrimaryMoneyFull;

	/// <summary>
	/// Expects currentDate and appVersion at the top level, plus three objects. inApps holds pack1
	/// to pack3. prices holds packSerie, skateCategory1 to skateCategory3 and continue. user holds
	/// limitPrimaryMoney, timeRechargeMoney and pricePrimaryMoneyFull. The parse always overwrites
	/// the default appVersion of 1.
	/// </summary>
	public SystemConfig(string info)
	{
		var N = JSON.Parse(info);
		
		currentDate = N["currentDate"].Value.ToString();
		appVersion = N["appVersion"].AsInt;
		
		pack1 = N["inApps"]["pack1"].AsInt;
		pack2 = N["inApps"]["pack2"].AsInt;
		pack3 = N["inApps"]["pack3"].AsInt;
		
		packSerie = N["prices"]["packSerie"].AsInt;
		
		skateCategory1 = N["prices"]["skateCategory1"].AsInt;
		skateCategory2 = N["prices"]["skateCategory2"].AsInt;
		skateCategory3 = N["prices"]["skateCategory3"].AsInt;
		
		// The JSON key is continue, a C# keyword, so the field is named continueValue.
		continueValue = N["prices"]["continue"].AsInt;
		
		limitPrimaryMoney = N["user"]["limitPrimaryMoney"].AsInt;
		timeRechargeMoney = N["user"]["timeRechargeMoney"].AsInt;
		pricePrimaryMoneyFull = N["user"]["pricePrimaryMoneyFull"].AsInt;
	}

	/// <summary>
	/// Setters change only this object; nothing here writes back to the server or parses the JSON
	/// again.
	/// </summary>
	public string CurrentDate
	{
		get { return currentDate; }
		set { currentDate = value; }
	}

	public int AppVersion
	{
		get { return appVersion; }
		set { appVersion = value; }
	}

	public int Pack1
	{
		get { return pack1; }
		set { pack1 = value; }
	}

	public int Pack2
	{
		get { return pack2; }
		set { pack2 = value; }
	}

	public int Pack3
	{
		get { return pack3; }
		set { pack3 = value; }
	}

	public int PackSerie
	{
		get { return packSerie; }
		set { packSerie = value; }
	}

	public int SkateCategory1
	{
		get { return skateCategory1; }
		set { skateCategory1 = value; }
	}

	public int SkateCategory2
	{
		get { return skateCategory2; }
		set { skateCategory2 = value; }
	}

	public int SkateCategory3
	{
		get { return skateCategory3; }
		set { skateCategory3 = value; }
	}

	public int ContinueValue
	{
		get { return continueValue; }
		set { continueValue = value; }
	}

	public int LimitPrimaryMoney
	{
		get { return limitPrimaryMoney; }
		set { limitPrimaryMoney = value; }
	}

	public int TimeRechargeMoney
	{
		get { return timeRechargeMoney; }
		set { timeRechargeMoney = value; }
	}

	public int PricePrimaryMoneyFull
	{
		get { return pricePrimaryMoneyFull; }
		set { pricePrimaryMoneyFull = value; }
	}
}
