// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): graphics that hold their values
// and draw nothing, an InputField holding its text, and an EventSystem whose selected object the host sets
// (EventSystem.current.SetSelectedGameObject).
namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() => current = this;
        void OnDisable() { if (current == this) current = null; }
    }
}

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour {
        Color c = Color.white;
        public virtual Color color { get => c; set => c = value; }
    }
    public class Image : Graphic {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }
    public class RawImage : Graphic {
        public Texture texture { get; set; }
    }
    public class Text : Graphic {
        string t = "";
        public virtual string text { get => t; set => t = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class InputField : MonoBehaviour {
        public string text { get; set; } = "";
    }
}
