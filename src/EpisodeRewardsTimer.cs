/*
 * Declares EpisodeRewardsTimer, a MonoBehaviour component with no members.
 */
using UnityEngine;
using UnityEngine.UI;

using LannoLin.Controllers;

public class EpisodeRewardsTimer : MonoBehaviour
{
}
