using System.Collections.Generic;

public class PlayhavenReward {

	/** The name of the reward. */
	public string name { get; private set; }

	/** The number of credits received. */
	public int quantity { get; private set; }
	
	/** Reward receipt, if you are using the PlayHaven Store to sell virtual goods. */
	public string receipt { get; private set; }
	
	/**
	 * Populates a PlayhavenReward object with the data from a JSON string.
	 * @param json [string] json string through which to populate the PlayhavenReward object
	 * @return [PlayhavenReward] returns a PlayhavenReward object populated with the data provided by the json string
	 */
	public static PlayhavenReward rewardFromJson (string json) {
		PlayhavenReward reward = new PlayhavenReward();
		Dictionary<string, object> jsonDictionary = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if(jsonDictionary != null)
		{
			if(jsonDictionary.ContainsKey("name"))
			{
				reward.name = jsonDictionary["name"].ToString();
			}
			if(jsonDictionary.ContainsKey("quantity"))
			{
				reward.quantity = int.Parse(jsonDictionary["quantity"].ToString());
			}
			if(jsonDictionary.ContainsKey("receipt"))
			{
				reward.receipt = jsonDictionary["receipt"].ToString();
			}
		}
		return reward;
	}
	
	public override string ToString ()
	{
		return string.Format ("[PlayhavenReward: name={0}, quantity={1}, receipt={2}]", name, quantity, receipt);
	}
}
