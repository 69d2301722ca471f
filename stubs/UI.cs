// Stands in for Unity UI (UnityEngine.UI), its event system's pointer interfaces, TextMeshPro's UI text and Unity UI Extensions' SoftMaskScript.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // What the screen shows, and what the pointer can hit when raycastTarget is on.
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (enabled) onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            readonly List<Action> _calls = new List<Action>();

            public void AddListener(Action call) => _calls.Add(call);

            public void Invoke() => _calls.ToList().ForEach(call => call());
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    // Lets MaskArea show through the overlay, shaped by AlphaMask; nothing is drawn here, so it keeps both.
    public class SoftMaskScript : MonoBehaviour
    {
        public RectTransform MaskArea;
        public Texture2D AlphaMask;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public bool richText = true;

        public void SetText(string sourceText) => text = sourceText;
    }
}
