// Stand-in for the Unity engine's Font (UnityEngine): a named asset, no glyphs.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
