/*
 * Declares serializable data records. BookModel<T> pairs a name with an array of entries, and each
 * resource class holds the string fields of one entry type. LevelModel and MestoryModel are the
 * in-game level and story shapes that GameManager reads and updates.
 */
using System;


/// <summary>
/// 数据单元模型
/// </summary>
[Serializable]
public class BookModel<T> {
    public string name;
    public T[] data;
}

#region 资源的数据模型
[Serializable]
public class MRMYModel {
    public string ClassID;
    public string Rank;
    public string Content;
    public string Author;
}
[Serializable]
public class CYModel {
    public string Description;
    public string ComeFrom;
    public string Title;
    public string Content;
    public string PingYing;
}

[Serializable]
public class DZGModel {
    public string ClassID;
    public string PingYing;
    public string Title;
    public string Content;
    public string Page;
}

[Serializable]
public class JCSCModel {
    public string Author;
    public string Content;
    public string Title;
    public string fy;
}

[Serializable]
public class LYModel {
    public string Content;
    public string Description;
}
[Serializable]
public class CommonModel {
    public string Content;
    public string Description;
    public string Author;
    public string Title;
}



[Serializable]
public class PoetryModel {
    public string classes;
    public string title;
    public string content;
    public string translation1;
    public string author;
}

[Serializable]
public class SZJModel {
    public string ClassID;
    public string PingYIng;
    public string Title;
    public string Content;
    public string Page;
}

[Serializable]
public class QZWModel {
    public string ClassID;
    public string PingYIng;
    public string Title;
    public string Content;
    public string Page;
}

#endregion


/// <summary>
/// 游戏中关卡和故事详情模型
/// </summary>
public class LevelModel {
    public string Title;
    public int LevelNum; // 关卡数
    /// <summary>
    /// Set by GameManager.UpdatePlayerLevel when the level is finished; while it is false,
    /// finishing the level adds rewards.
    /// </summary>
    public bool IsLearned = false; //是否已经学习
    /// <summary>
    /// Starts locked; finishing the previous level or this one unlocks it.
    /// </summary>
    public bool IsLocked = true; //是否解锁
    /// <summary>
    /// Its length is the number of points added to the player level on first completion.
    /// </summary>
    public MestoryModel[] Mestories; // 故事
    public string desTitle;
    public string desContent;
}
public class MestoryModel {
    public string Word;
    public string Content; // 翻译
    public string Description; // 典故
    public string ComeFrom; // 出处
    public string PingYing; // 拼音
    public string Author; // 作者
    public string Title;
}
