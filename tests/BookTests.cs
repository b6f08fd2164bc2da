/*
 * Checks the book data that DataManager builds when it loads. Each title in bookTitles needs an
 * update delegate and levels that hold entries. The paged books, cy and lyxep share their first
 * level titles, and the paged books end with a whole-text level. Progress saved through
 * levelUpdateFunc is checked after Play.Restart, which is how a later session sees it. The last
 * test loads a second DataManager from the shipped TextAssets, with the three paged books
 * rewritten by WithHeading, and compares its level descriptions with the unchanged instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The ten books as DataManager loads them from the shipped files.
/// </summary>
public class BookTests
{
    /// <summary>
    /// These three books end in a whole-text level, which the tests reach both as Last() and as
    /// index 3.
    /// </summary>
    static readonly string[] pagedBooks = { DataManager.dzgTitle, DataManager.szjTitle, DataManager.qzwTitle };

    [Fact]
    public void AllTenBooksLoadFromTheShippedFiles()
    {
        using (Play play = new Play())
        {
            // A zero wait still lets loading run; the checks below expect loadProgress to have
            // reached exactly 1.
            play.Do("wait 0");
            DataManager data = DataManager.Instance;
            Assert.Equal(1f, data.loadProgress, 4);
            Assert.NotEmpty(data.mrmy.data);
            foreach (string title in DataManager.bookTitles)
            {
                Assert.True(data.levelUpdateFunc.ContainsKey(title));
                Assert.All(data.levelDict[title], level => Assert.NotEmpty(level.Mestories));
            }
            // Besides the paged books, the cy and lyxep books start with these same three level
            // titles.
            foreach (string title in pagedBooks.Concat(new[] { DataManager.cyTitle, DataManager.lyxepTitle }))
                Assert.Equal(new[] { "壹", "貳", "叁" }, data.levelDict[title].Take(3).Select(level => level.Title));
            // Indexes 9, 10, 19 and 21 are levels ten, eleven, twenty and twenty-two, so this
            // checks how titles past nine are built from two and three characters.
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
            // Index 20 holds two entries and the final level, index 21, holds one, so the last
            // levels keep only what is left rather than a full set.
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
        // Restart hands back a new Play, so the variable is reassigned, and the test disposes the
        // last one itself instead of using a using block.
        play = play.Restart();
        play.Do("wait 0");
        foreach (string title in pagedBooks)
        {
            // Index 3 is the whole-text level: unlocked once index 2 is done, but not learned
            // until it is finished itself.
            LevelModel whole = DataManager.Instance.levelDict[title][3];
            Assert.False(whole.IsLocked);
            Assert.False(whole.IsLearned);
            // Marking index 3 complete is what must make it learned after the next restart.
            DataManager.Instance.levelUpdateFunc[title](3);
        }
        play = play.Restart();
        play.Do("wait 0");
        foreach (string title in pagedBooks)
            Assert.True(DataManager.Instance.levelDict[title][3].IsLearned);
        play.Dispose();
    }

    [Fact]
    public async Task AHeadingRowWithNoPageIsPassedOverInThePagedBooks()
    {
        using (Play play = new Play())
        {
            play.Do("wait 0");
            DataManager shipped = DataManager.Instance;
            GameObject holder = new GameObject("Books");
            // The holder stays inactive so the new component does not wake before its TextAsset
            // fields are filled in; activating it below starts its load.
            holder.SetActive(false);
            DataManager data = holder.AddComponent<DataManager>();
            // Copies every public TextAsset field from the loaded instance, so the new component
            // reads the shipped files except the three replaced next.
            foreach (FieldInfo field in typeof(DataManager).GetFields().Where(f => f.FieldType == typeof(TextAsset)))
                field.SetValue(data, field.GetValue(shipped));
            data.dzgJson = WithHeading(data.dzgJson);
            data.szjJson = WithHeading(data.szjJson);
            data.qzwJson = WithHeading(data.qzwJson);
            // Instance is cleared before activation, so the new component wakes with no
            // DataManager instance set.
            DataManager.Instance = null;
            holder.SetActive(true);
            // The engine runs one second on a worker task, and the race with a ten-second delay
            // makes a stuck load fail the test instead of hanging it.
            Task load = Task.Run(() => Engine.Run(1f));
            Assert.Same(load, await Task.WhenAny(load, Task.Delay(10000)));
            Assert.Equal(1f, data.loadProgress, 4);
            foreach (string title in pagedBooks)
                Assert.Equal(shipped.levelDict[title].Select(level => level.desContent), data.levelDict[title].Select(level => level.desContent));
        }
    }

    // The book with a heading row, one with no page, put before its second page.
    static TextAsset WithHeading(TextAsset book)
    {
        // Book text is decrypted with AvoEx.AesEncryptor and parsed; the entries are in its data
        // array.
        JsonNode json = JsonNode.Parse(AvoEx.AesEncryptor.Decrypt(book.text));
        JsonArray entries = json["data"].AsArray();
        // The heading row has a Title but no Page and goes directly before the first entry whose
        // Page is "2".
        entries.Insert(entries.IndexOf(entries.First(entry => (string)entry["Page"] == "2")), new JsonObject { ["Title"] = "入则孝" });
        // The edited JSON is encrypted again with AES-CBC and PKCS7 padding and Base64 encoded, so
        // the load path can decrypt it like a shipped file.
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.ASCII.GetBytes("WordPuzzleKey128");
            byte[] text = aes.EncryptCbc(Encoding.UTF8.GetBytes(json.ToJsonString()), Encoding.ASCII.GetBytes("WordPuzzleIV0128"), PaddingMode.PKCS7);
            return new TextAsset(Convert.ToBase64String(text));
        }
    }
}
