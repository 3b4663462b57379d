/*
 * Runs a chapter menu whose eight chapter buttons set the shared static
 * ActionList.currentChapterIndex, save it under one storage key and redraw an indicator for that
 * chapter. Page areas and UGS start-up are hooked only to log lines. Scenes.InterfaceCapitol
 * creates the objects and fills the public fields right after adding the component, before Start
 * runs. Start then restores the saved index, hooks the button, area and UGS events, and draws the
 * indicator once. ShowIndicator reads the static index, so each button sets the index before
 * redrawing.
 */
using System.Linq;
using EduUtils.Events;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Stand-in for the maker's chapter interface, which can't be had: it makes the calls that
    /// interface makes to the project's plug-ins (chapter buttons, indicator, page areas, UGSInit).
    /// </summary>
    public class ChapterInterface : MonoBehaviour
    {
        /// <summary>
        /// The key holds the chosen chapter as a decimal index string; Start reads it and each
        /// button press writes it.
        /// </summary>
        const string ChapterKey = "currentChapter";
        public ContentButton[] chapters;
        public GermanIndicator indicator;
        public ClickablePageArea[] areas;
        public UGSInit ugs;

        void Start()
        {
            // The index is restored only when the key exists; otherwise it keeps whatever
            // ActionList already holds.
            if (AndroidSecondaryStorage.Exists(ChapterKey))
                ActionList.currentChapterIndex = int.Parse(AndroidSecondaryStorage.GetKey(ChapterKey, "0"));
            foreach (var button in chapters)
                button.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += (target, type) =>
                {
                    // Only presses count; any other event type returns at once.
                    if (type != MouseEventType.DOWN) return;
                    // The fourth button gives index 3, which is saved and logged as chapter 4.
                    ActionList.currentChapterIndex = System.Array.IndexOf(chapters, button);
                    AndroidSecondaryStorage.SetKey(ChapterKey, ActionList.currentChapterIndex.ToString());
                    Debug.Log($"chapter {ActionList.currentChapterIndex + 1} chosen, page {button.chapterPageIndex}");
                    ShowIndicator();
                };
            // Drawing once here shows the restored or already-held chapter before any click.
            ShowIndicator();
            foreach (var area in areas)
            {
                area.OnAreaClick += metadata => Debug.Log("area clicked: " + metadata);
                area.OnAreaOver += metadata => Debug.Log("area over: " + metadata);
                area.OnAreaExit += () => Debug.Log("area left");
            }
            ugs.UGSInitComplete += ok => Debug.Log("UGS init complete: " + ok);
        }

        void ShowIndicator()
        {
            // The shared index must lie within chapters, which has eight entries as built.
            var chapter = chapters[ActionList.currentChapterIndex];
            // For the third button, named chapter3 with page index 26, the name is
            // chapter3_part26; the parser turns it into the Element the indicator shows.
            var action = new InterfaceAction(ActionType.MOVIE, ActionSubType.PART, $"{chapter.name}_part{chapter.chapterPageIndex}");
            indicator.UpdateIndicator((Element)new InterfaceActionNameParser().parse(action));
        }
    }

    public static partial class Scenes
    {
        static void InterfaceCapitol()
        {
            var ui = Add<ChapterInterface>("ChapterInterface");
            // The eight buttons sit 2 units apart from x -7 to 7 at y 4. Button i gets page index
            // 2 + 12i, so 2, 14, … 86.
            ui.chapters = Enumerable.Range(0, 8).Select(i =>
            {
                var b = Add<ContentButton>("chapter" + (i + 1), ui.gameObject, -7 + 2 * i, 4);
                b.chapterPageIndex = 2 + 12 * i;
                return b;
            }).ToArray();
            Add<GameButton>("gameBtn", null, 6, -4);
            Add<TeachersWandButton>("teachersWandBtn", null, 8, -4);
            ui.indicator = Add<GermanIndicator>("germanIndicator", null, -8, -4);
            // The indicator's child object starts inactive.
            ui.indicator.indicator = Obj("indicator", ui.indicator.gameObject, 0, 0, false);
            var generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
            // Each tuple holds a page side, a name prefix and the x of that page's areas.
            var pages = new[] { (PageSide.LEFT, "leftArea", -6f), (PageSide.RIGHT, "rightArea", 2f) };
            // Each page gets two areas, so four in all (leftArea1, leftArea2, rightArea1,
            // rightArea2). Area i is at y 1 - 2i, so 1 then -1, and measures 3 by 1.5.
            ui.areas = pages.SelectMany(p => Enumerable.Range(0, 2).Select(i =>
            {
                var area = Add<ClickablePageArea>(p.Item2 + (i + 1), ui.gameObject);
                area.InitArea(new Rect(p.Item3, 1 - 2 * i, 3, 1.5f), generator.Generate(new DrawnArea(p.Item1), 12, i));
                return area;
            })).ToArray();
            ui.ugs = Add<UGSInit>("UGS");
        }
    }
}
