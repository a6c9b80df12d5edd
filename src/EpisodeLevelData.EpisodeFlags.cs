[System.Serializable]
public partial class EpisodeLevelData{
	/// <summary>
	/// Episode number that the other flags refer to; set through the second constructor or by
	/// writing the field directly.
	/// </summary>
	public int _currentEpisodeNumber;
	public bool _unlockLevel;
	public bool _unlockEpisode;
	public bool _callBoostScreen;
	public bool _swapEpisode;
	public bool _isSpecialEpisode;
	public int _currentSpecialEpsiode;
	public bool _ShowTreasureAnim;

	/// <summary>
	/// Leaves every field at its default of 0 or false.
	/// </summary>
	public EpisodeLevelData(){
	
	}

	/// <summary>
	/// Every flag defaults to false and the special-episode number to 0, so a caller names only the
	/// flags it needs, e.g. new EpisodeLevelData(3, UnlockLevel: true).
	/// </summary>
	public EpisodeLevelData(int currentEpisodeNumber, bool UnlockLevel = false, bool UnlockEpisode = false, bool CallBoostScreen = false, bool SwapEpisodes = false, 
		bool IsSpecialEpisode = false,int CurrentSpecialEpsiode=0,bool ShowTreasureAnim = false){
		_currentEpisodeNumber = currentEpisodeNumber;
		_unlockLevel = UnlockLevel;
		_unlockEpisode = UnlockEpisode;
		_callBoostScreen = CallBoostScreen;
		_swapEpisode = SwapEpisodes;
		_isSpecialEpisode = IsSpecialEpisode;
		_currentSpecialEpsiode = CurrentSpecialEpsiode;
		_ShowTreasureAnim = ShowTreasureAnim;
	}
}
