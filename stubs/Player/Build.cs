// Part of the stand-in for the engine's player: small helpers that lay out scene and prefab objects
// as the editor would (names, tags, positions, components and their inspector fields).
using UnityEngine;

namespace StandIn
{
    static class Build
    {
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, z);
            go.transform.localScale = Vector3.one;
            if (tag != null) go.tag = tag;
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        public static BoxCollider Box(GameObject go, float width, float height, float centerX = 0, float centerY = 0)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, 10);
            box.center = new Vector3(centerX, centerY, 0);
            return box;
        }

        public static UIPanel Panel(string name, GameObject parent, bool active)
        {
            return Add<UIPanel>(Obj(name, parent, active: active));
        }

        /// <summary>A button: its collider takes the touch, and the click goes to the target's
        /// function (none: the button's own scripts get OnClick).</summary>
        public static GameObject Button(string name, GameObject parent, GameObject target = null, string function = null, float x = 0, float y = 0)
        {
            GameObject go = Obj(name, parent, x, y);
            Box(go, 200, 80);
            UIButton button = Add<UIButton>(go);
            button.target = target;
            button.functionName = function;
            return go;
        }

        public static UILabel Label(string name, GameObject parent, string text, string tag = null, bool active = true)
        {
            UILabel label = Add<UILabel>(Obj(name, parent, tag: tag, active: active));
            label.text = text;
            return label;
        }

        public static UISprite Sprite(string name, GameObject parent, string spriteName, string tag = null, bool active = true)
        {
            UISprite sprite = Add<UISprite>(Obj(name, parent, tag: tag, active: active));
            sprite.spriteName = spriteName;
            return sprite;
        }

        public static Animation Clips(GameObject go, params AnimationClip[] clips)
        {
            Animation animation = Add<Animation>(go);
            foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
            return animation;
        }

        public static Renderer Renderer(GameObject go) { return Add<Renderer>(go); }

        public static Texture2D Texture(string name) { return new Texture2D(1, 1) { name = name }; }
    }
}
