using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LannoLin.Controllers
{
    /// <summary>
    /// The stack of UI screens. Every screen spawned here goes on top of GameWindowStack, under the UI
    /// canvas; closing the top screen (OnBackButtonPressed) shows the screen beneath again. The main menu
    /// pushes itself first, so a screen above it means the back key belongs to the stack: the top screen
    /// is asked through INavigationController whether it may close.
    /// </summary>
    public class StackManager : Singleton<StackManager>
    {
        /// <summary>The open screens, the top one last pushed.</summary>
        public Stack<GameObject> GameWindowStack = new Stack<GameObject>();

        /// <summary>Screens kept to be shown again rather than spawned anew (see PrespawedScreen).</summary>
        public List<PrespawedScreen> prespawedScreens = new List<PrespawedScreen>();

        /// <summary>True while a screen is open above the first one (the main menu).</summary>
        public static bool isStackReady;

        /// <summary>Raised with true and a screen's name when it opens, with false when it leaves the stack.</summary>
        public static event Action<bool, string> OnScreenStatusUpdatedEvent;

        public bool CallBoost;
        public bool DoCheckTournamentCloseFlow;

        PrefabContainer uiScreensContainer;
        readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();

        /// <summary>The screen last closed while its despawn may still be playing.</summary>
        GameObject despawningScreen;

        /// <summary>The prefabs of the UI screens.</summary>
        public PrefabContainer UIScreensContainer
        {
            get
            {
                if (uiScreensContainer == null)
                {
                    uiScreensContainer = Resources.Load<PrefabContainer>("Scriptables/UIScreensContainer");
                }
                return uiScreensContainer;
            }
        }

        /// <summary>
        /// Opens the named screen on top of the stack and returns it. alsoPushInStack: the screen covers
        /// the one beneath, which is hidden after time seconds and shown again when this one closes;
        /// otherwise the screen opens over it as a popup. spawnBehindPreviouTopUiScreen: a screen still
        /// playing its despawn stays drawn in front of the new one.
        /// </summary>
        public GameObject SpawnUIScreen(string screenName, bool alsoPushInStack = true, float time = 0f, bool spawnBehindPreviouTopUiScreen = false)
        {
            prespawedScreens.RemoveAll(p => p.screenObject == null);
            PrespawedScreen prespawed = prespawedScreens.Find(p => p.screenName == screenName);
            GameObject screen = prespawed != null ? prespawed.screenObject : UIScreensContainer.SpawnPrefab(screenName, true);
            return ShowUIScreen(screen, alsoPushInStack, time, spawnBehindPreviouTopUiScreen);
        }

        public GameObject SpawnUIScreen(string screenName, bool alsoPushInStack, bool spawnBehindPreviouTopUiScreen)
        {
            return SpawnUIScreen(screenName, alsoPushInStack, 0f, spawnBehindPreviouTopUiScreen);
        }

        /// <summary>Puts a spawned screen under the UI canvas and on top of the stack (SpawnUIScreen).</summary>
        public GameObject ShowUIScreen(GameObject screen, bool alsoPushInStack, float time, bool spawnBehindPreviouTopUiScreen)
        {
            if (screen == null)
            {
                return null;
            }
            GameObject covered = PeekScreen();
            screen.transform.SetParent(GameUIController.Instance.UICanvas.transform, false);
            screen.transform.localScale = Vector3.one;
            screen.transform.SetAsLastSibling();
            if (spawnBehindPreviouTopUiScreen && despawningScreen != null && despawningScreen.activeSelf)
            {
                int index = 0;
                foreach (Transform sibling in screen.transform.parent)
                {
                    if (sibling == despawningScreen.transform)
                    {
                        screen.transform.SetSiblingIndex(index);
                        break;
                    }
                    index++;
                }
            }
            screen.SetActive(true);
            PushScreen(screen);
            invokeScreenStatusMethod(true, screen.name);
            if (alsoPushInStack && covered != null && covered != screen)
            {
                StartCoroutine(HideCoveredScreen(covered, screen, time));
            }
            return screen;
        }

        /// <summary>Hides the covered screen, unless the screen over it was put inside it (a side panel's content).</summary>
        IEnumerator HideCoveredScreen(GameObject covered, GameObject screen, float time)
        {
            yield return new WaitForSeconds(time);
            if (covered != null && covered != PeekScreen() && Array.IndexOf(covered.GetComponentsInChildren<Transform>(true), screen.transform) < 0)
            {
                covered.SetActive(false);
            }
        }

        /// <summary>
        /// An instance of a prefab under Resources, named like it (GamePlay effects). keepPrefabLoaded:
        /// the prefab stays held here, so the effects spawned again and again skip the load.
        /// </summary>
        public GameObject SpawnPrefabFromResources(string resourcePath, bool keepPrefabLoaded = false)
        {
            GameObject prefab;
            if (!loadedPrefabs.TryGetValue(resourcePath, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(resourcePath);
                if (keepPrefabLoaded)
                {
                    loadedPrefabs[resourcePath] = prefab;
                }
            }
            GameObject spawned = Instantiate(prefab);
            spawned.name = prefab.name;
            return spawned;
        }

        /// <summary>An inactive instance of a UI prefab, not put on the stack.</summary>
        public GameObject GetUIScreen(string screenName)
        {
            return UIScreensContainer.SpawnPrefab(screenName);
        }

        public void PushScreen(GameObject screen)
        {
            if (GameWindowStack.Contains(screen))
            {
                GameWindowStack = new Stack<GameObject>(GameWindowStack.Where(s => s != screen).Reverse());
            }
            GameWindowStack.Push(screen);
            isStackReady = GameWindowStack.Count > 1;
        }

        /// <summary>Takes the top screen off the stack; the screen itself is left as it is.</summary>
        public void PopScreeen()
        {
            GameObject screen = PeekScreen();
            if (screen == null)
            {
                return;
            }
            GameWindowStack.Pop();
            isStackReady = GameWindowStack.Count > 1;
            invokeScreenStatusMethod(false, screen.name);
        }

        /// <summary>The top screen, or null when none is open. Destroyed screens are dropped first.</summary>
        public GameObject PeekScreen()
        {
            while (GameWindowStack.Count > 0 && GameWindowStack.Peek() == null)
            {
                GameWindowStack.Pop();
            }
            isStackReady = GameWindowStack.Count > 1;
            return GameWindowStack.Count > 0 ? GameWindowStack.Peek() : null;
        }

        /// <summary>
        /// Closes the top screen and shows the one beneath. insideAnimation: the screen plays its
        /// despawn (WindowTransition) before it goes; otherwise it goes at once. A screen kept as
        /// prespawned is hidden, any other destroyed. A screen closed over a level that has ended
        /// (its board is gone: complete, failed or quit) goes back to the map: the level's screen and
        /// what its start left beneath it (the boost screen) go too, after it, and a start that never
        /// showed the map (the first level, after the story) opens it. The gem shop hands the rescue
        /// back as the coin shop does (ShopScreen_Coins.lastScreen).
        /// </summary>
        public void OnBackButtonPressed(bool insideAnimation = false)
        {
            GameObject screen = PeekScreen();
            if (screen == null)
            {
                return;
            }
            PopScreeen();
            despawningScreen = screen;
            WindowTransition transition = screen.GetComponent<WindowTransition>();
            if (insideAnimation && transition != null)
            {
                transition.Despawn(() => RemoveScreen(screen));
            }
            else
            {
                RemoveScreen(screen);
            }
            if (LevelEnded(PeekScreen()))
            {
                for (GameObject under = PeekScreen(); under != null && under.name != "EpisodeScreen" && under.name != "MainMenu"; under = PeekScreen())
                {
                    PopScreeen();
                    RemoveScreen(under);
                }
                if (PeekScreen() == null || PeekScreen().name != "EpisodeScreen")
                {
                    SpawnUIScreen("EpisodeScreen", true, 0f, true);
                }
            }
            if (screen == gemShop)
            {
                if (ShopScreen_Coins.lastScreen == "Rescue")
                {
                    GamePlayUI.instance.OpenRescueScreen();
                }
                ShopScreen_Coins.lastScreen = string.Empty;
            }
            GameObject top = PeekScreen();
            if (top != null && !top.activeSelf)
            {
                top.SetActive(true);
            }
        }

        /// <summary>True for a level's screen (GamePlay) whose board is gone.</summary>
        static bool LevelEnded(GameObject screen)
        {
            return screen != null && screen.name == "GamePlay" && GamePlay.instance == null;
        }

        void RemoveScreen(GameObject screen)
        {
            if (screen == null)
            {
                return;
            }
            PrespawedScreen prespawed = prespawedScreens.Find(p => p.screenObject == screen);
            if (prespawed != null && prespawed.keepOnDespawn)
            {
                screen.SetActive(false);
            }
            else
            {
                Destroy(screen);
            }
        }

        /// <summary>The back key: the top screen above the main menu closes if it takes the key and agrees.</summary>
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && isStackReady && InputController.canInput && !InputController.isLoading)
            {
                StartCoroutine(OnBackKey());
            }
        }

        /// <summary>
        /// Runs at the end of the frame, so every Update of this frame (the main menu reads isStackReady
        /// for its quit dialog) has seen the stack as it was when the key went down. The screen closes
        /// as by its own close button: input is off for half a second, then back on.
        /// </summary>
        IEnumerator OnBackKey()
        {
            yield return new WaitForEndOfFrame();
            GameObject screen = PeekScreen();
            INavigationController navigation = screen != null ? screen.GetComponent<INavigationController>() : null;
            if (navigation != null && navigation.OnBackButton())
            {
                InputController.Instance.DisableInputForDelay(0.5f);
                OnBackButtonPressed(true);
            }
        }

        public void invokeScreenStatusMethod(bool isSpawned, string screenName)
        {
            if (OnScreenStatusUpdatedEvent != null)
            {
                OnScreenStatusUpdatedEvent(isSpawned, screenName);
            }
        }

        /// <summary>Hides the episode map while a level is played over it.</summary>
        public void DisableEpisodeScreen()
        {
            PrespawedScreen episode = prespawedScreens.Find(p => p.screenName == "EpisodeScreen");
            if (episode != null && episode.screenObject != null)
            {
                episode.screenObject.SetActive(false);
            }
        }

        /// <summary>The common popup with a title and a message, both locale text IDs.</summary>
        public void ShowMessage(string titleID, string messageID, bool spawnBehindPreviouTopUiScreen = true)
        {
            CommonPopup popup = SpawnUIScreen("CommonPopup", false, spawnBehindPreviouTopUiScreen).GetComponent<CommonPopup>();
            popup.txtTitle.setTextWithID(titleID);
            popup.txtContent.setTextWithID(messageID);
        }

        /// <summary>
        /// The coin shop, which reads ShopScreen_Coins.lastScreen to know where to send the player
        /// back when it closes. PlayerPrefs "ShopScreenType" picks its layout.
        /// </summary>
        public void OpenCoinShopScreen(string lastScreen)
        {
            ShopScreen_Coins.lastScreen = lastScreen;
            SpawnUIScreen("ShopScreen_Coin_" + PlayerPrefs.GetInt("ShopScreenType", 0), false, true);
        }

        /// <summary>The gem shop open, whose close OnBackButtonPressed hands back.</summary>
        GameObject gemShop;

        /// <summary>The gem shop; lastScreen as for the coin shop.</summary>
        public void OpenGemsShopScreen(string lastScreen)
        {
            ShopScreen_Coins.lastScreen = lastScreen;
            gemShop = SpawnUIScreen("ShopScreen", false, true);
        }

        /// <summary>After a coin pack is bought with gems, its success screen, half a second later.</summary>
        public IEnumerator ShowGoldSuccessWithDelay(GoldData goldData)
        {
            yield return new WaitForSeconds(0.5f);
            SpawnUIScreen("Purchase_Gold_Success", false, true).GetComponent<Purchase_Gold_Success>().ProductId = goldData.sku;
        }

        /// <summary>After an in-app purchase, its success screen, half a second later.</summary>
        public IEnumerator ShowInappSuccessWithDelay(SkuData skuData)
        {
            yield return new WaitForSeconds(0.5f);
            SpawnUIScreen("PurchaseSuccess", false, true).GetComponent<PurchaseSuccess>().ProductId = skuData.sku;
        }
    }
}
