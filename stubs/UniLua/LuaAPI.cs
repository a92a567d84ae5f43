// Stand-in for UniLua's LuaAPI, ILuaState and ThreadStatus: the calls the config loaders make, handed on to native Lua through KeraLua.
using System.IO;
using KeraLua;

namespace UniLua
{
    public enum ThreadStatus
    {
        LUA_OK,
        LUA_YIELD,
        LUA_ERRRUN,
        LUA_ERRSYNTAX,
        LUA_ERRMEM,
        LUA_ERRERR,
        LUA_ERRFILE,
    }

    public interface ILuaState
    {
        void L_OpenLibs();
        ThreadStatus L_DoFile(string filename);
        bool IsTable(int index);
        bool IsString(int index);
        void GetField(int index, string key);
        string ToString(int index);
        int ToInteger(int index);
        double ToNumber(int index);
        void Pop(int n);
    }

    public static class LuaAPI
    {
        public static ILuaState NewState()
        {
            return new LuaState();
        }
    }

    sealed class LuaState : ILuaState
    {
        readonly Lua lua = new Lua();

        public void L_OpenLibs()
        {
            lua.OpenLibs();
        }

        /// <summary>Runs LuaRoot/filename of the data folder (a downloaded copy) when it exists, else of StreamingAssets; its results stay on the stack, or the error message on failure.</summary>
        public ThreadStatus L_DoFile(string filename)
        {
            string path = Path.Combine(UnityEngine.Application.persistentDataPath, "LuaRoot", filename);
            if (!File.Exists(path)) path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "LuaRoot", filename);
            if (!File.Exists(path))
            {
                lua.PushString("cannot open " + filename);
                return ThreadStatus.LUA_ERRFILE;
            }
            LuaStatus status = lua.LoadBuffer(File.ReadAllBytes(path), "@" + filename);
            if (status == LuaStatus.OK)
            {
                status = lua.PCall(0, -1, 0);
            }
            switch (status)
            {
                case LuaStatus.OK: return ThreadStatus.LUA_OK;
                case LuaStatus.Yield: return ThreadStatus.LUA_YIELD;
                case LuaStatus.ErrRun: return ThreadStatus.LUA_ERRRUN;
                case LuaStatus.ErrSyntax: return ThreadStatus.LUA_ERRSYNTAX;
                case LuaStatus.ErrMem: return ThreadStatus.LUA_ERRMEM;
                default: return ThreadStatus.LUA_ERRERR;
            }
        }

        public bool IsTable(int index)
        {
            return lua.IsTable(index);
        }

        /// <summary>As in Lua, a number counts as a string.</summary>
        public bool IsString(int index)
        {
            return lua.IsStringOrNumber(index);
        }

        public void GetField(int index, string key)
        {
            lua.GetField(index, key);
        }

        /// <summary>The string, or a number's text (converting the stack slot as Lua does); null for other values.</summary>
        public string ToString(int index)
        {
            return lua.ToString(index, false);
        }

        /// <summary>A number (or numeric string) cut to a whole number; 0 for anything else.</summary>
        public int ToInteger(int index)
        {
            return lua.IsNumber(index) ? (int)lua.ToNumber(index) : 0;
        }

        /// <summary>A number (or numeric string); 0 for anything else.</summary>
        public double ToNumber(int index)
        {
            return lua.ToNumber(index);
        }

        public void Pop(int n)
        {
            lua.Pop(n);
        }
    }
}
