/// <summary>
/// Purchase outcomes, with Unset as 0, the enum's default value.
/// </summary>
public enum PlayhavenAndroidPurchaseResolution
{
	Unset,
	Bought,
	Cancelled,
	Invalid,
	Owned,
	Error
}
