/*
 * Plays the visual and audio effects for breaking the cover layers on blocks, and for flying a
 * collected gummy-rabbit item to its objective icon. Each cover-break routine changes the block's
 * outer sprite for the hit, spawns a pooled particle just in front of the block (negative z), and
 * plays a sound. Sounds are limited by shared counters (OneLayer, TwoLayer, ThreeLayer,
 * WallNutFull, WallNutHalf, WoodenTopCount) that these methods only increase. The collect flight
 * is driven by iTween, which calls destroyCollectParachute and ScaleDownCandy by name when its
 * tweens finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using DG.Tweening.Core;

public partial class GamePlay : MonoBehaviour {

    private void CollectGummyRabbit(BlockManager block)
    {
        // Runs only while objective "img-gameobjective-53" is on the objective panel and the game
        // is not complete; otherwise the collect does nothing.
        if (ObjectiveRootContainer.Find("img-gameobjective-53") != null && !gameComplete)
        {
            GameObject candySmall = Instantiate(GamePlayUI.instance.PrefabparachuteCollect);
            // Keeps the prefab's own z so its draw depth is unchanged.
            candySmall.transform.position = new Vector3(block._Block.position.x, block._Block.position.y, candySmall.transform.position.z);

            Transform dest = ObjectiveRootContainer.Find("img-gameobjective-53").Find("img-objective");

            // Path waypoints sit at z -5. For a block at (2,3) the start is (1.5,2.7,-5). In
            // LandscapeLeft it becomes (2,4,-5), straight above the block.
            Vector3 pos1 = new Vector3(candySmall.transform.position.x - 0.5f, candySmall.transform.position.y - 0.3f, -5);
            Vector3 pos2 = new Vector3(dest.position.x, dest.position.y + 0.3f, -5);
            if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
            {
                pos1 = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y + 1f, -5);
            }
            // The up sound plays only while ParachuteCollectSound is below 1; the increment stops
            // it repeating for later collects.
            if (ParachuteCollectSound < 1)
            {
                ParachuteCollectSound++;
                StartCoroutine(PlayClip(GamePlaySounds.instance.GumBallCollectUp, 0.5f));
            }
            StartCoroutine(onTrail_target_splash(dest, 1.5f));
            // iTween calls destroyCollectParachute on this object by name after the 0.5 s delay
            // and 1 s flight, so renaming that method stops it running. The collectCandyComplete
            // carries the flying object and its target.
            iTween.MoveTo(candySmall, iTween.Hash("path", new Vector3[] { pos1, pos2 }, "time", 1, "delay", 0.5f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyCollectParachute", "oncompleteparams", new collectCandyComplete(candySmall, dest)));
            // Scales up to 1.3 over 0.7 s, then iTween calls ScaleDownCandy by name with the same
            // object.
            iTween.ScaleTo(candySmall, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.7f, "delay", 0.5f, "oncompletetarget", gameObject, "oncomplete", "ScaleDownCandy", "oncompleteparams", candySmall));
        }

    }

	/// <summary>
	/// Called when the flight ends. targetObj is the "img-objective" child, so its parent is the
	/// objective entry that gets the hit animation. Adds 1500 points and removes the flying copy.
	/// </summary>
	private void destroyCollectParachute(collectCandyComplete ccc)
    {
        AddScore(1500, new Vector3(), "-1", 0);
        objectiveHitAnim(ccc.targetObj.parent);
        Destroy(ccc.candySmall);
    }
    /// <summary>
    /// Restores a block's type from a child TextMesh marker named "FormerBlockType". Int32.Parse
    /// throws if the marker text is not an integer.
    /// </summary>
    private void SetBlockType(BlockManager Block)

	{

		if (Block._Block.Find("FormerBlockType") != null)

		{

			Block._BlockType 	   = Int32.Parse(Block._Block.Find("FormerBlockType").GetComponent<TextMesh>().text);

			// Removes the marker once read, so a later call falls through to the default type.
			Destroy(Block._Block.Find("FormerBlockType").gameObject);

		}

		else

		{

			// With no marker, the block gets type 46.
			Block._BlockType = 46;

		}

	}

    /// <summary>
    /// hitCount picks the stage: hits 1–5 hide BalloonTopN and show BalloonTop(N+1); hit 6 removes
    /// the whole six-layer cover. Any other value only records the block. The block is added to
    /// sixLayerDowngraded on every call.
    /// </summary>
    private void sixLayerHitAnim(BlockManager b, int hitCount) {
        Transform fragment = null;
        Transform sixLayer = b._BlockOuterSprite.transform.Find("sixLayerObj");
        sixLayerDowngraded.Add(b);
        if (hitCount == 1)
        {
            sixLayer.Find("BalloonTop1").gameObject.SetActive(false);
            sixLayer.Find("BalloonTop2").gameObject.SetActive(true);

        }
        else if (hitCount == 2)
        {
            sixLayer.Find("BalloonTop2").gameObject.SetActive(false);
            sixLayer.Find("BalloonTop3").gameObject.SetActive(true);
        }
        else if (hitCount == 3)
        {
            // OneLayer is shared by hits 3 and 6, so together they use the same limit of two plays
            // of oneLayerSound.
            OneLayer++;
            sixLayer.Find("BalloonTop3").gameObject.SetActive(false);
            sixLayer.Find("BalloonTop4").gameObject.SetActive(true);
            fragment = ParticleSpawner.ParticlePool.Spawn("sixLayer_top_biscuit_sprite");
            if (OneLayer < 3)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.oneLayerSound, 0f));
            }
        }
        else if (hitCount == 4)
        {
            ThreeLayer++;
            sixLayer.Find("BalloonTop4").gameObject.SetActive(false);
            sixLayer.Find("BalloonTop5").gameObject.SetActive(true);
            fragment = ParticleSpawner.ParticlePool.Spawn("sixLayer_marsh_mallow_ sprite");
            if (ThreeLayer < 3)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound, 0f));
            }
        }
        else if (hitCount == 5)
        {
            TwoLayer++;
            sixLayer.Find("BalloonTop5").gameObject.SetActive(false);
            sixLayer.Find("BalloonTop6").gameObject.SetActive(true);
            fragment = ParticleSpawner.ParticlePool.Spawn("sixLayer_kitkat_sprite");
            if (TwoLayer < 2)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.TwoLayerSound, 0f));
            }
        }
        else if (hitCount == 6)
        {
            OneLayer++;
            // Hides the cover object but turns its renderer back on, then shows any candy
            // underneath.
            b._BlockOuterSprite.gameObject.SetActive(false);
            b._BlockOuterSprite.GetComponent<Renderer>().enabled = true;
            if(b._Candy != null)
                b._Candy.SetActive(true);

            Destroy(b._BlockOuterSprite.transform.Find("sixLayerObj").gameObject);
            fragment = ParticleSpawner.ParticlePool.Spawn("sixLayer_down_biscuit_sprite");
            if (OneLayer < 3)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.oneLayerSound, 0f));
            }
        }
        if (fragment != null)
        {
            // Puts the particle 1.9 units in front of the block so it draws over the cover.
            fragment.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 1.9f);
        }

    }

    /// <summary>
    /// Layer 2 uses the cream splash; any other layer uses the jelly particle. Both play
    /// threeLayerSound on every call, and the particle sits 0.2 units in front of the block.
    /// </summary>
    private void SpiderWebDestroy(BlockManager b, int layer)
    {
        Transform spiderDestroy = null;
        if (layer == 2)
        {
            if (!webBlastLowDone)
            {
                webBlastLowDone = true;
            }
            spiderDestroy = ParticleSpawner.ParticlePool.Spawn("jelly_cream_splash");
            StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound, 0f));
        }
        else
        {
            if (!webBlastHighDone)
            {
				webBlastHighDone = true;
            }
            spiderDestroy = ParticleSpawner.ParticlePool.Spawn("jelly_layer");
            StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound, 0f));
        }
        spiderDestroy.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 0.2f);

    }

    /// <summary>
    /// Coroutine, so it must be started with StartCoroutine. The first phase plays a sound only if
    /// its Done flag is still false; the second phase changes the sprite and spawns particles.
    /// </summary>
    private IEnumerator WallNutDestroyCall(BlockManager b, bool full) {
        Transform wallnutDestroy = null;

        if (full)
        {
            if (!wallnutBreakFullDone)
            {
                WallNutFull++;
                wallnutBreakFullDone = true;
                // WallNutFull also rises in the second phase. From 0, one full call raises it to
                // 2, and sounds stop once it reaches 4.
                if (WallNutFull < 4)
                {
                    StartCoroutine(PlayClip(GamePlaySounds.instance.wallnutBreakFull, 0f));
                }
            }
        }
        else
        {
            if (!wallnutBreakHalfDone)
            {
                WallNutHalf++;
                wallnutBreakHalfDone = true;
                if (WallNutHalf < 4)
                {
                    StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound, 0f));
                }
            }
        }
        // Yields once, so the sprite changes below run after the first-phase sound has started.
        yield return new WaitForSeconds(0f);
        // Resets any rotation left on the outer sprite before showing its next state.
        b._BlockOuterSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
        if (full)
        {
			if(b._Candy != null)
                b._Candy.SetActive(true);

            WallNutFull++;
            b._BlockOuterSprite.gameObject.SetActive(false);
            if (WallNutFull < 4)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.wallnutBreakFull, 0f));
            }
            wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("donute_dots");
        }
        else
        {
            WallNutHalf++;
            // A half break swaps to the single-stone sprite. A punch scale then runs after a 0.5 s
            // delay.
            b._BlockOuterSprite.spriteId = b._BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
            iTween.PunchScale(b._BlockOuterSprite.gameObject, iTween.Hash("x", 0.35f, "y", 0.35f, "delay", 0.5f, "time", 0.5f, "isLocal", true));
            if (WallNutHalf < 4)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound, 0f));
            }
            // Spawns the biscuit splash 0.1 s after the sprite swap.
            yield return new WaitForSeconds(0.1f);
            wallnutDestroy = ParticleSpawner.ParticlePool.Spawn("jelly_buscuit_splash");
        }

        if (wallnutDestroy != null)
        {
            wallnutDestroy.transform.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 0.9f);
        }

    }

    /// <summary>
    /// full hides the box cover, reveals any candy, and spawns the "box" particle. Otherwise the
    /// cover drops to the "boss_box_1" sprite, gets a punch scale, and spawns "box_top".
    /// </summary>
    private void BossBoxDestroyCall(BlockManager b, bool full)
    {
        Transform bossDestroy = null;

        b._BlockOuterSprite.transform.localEulerAngles = new Vector3(0, 0, 0);
        if (full)
        {
			if(b._Candy != null)
                b._Candy.SetActive(true);

            WoodenTopCount ++;
            b._BlockOuterSprite.gameObject.SetActive(false);
            // WoodenTopCount only increases, so WoodenBreak plays on the first full break only.
            if (WoodenTopCount < 2)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.WoodenBreak, 0f));
            }
            bossDestroy = ParticleSpawner.ParticlePool.Spawn("box");
        }
        else
        {
            b._BlockOuterSprite.spriteId = b._BlockOuterSprite.GetSpriteIdByName("boss_box_1");
            iTween.PunchScale(b._BlockOuterSprite.gameObject, iTween.Hash("x", 0.35f, "y", 0.35f, "delay", 0.5f, "time", 0.5f, "isLocal", true));
            // WoodenTop plays while WoodenBreakCount is below 2.
            if (WoodenBreakCount < 2)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.WoodenTop, 0f));
            }
            bossDestroy = ParticleSpawner.ParticlePool.Spawn("box_top");
        }

        if (bossDestroy != null)
        {
            // Puts the particle 0.9 units in front of the block so it draws over the box.
            bossDestroy.transform.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 0.9f);
        }
    }
}
