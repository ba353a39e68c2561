/*
 * Drives the JieLong scene through scripted taps and typed text, then checks three things: the
 * coin counter and windows in the rendered text, the calls sent to the Android bridge, and the
 * COINS and NEWBIE_GIFT_KEY prefs. Launching a second time inside a test starts over the saved
 * prefs, which is how the tests check persistence. The coin button's label is the balance, so a
 * tap such as "tap 500" or "tap 800" depends on the balance at that moment.
 */
using System.Globalization;
using Example;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Coins, shop, newbie gift and windows, which both games share.
    /// </summary>
    public class CoinTests : SceneTest
    {
        void OpenGift()
        {
            // Start, then the coin button (500 at a fresh start) opens the shop, whose Newbie gift
            // entry opens the code window.
            Do("tap Start", "tap 500", "tap Newbie gift");
        }

        [Fact]
        public void CoinsStartAt500RollAndAreSavedAcrossRestarts()
        {
            Launch(Scenes.JieLong);
            OpenGift();
            Do("type GiftCode " + Scenes.GiftCode);
            player.settle = 0.05f;
            Do("tap Claim");
            int shown = int.Parse(Find<CurrencyManager>("CurrencyManager").currencyText.text);
            // With the shorter settle the counter is read mid-roll, so it shows a number strictly
            // between the old 500 and the new 800.
            Assert.InRange(shown, 501, 799);
            Do("wait 1");
            Assert.StartsWith("[800]\n", View());

            Launch(Scenes.JieLong);
            Do("tap Start", "tap Idiom chains", "tap 一？？？", "tap Go");
            player.settle = 0.05f;
            Do("tap Hint (10 coins)");
            // A hint costs 10, so the roll heads from 800 to 790 and shows 791 to 799 on the way.
            Assert.InRange(int.Parse(Find<CurrencyManager>("CurrencyManager").currencyText.text), 791, 799);
            Do("wait 1");
            Assert.StartsWith("[790]\n", View());
            Assert.Equal(790f, PlayerPrefs.GetFloat("COINS", 0));

            // An earning during a roll joins it.
            CurrencyManager.instance.Earn(100, false);
            CurrencyManager.instance.Earn(50, false);
            Do("wait 1");
            // 790 + 100 + 50 = 940 once the roll settles.
            Assert.StartsWith("[940]\n", View());
        }

        [Fact]
        public void BuyingCoinsReachesTheBillingStandInWhichAnswersUnpaid()
        {
            Launch(Scenes.JieLong);
            Do("tap Start", "tap 500");
            Assert.Contains("Shop\n[500 coins $0.99]\n[1200 coins $1.99]\n[Newbie gift]\n[Close]\n", View());
            Do("tap 500 coins $0.99");
            string screen = Screen();
            Assert.Contains("[Purchase failed.]\n", screen);
            // The shop calls buy on the bridge's current activity with the product id. With the
            // bridge answering unpaid, the failure message shows.
            Assert.Contains("android: currentActivity.buy(coins_500)", screen);
            Assert.StartsWith("[500]\n", screen);
            // A default of -1 tells an absent key from a saved balance: nothing was saved since
            // launch.
            Assert.Equal(-1f, PlayerPrefs.GetFloat("COINS", -1));
        }

        [Fact]
        public void TransactionUpdatesShowTheirMessageAndCreditOnlyTheProductBought()
        {
            Launch(Scenes.JieLong);
            // Making buy answer true leaves the shop waiting on a transaction, shown as
            // Purchasing....
            AndroidJavaObject.answers["buy"] = true;
            StoreManager store = StoreManager.instance;
            Do("tap Start", "tap 500", "tap 1200 coins $1.99");
            Assert.Contains("\nPurchasing...\n", View());
            // An update with a status code but no product changes nothing.
            store.OnTransactionUpdated("0");
            Assert.Contains("\nPurchasing...\n", View());

            // A success for coins_500 while coins_1200 is being bought shows the message but
            // credits nothing.
            store.OnTransactionUpdated("0|coins_500");
            Do("wait 1");
            Assert.Contains("[Purchase succeeded.]", View());
            Assert.StartsWith("[500]\n", View());
            Do("tap 1200 coins $1.99");
            store.OnTransactionUpdated("0|coins_1200");
            Do("wait 1");
            Assert.StartsWith("[1700]\n", View());

            // Status 1 is a failed purchase and 3 a failed restore. Neither credits anything, so
            // the balance stays 1700.
            store.OnTransactionUpdated("1|coins_1200");
            Assert.Contains("[Purchase failed.]", View());
            store.OnTransactionUpdated("3|coins_1200");
            Assert.Contains("[Restore failed.]", View());
            Assert.Equal(1700f, PlayerPrefs.GetFloat("COINS", 0));
            // A restore success credits its product with no purchase pending: 1700 + 1200 = 2900.
            store.OnTransactionUpdated("2|coins_1200");
            Assert.Contains("[Restore succeeded.]", View());
            Assert.Equal(2900f, PlayerPrefs.GetFloat("COINS", 0));
        }

        [Fact]
        public void TheNewbieGiftIsClaimedOnceWithTheRightCode()
        {
            Launch(Scenes.JieLong);
            OpenGift();
            Assert.Contains("Enter your gift code\n{GiftCode: }\n[Claim]\n[How to get a code]\n[Close]\n", View());
            Do("tap Claim");
            Assert.EndsWith("Wrong gift code.\n[TapToClose]\n", View());
            Do("tap TapToClose", "type GiftCode newbie2026", "tap Claim");
            Assert.EndsWith("Gift claimed!\n[TapToClose]\n", View());
            Assert.Equal(800f, PlayerPrefs.GetFloat("COINS", 0));

            // Once NEWBIE_GIFT_KEY is 1, the window opens straight on the already-claimed notice,
            // and Claim behind it gives the same answer.
            Do("tap TapToClose", "tap 800", "tap Newbie gift");
            Assert.EndsWith("The gift has been claimed already.\n[TapToClose]\n", View());
            Do("tap TapToClose", "tap Claim");
            Assert.EndsWith("The gift has been claimed already.\n[TapToClose]\n", View());
            Assert.Equal(1, PlayerPrefs.GetInt("NEWBIE_GIFT_KEY", 0));

            Do("tap TapToClose", "tap How to get a code");
            Assert.EndsWith("Follow our page to get a gift code.\n[Open the page]\n[Close]\n", View());
            Do("tap Open the page");
            Assert.Contains("open url: https://example.com/gift-code", Screen());

            // Under zh-CN the help is split into two steps with Next and Previous buttons, where
            // English shows one page.
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            Launch(Scenes.JieLong);
            Do("tap 开始", "tap 800", "tap 新手礼包", "tap TapToClose", "tap 如何获得礼包码");
            Assert.EndsWith("第一步：打开我们的主页。\n[下一步]\n[关闭]\n", View());
            Do("tap 下一步");
            Assert.EndsWith("第二步：在置顶帖中找到礼包码。\n[上一步]\n[打开主页]\n[关闭]\n", View());
        }

        [Fact]
        public void WindowsShowLocalizedTextsAndCancelDoesNothing()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            PlayerPrefs.SetFloat("COINS", 0);
            PlayerPrefs.Save();
            Launch(Scenes.JieLong);
            Do("tap 开始", "tap Idiom chains", "tap 一？？？", "tap 开始", "tap 提示（10金币）");
            Assert.EndsWith("金币不足。\n[去商店]\n[取消]\n", View());
            // Cancel spends nothing and opens no shop: the game screen ends with its hint button
            // again.
            Do("tap 取消");
            Assert.EndsWith("[提示（10金币）]\n", View());
        }
    }
}
