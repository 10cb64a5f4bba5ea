// Stand-in for the engine's UI components: they hold their state and raise their events; mesh
// effects run on an empty mesh; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    // A triangle list (three vertices per triangle).
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();

        public void Clear() => verts.Clear();
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream) => verts.AddRange(stream);
    }

    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;

        // Runs each enabled mesh effect on the object, now, on an empty mesh.
        public void SetVerticesDirty()
        {
            var vh = new VertexHelper();
            foreach (BaseMeshEffect e in GetComponents<BaseMeshEffect>())
                if (e.enabled) e.ModifyMesh(vh);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
        public int fontSize { get; set; } = 14;

        // The widest line without rich-text tags: half a font size per narrow character, a whole
        // one per wide (e.g. Japanese) character.
        public float preferredWidth
        {
            get
            {
                float best = 0;
                foreach (string line in Plain().Split('\n'))
                {
                    float w = 0;
                    foreach (char c in line) w += Width(c);
                    best = Math.Max(best, w);
                }
                return best;
            }
        }

        string Plain() => Regex.Replace(value, "<[^<>]*>", "");
        float Width(char c) => c < 0x1100 ? fontSize * 0.5f : fontSize;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);

        // For each vertex in start..end-1: appends a copy of it, then moves it by (x, y) and gives
        // it the shadow colour (with its own alpha applied).
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                v.color = new Color32(color.r, color.g, color.b, (byte)(color.a * v.color.a / 255));
                verts[i] = v;
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }

    public class Button : UIBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent click = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => click; set => click = value; }
    }

    // isOn starts true; a change of it raises onValueChanged (the host wires handlers to it).
    public class Toggle : UIBehaviour
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool on = true;
        ToggleEvent changed = new ToggleEvent();

        public ToggleEvent onValueChanged { get => changed; set => changed = value; }
        public bool isOn { get => on; set { if (on == value) return; on = value; changed.Invoke(value); } }
    }

    // Values run from 0 to maxValue; a change of value raises onValueChanged.
    public class Slider : UIBehaviour
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float max = 1f, val;
        SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged { get => changed; set => changed = value; }
        public float value { get => val; set => Set(value); }
        public float maxValue { get => max; set { max = value; Set(val); } }

        void Set(float v)
        {
            v = Mathf.Clamp(v, 0f, Math.Max(0f, max));
            if (v == val) return;
            val = v;
            changed.Invoke(v);
        }
    }

    // value indexes the option list (kept in range); a change of value raises onValueChanged, and
    // clearing the options sets it back to 0 unannounced.
    public class Dropdown : UIBehaviour
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        List<string> options = new List<string>();
        int val;
        DropdownEvent changed = new DropdownEvent();

        public DropdownEvent onValueChanged { get => changed; set => changed = value; }

        public int value
        {
            get => val;
            set
            {
                int v = Math.Max(0, Math.Min(value, options.Count - 1));
                if (v == val) return;
                val = v;
                changed.Invoke(v);
            }
        }

        public void ClearOptions() { options.Clear(); val = 0; }
        public void AddOptions(List<string> options) => this.options.AddRange(options);
    }

    // onEndEdit is raised by the host when an edit ends (the scene wires it).
    public class InputField : UIBehaviour
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string value = "";
        SubmitEvent endEdit = new SubmitEvent();

        public string text { get => value; set => this.value = value ?? ""; }
        public SubmitEvent onEndEdit { get => endEdit; set => endEdit = value; }
    }

    public class Scrollbar : UIBehaviour { }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public MovementType movementType { get; set; } = MovementType.Elastic;
        public RectTransform viewport { get; set; }
        public RectTransform content { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
