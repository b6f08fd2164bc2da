using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The ten books as DataManager loads them from the shipped files.
/// </summary>
public class BookTests
{
    static readonly string[] pagedBooks = { DataManager.dzgTitle, DataManager.szjTitle, DataManager.qzwTitle };

    [Fact]
    public void AllTenBooksLoadFromTheShippedFiles()
    {
        using (Play play = new Play())
        {
            play.Do("wait 0");
            DataManager data = DataManager.Instance;
            Assert.Equal(1f, data.loadProgress, 4);
            Assert.NotEmpty(data.mrmy.data);
            foreach (string title in DataManager.bookTitles)
            {
                Assert.True(data.levelUpdateFunc.ContainsKey(title));
                Assert.All(data.levelDict[title], level => Assert.NotEmpty(level.Mestories));
            }
            foreach (string title in pagedBooks.Concat(new[] { DataManager.cyTitle, DataManager.lyxepTitle }))
                Assert.Equal(new[] { "壹", "貳", "叁" }, data.levelDict[title].Take(3).Select(level => level.Title));
            Assert.Equal(new[] { "壹拾", "壹拾壹", "貳拾", "貳拾貳" }, new[] { 9, 10, 19, 21 }.Select(i => data.levelDict[DataManager.cyTitle][i].Title));
            foreach (string title in pagedBooks)
                Assert.Equal("全文", data.levelDict[title].Last().Title);
        }
    }

    [Fact]
    public void TheLastIdiomLevelHoldsOnlyTheIdiomsLeft()
    {
        using (Play play = new Play())
        {
            play.Do("wait 0");
            List<LevelModel> levels = DataManager.Instance.levelDict[DataManager.cyTitle];
            Assert.Equal(22, levels.Count);
            Assert.Equal(2, levels[20].Mestories.Length);
            Assert.Equal("塞翁失马", Assert.Single(levels[21].Mestories).Word);
        }
    }

    [Fact]
    public void TheWholeTextUnlocksAfterTheLastPageAndIsLearnedOnceComplete()
    {
        Play play = new Play();
        play.Do("wait 0");
        foreach (string title in pagedBooks)
            DataManager.Instance.levelUpdateFunc[title](2);
        play = play.Restart();
        play.Do("wait 0");
        foreach (string title in pagedBooks)
        {
            LevelModel whole = DataManager.Instance.levelDict[title][3];
            Assert.False(whole.IsLocked);
            Assert.False(whole.IsLearned);
            DataManager.Instance.levelUpdateFunc[title](3);
        }
        play = play.Restart();
        play.Do("wait 0");
        foreach (string title in pagedBooks)
            Assert.True(DataManager.Instance.levelDict[title][3].IsLearned);
        play.Dispose();
    }
}
