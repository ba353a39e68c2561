/*
 * Drives the quiz scene through the SceneTest helpers: each test launches the scene, taps through
 * it by visible label, and checks the rendered text and the PlayerPrefs values the game writes.
 * Sign-in state lives in LAST_SINGIN_DAY_KEY and SINGIN_HISTORY_KEY, level progress in
 * QUIZ_CATEGORY_0, and coins in COINS. Prefs are written and saved before a Launch so that the
 * freshly built scene reads them. A few tests set private StageManager fields by reflection or
 * destroy components to reach branches that taps alone cannot.
 */
using System;
using System.Reflection;
using Example;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.Manager;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The plain quiz game, with its daily sign-in.
    /// </summary>
    public class QuizTests : SceneTest
    {
        /// <summary>
        /// Formatted as yyyyMMdd, the same shape the sign-in key holds, so comparing against it
        /// checks that a claim recorded the current local day.
        /// </summary>
        static string Today
        {
            get { return DateTime.Now.ToString("yyyyMMdd"); }
        }

        [Fact]
        public void LaunchAsksTheDateServerAndMarksASignInDue()
        {
            // Started before Launch so the scene can fetch the date during its first second of
            // running.
            StartDateServer();
            Launch(Scenes.Quiz);
            Assert.StartsWith("Quiz\nTest what you know\n[Start]\n[Settings]\n[Sign in (!)]\n", View());

            // Storing today as the last sign-in and relaunching drops the (!) marker, so the
            // marker follows this key.
            PlayerPrefs.SetString("LAST_SINGIN_DAY_KEY", Today);
            PlayerPrefs.Save();
            Launch(Scenes.Quiz);
            Assert.Contains("[Settings]\n[Sign in]\n", View());
        }

        [Fact]
        public void TheLevelListShowsDoneDoingAndLockedLevels()
        {
            PlayerPrefs.SetString("QUIZ_CATEGORY_0", "11");
            PlayerPrefs.Save();
            Launch(Scenes.Quiz);
            Do("tap Start");
            Assert.Contains("Choose a category\n[General knowledge]\n[Back]", View());
            Do("tap General knowledge");
            // With "11" stored, levels 1 and 2 show done, level 3 is the next playable one and
            // level 4 is locked; the pager reads 2/5 with a forward arrow.
            Assert.Contains("Levels\n[1 done]  [2 done]  [3 next]  4 locked\n2/5\n>\n", View());

            // With every level cleared and the last page full, the list opens on that last page.
            PlayerPrefs.SetString("QUIZ_CATEGORY_0", "1111");
            PlayerPrefs.Save();
            Launch(Scenes.Quiz);
            // Set after Launch but before the list is built, so the category holds four levels,
            // matching the four characters stored.
            CategoryLibrary.instance.categories[0].itemCount = 4;
            Do("tap Start", "tap General knowledge");
            Assert.Contains("Levels\n[1 done]  [2 done]  [3 done]  [4 done]\n4/4\n[Back]", View());
        }

        [Fact]
        public void AWrongChoiceLosesAndARightOneWins()
        {
            Launch(Scenes.Quiz);
            Do("tap Start", "tap General knowledge", "tap 1");
            Assert.Contains("Which planet is known as the Red Planet?\n[Venus]\n[Mars]\n[Jupiter]\n[Saturn]\n", View());
            Do("tap Venus");
            Assert.Contains("[Venus ✘]\n[Mars]\n[Jupiter]\n[Saturn]\nWrong answer\n[Retry]\n[Leave]\n", View());
            // A retry video closed before its end gives no retry.
            AndroidJavaObject.answers["showRewardedVideoAd"] = true;
            Do("tap Retry");
            // Dismissing by hand before the one-second wait closes the video early, so the
            // wrong-answer screen must stay as it was.
            BridgeManager.instance.OnRewardedVideoAdDismissed();
            Do("wait 1");
            Assert.Contains("[Venus ✘]\n[Mars]\n[Jupiter]\n[Saturn]\nWrong answer\n[Retry]\n[Leave]\n", View());
            // With the queued answers cleared, the next Retry resets the question at once.
            AndroidJavaObject.answers.Clear();
            Do("tap Retry");
            Assert.EndsWith("Red Planet?\n[Venus]\n[Mars]\n[Jupiter]\n[Saturn]\n", View());

            Do("tap Mars");
            Assert.Contains("[Mars ✔]\n[Jupiter]\n[Saturn]\nWell done!\n+20\n[Description 5]\n[Next]", View());
            // Clearing the first level stores the progress string "1".
            Assert.Equal("1", PlayerPrefs.GetString("QUIZ_CATEGORY_0", string.Empty));
            Do("tap Description 5");
            Assert.Contains("Description\nIron oxide on its surface gives Mars its red colour.\n[Close]", View());
            Do("tap Close", "tap Next", "wait 2");
            Assert.Contains("[515]\n[Pause]\nHow many continents are there on Earth?", View());
            // The +20 award shows both in the coin label and in COINS.
            Assert.Equal(515f, PlayerPrefs.GetFloat("COINS", 0));

            // A cleared level pays no award when replayed.
            Do("tap Pause", "tap Leave", "tap Close", "tap 1", "tap Mars");
            Assert.Contains("[Mars ✔]\n[Jupiter]\n[Saturn]\nWell done!\n[Description 5]", View());
            Do("tap Next", "wait 2");
            Assert.Equal(515f, PlayerPrefs.GetFloat("COINS", 0));

            // Without an ad bridge the next level starts with no interstitial.
            Do("tap Pause", "tap Leave", "tap Close", "tap 1");
            StageManager stage = Find<StageManager>("Stage");
            // These private fields are looked up by name, so renaming minAdsStage or adsRound in
            // StageManager makes GetField return null and this line throw.
            typeof(StageManager).GetField("minAdsStage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stage, 0);
            typeof(StageManager).GetField("adsRound", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(stage, 1);
            UnityEngine.Object.Destroy(BridgeManager.instance.gameObject);
            Do("tap Mars", "tap Next", "wait 2");
            Assert.Contains("How many continents are there on Earth?", View());
        }

        [Fact]
        public void TodaysSignInAwardIsClaimedOnce()
        {
            StartDateServer();
            Launch(Scenes.Quiz);
            Do("tap Sign in (!)");
            string screen = View();
            // A fresh profile opens on day 1, worth +10; the claim below is checked as a COINS
            // total of 510 and today's date in the last-sign-in key.
            Assert.Contains("Daily sign-in\n1\n+10\nopen\n2\n+20\nlocked\n", screen);
            Assert.Contains("7\n+100\nopen\n[Claim]\n[Close]", screen);
            Do("tap Claim", "wait 1");
            Assert.DoesNotContain("Daily sign-in", View());
            Assert.Equal(510f, PlayerPrefs.GetFloat("COINS", 0));
            Assert.Equal(Today, PlayerPrefs.GetString("LAST_SINGIN_DAY_KEY", string.Empty));

            // On the same day, day 1 reads claimed and Claim appears as plain text rather than a
            // button.
            Do("tap Sign in");
            screen = View();
            Assert.Contains("Daily sign-in\n1\n+10\nclaimed\n", screen);
            Assert.Contains("\nClaim\n[Close]", screen);

            // With no notifier enabled a claim still closes the panel.
            PlayerPrefs.SetString("LAST_SINGIN_DAY_KEY", "20261101");
            PlayerPrefs.Save();
            Launch(Scenes.Quiz);
            // The Notifier is destroyed before the taps, so the claim's closing path runs without
            // it.
            UnityEngine.Object.Destroy(Find<Notifier>("SignIn"));
            Do("tap Sign in (!)", "tap Claim", "wait 1");
            Assert.DoesNotContain("Daily sign-in", View());
        }

        [Fact]
        public void SignInWithTheDateServerDownOffersTheNetworkSettings()
        {
            Launch(Scenes.Quiz);
            Do("tap Sign in (!)");
            // The dialog's Settings button is reached by the label Confirm. The setupNetwork()
            // call is checked with Screen rather than View, because View cuts the text at the
            // first "  * ".
            Assert.EndsWith("Claim\n[Close]\nCannot get today's date. Please check the network.\n[Settings]\n[Cancel]\n", View());
            Do("tap Confirm");
            Assert.Contains("setupNetwork()", Screen());
        }

        [Fact]
        public void CanSignFollowsTheLastSignInDate()
        {
            Launch(Scenes.Quiz);
            SigninPanelController panel = Find<SigninPanelController>("Signin");
            // With no sign-in prefs stored, any date can be signed.
            Assert.True(panel.CanSign("20261213"));

            PlayerPrefs.SetInt("SINGIN_HISTORY_KEY", 2);
            PlayerPrefs.SetString("LAST_SINGIN_DAY_KEY", "20261212");
            Assert.True(panel.CanSign("20261213"));
            // After two signed days, Initialize marks index 3 active and index 2 claimed.
            panel.Initialize("20261213");
            Assert.True(panel.dailyControllers[3].activeFlag.activeSelf);
            Assert.True(panel.dailyControllers[2].claimedFlag.activeSelf);
            // The day of the last sign-in cannot be signed again, while a later day can, even
            // after a gap.
            Assert.False(panel.CanSign("20261212"));
            Assert.True(panel.CanSign("20261215"));

            // A week's run starts over.
            PlayerPrefs.SetInt("SINGIN_HISTORY_KEY", 6);
            // A history of 6 wraps the run back to index 0, with Claim enabled.
            panel.Initialize("20261213");
            Assert.True(panel.dailyControllers[0].activeFlag.activeSelf);
            Assert.True(panel.claimButton.interactable);

            // A null date refuses signing.
            Assert.False(panel.CanSign(null));
        }

        [Fact]
        public void TheMainPanelButtonsAndLeavingEachScreen()
        {
            Launch(Scenes.Quiz);
            Do("tap Settings");
            Assert.Contains("Sound: on\n[Close]", View());
            Do("tap Close", "tap More games", "tap Like us");
            // Screen keeps the reported URL opening, which View would cut off.
            string screen = Screen();
            Assert.Contains("open url: https://example.com/more-games", screen);
            Assert.Contains("Like us? Follow our page!\n[Close]", screen);
            Do("tap Close", "tap About us");
            Assert.Contains("A small word game studio.", View());
            Do("tap Close", "tap Start", "tap General knowledge", "tap 1", "tap Pause", "tap Leave");
            // Leaving from the pause menu returns to the level list with level 1 still next, since
            // nothing was cleared.
            Assert.Contains("Levels\n[1 next]", View());
            Do("tap Close", "tap Back");
            Assert.Contains("Choose a category", View());
            Do("tap Back");
            Assert.StartsWith("Quiz\n", View());
        }
    }
}
