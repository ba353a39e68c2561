/*
 * Plays the idiom-chain game in the JieLong scene through its main panel, categories, stage lists,
 * the slot-and-tile board, hints, the winning panel and the notebook, checking the rendered text
 * and the saved progress. Progress lives in three PlayerPrefs keys. JL_CATEGORY_0 holds one '1'
 * per stage reached in the first category, JL_CATEGORY_0_n counts the idioms cleared in stage n,
 * and NOTEBOOK is a comma-terminated list of ids of the idioms met. Tests seed these keys and save
 * them before Launch to start from a given state. Coin amounts follow fixed prices seen in the
 * asserts: a hint costs 10, a description 5 and a stage unlock 100, and each first win pays 10.
 */
using System.Globalization;
using System.Linq;
using Example;
using TeltaNix.JieLong;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The idiom-chain game, played from its start as the example plays it.
    /// </summary>
    public class JieLongTests : SceneTest
    {
        const string Hint = "tap Hint (10 coins)";

        /// <summary>
        /// Writes the pref file at once, so the scene launched next starts from the seeded value.
        /// </summary>
        static void Seed(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        void OpenStage(string stage)
        {
            Do("tap Start", "tap Idiom chains", "tap " + stage, "tap Go");
        }

        /// <summary>
        /// Fills the three open slots of the current idiom with hints and collects the award.
        /// </summary>
        void WinWithHints()
        {
            // Three hints cost 30 and the win pays 10, so each call lowers the balance by 20.
            Do(Hint, Hint, Hint, "tap Next", "wait 2");
        }

        [Fact]
        public void LaunchShowsTheLocalizedMainPanelAndStartsTheServices()
        {
            Launch(Scenes.JieLong);
            string screen = Screen();
            Assert.StartsWith("Idiom Chain\nChain the idioms\n[Start]\n[Notebook]\n[Settings]", screen);
            // The bridge calls made at launch appear in the screen text. initProducts gets each
            // product id followed by '|'.
            Assert.Contains("initAds()", screen);
            Assert.Contains("initProducts(coins_500|coins_1200|)", screen);
            Assert.Contains("initGameServices()", screen);

            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Launch(Scenes.JieLong);
            Assert.StartsWith("成语接龙\n一条龙接到底\n[开始]\n[成语本]", Screen());
        }

        [Fact]
        public void StartShowsOneButtonPerCategory()
        {
            Launch(Scenes.JieLong);
            Do("tap Start");
            string screen = Screen();
            Assert.Contains("Choose a category\n[Idiom chains]  [Long chains]\n[Back]", screen);
            Assert.DoesNotContain("[Start]", screen);
        }

        [Fact]
        public void TheStageListShowsEachStageByItsState()
        {
            Seed("JL_CATEGORY_0", "1");
            // Stage 0 is reached and all three of its idioms are cleared, so it shows done. Stage
            // 1 is next, stage 2 must be bought and stage 3 is locked.
            PlayerPrefs.SetInt("JL_CATEGORY_0_0", 3);
            PlayerPrefs.Save();
            Launch(Scenes.JieLong);
            Do("tap Start", "tap Idiom chains");
            Assert.Contains("[一心一意 done]  [大？？？ next]  长？？？ to buy  画？？？ locked\n1/2\n>\n", Screen());
            // Run returns what the step printed. A stage that must be bought but is not next is
            // plain text, not a button.
            Assert.Equal("no button 长？？？\n", player.Run("tap 长？？？"));

            // A stage opened but not finished shows its idiom with no flag.
            PlayerPrefs.SetInt("JL_CATEGORY_0_0", 1);
            PlayerPrefs.Save();
            Launch(Scenes.JieLong);
            Do("tap Start", "tap Idiom chains");
            Assert.Contains("[一心一意]  [大？？？ next]", Screen());

            // With every stage cleared and the last page full, the list opens on that last page.
            Seed("JL_CATEGORY_0", "1111");
            Launch(Scenes.JieLong);
            // This cuts the category to four stages, one full page as page one shows, to reach the
            // full-last-page case.
            JLCategoryLibrary.instance.categories[0].itemCount = 4;
            Do("tap Start", "tap Idiom chains");
            Assert.Contains("\n1/1\n[Back]", Screen());
        }

        [Fact]
        public void SwipesPageThroughTheStagesAndTheNotebook()
        {
            // Ids 118 down to 101, eighteen in all, each followed by a comma. 101 is 一心一意, as the
            // save after a first win shows.
            Seed("NOTEBOOK", string.Join(",", Enumerable.Range(101, 18).Reverse()) + ",");
            Launch(Scenes.JieLong);
            // "drag 900 100" pages forward and "drag 100 900" back. Past either end, the page
            // stays where it is.
            Do("tap Start", "tap Idiom chains", "drag 900 100");
            Assert.Contains("人？？？ locked  后？？？ locked\n2/2\n<\n[Back]", Screen());
            Do("drag 900 100");
            Assert.Contains("2/2\n<\n", Screen());
            Do("drag 100 900", "drag 100 900");
            Assert.Contains("[一？？？ next]  大？？？ locked  长？？？ to buy  画？？？ locked\n1/2\n>\n", Screen());

            Do("tap Back", "tap Back", "tap Notebook");
            string screen = Screen();
            // The notebook shows ids in their saved order, and these eighteen make two pages, the
            // last holding 102 and 101.
            Assert.StartsWith("[500]\nNotebook\n[心花怒放]  [上下一心]", screen);
            Assert.Contains("[大显身手]  [发扬光大]\n1/2\n>\n", screen);
            Do("drag 900 100");
            Assert.Contains("Notebook\n[意气风发]  [一心一意]\n2/2\n<\n", Screen());
        }

        [Fact]
        public void TilesFillTheSlotsAndTheRightIdiomWins()
        {
            Launch(Scenes.JieLong);
            OpenStage("一？？？");
            string screen = Screen();
            Assert.Contains("一？？？\n只有一个心眼，没有别的考虑。\n[一]  [Slot]  [Slot]  [Slot]\n", screen);
            // Screen row index 5 is the tile row, after the coins, Pause, the clue, its meaning
            // and the slots. It offers 24 tiles.
            Assert.Equal(24, screen.Split('\n')[5].Split("  ").Length);

            // A filled slot tapped gives its tile back; an empty slot tapped is filled next.
            Do("tap 心");
            Assert.Contains("[一]  [心]  [Slot]  [Slot]", Screen());
            Do("tap 心", "tap Slot#3");
            Assert.Contains("[一]  [Slot]  [▼]  [Slot]", Screen());
            Do("tap 一#2", "tap 心", "tap 一#3");
            screen = Screen();
            Assert.Contains("[一]  [心]  [一]  [一]", screen);
            // All four slots are filled as 一心一一, which is wrong, so a wrong sound plays and
            // nothing is won.
            Assert.Contains("sound: wrong", screen);
            Assert.DoesNotContain("Well done!", screen);

            // Swapping the last 一 for 意 completes 一心一意. The win pays +10, submits a leaderboard
            // total of 1, marks the stage reached with one idiom cleared, and notes id 101.
            Do("tap 一#3", "tap 意");
            screen = Screen();
            Assert.Contains("Well done!\n+10\n", screen);
            Assert.Contains("submitScore(1)", screen);
            Assert.Equal("1", PlayerPrefs.GetString("JL_CATEGORY_0", string.Empty));
            Assert.Equal(1, PlayerPrefs.GetInt("JL_CATEGORY_0_0", 0));
            Assert.Equal("101,", PlayerPrefs.GetString("NOTEBOOK", string.Empty));
        }

        [Fact]
        public void HintFillsTheFirstWrongSlotOrOffersTheShop()
        {
            // 25 coins pay for two hints and leave 5, too few for a third.
            PlayerPrefs.SetFloat("COINS", 25);
            PlayerPrefs.Save();
            Launch(Scenes.JieLong);
            OpenStage("一？？？");
            // The hint puts 心 where 意 was wrongly placed: 25 − 10 = 15.
            Do("tap 意", Hint);
            string hinted = Screen();
            Assert.Contains("[15]\n", hinted);
            Assert.Contains("[一]  [心]  [Slot]  [Slot]", hinted);
            // The tile the hint replaced is back among the tiles.
            Assert.Contains("[意]", hinted);

            // The tile the player put in a later slot is taken from there.
            Do("tap 心", "tap Slot#4", "tap 心", Hint);
            // 15 − 10 = 5, and the hint moved 心 from slot four back to slot two.
            Assert.Contains("[5]\n[Pause]\n一？？？\n只有一个心眼，没有别的考虑。\n[一]  [心]  [Slot]  [Slot]\n", Screen());

            Do(Hint);
            string screen = Screen();
            Assert.Contains("[一]  [心]  [Slot]  [Slot]", screen);
            // Screen goes on past the view, so only the text before the first "  * " is matched.
            Assert.EndsWith("Not enough coins.\n[Shop]\n[Cancel]\n", screen.Split("  * ")[0]);
            // A refused hint spends nothing.
            Assert.Equal(5f, PlayerPrefs.GetFloat("COINS", 0));
            Do("tap Shop");
            Assert.Contains("Shop\n[500 coins $0.99]", Screen());
        }

        [Fact]
        public void TheWinningPanelCollectsTheAwardAndPlaysTheNextIdiom()
        {
            Launch(Scenes.JieLong);
            OpenStage("一？？？");
            Do(Hint, Hint, Hint);
            string screen = Screen();
            Assert.Contains("Well done!\n+10\n[Description 5]\n[Next]\n[Leave]", screen);
            Do("tap Description 5");
            Assert.Contains("Description\n一心一意\n【解释】 / 只有一个心眼，没有别的考虑。 / 【示例】 / 全心全意，一心一意为人民服务。 / 【同义词】 / 全心全意 / 【反义词】 / 三心二意\n[Close]", Screen());
            Do("tap Close", "tap Next", "wait 2");
            // 500 − 3 × 10 for hints − 5 for the description + 10 award = 475.
            Assert.Equal(475f, PlayerPrefs.GetFloat("COINS", 0));
            Do("tap Go");
            // The next idiom starts with 意, the last character of the one won, shown after it.
            Assert.Contains("[475]\n[Pause]\n一心一意 / 意？？？\n形容精神振奋，气概豪迈。\n[意]  [Slot]", Screen());

            // Double is offered only while a rewarded video is ready.
            AndroidJavaObject.answers["isRewardedVideoAdReady"] = true;
            Do(Hint, Hint, Hint);
            Assert.Contains("+10\n[Double it (video)]\n", Screen());
        }

        [Fact]
        public void TheEndOfAChainOrLeavingReturnsToTheRefreshedList()
        {
            Launch(Scenes.JieLong);
            OpenStage("一？？？");
            WinWithHints();
            Do("tap Go");
            WinWithHints();
            Do("tap Go");
            WinWithHints();
            // Three won idioms end stage 0's chain and return to the list, now showing stage 0
            // done and stage 1 next.
            Assert.Contains("Stages\n[一心一意 done]  [大？？？ next]", Screen());

            Do("tap 大？？？", "tap Go", Hint, Hint, Hint, "tap Leave");
            string screen = Screen();
            // Leaving after one of stage 1's three idioms keeps it unfinished, shown by its idiom
            // alone, with stage 2 next to buy. A promotion window opens over the list.
            Assert.Contains("Stages\n[一心一意 done]  [大显身手]  [长？？？ next to buy]", screen);
            Assert.EndsWith("Try our other games!\n[Close]\n", screen.Split("  * ")[0]);
        }

        [Fact]
        public void AStageThatMustBeBoughtUnlocksOnlyWithTheCoins()
        {
            Seed("JL_CATEGORY_0", "11");
            PlayerPrefs.SetFloat("COINS", 50);
            PlayerPrefs.Save();
            Launch(Scenes.JieLong);
            Do("tap Start", "tap Idiom chains", "tap 长？？？");
            // Stage 2 is next and must be bought, so tapping it offers the unlock for 100.
            Assert.EndsWith("Unlock this stage for 100 coins?\n[Buy]\n[Cancel]\n", View());
            Do("tap Buy");
            Assert.Contains("[长？？？ next to buy]", Screen());
            // 50 is short of 100, so Buy changes neither the stage nor the balance.
            Assert.Equal(50f, PlayerPrefs.GetFloat("COINS", 0));

            PlayerPrefs.SetFloat("COINS", 500);
            PlayerPrefs.Save();
            Launch(Scenes.JieLong);
            Do("tap Start", "tap Idiom chains", "tap 长？？？", "tap Buy");
            // 500 − 100 = 400, and stage 2 becomes next.
            Assert.Contains("[400]\nStages\n[一心一意]  [大显身手]  [长？？？ next]", Screen());
            Do("tap 长？？？", "tap Go");
            Assert.Contains("长？？？\n形容经历了很多年月。", Screen());
        }

        [Fact]
        public void PauseResumeAndTheTargetPanel()
        {
            Launch(Scenes.JieLong);
            Do("tap Start", "tap Idiom chains", "tap 一？？？");
            // A stage shows its target panel before play, and Go starts it.
            Assert.Equal("Complete the idiom that starts with the last character of the one before.\n[Go]\n", View());
            Do("tap Go", "tap Pause");
            Assert.EndsWith("Paused\n[Resume]\n[Leave]\n", View());
            Do("tap Resume");
            // Resume brings back the board, which ends with the hint button.
            Assert.EndsWith("[Hint (10 coins)]\n", View());
        }

        [Fact]
        public void TheNotebookShowsTheIdiomsMetNewestFirst()
        {
            Launch(Scenes.JieLong);
            Do("tap Notebook");
            // An empty notebook shows no page indicator.
            Assert.Equal("[500]\nNotebook\n[Back]\n", View());

            Do("tap Back");
            OpenStage("一？？？");
            WinWithHints();
            Do("tap Go");
            WinWithHints();
            // Leave opens the promotion window, which is closed here before backing out to the
            // main panel.
            Do("tap Go", "tap Pause", "tap Leave", "tap Close", "tap Back", "tap Back", "tap Notebook");
            Assert.Contains("Notebook\n[意气风发]  [一心一意]\n1/1\n", Screen());
            Do("tap 一心一意");
            // Tapping a noted idiom opens its description over the notebook.
            Assert.Contains("[Back]\n一心一意\n【解释】 / 只有一个心眼", Screen());
            Do("tap Close");
            Assert.DoesNotContain("【解释】", Screen());
            Do("tap Back");
            Assert.StartsWith("Idiom Chain", Screen());

            // What is saved comes back after a relaunch, newest first.
            Launch(Scenes.JieLong);
            Do("tap Notebook");
            Assert.Contains("[意气风发]  [一心一意]", Screen());
        }

        [Fact]
        public void TheMainPanelButtonsAndLeavingTheLists()
        {
            Launch(Scenes.JieLong);
            Do("tap Settings");
            Assert.Contains("Sound: on\n[Close]", Screen());
            Do("tap Close", "tap Leaderboard", "tap More games", "tap Like us");
            string screen = Screen();
            // Leaderboard, More games and Like us go to the bridge, a URL and a window in turn.
            Assert.Contains("showLeaderboard(0)", screen);
            Assert.Contains("open url: https://example.com/more-games", screen);
            Assert.Contains("Like us? Follow our page!\n[Close]", screen);
            Do("tap Close", "tap About us");
            Assert.Contains("A small word game studio.\n[Close]", Screen());
            Do("tap Close", "tap Start", "tap Idiom chains", "tap Back");
            Assert.Contains("Choose a category", Screen());
            Do("tap Back");
            Assert.StartsWith("Idiom Chain\nChain the idioms\n[Start]", Screen());
        }

        [Fact]
        public void TheBackKeyQuits()
        {
            Launch(Scenes.JieLong);
            // quitRequested is the flag that Application.Quit sets in this engine.
            Do("back");
            Assert.True(Engine.quitRequested);
        }

        [Fact]
        public void ReplaysCountOnceAndTheLeaderboardTotalSurvivesARelaunch()
        {
            Launch(Scenes.JieLong);
            OpenStage("一？？？");
            WinWithHints();
            Do("tap Go");
            WinWithHints();
            Do("tap Go");
            Do(Hint, Hint, Hint);
            // submitScore sends the running total of idioms cleared: 3 after the whole first
            // stage.
            Assert.Contains("submitScore(3)", Screen());
            Do("tap Next", "wait 2");

            // A finished stage starts again from its first idiom, and pays nothing.
            Do("tap 一心一意", "tap Go", Hint, Hint, Hint);
            string screen = Screen();
            // There is no +10 line: a replayed stage pays nothing, submits no score and leaves
            // saved progress as it was.
            Assert.Contains("Well done!\n[Description 5]", screen);
            Assert.DoesNotContain("submitScore", screen);
            Assert.Equal("1", PlayerPrefs.GetString("JL_CATEGORY_0", string.Empty));
            Assert.Equal(3, PlayerPrefs.GetInt("JL_CATEGORY_0_0", 0));

            Launch(Scenes.JieLong);
            OpenStage("大？？？");
            Do(Hint, Hint, Hint);
            // The total of 3 survives the relaunch, so stage 1's first idiom submits 4.
            Assert.Contains("submitScore(4)", Screen());
        }
    }
}
