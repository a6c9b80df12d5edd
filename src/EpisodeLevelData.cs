using UnityEngine;
/// This class will hold the Episode related data on the Runtime.
public class EpisodeLevelData
{

    /// <summary>
    /// Episode number 0 is treated as "not yet chosen"; the screen manager fills it from the last
    /// unlocked level when it sees 0.
    /// </summary>
    public int _currentEpisodeNumber = 0;
    public bool _swapEpisode = false;
    public bool _unlockEpisode = false;
    public bool _unlockLevel = false;
    public bool _callBoostScreen = false;
    public bool _ShowTreasureAnim = false;
    public bool _isContainerLoaded = false;
    public bool _isUpdate = false;
    public bool _isUpdateFirst = false;
    public bool _isSpecialEpisode = false;
}
