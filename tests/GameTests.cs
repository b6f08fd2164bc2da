/*
 * Drives the Loading, Start, Help and Game scenes through Play's text commands, such as wait,
 * click, trace, show and answer. It checks the UI text, the saved high score, player level and
 * tips, and the ad hooks. Each test opens a fresh Play; tests that need saved values call Restart
 * and go on with the Play it returns, disposing it themselves. Play.Exam reaches a Game board and
 * SolveAll finishes it, while the ad stubs' FillForTest calls decide when a video or interstitial
 * is ready.
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What the Loading, Start, Help and Game scenes do, played through the host's commands.
/// </summary>
public class GameTests
{
    [Fact]
    public void LoadingFillsItsBarAsTheBooksLoadThenStartOpens()
    {
        using (Play play = new Play())
        {
            Image bar = GameObject.Find("Slider").GetComponent<Image>();
            // One second into loading, the bar must be partly filled, neither empty nor full.
            Engine.Run(1f);
            Assert.InRange(bar.fillAmount, 0.1f, 0.9f);
            Assert.Contains("== scene Start ==", play.Do("wait 2"));
            // Loading again and returning to Start must not add a second BackgroundParticle, as
            // the Single check shows.
            Application.LoadLevel("Loading");
            Assert.Contains("== scene Start ==", play.Do("wait 3"));
            Assert.Single(Object.FindObjectsOfType<BackgroundParticle>());
        }
    }

    [Fact]
    public void StartShowsTheRankTheTitleItsProgressAndAShortQuote()
    {
        Play play = new Play();
        play.Do("wait 4");
        // With no high score saved the record reads as none, and the name shows the lowest rank.
        Assert.Equal("最高纪录：暂无", play.Text("HighScore"));
        Assert.Equal("才疏学浅", play.Text("PlayerName"));
        // A score of 96 must read as the top rank, and player level 15 must change the name and
        // fill a quarter of the Start bar.
        GameManager.Instance.HighScore = 96;
        DataManager.Instance.PlayerLevelNum = 15;
        play = play.Restart();
        play.Do("wait 4");
        Assert.Equal("最高纪录：状元", play.Text("HighScore"));
        Assert.Equal("碌碌无为", play.Text("PlayerName"));
        Assert.Equal(0.25f, GameObject.Find("Slider").GetComponent<Image>().fillAmount, 3);
        // The quote is 1 to 58 characters, and its author line starts with a dash pair and is not
        // the fallback author.
        Assert.InRange(play.Text("Quote").Length, 1, 58);
        Assert.StartsWith("——", play.Text("QuoteAuthor"));
        Assert.NotEqual("——佚名", play.Text("QuoteAuthor"));
        play.Dispose();
    }

    [Fact]
    public void AnExamOfTwentyEntriesEndsInTheScoreScreenThenStartShowsTheNewRank()
    {
        using (Play play = new Play())
        {
            // On a first run Exam passes through Help; Skip then Confirm leave it for Game.
            Assert.Contains("== scene Help ==", play.Do("wait 4", "click Exam"));
            Assert.Contains("== scene Game ==", play.Do("click Skip", "click Confirm"));
            MestoryModel[] entries = GameManager.Instance.levelModel[0].Mestories;
            Assert.Equal(20, entries.Length);
            // Each exam entry must come from one of these seven books.
            string[] seven = { DataManager.cyTitle, DataManager.szjTitle, DataManager.jcscTitle, DataManager.dzgTitle, DataManager.czbshjTitle, DataManager.gzbshjTitle, DataManager.gstsscTitle };
            Assert.All(entries, entry => Assert.Contains(seven, book => DataManager.Instance.levelDict[book].Any(level => level.Mestories.Contains(entry))));
            play.SolveAll();
            // A perfect exam scores 100, sets a new record with the top rank and adds 10 to a
            // player level that started at 0.
            Assert.Contains("Score: 新纪录\n状元", play.Do("show"));
            Assert.Equal(100, GameManager.Instance.HighScore);
            Assert.Equal(10, DataManager.Instance.PlayerLevelNum);
            Assert.Contains("== scene Start ==", play.Do("wait 3"));
            play.Do("wait 3");
            Assert.Equal("最高纪录：状元", play.Text("HighScore"));
        }
    }

    [Fact]
    public void AnExamNoBetterThanTheHighScoreKeepsItButStillAddsPoints()
    {
        using (Play play = new Play())
        {
            play.Exam();
            // A high score above the exam's 100 stays, yet the player level still gains 10.
            GameManager.Instance.HighScore = 101;
            play.SolveAll();
            Assert.Equal("状元", play.Text("Score"));
            Assert.Equal(101, GameManager.Instance.HighScore);
            Assert.Equal(10, DataManager.Instance.PlayerLevelNum);
        }
    }

    [Fact]
    public void TheGameSceneSlidesInAndOnlyThenTakesInput()
    {
        using (Play play = new Play())
        {
            // With the tutorial flag cleared, Exam goes straight to Game without Help.
            GameManager.Instance.IsNeedHelp = 0;
            play.Do("wait 4");
            GameObject.Find("Exam").GetComponent<Button>().onClick.Invoke();
            // At 0.46 s Game is active while UIRoot is still off to the left, and Tip cannot be
            // clicked yet; the later click after the slide uses one of ten tips.
            Engine.Run(0.46f);
            Assert.Equal("Game", SceneManager.activeSceneName);
            Assert.True(GameObject.Find("UIRoot").transform.position.x < 0);
            Assert.Contains("no button Tip", play.Do("click Tip"));
            Assert.Contains("TipLabel: 使用提示(9)", play.Do("click Tip", "show"));
        }
    }

    [Fact]
    public void ARightTraceFillsItsRowAndAWrongOneBringsTheTilesBackAsAMiss()
    {
        using (Play play = new Play())
        {
            play.Exam();
            MestoryMap map = Play.Find<MestoryMap>();
            List<string> traces = Play.Traces();
            // Traces() gives one trace command per answer, and its second word is that answer's
            // first tile.
            string firstTile = traces[0].Split(' ')[1];
            // Tracing only the first tile is a miss: TipClickCount reads 1 and every question cell
            // is back at scale 1.
            play.Do("trace " + firstTile);
            Assert.Equal(1, Play.Find<GameController>().TipClickCount);
            Assert.All(map.questionCells, tile => Assert.Equal(1f, tile.GetComponent<QuestionCell>().background.transform.localScale.x, 3));
            string board = play.Do(traces[0], "show");
            Assert.Contains("answer 1: " + string.Join(" ", map.answer1String.ToCharArray()), board);
            // Cells marked '&' are the filled ones plus those in neither answer; e.g. with 16
            // cells and answers of 4 and 4, 8 lie outside, so 12 marked minus 8 leaves 4, the
            // first answer's length.
            Assert.Equal(map.answer1String.Length, map.questionCells.Count(tile => tile.GetComponent<QuestionCell>().QuestionChar == '&') - (map.questionCells.Count - map.answer1String.Length - map.answer2String.Length));
            play.Do(traces[1]);
            // After both answers are traced, currentIndex moves on to 2.
            Assert.Equal(2, map.currentIndex);
        }
    }

    [Fact]
    public void TipRevealsTheNextSlotAndOpensTheShopWhenNoneAreLeft()
    {
        using (Play play = new Play())
        {
            play.Exam();
            // The first Tip reveals the first character of answer 1, leaves the rest as slots and
            // drops the count from 10 to 9.
            string board = play.Do("click Tip", "show");
            Assert.Contains("TipLabel: 使用提示(9)", board);
            Assert.Contains("answer 1: " + Play.Find<MestoryMap>().answer1String[0] + " _", board);
            // With no tips left, Tip opens the shop instead.
            DataManager.Instance.Tips = 0;
            play.Do("click Tip");
            Assert.NotNull(GameObject.Find("ShopPanel"));
        }
    }

    [Fact]
    public void TappingAnAnswerShowsItsTitleAuthorRevealedCharactersAndExplanation()
    {
        using (Play play = new Play())
        {
            play.Exam();
            MestoryModel entry = GameManager.Instance.levelModel[0].Mestories[0];
            play.Do("click Tip", "answer 1");
            Assert.Equal(string.Join("\n", entry.Title.ToCharArray()), play.Text("DesTitle"));
            // The author line appears only when the entry has one; after a tip a four-character
            // word shows its first character and three "_ " slots.
            string author = entry.Author == null ? "" : "[作者]：" + entry.Author + "\n";
            string slots = entry.Word[0] + " " + string.Concat(Enumerable.Repeat("_ ", entry.Word.Length - 1));
            Assert.Equal(author + slots + "\n[释义]：" + entry.Description + "\n", play.Text("DesText"));
        }
    }

    [Fact]
    public void ResetRebuildsTheFirstBoardAndBackLeavesTheExamForStart()
    {
        using (Play play = new Play())
        {
            play.Exam();
            MestoryMap map = Play.Find<MestoryMap>();
            play.Do(Play.Traces().ToArray());
            Assert.Equal(2, map.currentIndex);
            play.Do("click Reset");
            Assert.Equal(0, map.currentIndex);
            Assert.Equal(map.data.mestories[0].Word, map.answer1String);
            Assert.False(map.answer1Complete);
            Assert.Contains("== scene Start ==", play.Do("click Back"));
        }
    }

    [Fact]
    public void TheShopOffersNoVideoUntilOneIsReadyThenWatchingItAddsTwoTips()
    {
        using (Play play = new Play())
        {
            play.Exam();
            Transform panel = Play.Find<UIAction>().shopAlert.transform;
            // The panel is moved off its place to check that opening the shop brings its Content
            // back onto the panel's position.
            panel.localPosition = new Vector3(0, 2, 0);
            // With no ad loaded, WatchAd only shows the not-ready message and the count stays at
            // 10.
            play.Do("click Shop", "click WatchAd");
            Assert.Equal(panel.position, panel.Find("Content").position);
            Assert.Equal("当前还剩下10个提示。", play.Text("shopAlertLabel"));
            Assert.Equal("暂无广告视频，请稍后再试", play.Text("alertTip"));
            // Filling the rewarded video and waiting a frame changes the message; watching adds 2
            // tips, and an Advertisement video filled afterwards adds 2 more.
            RewardBasedVideoAd.Instance.FillForTest();
            play.Do("wait 0");
            Assert.Equal("观看广告视频，即可免费获得", play.Text("alertTip"));
            play.Do("click WatchAd");
            Assert.Equal("当前还剩下12个提示。", play.Text("shopAlertLabel"));
            Assert.Equal("使用提示(12)", play.Text("TipLabel"));
            Advertisement.FillForTest("video");
            play.Do("click WatchAd");
            Assert.Equal("使用提示(14)", play.Text("TipLabel"));
        }
    }

    [Fact]
    public void SoundAndLanguageSwitchAndAreKeptAfterARestart()
    {
        Play play = new Play();
        play.Do("wait 4", "click Setting");
        Assert.Equal("关", play.Text("SoundLabel"));
        // The language the toggle should switch to, worked out before the click from the current
        // one.
        int language = 1 - GameManager.Instance.Language;
        string output = play.Do("click Sound", "click Language");
        // Exactly one output line starts with sound, so the toggle reports once.
        Assert.Single(output.Split('\n'), line => line.StartsWith("sound"));
        // The first pass checks right after the clicks and the second after a restart, showing
        // both settings are saved.
        for (int start = 0; start < 2; start++)
        {
            Assert.Equal("开", play.Text("SoundLabel"));
            Assert.Equal(language == 1 ? "繁体" : "简体", play.Text("LanguageLabel"));
            // Every Text in the scene must use the font of the chosen language.
            Font font = language == 1 ? GameManager.Instance.ChineseSimpleFont : GameManager.Instance.ChineseTWFont;
            Assert.All(Object.FindObjectsOfType<Text>(), text => Assert.Same(font, text.font));
            play = play.Restart();
            play.Do("wait 4", "click Setting");
        }
        play.Dispose();
    }

    [Fact]
    public void SettingsRatePrintsTheStoreAndHelpReturnsToStart()
    {
        using (Play play = new Play())
        {
            play.Do("wait 4", "click Setting");
            // Rate shows up in the output as an open command with the store details link.
            Assert.Contains("open market://details?id=com.example.wordpuzzle", play.Do("click Rate"));
            Assert.Contains("== scene Help ==", play.Do("click Help"));
            Assert.Contains("== scene Start ==", play.Do("click Skip", "click Confirm"));
        }
    }

    [Fact]
    public void TheTutorialTurnsItsPagesThenOpensTheSceneAfterHelp()
    {
        using (Play play = new Play())
        {
            // Cancel on the skip prompt closes it and stays in the tutorial.
            play.Do("wait 4", "click Exam", "click Skip", "click Cancel");
            Assert.Null(GameObject.Find("CancelPanel"));
            // Page4 hides HelpOne; Go then opens Game, the scene chosen before Help, and clears
            // IsNeedHelp.
            play.Do("click Page2", "click Page3", "click Page4");
            Assert.Null(GameObject.Find("HelpOne"));
            Assert.Contains("== scene Game ==", play.Do("click Go"));
            Assert.Equal(0, GameManager.Instance.IsNeedHelp);
        }
    }

    [Fact]
    public void ATraceLeavesTrailSpritesThatAreReusedOnceFaded()
    {
        using (Play play = new Play())
        {
            play.Exam();
            string[] tiles = Play.Traces()[0].Split(' ');
            // A trace over the answer's first two tiles leaves two trail sprites.
            string trace = "trace " + tiles[1] + " " + tiles[2];
            GameObject trails = GameObject.Find("SwipeEffect");
            play.Do(trace);
            Assert.Equal(2, trails.GetComponentsInChildren<SpriteRenderer>().Length);
            // The sprites are gone after a zero wait but kept as inactive children, so the next
            // trace reuses them and the count with inactive ones is still 2.
            play.Do("wait 0");
            Assert.Empty(trails.GetComponentsInChildren<SpriteRenderer>());
            play.Do(trace);
            Assert.Equal(2, trails.GetComponentsInChildren<SpriteRenderer>(true).Length);
        }
    }

    [Fact]
    public void AGameSceneLongAfterTheLastInterstitialShowsOneOnlyWhenOneIsReady()
    {
        using (Play play = new Play())
        {
            // After 150 seconds with no interstitial ready, the Game scene opens without one.
            play.Do("wait 150");
            string output = play.Exam();
            Assert.Contains("== scene Game ==", output);
            Assert.DoesNotContain("interstitial", output);
            play.Do("click Back");
            InterstitialAd.FillForTest();
            // Once one is ready it is shown; right after, even a filled one is held back until
            // another 150 seconds pass.
            Assert.Contains("interstitial shown", play.Exam());
            play.Do("click Back");
            InterstitialAd.FillForTest();
            Assert.DoesNotContain("interstitial", play.Exam());
            play.Do("click Back", "wait 150");
            Assert.Contains("interstitial shown", play.Exam());
        }
    }
}
