/*
 * Loads the app's study content and keeps the player's progress. At startup a single persistent
 * instance decrypts ten bundled JSON text assets on background threads through Thread Ninja
 * coroutines. Nine of them are cut into ordered lists of LevelModel, each holding MestoryModel
 * items, and stored in levelDict under a book title; the tenth becomes a pool of daily quotes.
 * Each loader reads its saved completion index from PlayerPrefs on the main thread, parses off it,
 * then returns to the main thread to publish its levels, register a progress-raising callback in
 * levelUpdateFunc and add its share to loadProgress. Tips, the point total PlayerLevelNum and the
 * rank derived from it are also persisted in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using CielaSpike;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this stays the single instance
    /// that carries over scene loads.
    /// </summary>
    public static DataManager Instance;

    /// <summary>
    /// Parallel to levelNames: entry i is the number of points that rank i spans, so rank
    /// boundaries are running sums (10, 30, 60, ...). Both arrays hold 31 entries and must stay the
    /// same length, since PlayerNames indexes levelNames with the position found in this array.
    /// </summary>
    public static int[] levelsStandar = { 10, 20, 30, 40, 80, 90, 100, 110, 220, 230, 240, 250, 500, 510, 520, 530, 1000, 1010, 1020, 1030, 2030, 2100, 2200, 2300 , 4000, 4100, 4200, 4300, 8000, 8100, 8200};
    public static string[] levelNames = { "才疏学浅", "碌碌无为", "寒腹短识", "挈瓶之知", "樗栎庸材", "略识之无", "浅尝辄止", "独学寡闻", "季孟之间", "学而不厌", "牛角挂书", "悬梁刺骨", "废寝忘食", "囊萤映雪", "孜孜不倦", "学以致用", "十年寒窗", "博闻强识", "通文达理", "胸有丘壑", "出口成章", "博学多才", "载酒问字", "立地书橱", "陆海潘江", "曾经沧海", "学富五车", "饱学之士", "道山学海", "通今博古", "大智若愚" };

    // 加载项数量
    public float loadCount = 10.0f;

    /// <summary>
    /// These titles are the keys of levelDict and levelUpdateFunc and the Title of most generated
    /// MestoryModel entries, so renaming one changes every lookup that uses it.
    /// </summary>
    public static string cyTitle = "成语";
    public static string jcscTitle = "基础诗词";
    public static string dzgTitle = "弟子规";
    public static string szjTitle = "三字经";
    public static string qzwTitle = "千字文";
    public static string lyxepTitle = "论语·学而篇";
    public static string czbshjTitle = "初中诗文合辑";
    public static string gzbshjTitle = "高中诗文合辑";
    public static string gstsscTitle = "古诗·唐诗·宋词";

    /// <summary>
    /// Static initializers run in textual order, so this array must stay below the title fields;
    /// placed above them it would be filled with nulls.
    /// </summary>
    public static string[] bookTitles = { cyTitle, jcscTitle, dzgTitle, szjTitle, qzwTitle, lyxepTitle, czbshjTitle, gzbshjTitle, gstsscTitle };
    /// <summary>
    /// Filled once per book by the loaders, always on the main thread. A book's list is absent
    /// until its loader finishes, and a second Add for the same title would throw, which the
    /// singleton check in Awake prevents.
    /// </summary>
    public Dictionary<string, List<LevelModel>> levelDict = new Dictionary<string, List<LevelModel>>();
    
    /// <summary>
    /// Per-book callbacks that store a reported completion index only when it is higher than the
    /// saved one, so saved progress never moves backwards.
    /// </summary>
    public Dictionary<string, Action<int>> levelUpdateFunc = new Dictionary<string, Action<int>>();

    //Json
    public TextAsset mrmyJson;
    /// <summary>
    /// Encrypted JSON assets assigned in the inspector; Awake reads .text from each one, so every
    /// field must be set before the object wakes.
    /// </summary>
    public TextAsset cyJson;
    public TextAsset dzgJson;
    public TextAsset jcscJson;
    public TextAsset szjJson;
    public TextAsset qzwJson;
    public TextAsset lyJson;
    public TextAsset czbshjJson;
    public TextAsset gzbshjJson;
    public TextAsset poetryJson;

    //初始荣誉数量
    public int PlayerLevelNum
    {
        // Kept in PlayerPrefs with a default of 0; PlayerLevelProgress and PlayerNames both derive
        // the rank from this total.
        set { PlayerPrefs.SetInt("wer3324", value); }
        get { return PlayerPrefs.GetInt("wer3324", 0); }
    }

    

    /// <summary>
    /// Each of the ten loaders adds 1/loadCount when it finishes, so with loadCount at 10 this
    /// climbs in steps of 0.1 towards 1; loadCount must match the number of loaders started in
    /// Awake.
    /// </summary>
    public float loadProgress = 0.0f;
    public BookModel<MRMYModel> mrmy;

    /// <summary>
    /// Runs the singleton check first and starts the loaders only for the surviving instance, so no
    /// book is loaded or registered twice.
    /// </summary>
    private void Awake()
    {
        // A duplicate created by reloading the scene removes itself before it touches Instance or
        // starts any loader.
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        
        DontDestroyOnLoad(this.gameObject);
        Instance = this;

        // Seeds Unity's generator from the clock so RandomMRMY picks differ per launch; the cast
        // keeps only the low 32 bits of the tick count.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        // Each StartCoroutineAsync runs its loader on a background thread; the loaders run
        // concurrently and may finish in any order. The asset text is read here on the main thread
        // and passed in as a plain string.
        this.StartCoroutineAsync(DeserializedMRMY(mrmyJson.text));
        this.StartCoroutineAsync(DeserializedCY(cyJson.text));
        this.StartCoroutineAsync(DeserializedDZG(dzgJson.text));
        this.StartCoroutineAsync(DeserializedJCSC(jcscJson.text));
        this.StartCoroutineAsync(DeserializedSZJ(szjJson.text));
        this.StartCoroutineAsync(DeserializedQZW(qzwJson.text));
        this.StartCoroutineAsync(DeserializedLY(lyJson.text));
        this.StartCoroutineAsync(DeserializedCZBS(czbshjJson.text));
        this.StartCoroutineAsync(DeserializedGZBS(gzbshjJson.text));
        this.StartCoroutineAsync(DeserializedPoetry(poetryJson.text));

    }

    
    /// <summary>
    /// Only decrypts and parses the quote collection into mrmy; it builds no levels and registers
    /// nothing in levelDict or levelUpdateFunc.
    /// </summary>
    IEnumerator DeserializedMRMY(string jsonText)
    {
        // Runs on the background thread started in Awake; mrmy stays null until this assignment
        // completes, and RandomMRMY returns null while it is.
        mrmy = JsonUtility.FromJson<BookModel<MRMYModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        // Switches to the main thread before touching loadProgress, so the shared counter is only
        // changed there.
        yield return Ninja.JumpToUnity;
        loadProgress += 1.0f / loadCount;
    }

    // 成语
    public int CyCompleteLevel
    {
        // Holds the zero-based index of the highest completed idiom level; the default -1 means
        // none is complete.
        set { PlayerPrefs.SetInt("萨芬水电费", value); }
        get { return PlayerPrefs.GetInt("萨芬水电费", -1); }
    }
    /// <summary>
    /// Builds the idiom levels by slicing the parsed entries into consecutive groups whose size
    /// grows with the level number.
    /// </summary>
    IEnumerator DeserializedCY(string jsonText)
    {
        // PlayerPrefs is read on the main thread, then the coroutine jumps back to the background
        // for the decryption and parsing.
        yield return Ninja.JumpToUnity;
        var completeLevel = this.CyCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<CYModel> cy = JsonUtility.FromJson<BookModel<CYModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> cyLevels = new List<LevelModel>();
        cyLevels.Clear();
        int totalCount = cy.data.Length;
        int count = 0;
        int sum = 0;
        int step = 1;
        // With no entries the loop never runs, and an empty list is still registered under
        // cyTitle.
        while (sum < totalCount)
        {
            LevelModel level = new LevelModel();
            level.Title = this.IntToChinese(count + 1);
            // count is the zero-based level index. With completeLevel at -1, level 0 is unlocked
            // and not learned, and level 1 is locked because 0 > -1; once completeLevel is 0,
            // level 0 is learned and level 1 unlocks.
            level.IsLearned = count <= completeLevel;
            level.IsLocked = (count - 1) > completeLevel;
            // The array is trimmed to the entries left, so a final short group leaves no empty
            // slots; for example, 3 remaining entries with step 5 give an array of 3.
            level.Mestories = new MestoryModel[Math.Min(step, totalCount - sum)];
            level.desTitle = cyTitle;
            level.desContent = string.Empty;
            for (int index = sum; index < sum + step && index < totalCount; index++)
            {
                CYModel m = cy.data[index];
                MestoryModel mestory = new MestoryModel();
                mestory.Title = cyTitle;
                mestory.Word = m.Title;
                mestory.Description = m.Description;
                mestory.Author = null;
                level.Mestories[index - sum] = mestory;
                // desContent collects each idiom with its explanation, separated by blank lines,
                // as the text shown for the whole level.
                level.desContent += m.Title + "\n[释义]：" + m.Description + "\n\n";
            }
            cyLevels.Add(level);
            sum += step;
            count++;

            // The step for the next level grows with the level count: levels 1-20 hold 1 idiom
            // each, levels 21-50 hold 2, and so on up to 14 per level from level 1601. The last
            // level can be shorter: it holds only the idioms that are left.
            if (count < 20)
                step = 1;
            else if (count < 50)
                step = 2;
            else if (count < 100)
                step = 3;
            else if (count < 200)
                step = 4;
            else if (count < 400)
                step = 5;
            else if (count < 600)
                step = 6;
            else if (count < 800)
                step = 7;
            else if (count < 1000)
                step = 8;
            else if (count < 1300)
                step = 9;
            else if (count < 1600)
                step = 10;
            else
                step = 14;
        }
        // Publishing, callback registration and the progress step all happen back on the main
        // thread, so the shared dictionaries are only written there.
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(cyTitle, cyLevels);
        // The lambda reads and writes CyCompleteLevel at call time, not the value read when
        // loading started.
        this.levelUpdateFunc.Add(cyTitle, (obj) => { if (obj > this.CyCompleteLevel) this.CyCompleteLevel = obj;});
        loadProgress += 1.0f / loadCount;
    }

    // 弟子规
    public int DZGCompleteLevel
    {
        set { PlayerPrefs.SetInt("萨芬水电费建材市场对这个", value); }
        get { return PlayerPrefs.GetInt("萨芬水电费建材市场对这个", -1); }
    }
    /// <summary>
    /// Builds one level per page number, plus a closing level that holds every phrase of the text.
    /// </summary>
    IEnumerator DeserializedDZG(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.DZGCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<DZGModel> jsonModel = JsonUtility.FromJson<BookModel<DZGModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = jsonModel.data.Length;
        int sum = 0;
        string wholeContent = string.Empty;
        LevelModel maxLevel = new LevelModel();
        List<MestoryModel> maxMestory = new List<MestoryModel>();
        int maxPage = 0;
        string maxContent = string.Empty;
        // Entries with a nonzero Page start a level. The following entries with the same page
        // number are appended as further lines. Entries whose Page is 0 or cannot be parsed, such
        // as a heading row, are passed over.
        while (sum < totalCount)
        {
            DZGModel dzg = jsonModel.data[sum];
            int page = 0;
            int.TryParse(dzg.Page, out page);
            if (page != 0)
            {
                sum++;
                LevelModel level = new LevelModel();
                // Lock state comes from the page number, not from the position in the list: page p
                // is level index p-1, so page 1 starts unlocked and page p opens once index p-2 is
                // complete.
                level.IsLearned = page - 1 <= completeLevel;
                level.IsLocked = (page - 1 - 1) > completeLevel;
                level.Title = IntToChinese(page);
                // The first row of the page supplies the opening line; the inner loop appends the
                // Title of each directly following row with the same page number and stops at the
                // first row with another page.
                wholeContent = dzg.Title + "\n";
                while (sum < totalCount)
                {
                    DZGModel dzgEX = jsonModel.data[sum];
                    int pageEX = 0;
                    int.TryParse(dzgEX.Page, out pageEX);
                    if (pageEX == page)
                    {
                        sum++;
                        wholeContent += dzgEX.Title + "\n";
                    }
                    else
                    {
                        break;
                    }
                }
								level.desTitle = dzgTitle;
								// Each space- or newline-separated phrase becomes one item; empty
								// pieces from consecutive separators or the trailing newline are
								// removed.
								List<string> words = new List<string>(wholeContent.Split(new char[] { ' ', '\n' }));
                words.RemoveAll(obj => obj.Length == 0);
                // maxContent gathers each page's text, without its explanation, for the closing
                // level.
                maxContent += wholeContent;
                level.Mestories = new MestoryModel[words.Count];
								// Only dzg, the first row of the page, supplies the explanation;
								// Content of the rows appended above is not used, and every phrase
								// item of the page shares this one text.
								level.desContent = wholeContent + "\n[释义]：" + dzg.Content;
                for (int i = 0; i < words.Count; i++)
                {
                    MestoryModel mestory = new MestoryModel();
                    mestory.Title = dzgTitle;
                    mestory.Word = words[i];
                    mestory.Description = dzg.Content;
                    mestory.Author = null;
                    level.Mestories[i] = mestory;
                    maxMestory.Add(mestory);
                }
                levels.Add(level);
            }
            else
            {
                sum++;
                continue;
            }
            // Records the page of the most recently built level, which is the last paged row
            // rather than the largest number. With no paged rows it stays 0 and the closing level
            // is the only one.
            maxPage = page;
        }
        // The closing 全文 level gathers every phrase from all pages. Its index is maxPage: it
        // unlocks once the last page is complete and is learned once itself is complete.
        levels.Add(maxLevel);
        maxLevel.Title = "全文";
        maxLevel.desTitle = dzgTitle;
        maxLevel.desContent = maxContent;
        maxLevel.IsLearned = (maxPage <= completeLevel);
        maxLevel.IsLocked = (maxPage - 1 > completeLevel);
        maxLevel.Mestories = maxMestory.ToArray();
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(dzgTitle, levels);
        this.levelUpdateFunc.Add(dzgTitle, (obj) => { if (obj > this.DZGCompleteLevel) this.DZGCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }

    // 基础诗词
    public int JCSCCompleteLevel
    {
        set { PlayerPrefs.SetInt("萨芬水电费建材市场", value); }
        get { return PlayerPrefs.GetInt("萨芬水电费建材市场", -1); }
    }
    /// <summary>
    /// Builds one level per poem, pairing each line of the poem text with the matching segment of
    /// the translation.
    /// </summary>
    IEnumerator DeserializedJCSC(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.JCSCCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<JCSCModel> jcsc = JsonUtility.FromJson<BookModel<JCSCModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> jcscLevels = new List<LevelModel>();
        jcscLevels.Clear();
        int totalCount = jcsc.data.Length;
        int sum = 0;
        while (sum < totalCount)
        {
            JCSCModel model = jcsc.data[sum];
            // Lines are split at full-width punctuation, '$' and newlines, while the translation
            // is split only at '$', so the source data must mark one '$' segment per line.
            List<string> words = new List<string>(model.Content.Split(new char[] { '，', '。', '？', '！', '$', '\n' }));
            words.RemoveAll(obj => obj.Length == 0);
            List<string> fyList = new List<string>(model.fy.Split(new char[] { '$' }));
            fyList.RemoveAll(obj => obj.Length == 0);
            // Entries whose line and translation counts differ are skipped, but they still consume
            // an index, so level indices follow the source position rather than the list position.
            if (words.Count != fyList.Count)
            {
                sum++;
                continue;
            }
            LevelModel level = new LevelModel();
            level.Title = model.Title;
            if (model.Author != null && model.Author.Length > 0)
                level.Title += "\n" + model.Author;
            level.IsLearned = sum <= completeLevel;
            level.IsLocked = (sum - 1) > completeLevel;
            level.Mestories = new MestoryModel[words.Count];
            for (int i = 0; i < words.Count; ++i)
            {
                MestoryModel mestory = new MestoryModel();
                mestory.Title = model.Title;
                mestory.Word = words[i];
                // Replaces the last character of the translation segment with a full stop; a
                // segment ending in '，' ends in '。' instead. The RemoveAll above guarantees every
                // segment has at least one character, so Remove never gets a negative index.
                mestory.Description = fyList[i].Remove(fyList[i].Length-1) + "。";
                mestory.Author = model.Author;
                level.Mestories[i] = mestory;
            }
            level.desTitle = model.Title;
            // Authors containing the marker <null> still appear in the level title but get no
            // author line in the description.
            if (model.Author != null && !model.Author.Contains("<null>"))
                level.desContent = "[作者]：" + model.Author + "\n";
            level.desContent += model.Content.Replace("$", String.Empty) + "\n[释义]：" + model.fy.Replace("$", String.Empty);
            jcscLevels.Add(level);
            sum++;
        }
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(jcscTitle, jcscLevels);
        this.levelUpdateFunc.Add(jcscTitle, (obj) => { if (obj > this.JCSCCompleteLevel) this.JCSCCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }

    // 三字经
    public int SZJCompleteLevel
    {
        set { PlayerPrefs.SetInt("sanzijing", value); }
        get { return PlayerPrefs.GetInt("sanzijing", -1); }
    }

    /// <summary>
    /// Uses the same page grouping, lock rule and closing whole-text level as DeserializedDZG,
    /// registered under szjTitle; the explanation again comes from the first row of each page.
    /// </summary>
    IEnumerator DeserializedSZJ(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.SZJCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<SZJModel> jsonModel = JsonUtility.FromJson<BookModel<SZJModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = jsonModel.data.Length;
        int sum = 0;
        string wholeContent = string.Empty;
        LevelModel maxLevel = new LevelModel();
        List<MestoryModel> maxMestory = new List<MestoryModel>();
        int maxPage = 0;
        string maxContent = string.Empty;
        while (sum < totalCount)
        {
            SZJModel model = jsonModel.data[sum];
            int page = 0;
            int.TryParse(model.Page, out page);
            if (page != 0)
            {
                sum++;
                LevelModel level = new LevelModel();
                level.IsLearned = page - 1 <= completeLevel;
                level.IsLocked = (page - 1 - 1) > completeLevel;
                level.Title = IntToChinese(page);
                wholeContent = model.Title + "\n";
                while (sum < totalCount)
                {
                    SZJModel model2 = jsonModel.data[sum];
                    int pageEX = 0;
                    int.TryParse(model2.Page, out pageEX);
                    if (pageEX == page)
                    {
                        sum++;
                        wholeContent += model2.Title + "\n";
                    }
                    else
                    {
                        break;
                    }
                }
                level.desTitle = szjTitle;
                List<string> words = new List<string>(wholeContent.Split(new char[] { ' ', '\n' }));
                words.RemoveAll(obj => obj.Length == 0);
                maxContent += wholeContent;
                level.Mestories = new MestoryModel[words.Count];
                level.desContent = wholeContent + "\n[释义]：" + model.Content;
                for (int i = 0; i < words.Count; i++)
                {
                    MestoryModel mestory = new MestoryModel();
                    mestory.Title = szjTitle;
                    mestory.Word = words[i];
                    mestory.Description = model.Content;
                    mestory.Author = null;
                    level.Mestories[i] = mestory;
                    maxMestory.Add(mestory);
                }
                levels.Add(level);
            }
            else
            {
                sum++;
                continue;
            }
            maxPage = page;
        }
        levels.Add(maxLevel);
        maxLevel.Title = "全文";
        maxLevel.desTitle = szjTitle;
        maxLevel.desContent = maxContent;
        maxLevel.IsLearned = (maxPage <= completeLevel);
        maxLevel.IsLocked = (maxPage - 1 > completeLevel);
        maxLevel.Mestories = maxMestory.ToArray();
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(szjTitle, levels);
        this.levelUpdateFunc.Add(szjTitle, (obj) => { if (obj > this.SZJCompleteLevel) this.SZJCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }

    // 千字文
    public int QZWCompleteLevel
    {
        set { PlayerPrefs.SetInt("qzwl", value); }
        get { return PlayerPrefs.GetInt("qzwl", -1); }
    }

    /// <summary>
    /// Uses the same page grouping, lock rule and closing whole-text level as DeserializedDZG,
    /// registered under qzwTitle.
    /// </summary>
    IEnumerator DeserializedQZW(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.QZWCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<QZWModel> jsonModel = JsonUtility.FromJson<BookModel<QZWModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = jsonModel.data.Length;
        int sum = 0;
        string wholeContent = string.Empty;
        LevelModel maxLevel = new LevelModel();
        List<MestoryModel> maxMestory = new List<MestoryModel>();
        int maxPage = 0;
        string maxContent = string.Empty;
        while (sum < totalCount)
        {
            QZWModel model = jsonModel.data[sum];
            int page = 0;
            int.TryParse(model.Page, out page);
            if (page != 0)
            {
                sum++;
                LevelModel level = new LevelModel();
                level.IsLearned = page - 1 <= completeLevel;
                level.IsLocked = (page - 1 - 1) > completeLevel;
                level.Title = IntToChinese(page);
                wholeContent = model.Title + "\n";
                while (sum < totalCount)
                {
                    QZWModel model2 = jsonModel.data[sum];
                    int pageEX = 0;
                    int.TryParse(model2.Page, out pageEX);
                    if (pageEX == page)
                    {
                        sum++;
                        wholeContent += model2.Title + "\n";
                    }
                    else
                    {
                        break;
                    }
                }
                level.desTitle = qzwTitle;
                List<string> words = new List<string>(wholeContent.Split(new char[] { ' ', '\n' }));
                words.RemoveAll(obj => obj.Length == 0);
                maxContent += wholeContent;
                level.Mestories = new MestoryModel[words.Count];
                level.desContent = wholeContent + "\n[释义]：" + model.Content;
                for (int i = 0; i < words.Count; i++)
                {
                    MestoryModel mestory = new MestoryModel();
                    mestory.Title = qzwTitle;
                    mestory.Word = words[i];
                    mestory.Description = model.Content;
                    mestory.Author = null;
                    level.Mestories[i] = mestory;
                    maxMestory.Add(mestory);
                }
                levels.Add(level);
            }
            else
            {
                sum++;
                continue;
            }
            maxPage = page;
        }
        levels.Add(maxLevel);
        maxLevel.Title = "全文";
        maxLevel.desTitle = qzwTitle;
        maxLevel.desContent = maxContent;
        maxLevel.IsLearned = (maxPage <= completeLevel);
        maxLevel.IsLocked = (maxPage - 1 > completeLevel);
        maxLevel.Mestories = maxMestory.ToArray();
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(qzwTitle, levels);
        this.levelUpdateFunc.Add(qzwTitle, (obj) => { if (obj > this.QZWCompleteLevel) this.QZWCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }

    // 论语·学而篇
    public int LYCompleteLevel
    {
        set { PlayerPrefs.SetInt("lyxep", value); }
        get { return PlayerPrefs.GetInt("lyxep", -1); }
    }

    /// <summary>
    /// Builds one level per passage; level titles are numerals from the source position, so a
    /// skipped passage leaves a gap in the numbering.
    /// </summary>
    IEnumerator DeserializedLY(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.LYCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<LYModel> json = JsonUtility.FromJson<BookModel<LYModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = json.data.Length;
        int sum = 0;
        while (sum < totalCount)
        {
            LYModel model = json.data[sum];
            // The passage splits at punctuation including quotation marks and colons, while the
            // explanation splits at '$' and quotation marks, so quoted speech must line up in both
            // texts or the passage is skipped.
            List<string> words = new List<string>(model.Content.Split(new char[] { '，', '。', '？', '！', '$', '\n', '；', '“', '”', '：' }));
            words.RemoveAll(obj => obj.Length == 0);
            List<string> wordsDes = new List<string>(model.Description.Split(new char[] { '$', '“', '”' }));
            wordsDes.RemoveAll(obj => obj.Length == 0);
            // On a mismatch, logs the pairs that do line up so the point where the two texts
            // diverge can be found in the console.
            if (words.Count != wordsDes.Count)
            {
                sum++;
                for (int i = 0; i < words.Count && i < wordsDes.Count; i++)
                {
                    Debug.Log(words[i] + "\n" + wordsDes[i]);
                }
                continue;
            }
            LevelModel level = new LevelModel();
            level.Title = IntToChinese(sum + 1);
            level.IsLearned = sum <= completeLevel;
            level.IsLocked = (sum - 1) > completeLevel;
            level.Mestories = new MestoryModel[words.Count];
            for (int i = 0; i < words.Count; i++)
            {
                MestoryModel mestory = new MestoryModel();
                mestory.Title = lyxepTitle;
                mestory.Word = words[i];
                mestory.Description = wordsDes[i].Remove(wordsDes[i].Length - 1) + "。";
                mestory.Author = null;
                level.Mestories[i] = mestory;
            }
            level.desTitle = lyxepTitle;
            level.desContent += model.Content + "\n[释义]：" + model.Description.Replace("$", String.Empty);
            levels.Add(level);
            sum++;
        }
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(lyxepTitle, levels);
        this.levelUpdateFunc.Add(lyxepTitle, (obj) => { if (obj > this.LYCompleteLevel) this.LYCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }

    //初中诗文
    public int CZBSCompleteLevel
    {
        set { PlayerPrefs.SetInt("CZBSSDFSDFCVXZ", value); }
        get { return PlayerPrefs.GetInt("CZBSSDFSDFCVXZ", -1); }
    }
    /// <summary>
    /// Same pairing as DeserializedJCSC with a wider set of separators and newline-split
    /// explanations; entries whose counts differ are logged and skipped.
    /// </summary>
    IEnumerator DeserializedCZBS(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.CZBSCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<CommonModel> json = JsonUtility.FromJson<BookModel<CommonModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = json.data.Length;
        int sum = 0;
        while (sum < totalCount)
        {
            CommonModel model = json.data[sum];
            // Spaces and the enumeration comma also split here, so a line with internal spaces
            // yields several items that each need their own explanation segment.
            List<string> words = new List<string>(model.Content.Split(new char[] { ' ', '，', '。', '？', '！', '$', '\n', '“', '”', '；', '：', '、' }));
            words.RemoveAll(obj => obj.Length == 0);
            List<string> wordsDes = new List<string>(model.Description.Split(new char[] { '$', '“', '”', '\n' }));
            wordsDes.RemoveAll(obj => obj.Length == 0);
            if (words.Count != wordsDes.Count)
            {
                sum++;
                for (int i = 0; i < words.Count && i < wordsDes.Count; i++)
                {
                    Debug.Log(words[i] + "\n" + wordsDes[i]);
                }
                continue;
            }
            LevelModel level = new LevelModel();
            level.Title = model.Title;
            if (model.Author != null && model.Author.Length > 0)
                level.Title += "\n" + model.Author;
            level.IsLearned = sum <= completeLevel;
            level.IsLocked = (sum - 1) > completeLevel;
            level.Mestories = new MestoryModel[words.Count];
            for (int i = 0; i < words.Count; ++i)
            {
                MestoryModel mestory = new MestoryModel();
                mestory.Title = model.Title;
                mestory.Word = words[i];
                mestory.Description = wordsDes[i].Remove(wordsDes[i].Length - 1) + "。";
                mestory.Author = model.Author;
                level.Mestories[i] = mestory;
            }
            level.desTitle = model.Title;
            if (model.Author != null && !model.Author.Contains("<null>"))
                level.desContent = "[作者]：" + model.Author + "\n";
            level.desContent += model.Content.Replace("$", String.Empty) + "\n[释义]：" + model.Description.Replace("$", String.Empty);
            levels.Add(level);
            sum++;
        }
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(czbshjTitle, levels);
        this.levelUpdateFunc.Add(czbshjTitle, (obj) => { if (obj > this.CZBSCompleteLevel) this.CZBSCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }
    //高中诗文
    public int GZBSCompleteLevel
    {
        set { PlayerPrefs.SetInt("GZBSSDFSDFCVXZ", value); }
        get { return PlayerPrefs.GetInt("GZBSSDFSDFCVXZ", -1); }
    }
    /// <summary>
    /// Identical to DeserializedCZBS except for the PlayerPrefs key, the asset and the gzbshjTitle
    /// key it registers under.
    /// </summary>
    IEnumerator DeserializedGZBS(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.GZBSCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<CommonModel> json = JsonUtility.FromJson<BookModel<CommonModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = json.data.Length;
        int sum = 0;
        while (sum < totalCount)
        {
            CommonModel model = json.data[sum];
            List<string> words = new List<string>(model.Content.Split(new char[] { ' ', '，', '。', '？', '！', '$', '\n', '“', '”', '；', '：', '、' }));
            words.RemoveAll(obj => obj.Length == 0);
            List<string> wordsDes = new List<string>(model.Description.Split(new char[] { '$', '“', '”', '\n' }));
            wordsDes.RemoveAll(obj => obj.Length == 0);
            if (words.Count != wordsDes.Count)
            {
                sum++;
                for (int i = 0; i < words.Count && i < wordsDes.Count; i++)
                {
                    Debug.Log(words[i] + "\n" + wordsDes[i]);
                }
                continue;
            }
            LevelModel level = new LevelModel();
            level.Title = model.Title;
            if (model.Author != null && model.Author.Length > 0)
                level.Title += "\n" + model.Author;
            level.IsLearned = sum <= completeLevel;
            level.IsLocked = (sum - 1) > completeLevel;
            level.Mestories = new MestoryModel[words.Count];
            for (int i = 0; i < words.Count; ++i)
            {
                MestoryModel mestory = new MestoryModel();
                mestory.Title = model.Title;
                mestory.Word = words[i];
                mestory.Description = wordsDes[i].Remove(wordsDes[i].Length - 1) + "。";
                mestory.Author = model.Author;
                level.Mestories[i] = mestory;
            }
            level.desTitle = model.Title;
            if (model.Author != null && !model.Author.Contains("<null>"))
                level.desContent = "[作者]：" + model.Author + "\n";
            level.desContent += model.Content.Replace("$", String.Empty) + "\n[释义]：" + model.Description.Replace("$", String.Empty);
            levels.Add(level);
            sum++;
        }
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(gzbshjTitle, levels);
        this.levelUpdateFunc.Add(gzbshjTitle, (obj) => { if (obj > this.GZBSCompleteLevel) this.GZBSCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }
    //古诗词 唐诗 宋词
    public int POEMCompleteLevel
    {
        set { PlayerPrefs.SetInt("POEMGZBSSDFSDFCVXZ", value); }
        get { return PlayerPrefs.GetInt("POEMGZBSSDFSDFCVXZ", -1); }
    }
    /// <summary>
    /// Builds one level per poem without pairing: every line item carries the whole first
    /// translation, so no entry is skipped and level indices equal list positions.
    /// </summary>
    IEnumerator DeserializedPoetry(string jsonText)
    {
        yield return Ninja.JumpToUnity;
        var completeLevel = this.POEMCompleteLevel;
        yield return Ninja.JumpBack;
        BookModel<PoetryModel> json = JsonUtility.FromJson<BookModel<PoetryModel>>(AvoEx.AesEncryptor.Decrypt(jsonText));
        List<LevelModel> levels = new List<LevelModel>();
        levels.Clear();
        int totalCount = json.data.Length;
        int sum = 0;
        while (sum < totalCount)
        {
            PoetryModel model = json.data[sum];
            List<string> words = new List<string>(model.content.Split(new char[] { ' ', '，', '。', '？', '！', '$', '\n', '“', '”', '；', '：', '、' }));
            words.RemoveAll(obj => obj.Length == 0);
            LevelModel level = new LevelModel();
            level.Title = model.title;
            if (model.author != null && model.author.Length > 0)
                level.Title += "\n" + model.author;
            level.IsLearned = sum <= completeLevel;
            level.IsLocked = (sum - 1) > completeLevel;
            level.Mestories = new MestoryModel[words.Count];
            for (int i = 0; i < words.Count; ++i)
            {
                MestoryModel mestory = new MestoryModel();
                mestory.Title = model.title;
                mestory.Word = words[i];
                // No trimming of the last character happens here, unlike the paired loaders.
                mestory.Description = model.translation1;
                mestory.Author = model.author;
                level.Mestories[i] = mestory;
            }
            level.desTitle = model.title;
            if (model.author != null && !model.author.Contains("<null>"))
                level.desContent = "[作者]：" + model.author + "\n";
            // '$' is stripped from the poem text, but the translation is appended as stored.
            level.desContent += model.content.Replace("$", String.Empty) + "\n[释义]：" + model.translation1;
            levels.Add(level);
            sum++;
        }
        yield return Ninja.JumpToUnity;
        this.levelDict.Add(gstsscTitle, levels);
        this.levelUpdateFunc.Add(gstsscTitle, (obj) => { if (obj > this.POEMCompleteLevel) this.POEMCompleteLevel = obj; });
        loadProgress += 1.0f / loadCount;
    }

    //随机每日名言
    public MRMYModel RandomMRMY(int limitLength)
    {
        // Draws random entries until one fits within limitLength characters and its Author differs
        // from the literal checked below; the loop condition only guards against a missing or
        // empty collection, returning null when the quotes are not loaded yet.
        while (this.mrmy != null && this.mrmy.data != null && this.mrmy.data.Length > 0)
        {
            int index = UnityEngine.Random.Range(0, mrmy.data.Length);
            MRMYModel m = mrmy.data[index];
            if (m.Content.Length <= limitLength && m.Author != "佚名")
                return m;
        }
        return null;
    }

    /// <summary>
    /// Returns the saved completion index for a book title, where -1 means nothing completed. Any
    /// other key returns 0.
    /// </summary>
    public int GetPlayerLevel(string titleKey)
    {
        //（1）成语，（2）基础诗词，（3）弟子规，（4）三字经，（5）千字文，（6）论语·学而篇，
        // （7）初中诗文合辑，（8）高中诗文合辑
        if (titleKey == cyTitle)
            return CyCompleteLevel;
        if (titleKey == jcscTitle)
            return JCSCCompleteLevel;
        if (titleKey == dzgTitle)
            return DZGCompleteLevel;
        if (titleKey == szjTitle)
            return SZJCompleteLevel;
        if (titleKey == qzwTitle)
            return QZWCompleteLevel;
        if (titleKey == lyxepTitle)
            return LYCompleteLevel;
        if (titleKey == czbshjTitle)
            return CZBSCompleteLevel;
        if (titleKey == gzbshjTitle)
            return GZBSCompleteLevel;
        return 0;
    }

    /// <summary>
    /// Renders num as Chinese numerals digit by digit from the thousands down, adding the unit
    /// after each nonzero digit. Only num % 10000 is used, and the loop stops once the rest is 0,
    /// so trailing zeros add nothing; for example, 105 gives 壹佰零伍 and 20 gives 貳拾.
    /// </summary>
    private string IntToChinese(int num)
    {
        var limitNumStrs = new string[] {"零", "壹", "貳", "叁", "肆",
                "伍", "陆", "柒", "捌", "玖"};
        var limitNumUnits = new string[] { string.Empty, "拾", "佰", "仟", "万", "亿" };

        var result = string.Empty;
        var tempNum = num % 10000;
        var amount = 1000; //最大4位数
        // Starts true so leading zeros print nothing; it also keeps consecutive zeros down to one,
        // so 1005 gives 壹仟零伍.
        var isPreZero = true;
        while (tempNum != 0)
        {
            var currentNum = tempNum / amount;
            if (currentNum == 0)
            {
                if (isPreZero == false)
                {
                    result += limitNumStrs[0];
                    isPreZero = true;
                }
            }
            else
            {
                result += limitNumStrs[currentNum];
                // Log10 of the place value picks the unit: 1000 gives 仟, 100 gives 佰, 10 gives 拾
                // and 1 gives none.
                result += limitNumUnits[(int)Mathf.Log10(amount)];
                isPreZero = false;
            }
            tempNum %= amount;
            amount /= 10;
        }

        return result;
    }

    /// <summary>
    /// The count is stored together with a check value, (n*2-5)^2-8, which the setter writes. The
    /// getter recomputes the check from the stored count and, if the two disagree, sets the count
    /// to 0 before returning it. With nothing stored, both defaults agree: 10 gives (20-5)^2-8 =
    /// 217.
    /// </summary>
    public int Tips
    {
        get
        {
            var defaultNum = 10;
            var temp = PlayerPrefs.GetInt("ssfsddfwer20", defaultNum);
            var otherTemp = PlayerPrefs.GetInt("dsf923i123122224jnsdfsfwer", (defaultNum * 2 - 5) * (defaultNum * 2 - 5) - 8);
            if ((temp * 2 - 5) * (temp * 2 - 5) - 8 != otherTemp)
            {
                PlayerPrefs.SetInt("ssfsddfwer20", 0);
            }
            return PlayerPrefs.GetInt("ssfsddfwer20", defaultNum);
        }
        set
        {
            PlayerPrefs.SetInt("ssfsddfwer20", value);
            // Both keys must always be written together; writing only the first elsewhere would
            // make the next read reset the count to 0.
            PlayerPrefs.SetInt("dsf923i123122224jnsdfsfwer", (value * 2 - 5) * (value * 2 - 5) - 8);
        }
    }


    /// <summary>
    /// Returns the fraction of the current rank already earned by walking the running sums. With 35
    /// points, 35 is not below 10 or 30 but is below 60, so the result is (35-30)/30 ≈ 0.17. At or
    /// past the last boundary it returns 1.
    /// </summary>
    public float PlayerLevelProgress
    {
        get
        {
            var sum = 0;
            for (int i = 0; i < DataManager.levelsStandar.Length; i++)
            {
                if (PlayerLevelNum < sum + levelsStandar[i])
                {
                    return (PlayerLevelNum - sum) * 1.0f / levelsStandar[i];
                }
                sum += levelsStandar[i];
            }
            return 1.0f;
        }
    }

    /// <summary>
    /// Uses the same running sums as PlayerLevelProgress, so both pick the same rank index: 35
    /// points gives levelNames[2]. Totals past the last boundary keep the final name.
    /// </summary>
    public string PlayerNames
    {
        get
        {
            var sum = 0;
            for (int i = 0; i < DataManager.levelsStandar.Length; i++)
            {
                sum += levelsStandar[i];
                if (PlayerLevelNum < sum)
                {
                    return levelNames[i];
                }
            }
            return levelNames[levelNames.Length - 1];
        }
    }
}
