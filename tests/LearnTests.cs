/*
 * Plays learn mode from Start through LearnSelect, SubSelect and Game, and checks what a solved
 * level saves: the book's complete level index, the next level's lock, player level and tips.
 * Saved prepares a game with the tutorial done and a book's progress set through levelUpdateFunc,
 * then restarts, so the returned Play opens at Start with that state loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Learn mode: a book from LearnSelect, its levels in SubSelect, each level played in Game.
/// </summary>
public class LearnTests
{
    // A fresh game with the tutorial done and the saved progress given, opened at Start.
    static Play Saved(string book, int completeLevel)
    {
        Play play = new Play();
        play.Do("wait 0");
        GameManager.Instance.IsNeedHelp = 0;
        // completeLevel is the index of the last finished level; -1 leaves none finished.
        DataManager.Instance.levelUpdateFunc[book](completeLevel);
        play = play.Restart();
        play.Do("wait 4");
        return play;
    }

    [Fact]
    public void SolvingALevelSavesTheBookGrantsPointsAndATipThenOpensTheNext()
    {
        using (Play play = new Play())
        {
            play.Do("wait 4", "click Learn", "click 成语");
            Assert.Contains("== scene Help ==", play.Do("click Level1"));
            play.Do("click Skip", "click Confirm");
            // Solving level 1 stores index 0, unlocks the next level, adds 1 to player level and 1
            // tip to the starting 10; after 3 s Game opens again with SelectIndex 1.
            play.SolveAll();
            Assert.Equal(0, DataManager.Instance.CyCompleteLevel);
            Assert.False(GameManager.Instance.levelModel[1].IsLocked);
            Assert.Equal(1, DataManager.Instance.PlayerLevelNum);
            Assert.Equal(11, DataManager.Instance.Tips);
            Assert.Contains("== scene Game ==", play.Do("wait 3"));
            Assert.Equal(1, GameManager.Instance.SelectIndex);
        }
    }

    [Fact]
    public void AfterABooksLastLevelSubSelectOpens()
    {
        // With index 2 done, Level4 is the whole text; no level follows it, so SubSelect opens
        // after it is solved.
        using (Play play = Saved(DataManager.qzwTitle, 2))
        {
            play.Do("click Learn", "click 千字文", "click Level4");
            Assert.Equal("全文", GameManager.Instance.GetCurrentModel().Title);
            play.SolveAll();
            Assert.Contains("== scene SubSelect ==", play.Do("wait 3"));
        }
    }

    [Fact]
    public void DesOnTheCompleteScreenShowsTheLevelAndHoldsItUntilHome()
    {
        using (Play play = Saved(DataManager.cyTitle, -1))
        {
            play.Do("click Learn", "click 成语", "click Level1");
            play.SolveAll();
            // Des on the complete screen holds back the timed move to the next level until Home is
            // clicked.
            play.Do("click Des");
            Assert.Equal("成\n语", play.Text("DesTitle"));
            Assert.Equal(GameManager.Instance.levelModel[0].desContent, play.Text("DesText"));
            Assert.DoesNotContain("== scene", play.Do("wait 4"));
            Assert.Contains("== scene Game ==", play.Do("click Home"));
            Assert.Equal(1, GameManager.Instance.SelectIndex);
        }
    }

    [Fact]
    public void StartedAgainSubSelectShowsTheLevelsDoneAsLearnedAndTheNextUnlocked()
    {
        Play play = Saved(DataManager.cyTitle, -1);
        play.Do("click Learn", "click 成语", "click Level1");
        play.SolveAll();
        play = play.Restart();
        play.Do("wait 4", "click Learn", "click 成语");
        LevelCell[] cells = Object.FindObjectsOfType<LevelCell>();
        // One cell for each of the 22 cy levels: only the first is learned and shows its icon, and
        // the first two are enabled.
        Assert.Equal(22, cells.Length);
        Assert.Equal(new[] { true, false, false }, cells.Take(3).Select(cell => cell.Icon.enabled));
        Assert.Equal(new[] { true, true, false }, cells.Take(3).Select(cell => cell.EnableForeImg.enabled));
        Assert.Equal(new[] { "壹", "貳", "叁" }, cells.Take(3).Select(cell => cell.Title.text));
        // cells[6], the seventh cell, already takes the colors[1] set.
        Assert.Equal(LevelCell.colors[1].MidColor, cells[6].MidBg.color);
        play.Dispose();
    }

    [Fact]
    public void ALockedLevelOpensNothingAndBackStepsOutToStart()
    {
        using (Play play = Saved(DataManager.cyTitle, -1))
        {
            play.Do("click Learn", "click 成语");
            // Level3 is still locked, so clicking it changes no scene.
            Assert.DoesNotContain("== scene", play.Do("click Level3"));
            Assert.Contains("== scene Game ==", play.Do("click Level1"));
            Assert.Contains("== scene SubSelect ==", play.Do("click Back"));
            Assert.Contains("== scene LearnSelect ==", play.Do("click Back"));
            Assert.Contains("== scene Start ==", play.Do("click Back"));
        }
    }

    [Fact]
    public void ReplayingALevelGrantsNothingAgainForTheLearnedOneAfterIt()
    {
        // With index 1 already saved, replaying level 1 and then level 2 grants nothing, leaving
        // player level at 0 and tips at 10.
        using (Play play = Saved(DataManager.cyTitle, 1))
        {
            play.Do("click Learn", "click 成语", "click Level1");
            play.SolveAll();
            Assert.Contains("== scene Game ==", play.Do("wait 3"));
            play.SolveAll();
            Assert.Equal(0, DataManager.Instance.PlayerLevelNum);
            Assert.Equal(10, DataManager.Instance.Tips);
        }
    }
}
