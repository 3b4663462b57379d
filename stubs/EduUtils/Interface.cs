// Working replacement for the maker's EduUtils library, written from its callers in src/: the
// chapter interface's types, navigation and page-area metadata (EduUtils.Interface.*).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    /// <summary>Loads scenes; sceneToLoad names the pending one, "" when nothing is pending.</summary>
    public class Navigator
    {
        static Navigator instance;
        public string sceneToLoad = "";

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                instance = new Navigator();
                SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == instance.sceneToLoad) instance.sceneToLoad = ""; };
            }
            return instance;
        }

        public void LoadLevel(string name)
        {
            sceneToLoad = name;
            SceneManager.LoadScene(name);
        }
    }
}

namespace EduUtils.Interface.Events
{
    public class NavigationEventParams
    {
        public enum EventType { START }
        public enum NavigationTargetType { CAPITOL }

        public EventType type;
        public NavigationTargetType targetType;
        public string name;

        public NavigationEventParams(EventType type, NavigationTargetType targetType, string name)
        {
            this.type = type;
            this.targetType = targetType;
            this.name = name;
        }
    }
}

namespace EduUtils.Interface.NavigationLogic
{
    using EduUtils.Interface.Events;

    /// <summary>The chapter interface listens to NavigationStart.</summary>
    public class NavigationEventSystem
    {
        static NavigationEventSystem instance;
        public event System.Action<NavigationEventParams> NavigationStart;

        public static NavigationEventSystem getInstance() => instance ?? (instance = new NavigationEventSystem());

        public void dispatchNavivigationStartEvent(NavigationEventParams eventParams) => NavigationStart?.Invoke(eventParams);
    }
}

namespace EduUtils.Interface.InterfacePlayList
{
    public static class ActionList
    {
        public static int currentChapterIndex;
    }

    public enum ActionType { NONE, MOVIE, GAME }
    public enum ActionSubType { NONE, PART }

    public class InterfaceAction
    {
        public ActionType type;
        public ActionSubType subType;
        public string target;

        public InterfaceAction(ActionType type, ActionSubType subType, string target)
        {
            this.type = type;
            this.subType = subType;
            this.target = target;
        }
    }
}

namespace EduUtils.Interface.CapitolInterface
{
    using EduUtils.Interface.InterfacePlayList;

    public enum CapElementType { LESSON, GAME }

    public interface IElement
    {
        CapElementType type { get; }
        int number { get; }
    }

    public class Element : IElement
    {
        public CapElementType type { get; protected set; }
        public int number { get; protected set; }
    }

    public class VirtualElement : Element
    {
        public VirtualElement(CapElementType type, int number)
        {
            this.type = type;
            this.number = number;
        }
    }

    public interface IInterfaceActionNameParser
    {
        IElement parse(InterfaceAction action);
    }

    public abstract class Indicator : MonoBehaviour
    {
        public abstract void UpdateIndicator(Element interfaceElement);
    }
}

namespace EduUtils.Interface.VirtualRevista.Areas.Internal
{
    public enum PageSide { LEFT, RIGHT }

    public class DrawnArea
    {
        public PageSide Side;
        public DrawnArea(PageSide side) { Side = side; }
    }

    public abstract class AbstractMetadataGenerator : ScriptableObject
    {
        public abstract string Generate(DrawnArea area, int leftPageNumber, int indexOnPage);
        public abstract void Reset();
    }
}
