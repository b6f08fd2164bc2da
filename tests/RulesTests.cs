/*
 * Checks the tips counter, the progress and title bands of player points, and the rank names for
 * exam scores; each test gets its own data folder, and tests run one at a time because they share
 * the process environment.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules behind tips, ranks and titles, each read from PlayerPrefs in a fresh folder.
/// </summary>
public class RulesTests
{
    public RulesTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "wordpuzzle-" + Guid.NewGuid()));
        Engine.Restart();
    }

    [Fact]
    public void TipsReadZeroWhenTheCountIsChangedBehindTheCheck()
    {
        DataManager data = new DataManager();
        Assert.Equal(10, data.Tips);
        data.Tips = 3;
        Assert.Equal(3, data.Tips);
        // Writing this PlayerPrefs key directly, past the Tips setter, makes Tips read 0 rather
        // than 30.
        PlayerPrefs.SetInt("ssfsddfwer20", 30);
        Assert.Equal(0, data.Tips);
    }

    [Fact]
    public void PlayerProgressAndTitleFollowTheBandsAndStopAfterTheLast()
    {
        DataManager data = new DataManager();
        int total = DataManager.levelsStandar.Sum();
        // At the full total, progress reads 1 and the last title stays.
        int[] points = { 0, 9, 10, 29, 30, total - 1, total };
        // Progress is the fraction through the current band: 9 gives 0.9 of the first 10, 29 gives
        // 19/20 of the band from 10 to 30, and the last band is 8200 wide.
        float[] progress = { 0f, 0.9f, 0f, 0.95f, 0f, 8199f / 8200f, 1f };
        string[] names = { "才疏学浅", "才疏学浅", "碌碌无为", "碌碌无为", "寒腹短识", "大智若愚", "大智若愚" };
        for (int i = 0; i < points.Length; i++)
        {
            data.PlayerLevelNum = points[i];
            Assert.Equal(progress[i], data.PlayerLevelProgress, 4);
            Assert.Equal(names[i], data.PlayerNames);
        }
    }

    [Theory]
    [InlineData(96, "状元")]
    [InlineData(95, "榜眼")]
    [InlineData(90, "探花")]
    [InlineData(85, "进士")]
    [InlineData(80, "会员")]
    [InlineData(76, "贡士")]
    [InlineData(60, "解元")]
    [InlineData(55, "亚元")]
    [InlineData(50, "举人")]
    [InlineData(40, "秀才")]
    [InlineData(20, "童生")]
    [InlineData(0, "童生")]
    [InlineData(-1, "暂无")]
    public void HighNameChangesJustAboveEachThreshold(int score, string name)
    {
        // Scores of 0 and 20 share the lowest name; only -1 gives the placeholder.
        Assert.Equal(name, new GameManager().HighName(score));
    }
}
