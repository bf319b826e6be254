// Part of the engine stand-in (plain Unity 4.x UnityEngine): a shader is only its name.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}
