/*
 * Builds one comic scene by its number and picks one of two page mechanisms. Comic 1 lays its
 * pages side by side in a holder for ComicsManager to slide, and adds the new-player window. Every
 * later comic stacks its pages and gives each one an Animator. ComicsController opens the pages
 * one by one through the IsOpened bool and leaves the scene through a UnityEvent when the comic
 * ends.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The comics scenes ComicsNN. The first comic slides its pages with ComicsManager; the later ones
    /// open their pages one by one through Animators with ComicsController.
    /// </summary>
    public static class ComicsScene
    {
        public const int PageCount = 3;

        public static string SceneName(int number)
        {
            // Pads to two digits: 1 gives Comics01 and 12 gives Comics12.
            return "Comics" + number.ToString("00");
        }

        public static void Build(int number)
        {
            SceneKit.Begin();
            GameObject ui = SceneKit.Obj(SceneName(number));
            // Only comic 1 slides; every other number, 0 and negative ones included, gets the
            // animated pages.
            if (number == 1)
            {
                SlidingPages(ui, number);
            }
            else
            {
                AnimatedPages(ui, number);
            }
            SceneKit.End();
        }

        private static void SlidingPages(GameObject ui, int number)
        {
            ComicsManager manager = SceneKit.Obj("ComicsManager", ui).AddComponent<ComicsManager>();

            GameObject holder = SceneKit.Obj("Pages", ui);
            GameObject[] pages = new GameObject[PageCount];
            for (int i = 0; i < PageCount; i++)
            {
                // Pages sit 1600 apart, at x 0, 1600 and 3200, inside the holder that the manager
                // moves.
                pages[i] = SceneKit.Sprite("Page" + (i + 1), holder, PageSprite(number, i), 1600 * i, 0).gameObject;
            }
            // The closing line is a child of the last page, so it moves with that page.
            tk2dTextMesh lastText = SceneKit.Text("LastPageText", pages[PageCount - 1], "And so the village was founded.", 0, -300);

            Animation bottomPanelAnim = SceneKit.BottomPanel(ui, -330);
            SceneKit.Button("NextButton", bottomPanelAnim.gameObject, "Next", manager, "OnButton_Next", 400, 0);

            Windows windows = new Windows(ui);
            CommonWindows.NewPlayer(windows);
            SceneKit.Set(manager, "windowManager", windows.Manager);
            SceneKit.Set(manager, "bottomPanelAnim", bottomPanelAnim);
            SceneKit.Set(manager, "shadowScene", SceneKit.Shadow("ShadowScene", ui));
            SceneKit.Set(manager, "panelsHolder", holder);
            SceneKit.Set(manager, "panels", pages);
            SceneKit.Set(manager, "lastTextMesh", lastText);
        }

        /// <summary>
        /// Each page is Closed or Opened by its Animator's IsOpened bool; the first page starts open and
        /// the others start inactive until ComicsController opens them. The last Next raises the
        /// finished event, which changes the scene.
        /// </summary>
        private static void AnimatedPages(GameObject ui, int number)
        {
            ComicsController controller = SceneKit.Obj("ComicsController", ui).AddComponent<ComicsController>();
            Animator[] pages = new Animator[PageCount];
            for (int i = 0; i < PageCount; i++)
            {
                GameObject page = SceneKit.Sprite("Page" + (i + 1), ui, PageSprite(number, i), 0, 0, i == 0).gameObject;
                RuntimeAnimatorController states = SceneKit.Controller("Closed", "Opened");
                states.AddTransition("Closed", "Opened", null, "IsOpened", true);
                states.AddTransition("Opened", "Closed", null, "IsOpened", false);
                // The default state matches the starting bool, so no transition fires at start.
                // Page 1 starts Opened with IsOpened true, and pages 2 and 3 start Closed with it
                // false.
                states.defaultState = i == 0 ? "Opened" : "Closed";
                pages[i] = page.AddComponent<Animator>();
                pages[i].runtimeAnimatorController = states;
                pages[i].SetBool("IsOpened", i == 0);
            }

            UnityEvent finished = new UnityEvent();
            finished.AddListener(controller.ChangeScene);
            SceneKit.Set(controller, "m_ComicsObjects", pages);
            SceneKit.Set(controller, "m_OnComicsFinished", finished);
            // The Next button ends up with two handlers: OnButtonClick, given to UButton, and
            // ChangeComics, added afterwards.
            UnityEngine.UI.Button next = SceneKit.UButton("NextButton", ui, "Next", controller.OnButtonClick, 400, -330);
            next.onClick.AddListener(controller.ChangeComics);
        }

        private static string PageSprite(int number, int page)
        {
            // Page numbers are 1-based in names: comic 1, page index 0 gives comics01_page1.
            return "comics" + number.ToString("00") + "_page" + (page + 1);
        }
    }
}
