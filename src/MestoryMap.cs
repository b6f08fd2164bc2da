/*
 * Builds each round's puzzle board. One riddle word is laid out with '&' filler along a random
 * path through a grid, so consecutive letters touch, diagonals included. A second word joins it
 * when both the current and the next riddle are shorter than nine characters. CreateMap clears the
 * board through ResetMestoryAndAnswer, sizes the grid and places the words. It then gets the path
 * from GenerWordMap and its recursive DiGui search, and creates a QuestionCell per grid slot and
 * an AnswerCell per riddle letter. currentIndex and currentMestoryCount record the round shown, so
 * AllComplete and ContinueMapCreate can step past every riddle it used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class MestoryMap:MonoBehaviour
{
    public GameObject mestoryPannel;
    public GameObject[] answersPannel;
    public GameObject mestoryCellPrefab;
    public GameObject answerCellPrefab;
    public MestoryData data;
    public string answer1String;
    public string answer2String;
    public bool answer1Complete;
    public bool answer2Complete;
    public int currentIndex;              // 当前关卡编号
    public int currentMestoryCount; //一共显示了几个谜目。
  
    public List<GameObject> questionCells = new List<GameObject>();
    public List<GameObject> answer1Cells = new List<GameObject>();
    public List<GameObject> answer2Cells = new List<GameObject>();

    void Start()
    {
        CreateMap(0);
    }

    /// <summary>
    /// Restarts from the first riddle. The counters are cleared first, so the new round replaces
    /// whatever was shown.
    /// </summary>
    public void ReCreateMap()
    {
        currentIndex = 0;
        currentMestoryCount = 0;
        CreateMap(0);

    }

    private void ResetMestoryAndAnswer()
    {
        // GetComponentsInChildren includes the panel's own transform, so each entry is compared
        // against target and only descendants are destroyed.
        Transform target =  mestoryPannel.GetComponent<Transform>();
        for (int i = 0; i < mestoryPannel.GetComponentsInChildren<Transform>().Length; i++)
        {
            Transform child = mestoryPannel.GetComponentsInChildren<Transform>()[i];
            if (child != target)
            {
                DestroyObject(child.gameObject);
            }
        }

        foreach (GameObject answerPan in answersPannel)
        {
            target = answerPan.GetComponent<Transform>();
            foreach (Transform child in answerPan.GetComponentsInChildren<Transform>(false))
            {
                if (child != target)
                {
                    DestroyObject(child.gameObject);
                }
            }
        }

        questionCells.Clear();
        answer1Cells.Clear();
        answer2Cells.Clear();
        answer1String = null;
        answer2String = null;
        // Both flags default to complete and CreateMap clears them only for answers it actually
        // shows, so an unused second answer never counts as pending.
        answer1Complete = true;
        answer2Complete = true;


    }

    /// <summary>
    ///　创建地图。
    /// </summary>
    private void CreateMap(int index)
    {
        // The sound plays even when index is past the last riddle; in that case the board is only
        // cleared.
        BackgroundMusic.Instance.PlayEffect(SoundType.WordAppear);

        ResetMestoryAndAnswer();

        MestoryModel[] mestories = data.mestories;
        if (index < mestories.Length)
        {
            List<string> bigMapWord = new List<string>();   //存储了谜目和填充字;


            int appearWordCount = mestories[index].Word.Length;  //出现的字数一共有多少。
            currentMestoryCount = 1;

            answer1String = mestories[index].Word;
            answer1Complete = false;

            //下一关谜目也可以出在本关地图上；
            if (mestories[index].Word.Length < 9 && (index + 1) < mestories.Length && mestories[index + 1].Word.Length < 9)
            {
                appearWordCount += mestories[index + 1].Word.Length;

                answer2String = mestories[index + 1].Word;
                answer2Complete = false;

                currentMestoryCount++;


            }

            // Picks the smallest grid that holds every letter. Words of 5 and 4 letters give 9
            // slots in 3 rows of 3. A lone 5-letter word gives 6 slots in 3 rows of 2, plus one
            // '&'. Counts above 20 keep the 20-slot, 4-row default.
            int[] wordCounts = { 4, 6, 9, 12, 16, 20 };
            int[] rowCounts = { 2, 3, 3, 4, 4, 4 };

            int bigRectSize = 20;
            int rowCount = 4;
            for (int i = 0; i < wordCounts.Length; i++)
            {
                if (appearWordCount <= wordCounts[i])
                {
                    bigRectSize = wordCounts[i];
                    rowCount = rowCounts[i];
                    break;
                }
            }

            //填充字母到地图直到最后的地图大小;
            for (int i = 0; i < bigRectSize - appearWordCount; i++)
            {
                bigMapWord.Add("&");
            }

            //将谜目插入到地图上；
            for (int i = 0; i < (appearWordCount == mestories[index].Word.Length ? 1 : 2); i++)
            {
                if (Random.Range(0, 2) == 0)
                {
                    bigMapWord.Insert(Random.Range(0, bigMapWord.Count + 1), mestories[index + i].Word);
                }
                else
                {
                    string meCopy = mestories[index + i].Word;
                    string invertMe = string.Empty;
                    for (int j = meCopy.Length - 1; j >= 0; j--)
                    {
                        invertMe += meCopy[j];
                    }
                    bigMapWord.Insert(Random.Range(0, bigMapWord.Count + 1), invertMe);
                }
            }

            // Every wordCounts entry divides evenly by its row count, so rows times columns always
            // equals bigRectSize.
            int columnCount = bigRectSize / rowCount;

            //把地图字转成二维数组。
            char[,] wordCodePanel = GenerWordMap(rowCount, columnCount, string.Join(string.Empty, bigMapWord.ToArray()));

            //初始化面版。
            RectTransform mestoryPanRect = mestoryPannel.GetComponent<RectTransform>();
            Vector2 mestoryPanSize = mestoryPanRect.rect.size;
            GridLayoutGroup mestoryLayOut = mestoryPannel.GetComponent<GridLayoutGroup>();
            // Cells are square: the smaller of the per-row height and the per-column width inside
            // the padding, capped at 250.
            float cellHeight = (mestoryPanSize.y - mestoryLayOut.padding.top - mestoryLayOut.padding.bottom) / rowCount;
            float cellWidth = (mestoryPanSize.x - mestoryLayOut.padding.left - mestoryLayOut.padding.right) / columnCount;
            float cellSize = cellWidth > cellHeight ? cellHeight : cellWidth;
            cellSize = cellSize > 250f ? 250f : cellSize;
            mestoryLayOut.constraintCount = rowCount;
            mestoryLayOut.cellSize = new Vector2(cellSize, cellSize);

            //填充地图。
            for (int i = 0; i < (bigRectSize); i++)
            {
                GameObject cell = GameObject.Instantiate(mestoryCellPrefab);
                QuestionCell cellComp = cell.GetComponent<QuestionCell>();
                // Slot i maps row-major onto the grid; with 3 columns, i = 5 is row 1, column 2.
                cellComp.pos = new MapPosition(i / columnCount, i % columnCount);

                cell.GetComponent<Transform>().SetParent(mestoryPanRect);
                cell.GetComponent<Transform>().localScale = Vector3.one;
                cell.GetComponent<RectTransform>().localPosition = Vector3.zero;
                questionCells.Add(cell);

                cellComp.pos = new MapPosition(i / columnCount, i % columnCount);
                // Setting '&' hides the cell background, so filler slots show as blanks.
                cellComp.QuestionChar = wordCodePanel[i / columnCount, i % columnCount];

            }


            //处理答案格子。
            for (int i = 0; i < answersPannel.Length; i++)
            {
                // Only the first currentMestoryCount panels stay active. Each gets one AnswerCell
                // per letter; the first panel's cells go to answer1Cells and any later panel's to
                // answer2Cells.
                answersPannel[i].SetActive((i < currentMestoryCount));
                if (i >= currentMestoryCount)
                {
                    continue;
                }

                Transform parent = answersPannel[i].GetComponent<Transform>();

                for (int j = 0; j < mestories[index + i].Word.Length; j++)
                {
                    GameObject cell = GameObject.Instantiate(answerCellPrefab);
                    cell.GetComponent<Transform>().SetParent(parent);
                    cell.GetComponent<Transform>().localScale = Vector3.one;
                    cell.GetComponent<RectTransform>().localPosition = Vector3.zero;

                    cell.GetComponent<AnswerCell>().QuestionChar = mestories[index + i].Word[j];

                    if (i == 0)
                    {
                        answer1Cells.Add(cell);
                    }
                    else
                    {
                        answer2Cells.Add(cell);
                    }

                }

            }

            // Updated only when a round was built, so an out-of-range index leaves the earlier
            // value in place.
            currentIndex = index;
        }
    }

    /// <summary>
    /// Tries random start cells until DiGui fills the grid, clearing and dropping each start that
    /// fails. The map then holds path order 1 to row*column. Each cell takes the mapWord character
    /// at its order minus one, which lays the joined string along the path.
    /// </summary>
    private char[,] GenerWordMap(int row, int column, string mapWord)
    {
        int[,] map = new int[row, column];
        char[,] charMap = new char[row, column];

        List<MapPosition> poses = new List<MapPosition>();

        for (int i = 0; i < row; i++)
            for (int j = 0; j < column; j++)
            {
                poses.Add(new MapPosition(i, j));
            }

        while (poses.Count > 0)
        {
            int index = Random.Range(0, poses.Count);
            map[poses[index].x, poses[index].y] = 1;

            if (DiGui(2, poses[index], ref map, row, column))
            {
                break;
            }
            else
            {
                map[poses[index].x, poses[index].y] = 0;
                poses.RemoveAt(index);
            }
        }

        for (int r = 0; r < row; r++)
        {
            for (int c = 0; c < column; c++)
            {
                charMap[r, c] = mapWord[map[r, c] - 1];
            }
        }

        _DebugPrintMap(row, column, charMap);

        return charMap;
    }

    private void _DebugPrintMap(int row, int column, char[,] map)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                sb.Append(map[i, j]);
            }

            sb.Append("\n");
        }

    }


    /// <summary>
    /// Depth-first search for a path that visits every cell once, moving to any of the eight
    /// neighbours in random order. step is the order number to write next. Once it exceeds the cell
    /// count, every cell is numbered and true propagates upward. A dead end resets its cell to 0
    /// and tries the next neighbour. In a 2x2 grid the start holds 1 and steps 2, 3 and 4 fill the
    /// rest.
    /// </summary>
    private bool DiGui(int step, MapPosition pos, ref int[,] map, int rowLength, int columnLength)
    {
        if (step > rowLength * columnLength)
        {
            return true;
        }

        System.Collections.Generic.List<MapPosition> neighbours = new System.Collections.Generic.List<MapPosition>();

        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x != 0 || y != 0)
                {
                    neighbours.Add(new MapPosition(x, y));
                }
            }
        }

        while (neighbours.Count > 0)
        {
            int index = Random.Range(0, neighbours.Count);


            MapPosition curPos = new MapPosition(neighbours[index].x + pos.x, neighbours[index].y + pos.y);
            if (curPos.x >= 0 && curPos.y >= 0 && curPos.x < rowLength && curPos.y < columnLength && map[curPos.x, curPos.y] == 0)
            {
                map[curPos.x, curPos.y] = step;
                if (DiGui(step + 1, curPos, ref map, rowLength, columnLength))
                {
                    return true;
                }
                else
                {
                    map[curPos.x, curPos.y] = 0;
                }
            }

            neighbours.RemoveAt(index);
        }

        return false;
    }

    /// <summary>
    /// Done when no riddle lies past the round just shown. With 10 riddles, currentIndex 8 and two
    /// shown, the sum is 10, so the result is true.
    /// </summary>
    public bool AllComplete()
    {
        if (currentIndex + currentMestoryCount < data.mestories.Length)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Advances past every riddle the round used, so a round showing riddles 3 and 4 continues at
    /// 5. Returns false without rebuilding when none remain.
    /// </summary>
    public bool ContinueMapCreate()
    {
        if (currentIndex + currentMestoryCount < data.mestories.Length)
        {
            CreateMap(currentIndex + currentMestoryCount);
            return true;
        }
        else
        {
            return false;
        }

    }
}
