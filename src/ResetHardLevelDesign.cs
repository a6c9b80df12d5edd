/*
 * Restyles a level popup as a normal or hard level when it is enabled. OnEnable checks whether the
 * current level is in the user profile's hard-level list and swaps sprites, positions and the
 * level number outline colour to match, then for hard levels starts the hard particle one second
 * later. OnDisable hides that particle again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ResetHardLevelDesign : MonoBehaviour
{
    public Image MainContent, LevelHeader, CloseButton;

    public GameObject txtLevelNumber, txtHard, txtHardParticle;

    public Sprite NormalLevelMainContent, NormalLevelHeader, NormalLevelCloseButton;
    public Vector2 NormalLevelHeaderPos, NormalLevelNumberPos;

    public Sprite HardLevelMainContent, HardLevelHeader, HardLevelCloseButton;
    public Vector2 HardLevelHeaderPos, HardLevelNumberPos;

    void Start()
    {

    }

    void OnEnable()
    {
        // Skipped in creator mode or when any of the three images is unassigned, leaving the popup
        // as it was.
        if (!GamePlayUI.withCreator && MainContent != null && LevelHeader != null && CloseButton != null)
        {
            int episodeNo = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel, false);
            List<LevelSymbolsInfo> levelInfo = LevelSymbolGetter.instance.GetLevelSymbolsForEpisode(episodeNo);
            int levelindex = levelInfo.FindIndex(o => o.level == UserProfile.CurrentLevel);

            // Both hard markers are hidden first so a popup reused after a hard level starts
            // clean.
            txtHard.SetActive(false);
            txtHardParticle.SetActive(false);
            bool HardLevelData = false;
            if (UserProfile.instance.HardLevelDataFromList.Contains(UserProfile.CurrentLevel))
                HardLevelData = true;

            if (HardLevelData)
            {
                txtHard.SetActive(true);
                MainContent.sprite = HardLevelMainContent;
                LevelHeader.sprite = HardLevelHeader;
                // Called after the sprite swap so the header takes the new sprite's own size
                // before being positioned.
                LevelHeader.SetNativeSize();
                CloseButton.sprite = HardLevelCloseButton;
                LevelHeader.rectTransform.anchoredPosition = HardLevelHeaderPos;
                txtLevelNumber.GetComponent<RectTransform>().anchoredPosition = HardLevelNumberPos;
                txtLevelNumber.GetComponent<Outline>().effectColor = new Color(0.855f, 0.11f, 0.06f);
                // Delayed by one second through Invoke, which calls EnableHardParticle by name.
                Invoke("EnableHardParticle", 1);

            }
            else
            {
                MainContent.sprite = NormalLevelMainContent;
                LevelHeader.sprite = NormalLevelHeader;
                LevelHeader.SetNativeSize();
                CloseButton.sprite = NormalLevelCloseButton;
                LevelHeader.rectTransform.anchoredPosition = NormalLevelHeaderPos;
                txtLevelNumber.GetComponent<RectTransform>().anchoredPosition = NormalLevelNumberPos;
                txtLevelNumber.GetComponent<Outline>().effectColor = new Color(0.866f, 0.251f, 0);
            }
        }
    }

    void EnableHardParticle()
    {
        // Sets the flag on the hard text's episodeParticleHide component before showing the
        // particle.
        txtHard.GetComponent<episodeParticleHide>().ActiveStatus = true;
        txtHardParticle.SetActive(true);

    }

    void OnDisable()
    {
        // Hides the particle so it is not visible when the popup is next enabled.
        txtHardParticle.SetActive(false);
    }
}
