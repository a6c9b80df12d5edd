/*
 * Plays a looping help demo on a 7 by 7 board through the Help component on the same object. Three
 * coroutines run in a ring. stage1 sets up candies and wrappers and shows a matched group turning
 * into a power candy. stage2 taps that candy, and stage3 taps a second one. Each stage starts the
 * next only after its own awaited steps and a one-second pause, and stage3 starts stage1 again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class VideoMatchWrapper : MonoBehaviour {

    Help help;


    // Use this for initialization
    void Start()
    {
        help = GetComponent<Help>();
        help.ResetHelp();
        help.totalRowCount = 7;
        help.totalColumnCount = 7;
        help.SetupBoard();
        StartCoroutine(stage1());
    }

    IEnumerator stage1() {
      
        help.SetHelpDetailWithId("txt_help_matchWrapper_1");

        // Five candies, blockList[0][0..2] plus blockList[1][0] and blockList[1][1], are
        // recoloured to one random colour.
        List<Box> candiesToChange = new List<Box>();
        candiesToChange.Add(help.blockList[0][2]);
        candiesToChange.Add(help.blockList[0][1]);
        candiesToChange.Add(help.blockList[0][0]);
        candiesToChange.Add(help.blockList[1][0]);
        candiesToChange.Add(help.blockList[1][1]);

        // Random.Range with int arguments excludes the upper bound, so the colour index is 1 to 7.
        int rand = Random.Range(1,8);
        help.ChangeColorOfGroup(candiesToChange,rand);
        help.SetColorAroundExceptThis(candiesToChange, rand);
        help.makePower(help.blockList[4][3],2);

        // Wrappers fill blockList[1][2..4], [2][3], [3][3] and every [4] entry except [4][3],
        // which holds the power candy made above.
        help.GenerateWrapper(help.blockList[1][2], 1);
        help.GenerateWrapper(help.blockList[1][3], 1);
        help.GenerateWrapper(help.blockList[1][4], 1);
        help.GenerateWrapper(help.blockList[2][3], 1);
        help.GenerateWrapper(help.blockList[3][3], 1);

        help.GenerateWrapper(help.blockList[4][0], 1);
        help.GenerateWrapper(help.blockList[4][1], 1);
        help.GenerateWrapper(help.blockList[4][2], 1);
        help.GenerateWrapper(help.blockList[4][4], 1);
        help.GenerateWrapper(help.blockList[4][5], 1);
        help.GenerateWrapper(help.blockList[4][6], 1);


        yield return new WaitForSeconds(1);
        yield return StartCoroutine(help.SelectLine(candiesToChange));
        // [1][1] is kept out of the destroyed set so it can become the power candy made on the
        // next step.
        candiesToChange.Remove(help.blockList[1][1]);
        yield return StartCoroutine(help.destroyThisCandies(candiesToChange, true));

        help.makePower(help.blockList[1][1], 2);

        yield return new WaitForSeconds(1);

        StartCoroutine(stage2());
    }

    IEnumerator stage2() {
        help.SetHelpDetailWithId("txt_help_matchWrapper_2");

        yield return new WaitForSeconds(1);
        // Tapping [1][1] clears [1][0], [1][1], [1][5] and [1][6]. The three wrappers between them
        // are downgraded in parallel and are not awaited.
        yield return StartCoroutine(help.TapOnBox(help.blockList[1][1],0));
        List<Box> candiesToChange = new List<Box>();
        candiesToChange.Add(help.blockList[1][0]);
        candiesToChange.Add(help.blockList[1][1]);
        candiesToChange.Add(help.blockList[1][5]);
        candiesToChange.Add(help.blockList[1][6]);
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[1][2]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[1][3]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[1][4]));
        yield return StartCoroutine(help.destroyThisCandies(candiesToChange,true));

        yield return new WaitForSeconds(1);

        StartCoroutine(stage3());
    }


    IEnumerator stage3() {
        // Reuses the second stage's help text.
        help.SetHelpDetailWithId("txt_help_matchWrapper_2");

        yield return new WaitForSeconds(1);
        // Follows the same pattern as stage2 for the power candy at [4][3], downgrading the six
        // wrappers on [4].
        yield return StartCoroutine(help.TapOnBox(help.blockList[4][3],0));
        List<Box> candiesToChange = new List<Box>();
        candiesToChange.Add(help.blockList[4][3]);
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[4][0]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[4][1]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[4][2]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[4][4]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[4][5]));
        StartCoroutine(help.DowngradeBlockEnergy(help.blockList[4][6]));
        yield return StartCoroutine(help.destroyThisCandies(candiesToChange, true));

        yield return new WaitForSeconds(1);

        // Restarts the demo, which picks a new random colour.
        StartCoroutine(stage1());
    }

}
