/// <summary>
/// How a match is struck. The stripe kinds are the direction codes of GetEntireLineByBlock
/// (3: row and column, 4: three columns, 5: three rows, 6: both diagonals); Match1, Match2 and
/// Match20 are the match modes passed on to addToMatchedBlock and UpdateMatchBlocks.
/// </summary>
public enum MatchType
{
	Match1 = 1,
	Match2 = 2,
	MatchVertical_Stripe = 3,
	MatchCandyUp_StripeSpecial = 4,
	MatchCandyLeft_StripeSpecial = 5,
	MatchSugarCrush_Stripe = 6,
	Match20 = 20,
}
