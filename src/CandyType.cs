/// <summary>
/// Candy tags read as numbers: 1 and 2 are the horizontal and vertical stripes, 3 the wrapped
/// (bomb) candy, 4 the colour blast, 37 and 38 the two diagonal stripes (see the tag lists in
/// GamePlayInput). Stripe-special and surprise candies have no tag of their own in this game's
/// levels, so their values match no candy.
/// </summary>
public enum CandyType
{
	StripeHorizontal = 1,
	StripeVertical = 2,
	Wrapped = 3,
	ColorBlastBomb = 4,
	StripeSugarCrush = 37,
	StripeSugarCrushR = 38,
	StripeSpecial = 1001,
	Surprise_Candy = 1002,
}
