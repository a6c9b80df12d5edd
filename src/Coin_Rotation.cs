/*
 * Drives a coin's spin animation from its neighbours. On each physics step it finds the board
 * block that holds the coin's grandparent object, through GamePlay.instance.GetBlockFromCandy. It
 * then sets the Animator's "CoinRotation" bool to true when any of the eight adjacent blocks holds
 * a candy tagged "36", and to false otherwise.
 */
using UnityEngine;
using DG.Tweening;

public class Coin_Rotation : MonoBehaviour
{

    void FixedUpdate()
    {
        // The coin must sit two levels below the candy object; without a grandparent, the Animator
        // bool keeps whatever value it last had.
        if (transform.parent.parent != null)
        {
            BlockManager _blockManager = GamePlay.instance.GetBlockFromCandy(transform.parent.parent.gameObject);
            // && binds tighter than ||, so each direction is tested as its own null-guarded group
            // and the first match ends the check.
            if (_blockManager._LeftAdjacentBlock != null && _blockManager._LeftAdjacentBlock._Candy != null && _blockManager._LeftAdjacentBlock._Candy.tag == "36" ||
                (_blockManager._RightAdjacentBlock != null && _blockManager._RightAdjacentBlock._Candy != null && _blockManager._RightAdjacentBlock._Candy.tag == "36") ||
                (_blockManager._UpAdjacentBlock != null && _blockManager._UpAdjacentBlock._Candy != null && _blockManager._UpAdjacentBlock._Candy.tag == "36") ||
                (_blockManager._DownAdjacentBlock != null && _blockManager._DownAdjacentBlock._Candy != null && _blockManager._DownAdjacentBlock._Candy.tag == "36") ||
                (_blockManager._LeftDownAdjacentBlock != null && _blockManager._LeftDownAdjacentBlock._Candy != null && _blockManager._LeftDownAdjacentBlock._Candy.tag == "36") ||
                (_blockManager._LeftUpperAdjacentBlock != null && _blockManager._LeftUpperAdjacentBlock._Candy != null && _blockManager._LeftUpperAdjacentBlock._Candy.tag == "36") ||
                (_blockManager._RightDownAdjacentBlock != null && _blockManager._RightDownAdjacentBlock._Candy != null && _blockManager._RightDownAdjacentBlock._Candy.tag == "36") ||
                (_blockManager._RightUpperAdjacentBlock != null && _blockManager._RightUpperAdjacentBlock._Candy != null && _blockManager._RightUpperAdjacentBlock._Candy.tag == "36"))
            {
                transform.GetComponent<Animator>().SetBool("CoinRotation", true);
            }
            else
            {
                transform.GetComponent<Animator>().SetBool("CoinRotation", false);
            }
        }

    }
}
