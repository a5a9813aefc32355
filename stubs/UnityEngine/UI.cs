// Stand-in for the Unity engine: the UI types that the game's scripts use. Nothing is drawn; a
// VertexHelper holds the vertex stream that it is given. It is not the engine.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public bool VerticesDirty { get; private set; }

        /// <summary>
        /// Only sets a flag, unlike Unity, which also queues a rebuild that later calls each mesh
        /// effect's ModifyMesh.
        /// </summary>
        public void SetVerticesDirty() => VerticesDirty = true;
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit;
    }

    public class Text : Graphic
    {
        public string text = "";
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
        public TextGenerator cachedTextGenerator = new TextGenerator();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    public class Button : MonoBehaviour
    {
        public Image image;
        public SpriteState spriteState;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _stream;

        public VertexHelper(List<UIVertex> stream) => _stream = new List<UIVertex>(stream);

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_stream);
        }

        public void Clear() => _stream.Clear();

        public void AddUIVertexTriangleStream(List<UIVertex> verts) => _stream.AddRange(verts);
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();

        public bool IsActive() => isActiveAndEnabled;

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
