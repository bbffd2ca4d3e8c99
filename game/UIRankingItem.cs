/*
 * One row of UIRanking's list: the player's name, the distance in km and the #position.
 */
using UnityEngine;

public class UIRankingItem : MonoBehaviour
{
	public UILabel textName;
	public UILabel textScore;
	public UILabel textPosition;
}
