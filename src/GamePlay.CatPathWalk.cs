/*
 * Animates a cat marker along the current board's goal path, and decides whether chosen boost
 * powers must be placed before input returns. catPathAnimation moves cat_path through each block
 * in the path list, turning it horizontally or vertically at each waypoint, then hides or destroys
 * it. CallPlaceSelectedBoostPowers consumes a one-shot flag and either starts the placement
 * coroutine or re-enables input.
 */
using UnityEngine;
using LannoLin;
using DG.Tweening;
using LannoLin.Controllers;

public partial class GamePlay : MonoBehaviour
{
    void catPathAnimation()
    {
        // CurrentBoard is used 1-based, hence the minus one; paths of two or fewer blocks are not
        // animated.
        if (GamePlayUI.instance.CatCharacter && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count > 2 && InputController.canInput)
        {
            cat_path.SetActive(true);
            cat_path.transform.localPosition = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._Block.position;
            Vector3[] pos = new Vector3[NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count];
            for (int c = 0; c < NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count; c++)
            {
                // The z value is fixed at -0.18 for every waypoint, whatever depth the blocks
                // have.
                pos[c] = new Vector3(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][c]._Block.position.x, NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][c]._Block.position.y, -0.18f);
            }
            // Duration grows with path length at 0.2 seconds per block, so a 5-block path takes 1
            // second.
            float time = (0.2f * pos.Length);
            cat_path.GetComponent<Transform>().DOPath(pos, time, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(1, LoopType.Restart).
                OnComplete(() =>
                {
                    // If the cat character is still on, the marker is only hidden so it can be
                    // reused; otherwise it is destroyed.
                    if (GamePlayUI.instance.CatCharacter)
                    {
                        if (cat_path != null)
                        {
                            cat_path.SetActive(false);
                        }
                    }
                    else if (cat_path != null)
                    {
                        Destroy(cat_path);
                    }
                })
                .OnStepComplete(() =>
                { })
                .OnWaypointChange((count) =>
                {
                    // The last waypoint has no following block, so it is skipped to keep count + 1
                    // in range.
                    if (count < pos.Length - 1)
                    {
                        if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count]._LeftAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count + 1] ||
                            NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count]._RightAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count + 1])
                        {
                            // A left or right neighbour gives 0 degrees and an up or down
                            // neighbour gives 90; any other link keeps the previous rotation.
                            cat_path.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                        }
                        else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count]._DownAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count + 1] ||
                            NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count]._UpAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][count + 1])
                        {
                            cat_path.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                        }
                    }
                })
                .OnStart(() =>
                {
                    if (cat_path != null)
                    {
                        cat_path.SetActive(true);
                    }
                });
        }
    }

    public void CallPlaceSelectedBoostPowers()
    {
        if (gameObject != null && gameObject.activeSelf && CallPlacePowerFlag)
        {
            // Cleared first so that a repeated call cannot start the coroutine a second time.
            CallPlacePowerFlag = false;
            bool isPowerSelected = false;
            foreach (var powerDetails in GameProcess.instance.powerDetails)
            {
                // One used or free power is enough to start placement.
                if (powerDetails.isUsed || powerDetails.isGetFreePower) { isPowerSelected = true; }
            }
            if (isPowerSelected)
            {
                StartCoroutine("PlaceSelectedBoostPowers");
            }
            else
            {
                // Input is re-enabled here and below, in every case where the coroutine is not
                // started.
                InputController.Instance.EnableInput();
            }
        }
        else InputController.Instance.EnableInput();
    }
}
