using UnityEngine;
/// This class will hold the Episode related data on the Runtime.
public partial class EpisodeLevelData
{
    public bool _isContainerLoaded = false;
    public bool _isUpdate = false;
    public bool _isUpdateFirst = false;
}
