// The scene builders: each makes a scene's objects as the editor saved them, sets the fields the
// scripts read, and wires each button to what the scene's button calls. Art is left out.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each builder takes no arguments and makes its whole scene from nothing; Register ties it to
    /// the scene's name.
    /// </summary>
    static class Scenes
    {
        public static void Register()
        {
            // These names must match the ones loaded elsewhere: Loading by Program, Start through
            // loading.scene, LearnSelect and Start through Back, SubSelect by
            // LearnSelectController, Help and Game by SubSelectController.
            SceneManager.Register("Loading", Loading);
            SceneManager.Register("Start", Start);
            SceneManager.Register("Help", Help);
            SceneManager.Register("Game", Game);
            SceneManager.Register("LearnSelect", LearnSelect);
            SceneManager.Register("SubSelect", SubSelect);
        }

        // A UI object under parent.
        static GameObject Make(string name, GameObject parent, params Type[] components)
        {
            // The requested components are copied into a new list and RectTransform is appended,
            // so every object made here carries a rect after the given components.
            List<Type> types = new List<Type>(components);
            types.Add(typeof(RectTransform));
            GameObject go = new GameObject(name, types.ToArray());
            // With no parent the object stays at the top of the scene, as the Canvas and Prefabs
            // holders do.
            if (parent != null)
                go.transform.SetParent(parent.transform);
            return go;
        }

        static Text Label(string name, GameObject parent)
        {
            // Every label also carries FontLocale next to its Text.
            return Make(name, parent, typeof(Text), typeof(FontLocale)).GetComponent<Text>();
        }

        static GameObject Tap(string name, GameObject parent, UnityAction onClick)
        {
            GameObject go = Make(name, parent);
            // The button object itself is returned, so callers can hang a label beneath it, as the
            // Sound, Language and Tip buttons do.
            go.AddComponent<Button>().onClick.AddListener(onClick);
            return go;
        }

        // Every scene has a Canvas with its raycaster, and the UIRoot that slides in and out.
        static GameObject Canvas()
        {
            // The raycaster sits on Canvas, whose enabled flag is what Program.InputOn checks;
            // UIRoot is the child returned for the scene's objects.
            GameObject root = Make("UIRoot", Make("Canvas", null, typeof(GraphicRaycaster)));
            root.GetComponent<RectTransform>().rect = new Rect(0, 0, 1080, 1920);
            return root;
        }

        // Prefabs wait under an inactive holder: they never wake, never update and are never found.
        static GameObject Prefabs()
        {
            // Each call makes a fresh holder, so every scene that needs prefabs gets its own.
            GameObject holder = Make("Prefabs", null);
            holder.SetActive(false);
            return holder;
        }

        static TextAsset Book(string name)
        {
            // Read from a Data folder beside the program as the name plus .txt, so Book("cy")
            // reads Data/cy.txt; a missing file throws while the Loading scene is built.
            return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".txt")));
        }

        // A hidden popup with its CanvasGroup and "Content", as AlertController expects.
        static AlertController Alert(string name, GameObject parent)
        {
            GameObject panel = Make(name, parent, typeof(CanvasGroup));
            // The panel starts fully transparent and inactive, with a 900 by 1200 Content inside.
            panel.GetComponent<CanvasGroup>().alpha = 0;
            Make("Content", panel).GetComponent<RectTransform>().rect = new Rect(0, 0, 900, 1200);
            panel.SetActive(false);
            // The controller is added last, once the panel is inactive and its Content already
            // exists.
            return panel.AddComponent<AlertController>();
        }

        static GameObject Content(AlertController alert)
        {
            // Found by the name Alert gave it, so renaming either breaks the other.
            return alert.transform.Find("Content").gameObject;
        }

        // The shop popup: the tips left, the ad offer and its buttons.
        static AlertController Shop(GameObject parent, out Text tipsLabel)
        {
            AlertController shop = Alert("ShopPanel", parent);
            GameObject content = Content(shop);
            // The tips label goes out separately because Start keeps it as a Text and Game keeps
            // its GameObject.
            tipsLabel = Label("shopAlertLabel", content);
            GameObject ad = Make("AdView", content);
            Label("alertTip", Make("Upper", ad));
            // WatchAd calls ShowAD on the AdAction added to AdView itself.
            Tap("WatchAd", ad, ad.AddComponent<AdAction>().ShowAD);
            Tap("CloseShop", content, shop.Hide);
            return shop;
        }

        // A board tile: root QuestionCell / background Image / label tagged "Question".
        static GameObject Tile(string name, GameObject parent)
        {
            GameObject tile = Make(name, parent);
            QuestionCell cell = tile.AddComponent<QuestionCell>();
            cell.background = Make("Background", tile, typeof(Image));
            cell.questionLabel = Label("Label", cell.background).gameObject;
            // The tag goes on the label; Program.Trace sends questionLabel as the picked element
            // for every touch after the first.
            cell.questionLabel.tag = "Question";
            return tile;
        }

        static void Loading()
        {
            GameObject root = Canvas();
            // DataManager, GameSettings and the other managers are plain root objects, not under
            // the Canvas.
            DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
            // Ten books are read, one per field, each from the file of the same name.
            data.mrmyJson = Book("mrmy");
            data.cyJson = Book("cy");
            data.dzgJson = Book("dzg");
            data.jcscJson = Book("jcsc");
            data.szjJson = Book("szj");
            data.qzwJson = Book("qzw");
            data.lyJson = Book("ly");
            data.czbshjJson = Book("czbshj");
            data.gzbshjJson = Book("gzbshj");
            data.poetryJson = Book("poetry");
            GameManager manager = new GameObject("GameSettings").AddComponent<GameManager>();
            manager.ChineseSimpleFont = new Font("简体");
            manager.ChineseTWFont = new Font("繁體");
            BackgroundMusic music = new GameObject("BackgroundMusic", typeof(AudioSource)).AddComponent<BackgroundMusic>();
            music.BombSound = new AudioClip("bomb");
            music.ButtonSound = new AudioClip("button");
            music.CloseSound = new AudioClip("close");
            music.LevelCompleteSound = new AudioClip("level-complete");
            // The error, tap and tip sounds are arrays, here of a single clip each.
            music.ErrorSound = new AudioClip[] { new AudioClip("error") };
            music.MainStartSound = new AudioClip("main-start");
            music.RightWordSound = new AudioClip("right-word");
            music.TapSound = new AudioClip[] { new AudioClip("tap") };
            music.TipSound = new AudioClip[] { new AudioClip("tip") };
            music.WordApearSound = new AudioClip("word-appear");
            new GameObject("TimeManager").AddComponent<TimeManager>();
            new GameObject("CommonHelp").AddComponent<CommonHelp>();
            new GameObject("BackgroundParticle").AddComponent<BackgroundParticle>();
            LoadingUIManager loading = Make("LoadingUI", root).AddComponent<LoadingUIManager>();
            loading.isAsy = true;
            // scene names Start as the scene the loading UI leads to.
            loading.scene = "Start";
            loading.slider = Make("Slider", root, typeof(Image));
            // The progress image starts empty.
            loading.slider.GetComponent<Image>().fillAmount = 0;
            loading.animaObj = Make("Logo", root);
        }

        static void Start()
        {
            GameObject root = Canvas();
            StartUIController start = Make("StartUI", root).AddComponent<StartUIController>();
            start.highScore = Label("HighScore", root);
            start.nameLabel = Label("PlayerName", root);
            start.mrmyLabel = Label("Quote", root);
            start.mrmyAuthor = Label("QuoteAuthor", root);
            start.logoArea = Make("Logo", root);
            // The logo starts at zero scale.
            start.logoArea.transform.localScale = Vector3.zero;
            Make("InnerCircle", start.logoArea, typeof(Image));
            Make("Slider", start.logoArea, typeof(Image)).GetComponent<Image>().fillAmount = 0;
            // The explosion is a prefab under its own inactive holder, not a live object.
            start.explosionPrefab = Make("Explosion", Prefabs());
            start.btnArea = Make("Buttons", root);
            Tap("Learn", start.btnArea, start.LearningAction);
            Tap("Exam", start.btnArea, start.ExamAction);
            Text tips;
            AlertController shop = Shop(root, out tips);
            start.shopAlertLabel = tips;
            // The Shop button calls start.Shop first and then shows the popup; the Setting button
            // below does the same with the setting popup.
            Tap("Shop", start.btnArea, () => { start.Shop(); shop.Show(); });
            AlertController setting = Alert("SettingPanel", root);
            GameObject content = Content(setting);
            // SettingController lives on the setting popup's Content and holds start as its
            // controller.
            SettingController settings = content.AddComponent<SettingController>();
            settings.controller = start;
            settings.soundOnoff = Label("SoundLabel", Tap("Sound", content, settings.SoundAction));
            settings.language = Label("LanguageLabel", Tap("Language", content, settings.LanguageAction));
            Tap("Help", content, settings.HelpAction);
            Tap("Rate", content, settings.RateAction);
            // Closing only hides the popup; nothing on start is called.
            Tap("CloseSetting", content, setting.Hide);
            Tap("Setting", start.btnArea, () => { start.Setting(); setting.Show(); });
        }

        // A tutorial page; the later ones wait to the right, inactive, until the page before slides out.
        static GameObject Page(string name, GameObject root, int index)
        {
            GameObject page = Make(name, root);
            // Pages lie 10.8 units apart on x: 0, 10.8, 21.6 and 32.4 for the four pages; only
            // page 0 is active.
            page.transform.localPosition = new Vector3(10.8f * index, 0, 0);
            page.SetActive(index == 0);
            return page;
        }

        static void Help()
        {
            GameObject root = Canvas();
            HelpController help = Make("HelpUI", root).AddComponent<HelpController>();
            help.helpOne = Page("HelpOne", root, 0);
            // Four word images, Word0 to Word3, are handed to FirstHelpAnimate to fade.
            Image[] words = new Image[4];
            for (int i = 0; i < words.Length; i++)
                words[i] = Make("Word" + i, help.helpOne, typeof(Image)).GetComponent<Image>();
            help.helpOne.AddComponent<FirstHelpAnimate>().fadeObjs = words;
            Tap("Page2", help.helpOne, help.ShowHelpTwo);
            help.helpTwo = Page("HelpTwo", root, 1);
            SceondHelpAnim second = help.helpTwo.AddComponent<SceondHelpAnim>();
            second.finger = Make("Finger", help.helpTwo);
            second.desPos = Make("Target", help.helpTwo);
            // The finger's target sits 3 units to the right of the page's origin.
            second.desPos.transform.localPosition = new Vector3(3, 0, 0);
            Tap("Page3", help.helpTwo, help.ShowHelpThree);
            help.helpThree = Page("HelpThree", root, 2);
            ThirdHelpAnim third = help.helpThree.AddComponent<ThirdHelpAnim>();
            third.finger = Make("Finger", help.helpThree);
            third.circles = new GameObject[4];
            for (int i = 0; i < third.circles.Length; i++)
            {
                // The circles are built as board tiles, each with its QuestionCell, background and
                // tagged label, and spaced 2.5 apart: 0, 2.5, 5 and 7.5.
                third.circles[i] = Tile("Circle" + i, help.helpThree);
                third.circles[i].transform.localPosition = new Vector3(2.5f * i, 0, 0);
            }
            Tap("Page4", help.helpThree, help.ShowHelpFore);
            help.helpFore = Page("HelpFore", root, 3);
            Tap("Go", help.helpFore, help.NextScene);
            // Skip hangs on the root, not on a page, so it stays reachable from every page.
            Tap("Skip", root, help.ShowCancel);
            // The cancel panel repeats the Alert pattern by hand, with a 900 by 600 Content and no
            // AlertController.
            help.canclePannel = Make("CancelPanel", root, typeof(CanvasGroup));
            help.canclePannel.GetComponent<CanvasGroup>().alpha = 0;
            GameObject content = Make("Content", help.canclePannel);
            content.GetComponent<RectTransform>().rect = new Rect(0, 0, 900, 600);
            // Confirm and the last page's Go both call NextScene.
            Tap("Confirm", content, help.NextScene);
            Tap("Cancel", content, help.HideCancel);
            help.canclePannel.SetActive(false);
        }

        static void Game()
        {
            GameObject root = Canvas();
            // One holder for the game's prefabs: the tile, the answer slot, the trail and the
            // complete effect.
            GameObject prefabs = Prefabs();
            GameObject manager = Make("GameManager", root);
            // GameController and UIAction share the GameManager object, and UIAction reaches the
            // game through gameController.
            GameController game = manager.AddComponent<GameController>();
            UIAction ui = manager.AddComponent<UIAction>();
            ui.gameController = game;
            GameObject board = Make("Map", root);
            game.map = board.AddComponent<MestoryMap>();
            // MestoryData sits on the same Map object as MestoryMap.
            game.map.data = board.AddComponent<MestoryData>();
            game.map.mestoryPannel = Make("Board", board, typeof(GridLayoutGroup));
            // The tile grid is a GridLayoutGroup on a 1000 by 1000 rect.
            game.map.mestoryPannel.GetComponent<RectTransform>().rect = new Rect(0, 0, 1000, 1000);
            game.map.answersPannel = new GameObject[] { Make("Answer1", board), Make("Answer2", board) };
            game.map.mestoryCellPrefab = Tile("Tile", prefabs);
            GameObject slot = Make("Slot", prefabs);
            AnswerCell answer = slot.AddComponent<AnswerCell>();
            answer.background = Make("Background", slot, typeof(Image));
            answer.answerLabel = Label("Label", slot).gameObject;
            // A slot's label starts inactive; Program's show prints such a slot as an underscore.
            answer.answerLabel.SetActive(false);
            game.map.answerCellPrefab = slot;
            SwipeEffect swipe = Make("SwipeEffect", root).AddComponent<SwipeEffect>();
            swipe.gameController = game;
            swipe.effectPrefab = Make("Trail", prefabs, typeof(SpriteRenderer));
            game.pressLabel = Label("PressLabel", root).gameObject;
            ui.tipLabel = Label("TipLabel", Tap("Tip", root, ui.UserTip)).gameObject;
            Tap("Reset", root, ui.ResetGame);
            Tap("Back", root, ui.PopScene);
            Text tips;
            // The shop popup is UIAction's, while its tips label is kept as a GameObject.
            ui.shopAlert = Shop(root, out tips);
            ui.tipAlertLabel = tips.gameObject;
            Tap("Shop", root, ui.Shop);
            ui.bgCircles = new GameObject[4];
            for (int i = 0; i < ui.bgCircles.Length; i++)
            {
                ui.bgCircles[i] = Make("Circle" + i, root, typeof(Image));
                // The four background circles start at zero scale; below them the score, progress
                // bar, its slider and the Des button start hidden, transparent or empty.
                ui.bgCircles[i].transform.localScale = Vector3.zero;
            }
            ui.cloud = Make("Cloud", root);
            ui.innerCloud = Make("InnerCloud", root);
            ui.scoreLabel = Label("Score", root);
            ui.scoreLabel.gameObject.SetActive(false);
            ui.progressBar = Make("ProgressBar", root, typeof(Image), typeof(CanvasGroup));
            ui.progressBar.GetComponent<CanvasGroup>().alpha = 0;
            Make("slider", ui.progressBar, typeof(Image)).GetComponent<Image>().fillAmount = 0;
            ui.desBtn = Tap("Des", root, ui.ShowDesPannel);
            ui.desBtn.SetActive(false);
            ui.shareBtn = Tap("Share", root, ui.Share);
            game.desPannel = Make("DesPannel", root);
            DesPannel des = game.desPannel.AddComponent<DesPannel>();
            des.TitleLabel = Label("DesTitle", game.desPannel);
            des.DesLabel = Label("DesText", game.desPannel);
            des.homeBtn = Tap("Home", game.desPannel, ui.HomeAction);
            des.homeBtn.SetActive(false);
            // CloseDes only deactivates the panel and goes through neither UIAction nor DesPannel.
            Tap("CloseDes", game.desPannel, () => game.desPannel.SetActive(false));
            // The panel is hidden only after its labels and buttons are built under it.
            game.desPannel.SetActive(false);
            game.completePrefab = Make("Complete", prefabs);
        }

        // Back on the learn scenes is a SceneTransition to the scene before.
        static void Back(GameObject root, string scene)
        {
            SceneTransition back = Make("Back", root).AddComponent<SceneTransition>();
            back.scene = scene;
            // The transition time comes from Config.SceneAnimateTime, and clicking calls
            // PerformTransition directly.
            back.duration = Config.SceneAnimateTime;
            back.gameObject.AddComponent<Button>().onClick.AddListener(back.PerformTransition);
        }

        static void LearnSelect()
        {
            GameObject root = Canvas();
            LearnSelectController learn = Make("LearnSelectUI", root).AddComponent<LearnSelectController>();
            learn.bookArea = Make("Books", root);
            // The book prefab carries the Text and Button that LearnSelectController reads on each
            // clone, plus FontLocale.
            learn.bookPrefab = Make("Book", Prefabs(), typeof(Text), typeof(FontLocale), typeof(Button));
            Back(root, "Start");
        }

        static void SubSelect()
        {
            GameObject root = Canvas();
            SubSelectController levels = Make("SubSelectUI", root).AddComponent<SubSelectController>();
            levels.cellArea = Make("Levels", root);
            levels.cellPrefab = Make("Level", Prefabs(), typeof(Button));
            // SubSelectController sets the Title, MidBg, LightBg, Icon and EnableForeImg of each
            // cloned LevelCell and listens to its Button.
            LevelCell cell = levels.cellPrefab.AddComponent<LevelCell>();
            cell.MidBg = Make("MidBg", levels.cellPrefab, typeof(Image)).GetComponent<Image>();
            cell.LightBg = Make("LightBg", levels.cellPrefab, typeof(Image)).GetComponent<Image>();
            cell.Icon = Make("Icon", levels.cellPrefab, typeof(Image)).GetComponent<Image>();
            cell.EnableForeImg = Make("EnableForeImg", levels.cellPrefab, typeof(Image)).GetComponent<Image>();
            cell.Title = Label("Title", levels.cellPrefab);
            // Back here returns to LearnSelect, while LearnSelect's Back returns to Start.
            Back(root, "LearnSelect");
        }
    }
}
