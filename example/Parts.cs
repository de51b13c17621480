// The example host's building blocks for the game's scenes: plain objects, blank placeholder art
// (a unit-cube mesh, plain materials and textures, clips and sounds of a fixed length) and the
// players and loading object that every scene holds, found by the tags the scripts look up.
using System.Linq;
using UnityEngine;

public static class Parts
{
    /// <summary>An empty object under parent, at a local position, with a tag and layer.</summary>
    public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, string tag = null, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A visible box: unit-cube mesh, a plain material, a box collider, scaled to size.</summary>
    public static GameObject Block(string name, GameObject parent, Vector3 position, Vector3 size, string tag = null, int layer = 0)
    {
        var go = Obj(name, parent, position, tag, layer);
        go.transform.localScale = size;
        Show(go, Mat(name));
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>Gives the object the unit-cube mesh and a renderer with the material.</summary>
    public static MeshRenderer Show(GameObject go, Material material, bool visible = true)
    {
        go.AddComponent<MeshFilter>().mesh = Cube();
        var r = go.AddComponent<MeshRenderer>();
        r.material = material;
        r.enabled = visible;
        return r;
    }

    /// <summary>A unit cube about its centre: 24 vertices with normals and uvs, 12 triangles.</summary>
    public static Mesh Cube()
    {
        var vertices = new System.Collections.Generic.List<Vector3>();
        var normals = new System.Collections.Generic.List<Vector3>();
        var uv = new System.Collections.Generic.List<Vector2>();
        var triangles = new System.Collections.Generic.List<int>();
        foreach (var n in new[] { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up, Vector3.forward, -Vector3.forward })
        {
            Vector3 a = new Vector3(n.y, n.z, n.x), b = Vector3.Cross(n, a);
            int first = vertices.Count;
            foreach (var (s, t) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
            {
                vertices.Add((n + a * s + b * t) / 2);
                normals.Add(n);
                uv.Add(new Vector2((s + 1) / 2, (t + 1) / 2));
            }
            triangles.AddRange(new[] { first, first + 2, first + 1, first, first + 3, first + 2 });
        }
        return new Mesh { vertices = vertices.ToArray(), normals = normals.ToArray(), uv = uv.ToArray(), triangles = triangles.ToArray() };
    }

    public static Material Mat(string name) => new Material(Shader.Find("Diffuse")) { name = name };
    public static Texture Tex(string name) => new Texture(name);
    public static AudioClip Sound(string name, float length = 1) => new AudioClip(name, length);
    public static AudioClip[] Sounds(string name, int count = 2) => Enumerable.Range(1, count).Select(i => Sound(name + i)).ToArray();

    public static Animation Anim(GameObject go, params (string name, float length)[] clips)
    {
        var a = go.AddComponent<Animation>();
        foreach (var (name, length) in clips) a.AddClip(new AnimationClip(name, length), name);
        return a;
    }

    /// <summary>One more clip on the object's animation, whose event sends the object the message at that time.</summary>
    public static Animation Anim(GameObject go, string name, float length, string message, float time)
    {
        var a = go.animation ?? go.AddComponent<Animation>();
        var clip = new AnimationClip(name, length);
        clip.AddEvent(new AnimationEvent { functionName = message, time = time });
        a.AddClip(clip, name);
        return a;
    }

    public static AudioSource Audio(GameObject go, AudioClip clip = null)
    {
        var a = go.AddComponent<AudioSource>();
        a.clip = clip;
        return a;
    }

    public static TextMesh Text(GameObject go, string text = "")
    {
        var t = go.AddComponent<TextMesh>();
        t.text = text;
        go.AddComponent<MeshRenderer>().material = Mat(go.name + "Text");
        return t;
    }

    /// <summary>A GUI texture at a position in screen fractions, with a pixel inset.</summary>
    public static GUITexture Gui(string name, GameObject parent, float x, float y, Rect inset, string tag = null)
    {
        var go = Obj(name, parent, new Vector3(x, y, 0), tag);
        var g = go.AddComponent<GUITexture>();
        g.texture = Tex(name);
        g.pixelInset = inset;
        return g;
    }

    public static GUIText GuiText(string name, GameObject parent, float x, float y, string text = "")
    {
        var go = Obj(name, parent, new Vector3(x, y, 0));
        var g = go.AddComponent<GUIText>();
        g.text = text;
        return g;
    }

    public static ParticleSystem Particles(GameObject go) => go.AddComponent<ParticleSystem>();

    /// <summary>The rising score text that a block shows as it breaks, a prefab for Instantiate.</summary>
    public static GameObject DamageText()
    {
        var go = Engine.Prefab("damageText");
        Add<damageScript>(go).text3D = Text(go);
        return go;
    }

    /// <summary>The loading object: it carries the name of the next scene across the loading screen.</summary>
    public static GameObject Loading() => Add<loadingScreenScript>(Obj("loading", tag: "loading")).gameObject;

    /// <summary>The music player with its tracks: 0 the intro, 1 the menu, 2 and up the levels.</summary>
    public static musicPlayerScript MusicPlayer(int tracks = 5)
    {
        var go = Obj("musicPlayer", tag: "musicPlayer");
        Audio(go);
        var m = Add<musicPlayerScript>(go);
        m.track = Enumerable.Range(0, tracks).Select(i => Sound("track" + i, 60)).ToArray();
        return m;
    }

    /// <summary>The level's sound player for clicks, rewards and aim ticks (found by tag, and by name).</summary>
    public static genericSoundPlayerScript GenericSoundPlayer()
    {
        var go = Obj("genericSoundPlayer", tag: "genericSoundPlayer");
        Audio(go);
        var s = Add<genericSoundPlayerScript>(go);
        s.click = Sound("click", 0.2f);
        s.expAdd = Sound("expAdd", 0.5f);
        s.aim = Sound("aim", 0.1f);
        return s;
    }

    public static menuSoundPlayerScript MenuSoundPlayer()
    {
        var go = Obj("menuSoundPlayer", tag: "menuSoundPlayer");
        Audio(go);
        var s = Add<menuSoundPlayerScript>(go);
        s.click = Sound("click", 0.2f);
        s.swoosh = Sound("swoosh", 0.5f);
        return s;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
}
